/*
 * Generates a black-body spectrum on an x axis taken from another spectrum, a raw float array or a
 * min/max range. One of the SetXAxisValues overloads must run first; each stores a point count, a
 * unit and either an x pointer or the min/max pair. GenerateBlackBodySpectrum validates that
 * state, then picks the wavelength path for unit codes 4 and 5 or the frequency path for any other
 * accepted unit. Each path evaluates a Planck-form expression per point in its own generation unit
 * and fills the shared metadata. Only then does it convert the result to the requested unit.
 */
using System;

using System.Linq;

using System.Runtime.InteropServices;

namespace FTSCommon
{
    public partial class BlackBodySpectrumGenerator
    {
        /// <summary>
        /// Chooses how x values are read: 1 means m_xData holds one value per point, 0 means only
        /// m_xMin and m_xMax describe the axis, and the constructor's -1 means nothing was set yet,
        /// which CheckInputData rejects.
        /// </summary>
        private int m_xValueFormat;
        private double m_xMin, m_xMax;
        /// <summary>
        /// Only the pointer is kept, not the values, so the memory it points to must stay valid
        /// until GenerateBlackBodySpectrum has run.
        /// </summary>
        private unsafe float* m_xData;
        private Unit m_xAxisUnit;
        /// <summary>
        /// Point count for both formats; it also sizes the generated spectrum.
        /// </summary>
        private uint m_dataLength;

        public BlackBodySpectrumGenerator()
        {
            m_xAxisUnit = new Unit_No_Unit();
            m_xValueFormat = -1;
        }

        public void SetXAxisValues(TraceData_Spectrum spectrumWithDesiredXData)
        {
            this.SetXAxisValues(spectrumWithDesiredXData.GetSpectrum());
        }

        public unsafe void SetXAxisValues(ISpectrum spectrumWithDesiredXData)
        {
            // Array spectra hand over their x pointer, and min/max spectra are forwarded to the
            // min/max overload with the same length and unit. Any other format throws before
            // anything is stored, so earlier settings stay in place.
            if (ValueFormat.VALUE_FORMAT_ARRAY == spectrumWithDesiredXData.xValueFormat)
            {
                Unit xAxisUnit= Unit.Create((int)spectrumWithDesiredXData.xAxisUnit);
                UInt32 dataLength= spectrumWithDesiredXData.Length;
                float *xValues= spectrumWithDesiredXData.GetXArray();

                m_xValueFormat = 1;
                m_xData = xValues;
                m_dataLength = dataLength;
                m_xAxisUnit = xAxisUnit;
            }
            else if (ValueFormat.VALUE_FORMAT_MINMAX == spectrumWithDesiredXData.xValueFormat)
            {
                this.SetXAxisValues(spectrumWithDesiredXData.XMin, spectrumWithDesiredXData.XMax, spectrumWithDesiredXData.Length, Unit.Create((int)spectrumWithDesiredXData.xAxisUnit));
            }
            else
            {
                throw new ArgumentException("BlackBodySpectrumGenerator::SetXAxisValues called with a spectrum with unknown x-value format.");
            }
        }

        public unsafe void SetXAxisValues(float* xAxisValues, uint nDataPoints, Unit unit)
        {
            m_xValueFormat = 1;
            m_xData = xAxisValues;
            m_dataLength = nDataPoints;
            m_xAxisUnit = unit;
        }

        public void SetXAxisValues(double xMin, double xMax, uint nDataPoints, Unit unit)
        {
            m_xValueFormat = 0;
            m_xMin = xMin;
            m_xMax = xMax;
            m_dataLength = nDataPoints;
            m_xAxisUnit = unit;
        }

        /// <summary>
        /// Validation runs first, so a missing or disallowed unit or an unset x axis throws before
        /// any spectrum is allocated.
        /// </summary>
        public TraceData_Spectrum GenerateBlackBodySpectrum(double temperature_K)
        {
            this.CheckInputData();
            if (this.IsWavelength(m_xAxisUnit))
            {
                return this.GenerateBlackBodySpectrum_Wavelength(temperature_K);
            }
            else
            {
                return this.GenerateBlackBodySpectrum_Frequency(temperature_K);
            }
        }

