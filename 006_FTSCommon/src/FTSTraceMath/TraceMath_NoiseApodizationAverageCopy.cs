/*
 * Trace operations that add random noise at a requested SNR, apodize with a native window type,
 * form a rolling average of two traces, or copy a trace. Each checks its parameters in
 * CheckParameters and does its work in a DoMath variant. Noise and apodization change the output
 * trace's native spectrum in place. The average copies or averages depending on whether the output
 * is one of its inputs. Averaging runs through the native FTS_UpdateRollingSpectrumAverage, and
 * only when both traces match in length, type, x range and acquisition settings.
 */
using System;

using FTSCommon;

namespace FTSTraceMath
{
    public class TraceMath_AddNoiseToTrace : TraceMath_UnaryOperator
    {
        /// <summary>
        /// Requested SNR in dB; must be 0 or more.
        /// </summary>
        protected float m_desiredSNR;

        public TraceMath_AddNoiseToTrace(float SNR)
        {
            m_desiredSNR = SNR;
        }

        protected override void CheckParameters()
        {
            if (this.m_term1.IsFunction())
            {
                throw new CalculationFailureException("Cannot add noise to a function");
            }
            // An SNR of 0 passes and gives noise with a sigma equal to the peak.
            if (this.m_desiredSNR < 0.0f)
            {
                throw new CalculationFailureException("Cannot produce a trace with a negative SNR.");
            }
        }

        /// <summary>
        /// Adds Gaussian noise whose standard deviation is the trace's peak magnitude divided by
        /// the SNR (given in dB, as an amplitude ratio).
        /// </summary>
        protected unsafe override void DoMath()
        {
            // Works on the output trace in place.
            spectrum_t* output = GetOutputTrace();
            // The peak is the largest absolute value; an all-zero trace gives sigma 0 and stays
            // unchanged.
            float peak = 0.0f;
            for (uint i = 0; i < output->length; i++)
            {
                peak = Math.Max(peak, Math.Abs(output->I[i]));
            }
            // Example: a peak of 2.0 and an SNR of 20 dB give 10^(20/20) = 10, so sigma = 0.2.
            double sigma = peak / Math.Pow(10.0, m_desiredSNR / 20.0);
            Random random = new Random();
            for (uint i = 0; i < output->length; i++)
            {
                // NextDouble lies in [0, 1), so u1 lies in (0, 1] and Log is never taken of 0.
                double u1 = 1.0 - random.NextDouble();
                double u2 = random.NextDouble();
                // Box-Muller transform: the two uniform values give one normal sample with
                // standard deviation sigma, which is added to the point.
                output->I[i] += (float)(sigma * Math.Sqrt(-2.0 * Math.Log(u1)) * Math.Cos(2.0 * Math.PI * u2));
            }
        }
    }

    public class TraceMath_Apodization : TraceMath_UnaryOperator
    {
        /// <summary>
        /// Window type code passed to FTS_Apodisation; CheckParameters accepts 0 to 11.
        /// </summary>
        protected Byte m_type;

        public TraceMath_Apodization(Byte type)
        {
            m_type = type;
        }

        public Byte Type
        {
            set { this.m_type = value; }
        }

        protected override void CheckParameters()
        {
            if (m_term1.IsFunction())
            {
                throw new CalculationFailureException("Cannot apodize a function");
            }
            if (m_type >= 12)
            {
                throw new CalculationFailureException("Illegal type argument to TraceMath_Apodization::DoOperation.");
            }
        }

        protected unsafe override void DoMath()
        {
            spectrum_t* sp = this.GetOutputTrace();
            // A nonzero return from the native call means failure and becomes a
            // CalculationFailureException.
            if (Module1.FTS_Apodisation(sp, this.m_type) != 0)
            {
                throw new CalculationFailureException( "Failed to perform the apodization on the trace." );
            }
        }
    }

    public class TraceMath_Average : TraceMath_BinaryOperator
    {
        /// <summary>
        /// Count passed to the native rolling average; 0 unless set through the constructor or
        /// AverageNum.
        /// </summary>
        protected uint m_rollingAverageNum = 0;

        public TraceMath_Average(uint averageNum)
        {
            m_rollingAverageNum = averageNum;
        }

        public TraceMath_Average()
        {
        }

        public uint AverageNum
        {
            set { this.m_rollingAverageNum = value; }
        }

        protected override void CheckParameters()
        {
            this.CheckParametersExists();
            // Terms of different types are refused with an ArgumentException before any data is
            // touched.
            if (m_term2.GetData().Type != m_term1.GetData().Type)
            {
                throw new ArgumentException( "Could not calculate trace "
                    + this.m_output.ToString()
                    + ". Inputs are of different types.");
            }
            // The x-range asserts run only when the output is a separate trace and both inputs are
            // array traces of the same length; minimum and maximum are checked in turn.
            if (!this.Term1IsOutput() && !this.Term2IsOutput())
            {
                TraceMathArgument term = m_term2;
                if (!m_term1.IsFunction() && !term.IsFunction() && this.BothTermsHaveSameLength(m_term1, term))
                {
                    this.AssertTracesHaveSameXMin(m_term1, term);
                }
                if (!m_term1.IsFunction() && !term.IsFunction() && this.BothTermsHaveSameLength(m_term1, term))
                {
                    this.AssertTracesHaveSameXMax(m_term1, term);
                }
            }
        }

        protected override void DoMath_OutputIsTerm1()
        {
            // The output already holds term1, so term2 is averaged into it.
            this.DoMath_OutputIsInput(this.m_output, this.m_term2);
        }

        protected override void DoMath_OutputIsTerm2()
        {
            // The output already holds term2, so term1 is averaged into it.
            this.DoMath_OutputIsInput(this.m_output, this.m_term1);
        }

