/*
 * Computes chromaticity coordinates x, y and z, main wavelength, colour purity and correlated
 * colour temperature of a calibrated emission spectrum by calling the FTSAnalysis library. Callers
 * give the spectrum through SetArrayData (or the inherited SetData), may set a resolution in
 * wavenumbers and a y threshold, and then call RunAnalysis. RunAnalysis prepares the data, clears
 * the shared ColorData result, validates the input, and then chooses a path by x unit. Spectra
 * already in nanometres go to the library unchanged. Any other spectrum is first cloned and
 * converted to wavelength in air. Every input check writes a failure reason into the result before
 * it throws, so the result still tells why a run stopped.
 */
using System;
using System.Linq;
using System.Runtime.InteropServices;

namespace FTSCommon
{
    public class ColorAnalysis : AnalysisOnArrayData, IResolutionDependentAnalysis, IAnalysisWithThreshold
    {
        /// <summary>
        /// Written by SetResult and cleared at the start of each run; callers holding this object
        /// see it change in place.
        /// </summary>
        public ColorData m_result;
        /// <summary>
        /// Spectral resolution in wavenumbers. SetupAnalyzer starts it at 1, and only the
        /// frequency-space path hands it to the library.
        /// </summary>
        protected float resolution_wnr;

        #region Constructor
        public ColorAnalysis( FTSAnalysis A_0 )
            : base()
        {
            // Both constructors go through SetupAnalyzer; this one lets the caller supply the
            // library interface, for instance a different FTSAnalysis implementation.
            SetupAnalyzer(A_0);
        }
        public ColorAnalysis()
            : base()
        {
            SetupAnalyzer(new FTSLibAnalysisInterface());
        }
        #endregion

        #region Functions

        /// <summary>
        /// Essentialy the same as SetData(ISpectrum,double)
        /// </summary>
        public override void SetArrayData(TraceData_ArrayData data)
        {
            // A null trace is ignored, so the spectrum set earlier stays in place.
            if (null != data)
            {
                SetData(data.GetSpectrum());
                SetScalingFactors(data.Offset, data.ScaleFactor);
            }
        }

        #endregion

        #region IResolutionDependentAnalysis Members

        public virtual void SetSpectralResolution(double spectrumResolution_wnr)
        {
            // Narrowed to float here because the library call takes a float resolution.
            resolution_wnr = (float)spectrumResolution_wnr;
        }

        #endregion

        #region IAnalysisWithThreshold Members

        public virtual PhyscialValue Threshold
        {
            get
            {
                // The threshold lives in the shared m_analysisSetup; SetupAnalyzer starts it at -1
                // with no unit.
                return m_analysisSetup.yThreshold;
            }
            set
            {
                m_analysisSetup.yThreshold = value;
            }
        }

        #endregion

        #region BaseAnalysis Members

        public override string Name
        {
            get { return "Color Analysis"; }
        }

        public override string Description
        {
            get { return "Calculates the Chromaticity Coordinates from a Visible Spectrum"; }
        }

        public override AnalysisResult Result
        {
            get
            {
                ColorData r = m_result;
                // A missing result yields a fresh empty ColorData, so the getter never returns
                // null, but changes made to that object are not kept.
                if (null == r)
                {// If result is null, return a default constructed object of the appropriate type.
                    return new ColorData();
                }
                return r;
            }
            set
            {
                ColorData r = value as ColorData;
                if (null == r)// Validate
                {
                    throw new ArgumentException("Illegal type of data passed to ColorAnalysis::Result::set. Parameter type was: " + value.GetType().ToString());
                }
                m_result = r;
            }
        }

        public override void RunAnalysis()
        {
            // SetupData must run first because every later step reads m_analyzedData.
            SetupData();

            // Cleared before the checks, so a failure reason written by CheckInputData is the one
            // left in the result.
            m_result.Clear();
            CheckInputData();

            // Wavelength in air or in vacuum is passed through as is; wavenumber, frequency or
            // energy axes go through a temporary converted copy.
            if (XAxisUnitInNanoMeters())
            {
                DoAnalysis_SpectrumInNanoMeters();
            }
            else
            {
                DoAnalysis_SpectrumInFrequencySpace();
            }
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public override bool IsValidInputTrace(TraceData A_0)
        {
            // Rejects null traces, interferograms and uncalibrated y units; spectrum traces must
            // also be emission spectra with at least one point.
            if (null == A_0)
            {
                return (false);
            }
            if (A_0.IsInterferogram())
            {
                return (false);
            }
            if (UnitProperties.IsCalibratedUnit(A_0.GetYAxisUnit()) == false)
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
                if (spectrumTrace.GetSpectrum().Length <= 0)
                {
                    return (false);
                }
            }

            // The spectrum must cover enough of the visibe spectrum
            AtmosphericEnvironment normalEnv = new AtmosphericEnvironment();
            Unit_Spectrum_WavelengthUnit convBuddy = new Unit_X_nm_air();
            // Both ends are converted to nm in air under the default environment of 20 °C, 1013
            // hPa and relative humidity 0.5. For example, a trace from 14000 to 27000 cm⁻¹ maps to
            // about 714 and 370 nm.
            double nmMin = convBuddy.ConvertValueTo(A_0.XMin(), A_0.GetXAxisUnit(),normalEnv);
            double nmMax = convBuddy.ConvertValueTo(A_0.XMax(), A_0.GetXAxisUnit(),normalEnv);
            // Frequency-like units run opposite to wavelength, so XMin may map to the larger
            // value; ordering makes nmMin the lower end.
            MinMax.Order(ref nmMin, ref nmMax);
            // Both bounds are strict: the trace must reach below 379 nm and beyond 699 nm, so a
            // trace from exactly 379 to 700 nm is rejected.
            if ((nmMin < 379.0) && (nmMax > 699.0))
            {
                return (true);
            }
            return (false);
        }

