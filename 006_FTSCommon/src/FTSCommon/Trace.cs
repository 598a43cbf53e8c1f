using System;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Runtime.ExceptionServices;

namespace FTSCommon
{
    public class Trace : IDisposable
    {
        public Trace()
        {
            fShow = false;
            m_updateOption = new FTSTraceUpdate.TraceUpdate_Fix();
            Color c = Color.Black;
            drawColor = c;
            // A fresh trace starts hidden with the Fix option, so it never changes on its own
            // until another option is set.
            data = new TraceData_Spectrum(100, true);
            data.Clear();
        }

        #region Internal Functions

        // called when the update type has changed, used to connect this class with 
        // the correct update option class depending on the setup.
        public TraceCalculationOption option
        {
            set
            {
                switch (value)
                {
                    case TraceCalculationOption.TRACE_OPTION_FIX:
                        m_updateOption = new FTSTraceUpdate.TraceUpdate_Fix();
                        // Any accepted option also clears the last error so an old failure is not
                        // shown against the new mode.
                        lastErrorMessage = "";
                        break;

                    case TraceCalculationOption.TRACE_OPTION_WRITE:
                        m_updateOption = new FTSTraceUpdate.TraceUpdate_Write();
                        lastErrorMessage = "";
                        break;

                    case TraceCalculationOption.TRACE_OPTION_AVERAGE:
                        m_updateOption = new FTSTraceUpdate.TraceUpdate_Average();
                        lastErrorMessage = "";
                        break;

                    case TraceCalculationOption.TRACE_OPTION_MIN:
                        m_updateOption = new FTSTraceUpdate.TraceUpdate_Min();
                        lastErrorMessage = "";
                        break;

                    case TraceCalculationOption.TRACE_OPTION_MAX:
                        m_updateOption = new FTSTraceUpdate.TraceUpdate_Max(); ;
                        lastErrorMessage = "";
                        break;

                    case TraceCalculationOption.TRACE_OPTION_SUBTRACT:
                        // Arithmetic and ratio options need source trace indices, so they have to
                        // be set through SetOption_Unary or SetOption_Binary; this setter rejects
                        // them.
                        throw new ArgumentException(
                            "Illegal TraceCalculationOption passed to Trace::option::set. ");

                    case TraceCalculationOption.TRACE_OPTION_ADD:
                        throw new ArgumentException(
                            "Illegal TraceCalculationOption passed to Trace::option::set. ");

                    case TraceCalculationOption.TRACE_OPTION_DIVIDE:
                        throw new ArgumentException(
                            "Illegal TraceCalculationOption passed to Trace::option::set. ");

                    case TraceCalculationOption.TRACE_OPTION_MULTIPLY:
                        throw new ArgumentException(
                            "Illegal TraceCalculationOption passed to Trace::option::set. ");

                    case TraceCalculationOption.TRACE_OPTION_TRANSMISSION:
                        throw new ArgumentException(
                            "Illegal TraceCalculationOption passed to Trace::option::set. ");

                    case TraceCalculationOption.TRACE_OPTION_ABSORBANCE:
                        throw new ArgumentException(
                            "Illegal TraceCalculationOption passed to Trace::option::set. ");

                    case TraceCalculationOption.TRACE_OPTION_REFLECTANCE:
                        throw new ArgumentException(
                            "Illegal TraceCalculationOption passed to Trace::option::set. ");

                    case TraceCalculationOption.TRACE_OPTION_KUBELKAMUNK:
                        throw new ArgumentException(
                            "Illegal TraceCalculationOption passed to Trace::option::set. ");

                    case TraceCalculationOption.TRACE_OPTION_LOG1R:
                        throw new ArgumentException(
                            "Illegal TraceCalculationOption passed to Trace::option::set. ");

                    case TraceCalculationOption.TRACE_OPTION_STITCH:
                        throw new ArgumentException(
                            "Illegal TraceCalculationOption passed to Trace::option::set. ");

                    case TraceCalculationOption.TRACE_OPTION_ENVELOPE:
                        m_updateOption = new FTSTraceUpdate.TraceUpdate_Envelope();
                        lastErrorMessage = "";
                        break;

                    default:
                        throw new ArgumentException(
                            "Illegal TraceCalculationOption passed to Trace::option::set. ");
                };
            }
            get
            {
                return m_updateOption.option;
            }
        }

        public void SetOption(FTSTraceUpdate.TraceRealTimeUpdateOption option)
        {
            // Unlike the other setters, this one leaves lastErrorMessage unchanged.
            m_updateOption = option;
        }

        public void SetOption_Unary(TraceCalculationOption option, ushort arg)
        {
            FTSTraceUpdate.TraceRealTimeUpdateOption_Unary u = FTSTraceUpdate.TraceRealTimeUpdateOption_Unary.Create(option);
            u.Argument = new FTSTraceUpdate.Update_Argument_Index(arg);
            m_updateOption = u;
            lastErrorMessage = "";
        }

