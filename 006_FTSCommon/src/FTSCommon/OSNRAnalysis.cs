using System;
using System.Runtime.InteropServices;


namespace FTSCommon
{
    public class OSNRAnalysis : AnalysisOnArrayData
    {
        public OSNRData m_osnrData;
        private FTSAnalysis m_analyzer;

        #region Constructor
        public OSNRAnalysis()
            : base()
        {
            m_analysisSetup = new TraceAnalysisSettings();
            m_analyzer = new FTSLibAnalysisInterface();
        }
        #endregion

        #region BaseAnalysis Members

        public override string Name
        {
            get { return "OSNR Analysis"; }
        }

        public override string Description
        {
            get { return "Performs OSNR (WDM) Spectrum Analysis"; }
        }

        public override AnalysisResult Result
        {
            get
            {
                OSNRData r = m_osnrData;
                if (null == r)
                {// If osnrData is null, return a default constructed object of the appropriate type.
                    // With no analysis run yet, a new OSNRData(1) is returned, so callers never
                    // see null.
                    return new OSNRData(1);
                }
                return r;
            }
            set
            {
                OSNRData r = value as OSNRData;
                if (null == r)// Validate
                {
                    // A null value also lands here, and value.GetType() then throws
                    // NullReferenceException before the ArgumentException.
                    throw new ArgumentException("Illegal type of data passed to OSNRAnalysis::Result::set. Parameter type was: " + value.GetType().ToString());
                }
                m_osnrData = r;
            }
        }
        #endregion

        [return: MarshalAs(UnmanagedType.U1)]
        public override bool IsValidInputTrace(TraceData A_0)
        {
            if (null == A_0)
            {
                return (false);
            }
            if (A_0.IsInterferogram())
            {
                return (false);
            }
            if (UnitProperties.IsPowerUnit(A_0.GetYAxisUnit()) == false)
            {
                return (false);
            }
            // Only spectrum traces get the emission-type and length checks; other
            // non-interferogram power traces pass.
            if (A_0 is TraceData_Spectrum)
            {
                TraceData_Spectrum spectrumTrace = A_0 as TraceData_Spectrum;
                if (spectrumTrace.GetSpectrum().Type != SpectrumType.TYPE_EMISSION)
                {
                    return (false);
                }
                else if (spectrumTrace.GetSpectrum().Length <= 0)
                {
                    return (false);
                }
            }
            return (true);
        }

        public override void SetArrayData(TraceData_ArrayData data)
        {         
            Unit displayedUnit = Unit.Create((int)data.GetDisplayedSpectrum().yAxisUnit);
            // With normalized displayed values, a clone is analysed so the stored spectrum stays
            // in its own units.
            if (displayedUnit.IsNormalized())
            {
                ISpectrum spectrum = data.GetSpectrum().Clone();
                // The clone is converted to the displayed x unit, and its y values to the
                // normalized form of the stored y unit.
                Unit.Create((int)data.GetDisplayedSpectrum().xAxisUnit).ConvertSpectrumTo(spectrum);

                Unit targetUnit = Unit.Create((int)data.GetSpectrum().yAxisUnit);
                new UnitConversions().GetNormalizedEquivalent(targetUnit).ConvertSpectrumTo(spectrum);

                SetData(spectrum);         
            }
            else
            {
                SetData(data.GetSpectrum());
            }

            // Offset and scale come from the trace either way, after the data has been set.
            SetScalingFactors(data.Offset, data.ScaleFactor);
        }

        protected virtual void CheckInputData()
        {
            ISpectrum data = m_analyzedData;
            if (data == null)
            {
                throw new ArgumentNullException("Error in input to OSNRAnalysis::RunAnalysis. Spectrum to analyze is null.");
            }
            if (data.Length == 0)
            {
                throw new ArgumentException("Error in input to OSNRAnalysis::RunAnalysis. Spectrum to analyze is empty.");
            }
            // Non-emission data such as transmission is rejected even when it is not empty.
            if (m_analyzedData.Type != SpectrumType.TYPE_EMISSION)
            {
                throw new ArgumentException("Error in input to OSNRAnalysis::RunAnalysis. Input data is not a spectrum.");
            }
        }
    }
}