        #endregion

        #region Internal analysis functions
        protected void SetupAnalyzer(FTSAnalysis A_0)
        {
            // m_analysisSetup must already exist when this runs, because the threshold is written
            // into it.
            m_result = new ColorData();
            m_ftsAnalysis = A_0;
            resolution_wnr = 1;
            m_analysisSetup.yThreshold.Value = -1.0;
            m_analysisSetup.yThreshold.Unit = new Unit_No_Unit();
        }

        protected unsafe void CheckInputData()
        {
            // Checks run in a fixed order, and the first one that fails sets the reason and
            // throws; the result is already cleared by then.
            ISpectrum data = m_analyzedData;
            if (data == null)
            {
                m_result.errorReason = ColorData.ColorCalculationFailureReason.CFAIL_NO_DATA;
                throw new ArgumentNullException("Error in input to ColorAnalysis::RunAnalysis, no spectral data provided.");
            }
            if (data.Length == 0)
            {
                m_result.errorReason = ColorData.ColorCalculationFailureReason.CFAIL_NO_DATA;
                throw new ArgumentException("Error in input to ColorAnalysis::RunAnalysis, spectral data has length zero.");
            }
            if (m_analyzedData.Type != SpectrumType.TYPE_EMISSION)
            {
                m_result.errorReason = ColorData.ColorCalculationFailureReason.CFAIL_TRACE_NOT_SPECTRUM;
                throw new ArgumentException("Spectrum passed to ColorAnalysis::RunAnalysis is not a spectrum");
            }
            // Array format needs an x array; MinMax format derives x from the bounds, so no array
            // is required there.
            if (m_analyzedData.xValueFormat == ValueFormat.VALUE_FORMAT_ARRAY && m_analyzedData.GetXArray() == null)
            {
                m_result.errorReason = ColorData.ColorCalculationFailureReason.CFAIL_NO_DATA;
                throw new ArgumentException("Error in input to ColorAnalysis::RunAnalysis, empty x-axis data.");
            }
            if ((m_analyzedData.xValueFormat != ValueFormat.VALUE_FORMAT_ARRAY) && (m_analyzedData.xValueFormat != ValueFormat.VALUE_FORMAT_MIN_MAX))
            {
                m_result.errorReason = ColorData.ColorCalculationFailureReason.CFAIL_NO_DATA;
                throw new ArgumentException("Error in input to ColorAnalysis::RunAnalysis, spectrum is not in MinMax or Array format.");
            }
            if (UnitProperties.IsCalibratedUnit(Unit.Create((int)m_analyzedData.yAxisUnit)) == false)
            {
                m_result.errorReason = ColorData.ColorCalculationFailureReason.CFAIL_NO_DATA;
                throw new ArgumentException("Error in input to ColorAnalysis::RunAnalysis, spectrum does not have a calibrate y-axis unit.");
            }
            {
                // Repeats the visible-range test of IsValidInputTrace on the spectrum actually
                // analysed, which also covers data given directly through SetData.
                AtmosphericEnvironment noEnv = new AtmosphericEnvironment();
                Unit_Spectrum_WavelengthUnit convBuddy = new Unit_X_nm_air();
                double nmMin = convBuddy.ConvertValueTo(m_analyzedData.XMin, (int)m_analyzedData.xAxisUnit,noEnv);
                double nmMax = convBuddy.ConvertValueTo(m_analyzedData.XMax, (int)m_analyzedData.xAxisUnit,noEnv);
                MinMax.Order(ref nmMin, ref nmMax);
                if (!(nmMin < 379.0) || !(nmMax > 699.0))
                {
                    m_result.errorReason = ColorData.ColorCalculationFailureReason.CFAIL_TRACE_NOT_VISIBLE_SPECTRUM;
                    throw new ArgumentException("Error in input to ColorAnalysis::RunAnalysis, spectrum is not a visible spectrum.");
                }
            }
        }