        /// <summary>
        /// Three checks in order: a unit code of 0, a unit that UnitProperties rejects for spectra,
        /// then an x format other than 0 or 1, such as the constructor's -1.
        /// </summary>
        private void CheckInputData()
        {
            if (m_xAxisUnit.ToInt() == 0)
            {
                throw new ArgumentException("BlackBodySpectrumGenerator::GenerateBlackBodySpectrum called without any unit set.");
            }
            if (!UnitProperties.IsLegalSpectrumXaxisUnit(m_xAxisUnit))
            {
                throw new ArgumentException("BlackBodySpectrumGenerator::GenerateBlackBodySpectrum called with an x-axis unit not allowed for spectra.");
            }
            switch (m_xValueFormat)
            {
                case 0:
                case 1:
                    {
                        return;
                    }
            }
            throw new ArgumentException("BlackBodySpectrumGenerator::GenerateBlackBodySpectrum called without any x-axis values set.");
        }


        [return: MarshalAs(UnmanagedType.U1)]
        private bool IsWavelength(Unit unit)
        {
            return 5 == unit.ToInt() || 4 == unit.ToInt();
        }

        private TraceData_Spectrum GenerateBlackBodySpectrum_Wavelength(double temperature_K)
        {
            ISpectrum spectrum;
            uint n3;
            double wavelength;
            uint n2;
            TraceData_Spectrum fSpec = new TraceData_Spectrum(m_dataLength,true);
            spectrum = fSpec.GetSpectrum();
            spectrum.Length = m_dataLength;
            {
                double xMax;
                double xMin;
                double factor2;
                double factor3;

                spectrum.xValueFormat = (m_xValueFormat == 1) ? ValueFormat.VALUE_FORMAT_ARRAY : ValueFormat.VALUE_FORMAT_MINMAX;
                // Values follow the form C1 / λ^5 / (exp(C2 / (λT)) − 1), with λ from GetX_nm_vac
                // and C2/T computed once. For T = 1000, factor3 is 14387.750559, so at λ = 1000
                // the exponent is about 14.39 and factor2 about 5.6e-7.
                factor3 = 14387750.559 / temperature_K;
                for (n2 = 0; n2 < m_dataLength; n2 += 1)
                {
                    wavelength = this.GetX_nm_vac(n2);
                    factor2 = 1d / (Math.Exp(factor3 / wavelength) - 1d);
                    // λ^5 is built as λ² · λ² · λ, and the result is narrowed to float when
                    // stored.
                    spectrum.set_Value(n2, (float)(4.99248311e+10 / ((wavelength * wavelength) * ((wavelength * wavelength) * wavelength)) * factor2));
                }
                // X values are written only in array format; in min/max format the spectrum
                // carries just XMin and XMax.
                if (m_xValueFormat == 1)
                {
                    for (n3 = 0; n3 < m_dataLength; ++n3)
                    {
                        spectrum.set_X(n3, (float)this.GetX_nm_vac(n3));
                    }
                }
                // The first point's x goes into the variable named xMax and the last point's into
                // xMin. After MinMax.Order, the first variable is stored as XMin and the second as
                // XMax.
                xMax = this.GetX_nm_vac(0);
                xMin = this.GetX_nm_vac(m_dataLength - 1);
                MinMax.Order<double>(ref xMax, ref xMin);
                spectrum.XMin = xMax;
                spectrum.XMax = xMin;
                spectrum.Resolution = 1.0;
                spectrum.xAxisUnit = 4;
                spectrum.yAxisUnit = 32774;
            }
            // Properties are filled while the axis is still in the generation unit, so the
            // wavenumber limits computed there start from code 4 (code 3 in the frequency path).
            // Conversion to the requested unit comes after.
            this.SetupSpectrumProperties(spectrum, temperature_K);
            if (m_xAxisUnit.ToInt() != 4)
            {
                spectrum.ConvertTo(m_xAxisUnit);
            }
            return fSpec;
        }

