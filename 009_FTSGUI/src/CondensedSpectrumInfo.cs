/*
 * Builds a one-line text summary of a single spectrum for display. Fourier-transform spectra
 * contribute their OPD range and, in advanced user mode, gain, temperature and pressure; grating
 * spectra contribute their integration time; any spectrum with a nonzero resolution adds a
 * resolution figure in the user's chosen x-axis unit. Each part returns an empty string when it
 * does not apply, and GenerateInfo joins them behind a fixed prefix. User settings and the device
 * manager are read through GlobalData each time a part is built.
 */
using System;

using FTSCommon;

namespace FTSGUI
{
    class CondensedSpectrumInfo
    {
        #region constructers
        
        public CondensedSpectrumInfo(ISpectrum lastSpec)
        {
            m_spectrum = lastSpec;
        }

        #endregion
        #region public methods

        public String GenerateInfo()
        {
            // The resolution part is built first but appended last; the parts are independent, so
            // the order of these calls does not change the text.
            String s3 = GenerateResolutionInfo();
            String s1 = GenerateFourierTransformSpectrumInfo();

            String s2 = GenerateGratingSpectrumInfo();

            return "Last spectrum: " + s1 + s2 +s3;
        }

        #endregion

        #region protected methods

        protected String GenerateFourierTransformSpectrumInfo()
        {
            String envInfo, gainInfo, opdInfo;

            // Anything that is not an FTSpectrum yields an empty string, which also skips the gain
            // and environment parts.
            FTSpectrum fourierSpectrum = m_spectrum as FTSpectrum;
            if (null != fourierSpectrum)
            {
                opdInfo = GenerateOPDInfo(fourierSpectrum);

                gainInfo = GenerateGainInfo(fourierSpectrum);

                envInfo = GenerateEnvironmentInfo();
            }
            else
            {
                return "";
            }
            return opdInfo + gainInfo + envInfo;
        }

        protected String GenerateGratingSpectrumInfo()
        {
            String s;

            // A spectrum implementing both FTSpectrum and IGratingSpectrum would get both the
            // Fourier and the integration-time parts.
            IGratingSpectrum gratSpec = m_spectrum as IGratingSpectrum;
            if (null != gratSpec)
            {
                s = "Integration Time. " + NumberFormat.FormatValue((float)gratSpec.IntegrationTime_s, new Unit_X_Second());
            }
            else
            {
                s = "";
            }
            return s;
        }

        protected String GenerateResolutionInfo()
        {
            double specResolution;
            AtmosphericEnvironment environment;
            Unit xAxisUnit;
            Resolution resolution;

            // The same environment object feeds both the resolution calculation and the unit
            // conversions below.
            environment = new AtmosphericEnvironment(GlobalData.DeviceManager());
            resolution = new Resolution();
            resolution.SetEnvironment(environment);

            xAxisUnit = GlobalData.UserSettings().SpectrumXAxisUnit;
            specResolution = m_spectrum.Resolution;
            // A resolution whose magnitude is below float.Epsilon counts as zero and produces no
            // resolution text.
            if (Math.Abs(specResolution) < float.Epsilon)
            {
                return "";
            }
            double resValue;
            // When the resolution varies across the display unit, it is evaluated at the middle of
            // the spectrum's range and marked with "~"; for example, a range converted to
            // 1000..1600 gives a center of 1300.
            if (false == resolution.HasUniformResolution(xAxisUnit))
            {
                double centerResolution, xMin, xMax, center;

                // XMin and XMax are stored in the spectrum's own unit and must be converted to the
                // display unit before the center is taken.
                xMin = xAxisUnit.ConvertValueTo(m_spectrum.XMin, (int)m_spectrum.xAxisUnit, environment);
                xMax = xAxisUnit.ConvertValueTo(m_spectrum.XMax, (int)m_spectrum.xAxisUnit, environment);

                center = 0.5 * (xMin + xMax);
                centerResolution = resolution.CalculateResolution(specResolution, center, xAxisUnit);
                if (Math.Abs(centerResolution) > float.Epsilon)
                {
                    resValue = centerResolution;
                    return "; Res. ~" + NumberFormat.FormatValue((float)resValue, (uint)xAxisUnit.ToInt(), 2);
                }
                return "";
            }
            // Uniform case: one value holds for the whole axis, so no "~" marker is added.
            resValue = resolution.CalculateResolution(specResolution, xAxisUnit);
            if (Math.Abs(resValue) > float.Epsilon)
            {
                return "; Res. " + NumberFormat.FormatValue((float)resValue, (uint)xAxisUnit.ToInt(), 2);
            }
            return "";
        }

        protected String GenerateOPDInfo(FTSpectrum fourierSpectrum)
        {
            String s;

            // Both ends are formatted in centimetres with the same precision argument, giving text
            // of the form "OPD a -> b".
            String n = NumberFormat.FormatValue((float)fourierSpectrum.OPDMin, new Unit_X_cm(), 2);
            s = NumberFormat.FormatValue((float)fourierSpectrum.OPDMax, new Unit_X_cm(), 2);
            return String.Format("OPD {0:S} -> {1:S}", n, s);
        }

        protected String GenerateGainInfo(FTSpectrum fourierSpectrum)
        {
            // Gain is shown only to advanced users, and only the gain at index 0 is reported.
            if (GlobalData.UserSettings().basicSettings.userXPMode == USER_XP_LEVEL.UXPL_ADVANCED)
            {
                return String.Format("; Gain: {0:S}", NumberFormat.FormatGainLevel(fourierSpectrum.GetGain(0)));
            }
            return "";
        }

        protected String GenerateEnvironmentInfo()
        {
            // Temperature and pressure come from the stored spectrum, not the FTSpectrum argument,
            // formatted in degrees Celsius and hectopascals.
            if (GlobalData.UserSettings().basicSettings.userXPMode == USER_XP_LEVEL.UXPL_ADVANCED)
            {
                return "; " + NumberFormat.FormatValue(m_spectrum.Temperature, new Unit_Y_Celsius()) + "; " +
                    NumberFormat.FormatValue(m_spectrum.Pressure, new Unit_Y_HectoPascals());
            }

            return "";
        }

        #endregion

        #region fields

        /// <summary>
        /// Set once by the constructor; every Generate method reads it.
        /// </summary>
        protected ISpectrum m_spectrum;

        #endregion
    }
}