        public void SetOption_Binary(TraceCalculationOption option, ushort arg1, ushort arg2)
        {
            FTSTraceUpdate.TraceRealTimeUpdateOption_Binary b = FTSTraceUpdate.TraceRealTimeUpdateOption_Binary.Create(option);
            b.Argument = new FTSTraceUpdate.Update_Argument_Index(arg1);
            b.Argument2 = new FTSTraceUpdate.Update_Argument_Index(arg2);
            m_updateOption = b;
            lastErrorMessage = "";
        }

        public FTSTraceUpdate.TraceRealTimeUpdateOption UpdateOption()
        {
            return m_updateOption;
        }


        // called on reset or when the underlying OSA instrument changes for some reason
        [return: MarshalAs(UnmanagedType.U1)]
        public bool Calculate(TraceCollection traces, ISpectrum updatedSpectrum, ushort currentIndex)
        {
            try
            {
                // the update algorithm rely on a lot of downcasting, something which should
                // be verified carefully when coding these algorithms, since downcasting a NULL pointer
                // will succeed, and then the application WILL crash at a later time...

                // so this function will first get the particular update option for this trace and then
                // try to execute it. Most of the code is in doing homework - finding the source traces,
                // verifying their integrity and so on. 

                // two unary and several binary operations, plus the fixed option is supported. This is the 
                // way to add new operations : first add an identifier in the TraceCalculationOption enum,
                // second make a new class inheriting from TraceRealTimeUpdateOption_Binary or _Unary,
                // and then the new case in this function.

                // If the option was fix, then don't do anything (this->option == TRACE_OPTION_FIX)
                // If the option was write, then fill the source data into the destination trace.
                // Else, do an arithmetic operation on the two source traces, and write the result to the
                //   data.
                FTSTraceMath.TraceMath operation = m_updateOption.GenerateOperator(traces, updatedSpectrum, new FTSTraceUpdate.Update_Argument_Index(currentIndex));


                if (null == operation)
                    return false;

                operation.DoOperation();

                TraceData_Spectrum spec = data as TraceData_Spectrum;
                if (null != spec)
                    spec.UpdateDisplaySpectrum(); // for transmission and others, this smooths the trace

                data.LastRealTimeUpdateOption = m_updateOption.ToString_Compact();
                lastErrorMessage = "";
            }
            catch (ConversionException)
            {
                // A unit conversion failure is swallowed and reported as success, leaving the data
                // and the last error unchanged.
                return true;
            }
            catch (System.Exception e)
            {
                // Other failures are recorded in lastErrorMessage for display, and false is
                // returned.
                lastErrorMessage = e.Message;
                return false;
            }

            return true;
        }

        public void Clear()
        {
            data.Clear();
            lastErrorMessage = null;
        }

        public void Free()
        {
            if (data != null)
            {
                data.Free();
            }

            // After Free, data is null, so Clear or Calculate on the same trace would throw;
            // Dispose and the finalizer may both call Free, which the null check allows.
            data = null;
            lastErrorMessage = null;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public bool IsAveraged()
        {
            return (m_updateOption.option == TraceCalculationOption.TRACE_OPTION_AVERAGE)?true:false;
        }

        #region Library Functions

        // for a trace-store, this function returns A if we have 1 traces, returns A & B if we have 2, A, B & C if we have 3 etc...
        public static string GetLetterStringFromIndex(uint index)
        {
            // 65 is the code of 'A', so index 0 gives "A", 1 gives "B" and so on; above 25 it goes
            // on into characters that are not letters.
            return new string((char)(index + 65u), 1);
        }

        #endregion

        [return: MarshalAs(UnmanagedType.U1)]
        public bool DependsOn(ushort traceIdx)
        {
            // With no update option, the trace depends on no other trace.
            if (null == m_updateOption)
                return false;

            return m_updateOption.DependsOn(traceIdx);
        }

        ~Trace()
        {
            Free();
        }

        [HandleProcessCorruptedStateExceptions]
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (disposing)
            {
                Free();
            }
            else
            {
                Free();
            }
        }

        public void Dispose()
        {
            Dispose(true);
            System.GC.SuppressFinalize(this);
        }

        #endregion

        #region Public Fields

        /// <summary>
        /// data contains the core data for this trace. 
        /// At the moment (version 1.0.3.21), there are 4 implementations of the interface TraceData::
        /// TraceData_Interferogram, TraceData_FunctionalData, TraceData_Spectrum and TraceData_SavedData.
        /// FunctionalData is basically the same thing as an FTS spectrum. Saved data is not yet
        /// implemented.
        /// </summary>
        public TraceData data;

        // for traces, the function below also determines if it is shown in the instant mode. 
        // for a stored, finalized trace, it is shown iff it's included in the activeTraces list
        public bool fShow;

        // it would be more clear to remove these two fields, but some code uses them, so they are kept as public...
        public ushort axis;
        public Color drawColor;

        public string lastErrorMessage;

        private FTSTraceUpdate.TraceRealTimeUpdateOption m_updateOption;

        #endregion
    }
}
