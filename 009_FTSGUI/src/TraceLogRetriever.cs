using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Threading;

namespace FTSGUI
{
    /// <summary>
    /// Polls the native trace log into a fixed unmanaged buffer and hands each snapshot to a
    /// BackgroundWorker.
    /// </summary>
    public class TraceLogRetriever
    {

        private unsafe sbyte* messageBuffer = null;
        private static int MESSAGE_BUFFER_LENGTH = 64 * 1024;   // 64 kiB

        public unsafe TraceLogRetriever()
        {
            // A 64 KiB buffer from AllocHGlobal. It lives at a fixed address that the native call
            // writes into.
            messageBuffer = (sbyte*)Marshal.AllocHGlobal(MESSAGE_BUFFER_LENGTH);
        }

        /// <summary>
        /// Worker loop which polls the trace log at a set interval. 
        /// </summary>
        public unsafe void RunThread(BackgroundWorker worker, DoWorkEventArgs e)
        {
            // Rerun loop until thread is requested to stop.
            while (!worker.CancellationPending)
            {
                // The buffer length is passed so the native side knows the space it may fill.
                Module1.FTS_GetTraceLog(this.messageBuffer, (uint)MESSAGE_BUFFER_LENGTH);
                // new string(sbyte*) reads up to the first zero byte, so the buffer must hold a
                // terminated string.
                worker.ReportProgress(0, new string(this.messageBuffer));
                // Polls twice a second. Cancellation is noticed only between polls, so stopping
                // takes up to about 500 ms.
                Thread.Sleep(500);
            }


            // Mark the work as cancelled.
            e.Cancel = true;
        }

    }
}
