namespace FTSTraceMath
{
    using FTSCommon;

    public abstract class TraceMath_UnaryOperatorOnXAxisRegion : TraceMath_UnaryOperator
    {
        /// <summary>
        /// limits of the x axis region on which the operator is performed.
        /// </summary>
        protected double m_lowerLimit;
        protected double m_upperLimit;
        /// <summary>
        /// unit of the limits or null if the limits have the unit of the converted trace
        /// </summary>
        protected FTSCommon.Unit m_limitUnit;

        /// <summary>
        /// default constructor
        /// </summary>
        public TraceMath_UnaryOperatorOnXAxisRegion()
        {
        }

        /// <summary>
        /// Specifies the region on the x axis on which the operation is performed.
        /// </summary>
        /// <param name="lowLimit"></param>
        /// <param name="upperLimit"></param>
        /// <param name="limitUnit"></param>
        public void SetXAxisRegion(double lowLimit, double upperLimit, FTSCommon.Unit limitUnit)
        {
            this.m_lowerLimit = lowLimit;
            this.m_upperLimit = upperLimit;
            this.m_limitUnit = limitUnit;
        } /* SetXAxisRegion() */

        /// <summary>
        /// Convert the limits into the unit of the trace
        /// </summary>
        protected void GetLimitsInUnitOfTrace(FTSCommon.Unit spectrumXAxisUnit, FTSCommon.AtmosphericEnvironment environment, ref double lowerLimit, ref double upperLimit)
        {
            lowerLimit = m_lowerLimit;
            upperLimit = m_upperLimit;
            // With a null m_limitUnit the limits are already in trace units and are used as they
            // are.
            if (this.m_limitUnit != null)
            {
                // revert the limits, if they have inverse sense, for instance
                // converting nm -> eV
                lowerLimit = spectrumXAxisUnit.ConvertValueTo(m_lowerLimit, m_limitUnit.ToInt(), environment);
                upperLimit = spectrumXAxisUnit.ConvertValueTo(m_upperLimit, m_limitUnit.ToInt(), environment);
                // Conversions that reverse order (wavelength to energy) can swap the limits, so
                // they are put back in ascending order.
                FTSCommon.MinMax.Order<double>(ref lowerLimit, ref upperLimit);
            }
        } /* end of GetLimitsInUnitOfTrace() */

        /// <summary>
        /// The sample indices of the output spectrum that lie within the limits, in the unit of the
        /// stored spectrum (the trace may be displayed in another).
        /// </summary>
        protected unsafe void GetIndexRangeInTrace(TraceData_ArrayData trace, ref uint fromIndex, ref uint toIndex)
        {
            double lower = 0.0;
            double upper = 0.0;
            this.GetLimitsInUnitOfTrace(Unit.Create((int)trace.GetSpectrum().xAxisUnit), new AtmosphericEnvironment(trace.GetSpectrum()), ref lower, ref upper);
            double from = trace.GetSpectrum().GetIndexAtX(lower);
            double to = trace.GetSpectrum().GetIndexAtX(upper);
            FTSCommon.MinMax.Order<double>(ref from, ref to);
            fromIndex = (uint)System.Math.Ceiling(from);
            toIndex = (uint)System.Math.Floor(to);
        }
    }
}