        protected override unsafe void DoMath_OutputDisjointFromInput()
        {
            // Term1 is copied first so that the native call can average term2 into the output's
            // raw data.
            this.m_output.CopyDataToTrace(this.m_term1.GetData());
            if (this.CanAverage(this.m_term1, this.m_term2))
            {
                if( 0 != Module1.FTS_UpdateRollingSpectrumAverage( GetOutputArray().GetRawData(), GetTerm2Array().GetRawData(), m_rollingAverageNum ) ) {
                    throw new CalculationFailureException( "Failed to calculate the average of two traces." );
                }
            }
            else
            {
                // Raised whenever CanAverage is false, whichever of its checks failed.
                throw new ArgumentException( "Cannot calculate the average of two traces with different length." );
            }
        }

        protected bool CanAverage ( TraceMathArgument arg1, TraceMathArgument arg2 )
        {
            // Equal length already implies that both terms are arrays; evaluation stops at the
            // first check that fails.
            return this.BothTermsHaveSameLength(arg1, arg2) && this.BothTermsHaveSameType(arg1, arg2) && this.TracesHaveSameXMin(arg1, arg2) && this.TracesHaveSameXMax(arg1, arg2) && this.BothTermsHaveSameAcquisitionSettings(arg1, arg2);
        }

        protected bool BothTermsAreArrays ( TraceMathArgument arg1, TraceMathArgument arg2 )
        {
            return !arg1.IsFunction() && !arg2.IsFunction();
        }

        protected bool BothTermsHaveSameLength ( TraceMathArgument arg1, TraceMathArgument arg2 )
        {
            TraceData_ArrayData data = arg1.GetData() as TraceData_ArrayData;
            TraceData_ArrayData data2 = arg2.GetData() as TraceData_ArrayData;
            bool bSameLength;

            // A function or any other non-array data on either side gives false.
            if ( ( null != data ) && ( null != data2 ) )
            {
                if( data.GetSpectrum().Length == data2.GetSpectrum().Length )
                    bSameLength = true;
                else
                    bSameLength = false;
            }
            else {
                bSameLength = false;
            }

            return bSameLength;
        }

        protected bool BothTermsHaveSameType(TraceMathArgument arg1, TraceMathArgument arg2)
        {
            return arg1.GetData().Type == arg2.GetData().Type;
        }

        protected bool TermsHaveSameXAxisRange(TraceMathArgument arg1, TraceMathArgument arg2)
        {
            if (!this.TracesHaveSameXMin(arg1, arg2))
            {
                return false;
            }
            return this.TracesHaveSameXMax(arg1, arg2);
        }

        protected bool BothTermsHaveSameAcquisitionSettings(TraceMathArgument arg1, TraceMathArgument arg2)
        {
            FTSpectrum spec1, spec2;
            CCDSpectrum cspec1, cspec2;

            TraceData_ArrayData data = arg1.GetData() as TraceData_ArrayData;
            TraceData_ArrayData data2 = arg2.GetData() as TraceData_ArrayData;

            // Only like pairs are compared: two FT spectra on apodisation, sensitivity and
            // resolution mode, and two CCD spectra on integration time; mixed or other spectra
            // pass.
            if ((null != data) && (null != data2))
            {
                spec1 = data.GetSpectrum() as FTSpectrum;
                spec2 = data2.GetSpectrum() as FTSpectrum;
                if ((null != spec1) && (null != spec2))
                {
                    if (spec1.Apodisation != spec2.Apodisation)
                    {
                        return false;
                    }
                    if (spec1.SensitivityMode != spec2.SensitivityMode)
                    {
                        return false;
                    }
                    if (spec1.ResolutionMode != spec2.ResolutionMode)
                    {
                        return false;
                    }
                }
                cspec1 = data.GetSpectrum() as CCDSpectrum;
                cspec2 = data2.GetSpectrum() as CCDSpectrum;
                // Integration times are compared with a float.Epsilon tolerance.
                if ((null != cspec1) && (null != cspec2) && (Math.Abs(cspec1.IntegrationTime_s - cspec2.IntegrationTime_s) > float.Epsilon))
                {
                    return false;
                }
            }
            return true;
        }

        protected unsafe void DoMath_OutputIsInput(TraceMathArgument arg1, TraceMathArgument arg2)
        {
            // With a function on either side nothing is done, and arg1 keeps its data.
            if (arg2.IsFunction() || arg1.IsFunction())
            {
                return;
            }
            if (this.CanAverage(arg1, arg2))
            {
                // Matching traces are averaged in place into arg1.
                if (0 != Module1.FTS_UpdateRollingSpectrumAverage( (arg1.GetData() as TraceData_ArrayData).GetRawData(), (arg2.GetData() as TraceData_ArrayData).GetRawData(), this.m_rollingAverageNum))
                {
                    throw new CalculationFailureException( "Failed to calculate the average of two traces." );
                }
                return;
            }
            // Traces that cannot be averaged replace arg1's data with a copy of arg2.
            arg1.CopyDataToTrace(arg2.GetData());
        }


    }

    public class TraceMath_Copy : TraceMath_UnaryOperator
    {
        public bool KeepStrings = false;

        /// <summary>
        /// doNotify is passed on to the base constructor.
        /// </summary>
        public TraceMath_Copy( bool doNotify ) : base( doNotify )
        {
        }

        public TraceMath_Copy()
        {
        }

        protected override void CheckParameters()
        {
            return;
        }

        protected override void DoMath()
        {
            // The output argument's own CopyDataToTrace decides how the data is stored.
            this.m_output.CopyDataToTrace(this.m_term1.GetData());
        }
    }
}
