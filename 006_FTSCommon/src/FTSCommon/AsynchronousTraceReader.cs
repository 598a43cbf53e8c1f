/*
 * Loads the trace file named by TraceFileName, picking a reader from what SpectrumFileFormat says
 * the file is. Each outcome is reported through AsyncFileReadProgressCB, which releases the
 * unmanaged file-name buffer and then passes the call on to FileReadProgress. The function-file
 * path parses the whole file as XML into m_readFunctionalDescription and reports success or a read
 * error before it returns. TraceFileName must be set before StartReading is called;
 * FileReadProgress is optional. ConvertToLinearYAxisUnits and GetSpectrumFromDestinationBuffer
 * turn the native destination buffer into a managed spectrum with a linear y-axis unit.
 */
using System;
using System.Runtime.InteropServices;
using System.IO;
using System.Xml.Linq;

namespace FTSCommon
{
    internal partial class AsynchronousTraceReader
    {
        public UInt16 DestinationTrace;

        public String TraceFileName;
        public FileIOProgressCallback FileReadProgress;

        /// <summary>
        /// Unmanaged copy of the file name. AsyncFileReadProgressCB frees it with
        /// Marshal.FreeHGlobal when a read ends by success, cancel or error, and then sets it back
        /// to null.
        /// </summary>
        unsafe SByte* m_cFileName;
        unsafe spectrum_t* m_destinationBuffer;
        Boolean m_isReadingSpectrum_t;
        /// <summary>
        /// Set to true only by a success report; cancel and error reports leave it unchanged.
        /// </summary>
        Boolean m_fileReadComplete;
        /// <summary>
        /// Root XML element from the last function-file read that succeeded; a failed load leaves
        /// the earlier value in place.
        /// </summary>
        XElement m_readFunctionalDescription;
        FileIOProgressCallback AsyncFileReadCallback;


        public AsynchronousTraceReader()
        {
            m_fileReadComplete = false;
        }


        public unsafe void StartReading(uint identifier, bool* fCancel, void* data)
        {
            if (null == TraceFileName)
            {
                throw new ArgumentException("AsynchronousTraceReader::StartReading called " +
                    "without first setting TraceFileName. Cannot read.");
            }


            // Function files are tested first, so a name that both checks accept is read as a
            // function file.
            if (SpectrumFileFormat.IsReadableFunctionFile(TraceFileName))
            {
                StartReading_Function(identifier, fCancel, data);
            }
            else if (SpectrumFileFormat.IsReadableSpectrumFile(TraceFileName))
            {
                StartReading_Spectrum_t(identifier, fCancel, data);
            }
            else
            {
                throw new ArgumentException("Unknown type of provided file name '" +
                    TraceFileName + "' Cannot parse file.");
            }
        }


        protected virtual unsafe void StartReading_Function(uint identifier,
                                                     bool* fCancel, void* data)
        {
            System.IO.FileStream inputStream = null;
            System.Xml.XmlReader reader = null;
            try
            {
                // FileShare.None makes the open fail if the file is already open elsewhere, and
                // keeps others out while it is parsed; that failure lands in the catch below.
                inputStream = new System.IO.FileStream(TraceFileName, FileMode.Open, FileAccess.Read, FileShare.None);
                reader = System.Xml.XmlReader.Create(inputStream);
                m_readFunctionalDescription = XElement.Load(reader);
                reader.Close();
                inputStream.Close();
                // Success is reported only after both the reader and the stream are closed, so the
                // callback runs with the file already released.
                AsyncFileReadProgressCB(identifier, (int)FILE_IO_PROGRESS.FILE_IO_PROGRESS_SUCCESS, (double)100.0,
                    data, null);
            }
            catch (Exception ec)
            {
                // Closes whatever was opened before the failure; either one may still be null if
                // its constructor or the open threw.
                if (null != reader) reader.Close();
                if (null != inputStream) inputStream.Close();

                // The read error is reported, with 100 as the progress, before the exception is
                // rethrown, so the listener hears of the failure even if the caller's handling
                // differs.
                AsyncFileReadProgressCB(identifier, (int)FILE_IO_PROGRESS.FILE_IO_PROGRESS_FILE_READ_ERROR,
                    (double)100.0, data, null);
                throw;
            }
        }


        private unsafe void AsyncFileReadProgressCB(UInt32 identifier, Int32 phase, double percentProgress,
                                    void* fileRead, sbyte* errorMessages)
        {
            if ((int)FILE_IO_PROGRESS.FILE_IO_PROGRESS_CANCEL_FILE_IO == phase
                    || (int)FILE_IO_PROGRESS.FILE_IO_PROGRESS_FILE_READ_ERROR == phase)
            {
                // The reader will delete itself before the reading is finished (either we receive cancel or 
                // the daughter process has crashed, so we need to free the allocated memory to store the file name.
                IntPtr ptr = new IntPtr(m_cFileName);
                // Clearing the pointer after freeing it stops a later report from freeing the same
                // block again; FreeHGlobal does nothing for a zero pointer.
                Marshal.FreeHGlobal(ptr);
                m_cFileName = null;
            }
            else if ((int)FILE_IO_PROGRESS.FILE_IO_PROGRESS_SUCCESS == phase)
            {
                IntPtr ptr = new IntPtr(m_cFileName);
                Marshal.FreeHGlobal(ptr);
                m_cFileName = null;
                m_fileReadComplete = true;
            }

            // This forward runs after the buffer handling for every phase, including phases not
            // matched above, which only pass through.
            if (null != FileReadProgress)
            {
                FileReadProgress(identifier, phase, percentProgress, fileRead, errorMessages);
            }
        }



        private void ConvertToLinearYAxisUnits(ISpectrum spectrumWrapper)
        {
            // Only log units are converted, and a linear unit leaves the spectrum untouched. For
            // example, a dBm axis is mapped to mW by GetLinearEquivalent, and ConvertSpectrumTo is
            // then applied to the same wrapper.
            if (UnitProperties.IsLogUnit(Unit.Create((int)spectrumWrapper.yAxisUnit)))
            {
                new UnitConversions().GetLinearEquivalent(Unit.Create(
                    (int)spectrumWrapper.yAxisUnit)).
                            ConvertSpectrumTo(spectrumWrapper);
            }

        }


        private unsafe ISpectrum GetSpectrumFromDestinationBuffer()
        {
            return SpectrumManagement.GetManagedWrapper(m_destinationBuffer);
        }
    }
}
