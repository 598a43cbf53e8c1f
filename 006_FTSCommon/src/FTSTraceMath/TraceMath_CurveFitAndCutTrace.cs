/*
 * Holds the shared base of the curve fit operations and the cut operation's x-range trimming.
 * TraceMath_CurveFit keeps an ordered x range. Through PrepareFit it checks that the input is
 * non-empty array data before binding a CurveFitting to it. TraceMath_CutTrace narrows a trace to
 * an x region given in any unit, and dispatches on whether the input is a function or array data.
 */
using System.Linq;

using FTSCommon;

namespace FTSTraceMath
{
    public abstract class TraceMath_CurveFit : TraceMath_UnaryOperator
    {
        /// <summary>
        /// Fit range in the input's x units, kept so that m_fitFromX ≤ m_fitToX; both are 0 until
        /// SetXAxisRange is called.
        /// </summary>
        protected double m_fitFromX;
        protected double m_fitToX;

        public TraceMath_CurveFit() : base()
        {
        }

        public void SetXAxisRange( double xMin, double xMax )
        {
            this.m_fitFromX = xMin;
            this.m_fitToX   = xMax;
            // Swaps the values when they arrive reversed: SetXAxisRange(5, 2) stores 2 and 5.
            MinMax.Order<double>( ref this.m_fitFromX, ref this.m_fitToX );

            return;
        }

        /// <summary>
        /// Called from DoMath, so these checks run when the operation executes.
        /// </summary>
        protected CurveFitting PrepareFit()
        {
            if (this.m_term1.IsFunction())
            {
                throw new CalculationFailureException("Cannot fit a function to another function");
            }
            if (this.m_term1.IsEmpty())
            {
                throw new CalculationFailureException("Cannot fit a function to an empty trace");
            }
            CurveFitting fitting = new CurveFitting();
            // Non-array data turns into null through the as-cast.
            fitting.SetArrayData(this.m_term1.GetData() as TraceData_ArrayData);
            return fitting;
        }

        protected Unit XAxisUnitOfInputTrace()
        {
            return this.m_term1.GetData().GetXAxisUnit();
        }
        protected Unit YAxisUnitOfInputTrace()
        {
            return this.m_term1.GetData().GetYAxisUnit();
        }
    }
    /**
     * Class cut a trace.
     * */
    public partial class TraceMath_CutTrace : TraceMath_UnaryOperatorOnXAxisRegion
    {
        public TraceMath_CutTrace(double lowLimit, double upperLimit, Unit limitUnit)
        {
            SetXAxisRegion(lowLimit, upperLimit, limitUnit);
        }

        protected override void CheckParameters()
        {
            // Equal limits pass; only a missing input or a reversed region is rejected.
            if (m_term1 == null)
            {
                throw new CalculationFailureException("No input Trace set");
            }
            else if (m_lowerLimit > m_upperLimit)
            {
                throw new CalculationFailureException("Trace cut, stop index is smaller than start index.");
            }
        }

        protected override void DoMath()
        {
            if (null != m_term1.GetData() as TraceData_FunctionalData)
            {
                DoMath_Function();
            }
            else
            {
                DoMath_Spectrum();
            }
        }

        private void DoMath_Function()
        {
            TraceData_FunctionalData data = m_term1.GetData() as TraceData_FunctionalData;
            double tmpMin = 0.0;
            double tmpMax = 0.0;
            // The cut limits are converted into the trace's x unit, with a default
            // AtmosphericEnvironment passed for the conversion.
            this.GetLimitsInUnitOfTrace( data.GetXAxisUnit(), new AtmosphericEnvironment(), ref tmpMin, ref tmpMax );

            // The range can only shrink: a function over 0..100 cut to 20..150 ends up over
            // 20..100.
            if (tmpMin > data.XMin())
            {
                data.SetXMin(tmpMin);    
            }

            if (tmpMax < data.XMax())
            {
                data.SetXMax(tmpMax);
            }
        }
    }
}