        private TraceData_Spectrum GenerateBlackBodySpectrum_Frequency(double temperature_K)
        {
            FTSpectrum fSpec;
            uint n2;
            uint n3;
            double value;
            TraceData_Spectrum fSpec2;
            {
                double factor2;
                double factor3;
                double xMin;
                double xMax;

                bool hasXArray = (m_xValueFormat == 1);
                // An FTSpectrum is built directly here, with an x array only in array format, and
                // it is wrapped into a TraceData_Spectrum at the end.
                fSpec = new FTSpectrum(m_dataLength, hasXArray, false);
                fSpec.Length = m_dataLength;
                fSpec.xValueFormat = hasXArray ? ValueFormat.VALUE_FORMAT_ARRAY : ValueFormat.VALUE_FORMAT_MINMAX;
                // Same scheme on a frequency axis: each value is ν³ · constant / (exp(ν · C/T) −
                // 1), with ν from GetX_THz. For T = 300, factor3 is about 0.15997, so at ν = 10
                // the exponent is about 1.600.
                factor3 = 47.992369972 / temperature_K;
                for (n3 = 0; n3 < m_dataLength; n3 += 1)
                {
                    value = this.GetX_THz(n3);
                    factor2 = 1 / (Math.Exp(value * factor3) - 1);
                    fSpec.set_Value(n3, (float)((value * (value * value) * 6.180641435E-12) * factor2));
                }
                if (m_xValueFormat == 1)
                {
                    for (n2 = 0; n2 < m_dataLength; n2 += 1)
                    {
                        fSpec.set_X(n2, (float)this.GetX_THz(n2));
                    }
                }
                xMax = this.GetX_THz(0);
                xMin = this.GetX_THz(m_dataLength - 1);
                MinMax.Order<double>(ref xMax, ref xMin);
                fSpec.XMin = xMax;
                fSpec.XMax = xMin;
                // Resolution is 1.0 taken as a THz value and converted to wavenumbers, unlike the
                // fixed 1.0 of the wavelength path.
                fSpec.Resolution = new Resolution().CalculateResolutionInWavenumber(1.0, new Unit_X_THz());
                fSpec.xAxisUnit = 3;
                fSpec.yAxisUnit = 32774;
            }
            this.SetupSpectrumProperties(fSpec, temperature_K);
            if (3 != m_xAxisUnit.ToInt())
            {
                fSpec.ConvertTo(m_xAxisUnit);
            }
            fSpec2 = new TraceData_Spectrum();
            fSpec2.SetData(fSpec);
            return fSpec2;
        }

        /// <summary>
        /// Shared by both paths. It sets the name, the wavenumber limits (only for FTSpectrum
        /// instances, which the frequency path always supplies), the y limits, the emission type,
        /// one timestamp and the values of a freshly created AtmosphericEnvironment.
        /// </summary>
        private void SetupSpectrumProperties(ISpectrum spec, double temperature_K)
        {
            spec.Length = m_dataLength;
            // {0:F} prints the temperature with the culture's default decimal count, e.g. 300
            // becomes BlackBody_300.00 under a culture with two decimals.
            spec.Name = string.Format("BlackBody_{0:F}", new object[] { temperature_K });
            AtmosphericEnvironment environment = new AtmosphericEnvironment();
            {
                FTSpectrum fSpec;

                fSpec = spec as FTSpectrum;
                if (null != fSpec)
                {
                    double xMax;
                    double xMin;

                    // Both limits are converted with the same environment instance that later
                    // supplies temperature, pressure and humidity.
                    xMax = new Unit_X_wavenumbers().ConvertValueTo(spec.XMin, (int)spec.xAxisUnit, environment);
                    xMin = new Unit_X_wavenumbers().ConvertValueTo(spec.XMax, (int)spec.xAxisUnit, environment);
                    MinMax.Order<double>(ref xMax, ref xMin);
                    fSpec.XMinWavenr = xMax;
                    fSpec.XMaxWavenr = xMin;
                }
            }
            spec.UpdateYLimits();
            spec.Type = SpectrumType.TYPE_EMISSION;
            // One snapshot feeds date, time and UTC time, so the three fields agree.
            DateTime_SpectrumFormat now = DateTime_SpectrumFormat.Now();
            spec.Date = now.GetDate();
            spec.Time = now.GetTime();
            spec.UTCTime = now.GetUTCTime();
            spec.Temperature = (float)environment.temperature_c;
            spec.Pressure = (float)environment.pressure_hPa;
            spec.RelativeHumidity = (float)environment.relHum;
        }
    }
    
}
