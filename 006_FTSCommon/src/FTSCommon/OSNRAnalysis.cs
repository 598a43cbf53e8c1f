/*
 * Computes OSNR at signal positions already stored in the OSNRData result. RunAnalysis converts
 * each position into the spectrum's x unit and hands all of them to the library's OSNR_Ext. It
 * then writes power, noise and OSNR per signal, plus two noise points per signal, back into the
 * same result. SetArrayData may first rebuild a normalized display into the normalized form of the
 * raw y unit. The analysis keeps its own FTSLibAnalysisInterface and its own
 * TraceAnalysisSettings.
 */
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
            // A fresh settings object is created here instead of relying on the base class to
            // provide one.
            m_analysisSetup = new TraceAnalysisSettings();
            m_analyzer = new FTSLibAnalysisInterface();
        }
        #endregion

        #region BaseAnalysis Members

        public override System.Drawing.Image Icon { get { return null; } }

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
                    // The default result is built with 1 as its constructor argument.
                    return new OSNRData(1);
                }
                return r;
            }
            set
            {
                OSNRData r = value as OSNRData;
                if (null == r)// Validate
                {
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
            // Only power y units are accepted, since the library returns power and noise in dBm.
            if (UnitProperties.IsPowerUnit(A_0.GetYAxisUnit()) == false)
            {
                return (false);
            }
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
            // When the displayed y unit is normalized, a clone is built: first its x axis is put
            // in the displayed x unit, then its y axis in the normalized equivalent of the raw
            // unit. Otherwise the raw spectrum is used directly.
            Unit displayedUnit = Unit.Create((int)data.GetDisplayedSpectrum().yAxisUnit);
            if (displayedUnit.IsNormalized())
            {
                ISpectrum spectrum = data.GetSpectrum().Clone();
                Unit.Create((int)data.GetDisplayedSpectrum().xAxisUnit).ConvertSpectrumTo(spectrum);

                Unit targetUnit = Unit.Create((int)data.GetSpectrum().yAxisUnit);
                new UnitConversions().GetNormalizedEquivalent(targetUnit).ConvertSpectrumTo(spectrum);

                SetData(spectrum);         
            }
            else
            {
                SetData(data.GetSpectrum());
            }

            SetScalingFactors(data.Offset, data.ScaleFactor);
        }

        /// <summary>
        /// Takes the signal positions of the result (set from the PeakTrack result) and lets the
        /// library find power, noise and OSNR (0.1 nm reference bandwidth) at each of them; the
        /// two noise points of peak i go to NA_Pos/NA_Level[2i] and [2i+1].
        /// </summary>
        public override unsafe void RunAnalysis()
        {
            SetupData();
            CheckInputData();
            OSNRData result = m_osnrData;
            int n = result.Number;
            // Taken from the analysed spectrum's sensors, or from the defaults, and used for both
            // directions of conversion, so positions map back consistently.
            AtmosphericEnvironment env = new AtmosphericEnvironment(m_analyzedData);
            Unit dataXUnit = Unit.Create((int)m_analyzedData.xAxisUnit);
            float[] center = new float[n], power = new float[n], noise = new float[n], osnr = new float[n];
            // Two noise points per signal, so these arrays have 2n entries.
            float[] noisePt = new float[2 * n], noiseLevel = new float[2 * n];
            for (int i = 0; i < n; i++)
            {
                center[i] = (float)dataXUnit.ConvertValueTo(result.Position[i], result.xAxisUnit, env);
            }
            int r;
            // The arrays are pinned so that the native call sees stable addresses; the count is
            // passed as uint.
            fixed (float* c = center, p = power, no = noise, os = osnr, np = noisePt, nl = noiseLevel)
            {
                r = m_analyzer.OSNR_Ext(m_analyzedData as Spectrum, c, p, no, os, (uint)n, 0.1f, np, nl);
            }
            // Any nonzero code throws before anything is copied, so the result keeps its earlier
            // power, noise and OSNR values.
            if (0 != r)
            {
                throw new Exception(String.Format("Failed to calculate the OSNR. Error returned was: {0:D}", r));
            }
            for (int i = 0; i < n; i++)
            {
                result.Power_dBm[i] = power[i];
                result.Noise_dBm[i] = noise[i];
                result.OSNR_dB[i] = osnr[i];
            }
            for (int i = 0; i < 2 * n; i++)
            {
                // Noise positions come back in the spectrum's x unit and are converted to the
                // result's x unit with the same environment.
                result.NA_Pos[i] = result.xAxisUnit.ConvertValueTo(noisePt[i], dataXUnit, env);
                result.NA_Level[i] = noiseLevel[i];
            }
            SetTimeStamp(result);
        }

        /// <summary>
        /// Null, empty and non-emission spectra are rejected in that order.
        /// </summary>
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
            if (m_analyzedData.Type != SpectrumType.TYPE_EMISSION)
            {
                throw new ArgumentException("Error in input to OSNRAnalysis::RunAnalysis. Input data is not a spectrum.");
            }
        }
    }
}