        /// <summary>
        /// A spectrum in nm is passed to the library as it is.
        /// </summary>
        protected unsafe void DoAnalysis_SpectrumInNanoMeters()
        {
            float x, y, z, mainWavelength, purity, cct;
            // The threshold is cast to float; the library writes the six outputs through pointers
            // to these locals.
            int r = m_ftsAnalysis.GetColor(m_analyzedData as Spectrum, (float)m_analysisSetup.yThreshold.Value, &x, &y, &z, &mainWavelength, &purity, &cct);
            // Checked before SetResult, so a failed call leaves the cleared result without stale
            // coordinates.
            CheckLibraryReturnCode(r);
            SetResult(x, y, z, mainWavelength, purity, cct);
        }

        /// <summary>
        /// A spectrum over wavenumbers, frequency or energy is converted to wavelength in air
        /// first; its spectral resolution (in wavenumbers) goes along to the library.
        /// </summary>
        protected unsafe void DoAnalysis_SpectrumInFrequencySpace()
        {
            float x, y, z, mainWavelength, purity, cct;
            // The temporary spectrum is always disposed in finally, even when the library call or
            // the return-code check throws.
            Spectrum spectrum = CreateTempSpectrumInWavelengthSpace();
            try
            {
                // The converted spectrum goes in as raw arrays with its length, unit codes
                // narrowed to ushort, the resolution and the threshold.
                int r = m_ftsAnalysis.GetColor_Array(spectrum.GetXArray(), spectrum.GetSpectralData(), spectrum.Length,
                    (ushort)spectrum.xAxisUnit, (ushort)spectrum.yAxisUnit, resolution_wnr, (float)m_analysisSetup.yThreshold.Value,
                    &x, &y, &z, &mainWavelength, &purity, &cct);
                CheckLibraryReturnCode(r);
                SetResult(x, y, z, mainWavelength, purity, cct);
            }
            finally
            {
                spectrum.Dispose();
            }
        }

        public override System.Drawing.Image Icon { get { return null; } }

        protected void ResetResult()
        {
            m_result.Clear();
        }


        [return: MarshalAs(UnmanagedType.U1)]
        protected bool XAxisUnitInNanoMeters()
        {
            return ((m_analyzedData.xAxisUnit == Unit.unitFlagWAVELENGTH_nm_air()) || (m_analyzedData.xAxisUnit == Unit.unitFlagWAVELENGTH_nm_vac()));// Area of unit-knowledge leakage.
        }



        protected void CheckLibraryReturnCode(int r)
        {
            // Only the no-data-above-threshold code gets its own failure reason; any other non-OK
            // code throws and leaves the reason as it was.
            if(r != (int)FTSConstants.RlibStatus.FTSLIB_RESULT_OK)
            {
                if ((int)FTSConstants.RlibStatus.FTSLIB_NO_DATA_ABOVE_THRESHOLD == r)
                {
                    m_result.errorReason = ColorData.ColorCalculationFailureReason.CFAIL_NO_DATA_ABOVE_THRESHOLD;
                }
                throw new Exception(String.Format("Failed to calculate color coordinates. Error returned was: {0:D}", r));
            }
        }

        protected void SetResult(float x, float y, float z, float mW, float purity, float cct)
        {
            // Set the result
            m_result.CIE1932_x = x;
            m_result.CIE1932_y = y;
            m_result.CIE1932_z = z;
            m_result.mainWavelength_nm = mW;

            // The result is not strictly speaking correct, i.e. floating point errors might give purity
            // values of 100.005727, which is silly.
            m_result.colorPurity = (float)Math.Min(purity, 100f);
            m_result.correlatedColorTemperature = cct;

            // The stamp is applied after all fields are set.
            SetTimeStamp(m_result);
        }
        #endregion

        #region private helper functions

        /// <summary>
        /// Create a new temporary spectrum corresponding to the current input spectrum of the analysis
        /// with the x-axis unit of the input spectrum changed to wavelength in air.
        /// </summary>
        Spectrum CreateTempSpectrumInWavelengthSpace()
        {
            try
            {
                Unit_X_nm_air convBuddy = new Unit_X_nm_air();

                // Working on a clone leaves m_analyzedData in its original unit; ConvertSpectrumTo
                // then changes the clone's x axis to nm in air.
                Spectrum tempSpectrum = m_analyzedData.Clone() as Spectrum;
                convBuddy.ConvertSpectrumTo(tempSpectrum);
                return tempSpectrum;
            }
            catch (Exception)
            {
                throw;
            }
        }

        #endregion
    }
}
