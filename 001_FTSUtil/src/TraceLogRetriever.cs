/*
 * Polls the native library's trace log on a background worker and hands each snapshot to the UI as
 * a progress report. The constructor allocates an unmanaged buffer that RunThread refills every
 * half second until cancellation is requested.
 */
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Threading;

namespace FTSUtil
{
    public unsafe class TraceLogRetriever
    {
        #region Public Methods

        public TraceLogRetriever()
        {
            messageBuffer = (sbyte*)Marshal.AllocHGlobal(TraceLogRetriever.MESSAGE_BUFFER_LENGTH);
        }

        public void RunThread(BackgroundWorker worker, DoWorkEventArgs e)
        {
            if (!worker.CancellationPending)
            {
                do
                {
                    Module1.FTS_GetTraceLog(messageBuffer, 0x10000);
                    // new string(sbyte*) reads the buffer up to its first zero byte, so the native
                    // call must terminate the text.
                    worker.ReportProgress(0, new string(messageBuffer));
                    Thread.Sleep(500);
                } while (!worker.CancellationPending);
            }
            e.Cancel = true;
        }

        #endregion Public Methods

        #region Private Fields

        private static int MESSAGE_BUFFER_LENGTH = 0x10000;
        private sbyte* messageBuffer;

        #endregion Private Fields
    }
}
