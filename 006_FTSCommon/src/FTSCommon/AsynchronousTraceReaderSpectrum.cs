using System;
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace FTSCommon
{
    internal partial class AsynchronousTraceReader
    {
        /// <summary>
        /// Reads the first spectrum of TraceFileName into a new buffer through the native reader
        /// (which sizes the buffer's arrays) and reports the outcome through the progress callback.
        /// A caller that hands a cancel flag gets the read in the background and its outcome on
        /// its own thread, as cancelled when the flag was set meanwhile; otherwise it is read at once.
        /// </summary>
        protected virtual unsafe void StartReading_Spectrum_t(uint identifier, bool* fCancel, void* data)
        {
            m_isReadingSpectrum_t = true;
            m_cFileName = (sbyte*)(void*)Marshal.StringToHGlobalAnsi(TraceFileName);
            m_destinationBuffer = SpectrumManagement.AllocateOneSpectrum(0, false);
            if (null == fCancel)
            {
                ReportRead(identifier, Module1.FTS_ReadSpectrum_indexed(m_destinationBuffer, m_cFileName, 0), false, data);
                return;
            }
            IntPtr cancel = new IntPtr(fCancel), user = new IntPtr(data);
            BackgroundWorker worker = new BackgroundWorker();
            worker.DoWork += delegate(object sender, DoWorkEventArgs e) { e.Result = Module1.FTS_ReadSpectrum_indexed(m_destinationBuffer, m_cFileName, 0); };
            worker.RunWorkerCompleted += delegate(object sender, RunWorkerCompletedEventArgs e) { ReportRead(identifier, (int)e.Result, *(bool*)cancel, (void*)user); };
            worker.RunWorkerAsync();
        }

        private unsafe void ReportRead(uint identifier, int result, bool cancelled, void* data)
        {
            int phase = cancelled ? (int)FILE_IO_PROGRESS.FILE_IO_PROGRESS_CANCEL_FILE_IO
                : (0 == result) ? (int)FILE_IO_PROGRESS.FILE_IO_PROGRESS_SUCCESS : (int)FILE_IO_PROGRESS.FILE_IO_PROGRESS_FILE_READ_ERROR;
            IntPtr message = ((int)FILE_IO_PROGRESS.FILE_IO_PROGRESS_FILE_READ_ERROR == phase)
                ? Marshal.StringToHGlobalAnsi(String.Format("Failed to read file, error given was {0:D}", result)) : IntPtr.Zero;
            AsyncFileReadProgressCB(identifier, phase, 100.0, data, (sbyte*)(void*)message);
            Marshal.FreeHGlobal(message);
        }

        /// <summary>
        /// The trace read, once the read has completed: a function trace for function files,
        /// otherwise the spectrum with its y values in linear units. Null before completion.
        /// </summary>
        public unsafe TraceData GetReadTrace()
        {
            if (!m_fileReadComplete)
            {
                return null;
            }
            if (!m_isReadingSpectrum_t)
            {
                return TraceData_FunctionalData.Create(m_readFunctionalDescription);
            }
            ISpectrum spectrum = GetSpectrumFromDestinationBuffer();
            m_destinationBuffer = null;
            ConvertToLinearYAxisUnits(spectrum);
            TraceData trace = TraceData_ArrayData.Create(spectrum);
            ((IDisposable)spectrum).Dispose();
            trace.SetFileName(FileSystem.GetFileName(TraceFileName));
            return trace;
        }
    }
}
