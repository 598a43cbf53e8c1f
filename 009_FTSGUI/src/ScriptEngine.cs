/*
 * A BackgroundWorker that runs one FTSScript at a time on a worker thread. RunScript refuses to
 * start while busy, registers itself with the script so the script can poll for cancellation, and
 * then starts the work. DoWork runs the script and marks the result as cancelled.
 */
using System;
using System.ComponentModel;
using FTSScripting;

namespace FTSGUI
{
    class ScriptEngine : BackgroundWorker
    {
        protected FTSScript m_currentScript;

        public ScriptEngine()
        {
            this.DoWork += new DoWorkEventHandler(this.OnStartAsynchPeakTrack);
        }

        public void RunScript(FTSScript newScript)
        {
            if (this.IsBusy)
            {
                throw new InvalidOperationException("Failed to start script. Another script is already running.");
            }
            m_currentScript = newScript;
            newScript.RegisterBackgroundWorker(this);
            RunWorkerAsync();
        }

        public string CurrentOperation()
        {
            return m_currentScript.GetDescription();
        }

        protected void OnStartAsynchPeakTrack(Object sender, DoWorkEventArgs e)
        {
            m_currentScript.Run();
            if (this.CancellationPending)
            {
                // Completion handlers then see RunWorkerCompletedEventArgs.Cancelled as true.
                e.Cancel = true;
            }
        }


    }
}
