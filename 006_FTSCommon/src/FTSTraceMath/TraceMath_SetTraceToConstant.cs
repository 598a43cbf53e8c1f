/*
 * Overwrites every sample of an existing, non-empty array output trace with one constant value.
 * The input trace is never read, and functional or empty outputs are rejected.
 */
namespace FTSTraceMath
{
    using System;
    using FTSCommon;

    public class TraceMath_SetTraceToConstant : TraceMath_UnaryOperator
    {
        /// <summary>
        /// The constant value in the unit of the trace to be set.
        /// </summary>
        public float ConstantValue;

        public TraceMath_SetTraceToConstant([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool doNotify)
            : base(doNotify)
        {
            // Zero is written unless ConstantValue is changed before the operation runs.
            ConstantValue = 0;
        }

        public TraceMath_SetTraceToConstant()
            : base()
        {
            ConstantValue = 0;
        }

        // parameter checking takes place in setter methods
        protected override void CheckParameters() { }

        protected override void DoMath()
        {
            // This check comes first so that a functional output fails with this message. Without
            // it the failed array cast below would report it as an empty trace.
            if (this.m_output.IsFunction())
            {
                throw new System.ArgumentException("The output to an assignment cannot be a functional trace. ");
            }

            TraceData_ArrayData outputArray = this.m_output.GetData() as TraceData_ArrayData;
            if (null != outputArray && !outputArray.IsEmpty())
            {
                ISpectrum spectrum = outputArray.GetSpectrum();
                for (uint i = 0; i < spectrum.Length; ++i)
                {
                    spectrum[i] = ConstantValue;
                }
                // For example, Length 3 and ConstantValue 2.5 leave the samples 2.5, 2.5, 2.5. The
                // y limits are then recomputed to match the new values.
                spectrum.UpdateYLimits();
            }
            else
            {
                throw new System.ArgumentException("The output to an assignment cannot be an empty trace. ");
            }
        }
    }
}
