/*
 * Integrates the optical power of an emission spectrum over the x range held in the analysis
 * setup. Callers set the data, and optionally the resolution and Range, and then call RunAnalysis.
 * RunAnalysis prepares and validates the data, resets the PowerData result, and integrates through
 * the library. It then records the range in wavenumbers, the Fourier-transform compensation and
 * offset, the y unit and a time stamp. Every validation failure sets Power to NaN and a failure
 * reason before it throws.
 */
using System;
using System.Linq;
using System.Runtime.InteropServices;

namespace FTSCommon
{
    //-------------------------------------------------------------------------
    public class PowerAnalysis : AnalysisOnArrayData, IResolutionDependentAnalysis, IAnalysisWithXLimits
    {
        /// <summary>
        /// Shared result object: reset on each run and filled in place.
        /// </summary>
        public PowerData m_result;
        /// <summary>
        /// Spectral resolution in wavenumbers, kept as double and narrowed to float only when
        /// multiplied by the compensation for the library.
        /// </summary>
        protected double m_resolution_wnr;

        #region Constructors
        public PowerAnalysis( FTSAnalysis A_0 )
            : base()
        {
            m_result = new PowerData();
            m_resolution_wnr = 1.0;
            // Both constructors start with resolution 1; this one lets the caller supply the
            // library interface.
            m_ftsAnalysis = A_0;
        }
        public PowerAnalysis()
            : base()
        {
            m_result = new PowerData();
            m_resolution_wnr = 1.0;
            m_ftsAnalysis = new FTSLibAnalysisInterface();
        }
        #endregion

        #region Functions

        /// <summary>
        /// Essentialy the same as SetData(ISpectrum,double)
        /// </summary>
        public override void SetArrayData( TraceData_ArrayData data )
        {
            if (null != data)
            {
                // A null trace is ignored, so the spectrum set earlier stays in place.
                SetData(data.GetSpectrum());
                SetScalingFactors(data.Offset, data.ScaleFactor);
            }
        }

        public virtual void SetSpectralResolution(double spectrumResolution_wnr)
        {
            m_resolution_wnr = spectrumResolution_wnr;
        }
        #endregion

        #region IAnalysisWithXLimits Members

        public virtual XAxisRange Range
        {
            get
            {
                // Range reads and writes the shared setup, so a new range takes effect at the next
                // RunAnalysis.
                return m_analysisSetup.xAxisRange;
            }
            set
            {
                m_analysisSetup.xAxisRange = value;
            }
        }

        #endregion

        #region BaseAnalysis Members

        public override System.Drawing.Image Icon { get { return null; } }

        public override string Name
        {
            get { return "Power Analysis"; }
        }

        public override string Description
        {
            get 
            { 
                return "Calculates the Total Optical Power in a Specified Wavelength Range."; 
            }
        }

        public override AnalysisResult Result
        {
            get
            {
                PowerData r = m_result;
                if (null == r)
                {// If result is null, return a default constructed object of the appropriate type.
                    return new PowerData();
                }
                return r;
            }
            set
            {
                PowerData r = value as PowerData;
                if (null == r)// Validate
                {
                    throw new ArgumentException("Illegal type of data passed to PowerAnalysis::Result::set. Parameter type was: " + value.GetType().ToString());
                }
                m_result = r;
            }
        }

