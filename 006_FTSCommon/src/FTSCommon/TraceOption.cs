/*
 * Classifies trace calculation options as working on one trace or on two, and builds undo records
 * for traces. IsUnaryOption and IsBinaryOption give opposite answers for each option they list.
 * Both throw for STITCH and for any value they do not list, so a caller must handle that case
 * before asking either one. TraceUndoFactory creates the concrete TraceUndo_Spectrum,
 * TraceUndo_Clear or TraceUndo_Function record and returns it as the IDisposable TraceUndoInfo
 * base.
 */
using System;
using System.Runtime.InteropServices;

namespace FTSCommon
{
    public abstract class TraceOption
    {
        /// <summary>
        /// The U1 attribute marshals the bool return as a single byte when the method is reached
        /// through interop.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        public static bool IsUnaryOption(TraceCalculationOption option)
        {
            // Example: TRACE_OPTION_AVERAGE returns true, while TRACE_OPTION_ADD falls through to
            // the false group. These two groups must stay in step with IsBinaryOption, or an
            // option would count as both unary and binary, or as neither.
            switch (option)
            {
                case TraceCalculationOption.TRACE_OPTION_FIX:
                case TraceCalculationOption.TRACE_OPTION_WRITE:
                case TraceCalculationOption.TRACE_OPTION_MIN:
                case TraceCalculationOption.TRACE_OPTION_MAX:
                case TraceCalculationOption.TRACE_OPTION_ENVELOPE:
                case TraceCalculationOption.TRACE_OPTION_FD_DERIVATIVE:
                case TraceCalculationOption.TRACE_OPTION_SG_DERIVATIVE:
                case TraceCalculationOption.TRACE_OPTION_FIT_GAUSSIAN:
                case TraceCalculationOption.TRACE_OPTION_FIT_LORENTZIAN:
                case TraceCalculationOption.TRACE_OPTION_FIT_POLYNOMIAL:
                case TraceCalculationOption.TRACE_OPTION_AVERAGE:
                    return true;
                case TraceCalculationOption.TRACE_OPTION_SUBTRACT:
                case TraceCalculationOption.TRACE_OPTION_ADD:
                case TraceCalculationOption.TRACE_OPTION_DIVIDE:
                case TraceCalculationOption.TRACE_OPTION_MULTIPLY:
                case TraceCalculationOption.TRACE_OPTION_TRANSMISSION:
                case TraceCalculationOption.TRACE_OPTION_ABSORBANCE:
                case TraceCalculationOption.TRACE_OPTION_REFLECTANCE:
                case TraceCalculationOption.TRACE_OPTION_KUBELKAMUNK:
                case TraceCalculationOption.TRACE_OPTION_LOG1R:
                    return false;
                // STITCH shares the default label, so it throws exactly like an unknown enum
                // value.
                case TraceCalculationOption.TRACE_OPTION_STITCH:
                default:
                    throw new Exception("Illegal TraceCalculationOption presented to TraceCalculationOption::IsUnaryOption");
            }
        }
        /// <summary>
        /// For every option that does not throw, this returns the negation of IsUnaryOption.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]public static bool IsBinaryOption(TraceCalculationOption option)
        {
            switch (option)
            {
                case TraceCalculationOption.TRACE_OPTION_FIX:
                case TraceCalculationOption.TRACE_OPTION_WRITE:
                case TraceCalculationOption.TRACE_OPTION_MIN:
                case TraceCalculationOption.TRACE_OPTION_MAX:
                case TraceCalculationOption.TRACE_OPTION_ENVELOPE:
                case TraceCalculationOption.TRACE_OPTION_FD_DERIVATIVE:
                case TraceCalculationOption.TRACE_OPTION_SG_DERIVATIVE:
                case TraceCalculationOption.TRACE_OPTION_FIT_GAUSSIAN:
                case TraceCalculationOption.TRACE_OPTION_FIT_LORENTZIAN:
                case TraceCalculationOption.TRACE_OPTION_FIT_POLYNOMIAL:
                case TraceCalculationOption.TRACE_OPTION_AVERAGE:
                    return false;
                case TraceCalculationOption.TRACE_OPTION_SUBTRACT:
                case TraceCalculationOption.TRACE_OPTION_ADD:
                case TraceCalculationOption.TRACE_OPTION_DIVIDE:
                case TraceCalculationOption.TRACE_OPTION_MULTIPLY:
                case TraceCalculationOption.TRACE_OPTION_TRANSMISSION:
                case TraceCalculationOption.TRACE_OPTION_ABSORBANCE:
                case TraceCalculationOption.TRACE_OPTION_REFLECTANCE:
                case TraceCalculationOption.TRACE_OPTION_KUBELKAMUNK:
                case TraceCalculationOption.TRACE_OPTION_LOG1R:
                    return true;
                case TraceCalculationOption.TRACE_OPTION_STITCH:
                default:
                    throw new Exception("Illegal TraceCalculationOption presented to TraceCalculationOption::IsBinaryOption");
            }
        }
    }//End Class TraceOption
    /// <summary>
    /// Subclasses supply Type(). TraceUndoFactory never sets m_traceIndex, so whatever stores a
    /// record has to fill it in.
    /// </summary>
    public abstract class TraceUndoInfo : IDisposable
    {
        public ushort m_traceIndex;
        public abstract int Type();
        private void Cleanup()
            {
            }
        /// <summary>
        /// Cleanup has an empty body, so the base class releases nothing itself; an override
        /// handles its own resources when disposing is true.
        /// </summary>
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)]bool disposing)
            {
                if (disposing)   
                   Cleanup();
            }
        /// <summary>
        /// SuppressFinalize after Dispose(true) stops the GC from finalizing an object that has
        /// already been cleaned up. Calling Dispose twice only repeats the empty Cleanup.
        /// </summary>
        public void Dispose() 
            {           
                 Dispose(true);
                 GC.SuppressFinalize(this);    
            }
    }//End Class TraceUndoInfo
    public abstract class TraceUndoFactory
    {
        public static TraceUndoInfo SetSpectrumInfo(TraceData_ArrayData trace)
        {
            TraceUndo_Spectrum retVal = new TraceUndo_Spectrum();
            // The saved state is whatever TraceData_ArrayData.Create builds from
            // trace.GetSpectrum(). A null trace throws here, so the record is never returned.
            retVal.spectrumData = TraceData_ArrayData.Create(trace.GetSpectrum());
            return retVal;
        }
        public static TraceUndoInfo SetToClear()
        {
            // A clear record carries no trace data of its own.
            return new TraceUndo_Clear();
        }
        public static TraceUndoInfo SetFunctionInfo(TraceData_FunctionalData f)
        {
            TraceUndo_Function retVal = new TraceUndo_Function();
            // The 'as' cast yields null rather than throwing if Clone returns some other type, so
            // data can end up null.
            retVal.data = f.Clone() as TraceData_FunctionalData;
            return retVal;
        }
    }//End Class TraceUndoFactory
}