	    public override void RunAnalysis()
        {
	        SetupData();
	        CheckInputData();
	
	        // The reset happens after validation, so a failed check leaves the NaN and the failure
	        // reason in place.
	        ResetPowerData();
	
            double integratedSignal;
	        // Get wavenumbers first
	        XAxisRange xRange = GetXAxisRange();
	        // The library integrates between the range limits, and the result is scaled as
	        // described at IntegrateSpectrum.
	        integratedSignal = IntegrateSpectrum(xRange);
	        m_result.Power = integratedSignal;
	
	        Unit_X_wavenumbers convBuddy = new Unit_X_wavenumbers();
	        // The limits are reported in wavenumbers, converted with fixed atmospheric arguments
	        // instead of the spectrum's own sensor values.
	        m_result.xMin = (float)convBuddy.ConvertValueTo(xRange.Low, (int)m_analyzedData.xAxisUnit, 1013.0, 20.0, 50.0);
	        m_result.xMax = (float)convBuddy.ConvertValueTo(xRange.High, (int)m_analyzedData.xAxisUnit, 1013.0, 20.0, 50.0);
	
	        if (m_analyzedData is IFourierTransformSpectrum)
	        {
		        IFourierTransformSpectrum asFT = (IFourierTransformSpectrum) m_analyzedData;
		        m_result.ApodizationPowerCompensation = asFT.ApodizationPowerCompensation;
		        m_result.InterferogramOffset = asFT.InterferogramOffset;
	        }
	        else
	        {// Don't care
		        // Spectra that are not Fourier-transform spectra report zero for both fields.
		        m_result.ApodizationPowerCompensation = 0.0;
		        m_result.InterferogramOffset = 0.0;
	        }
	        PowerData tmpRes = m_result;
	        // tmpRes is the same object as m_result, so ordering its fields fixes the stored
	        // result. Wavenumbers reverse the order: 1500–1600 nm gives about 6667 and 6250 cm⁻¹,
	        // which are swapped to 6250..6667.
	        MinMax.Order(ref tmpRes.xMin, ref tmpRes.xMax);
	
	        // This y unit from the setup's input trace replaces the one set in ResetPowerData.
	        m_result.SetYAxisUnit(m_analysisSetup.inputData.GetYAxisUnit());
            SetTimeStamp(m_result);
        }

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
            Unit traceYAxisUnit = A_0.GetYAxisUnit();
            // Linear and logarithmic power units are both accepted.
            if ((traceYAxisUnit.IsLinearPower() == false) && (traceYAxisUnit.IsLogPower() == false))
            {
                return (false);
            }
            if (A_0 is TraceData_ArrayData)
            {
                TraceData_ArrayData spectrumTrace = A_0 as TraceData_ArrayData;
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

        #endregion

        

        #region Private analysis functions

        unsafe protected void CheckInputData()
        {
            // && binds tighter than ||, so a missing x array fails only in array format, while a
            // null spectrum or null y data always fails.
            if (m_analyzedData == null || m_analyzedData.GetSpectralData() == null
                || m_analyzedData.GetXArray() == null && m_analyzedData.xValueFormat == ValueFormat.VALUE_FORMAT_ARRAY)
            {
                m_result.Power = double.NaN;
                m_result.errorReason = PowerData.PowerCalculationFailureReason.PFAIL_NO_DATA;
                throw new ArgumentNullException("Spectrum passed to PowerAnalysis::RunAnalysis is empty.");
            }
            if (m_analyzedData.Length == 0)
            {
                m_result.Power = double.NaN;
                m_result.errorReason = PowerData.PowerCalculationFailureReason.PFAIL_NO_DATA;
                throw new ArgumentException("Spectrum passed to PowerAnalysis::RunAnalysis has length zero.");
            }
            if (m_analyzedData.Type != SpectrumType.TYPE_EMISSION)
            {
                m_result.Power = double.NaN;
                m_result.errorReason = PowerData.PowerCalculationFailureReason.PFAIL_TRACE_NOT_SPECTRUM;
                throw new ArgumentException("Spectrum passed to PowerAnalysis::RunAnalysis is not a spectrum");
            }
            if ((m_analyzedData.xValueFormat != ValueFormat.VALUE_FORMAT_ARRAY) && (m_analyzedData.xValueFormat != ValueFormat.VALUE_FORMAT_MIN_MAX))
            {
                m_result.Power = double.NaN;
                m_result.errorReason = PowerData.PowerCalculationFailureReason.PFAIL_OTHER_EXCEPTION;
                throw new ArgumentNullException("PowerAnalysis not initialized with data before calling Run");
            }
            if (UnitProperties.IsPowerUnit(Unit.Create((int)m_analyzedData.yAxisUnit)) == false)
            {
                m_result.Power = double.NaN;
                m_result.errorReason = PowerData.PowerCalculationFailureReason.PFAIL_UNIT_CONVERSION_EXCEPTION;
                throw new ArgumentException("Spectrum passed to PowerAnalysis::RunAnalysis is not a power spectrum.");
            }
            if (UnitProperties.IsLegalSpectrumXaxisUnit(Unit.Create((int)m_analyzedData.xAxisUnit)) == false)
            {
                m_result.Power = double.NaN;
                m_result.errorReason = PowerData.PowerCalculationFailureReason.PFAIL_UNIT_CONVERSION_EXCEPTION;
                throw new ArgumentException("Spectrum passed to PowerAnalysis::RunAnalysis does not have a legal spectrum x-axis unit.");
            }
            TraceAnalysisSettings localInputSetup = m_analysisSetup;
            // Only equal limits count as empty; limits given in reverse order are not rejected
            // here.
            if (localInputSetup.xAxisRange.Low == localInputSetup.xAxisRange.High)
            {
                m_result.Power = double.NaN;
                m_result.errorReason = PowerData.PowerCalculationFailureReason.PFAIL_EMPTY_INTERVAL;
                throw new ArgumentException("Integration region passed to PowerAnalysis::RunAnalysis is empty.");
            }
        }
        /// <summary>
        /// The optical power of the analysed spectrum between the range limits (in the spectrum's
        /// x unit), integrated by the library with the spectral resolution in wavenumbers, times
        /// the apodization power compensation of an FT spectrum (the apodised line's width).
        /// </summary>
        protected unsafe double IntegrateSpectrum(XAxisRange range)
        {
            double result = 0.0;
            IFourierTransformSpectrum asFT = m_analyzedData as IFourierTransformSpectrum;
            // Compensation applies only to Fourier-transform spectra with a positive value;
            // otherwise it is 1. For example, resolution 1.0 with compensation 1.5 passes 1.5 to
            // the library.
            double compensation = (null != asFT && asFT.ApodizationPowerCompensation > 0) ? asFT.ApodizationPowerCompensation : 1.0;
            int r = m_ftsAnalysis.OpticalPower_Array(GetXArrayOfAnalyzedData(), m_analyzedData.GetSpectralData(), m_analyzedData.Length,
                (int)m_analyzedData.xAxisUnit, (int)m_analyzedData.yAxisUnit, (uint)m_analyzedData.xValueFormat, (float)(m_resolution_wnr * compensation),
                (float)range.Low, (float)range.High, &result);
            if (0 != r)
            {
                m_result.errorReason = PowerData.PowerCalculationFailureReason.PFAIL_OTHER_EXCEPTION;
                throw new Exception(String.Format("Failed to calculate the optical power. Error returned was: {0:D}", r));
            }
            // The library result is multiplied by the inherited dataScaling factor.
            return result * dataScaling;
        }

        protected void ResetPowerData()
        {
            m_result.Clear();

            // This initial value is overwritten by RunAnalysis once the integration succeeds.
            m_result.Power = 1;
            m_result.SetXAxisUnit(m_analysisSetup.xAxisRange.Unit);
            m_result.SetYAxisUnit(Unit.Create((int)m_analyzedData.yAxisUnit));
        }
        #endregion
    }
}
