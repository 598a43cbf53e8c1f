/*
 * Evaluates a Lorentzian peak on a baseline and exposes its four shape values as a named parameter
 * dictionary, which StandardParametricFunction turns into XML and back. GetParameters and
 * SetParameters share the keys "Amplitude", "FWHM", "Mean" and "Baseline", so a serialized
 * Lorentzian reads back through the same names. Points outside the x range are first mapped
 * through GetX and then checked against the bounds.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Xml.Linq;

namespace DortaTo
{
    public class Lorentzian : StandardParametricFunction
    {
        public double Amplitude;
        public double center;
        /// <summary>
        /// Full width at half maximum: at fwhm/2 from center the peak has fallen to half its
        /// amplitude.
        /// </summary>
        public double fwhm;
        public double baseline;

        /// <summary>
        /// Range bounds are left at the base class defaults.
        /// </summary>
        public Lorentzian(double amplitude, double center, double fwhm, double baseLine)
        {
            Amplitude = amplitude;
            baseline = baseLine;
            this.fwhm = fwhm;
            this.center = center;
        }

        /// <summary>
        /// Copy constructor
        /// </summary>
        /// <param name="p"></param>
        public Lorentzian(Lorentzian p)
        {
            // A null source leaves all four shape fields at zero, as the parameterless constructor
            // does.
            if (p != null)
            {
                Amplitude = p.Amplitude;
                baseline = p.baseline;
                center = p.center;
                fwhm = p.fwhm;
                xMin = p.xMin;
                xMax = p.xMax;
            }
        }
        public Lorentzian() { }

        #region Implementation of virtual base class members

        public override MathFunction Clone()
        {
            // The raw range fields and the input filter are copied after construction so the
            // stored limits and the x mapping match exactly.
            Lorentzian lorentzian = new Lorentzian(this);
            lorentzian.m_xMin = m_xMin;
            lorentzian.m_xMax = m_xMax;
            lorentzian.m_inputFilter = (null == m_inputFilter) ? null : m_inputFilter.Clone();
            return lorentzian;
        }

        public override string ToString()
        {
            return string.Format(CultureInfo.InvariantCulture, "Lorentz({0:F}, {1:F}, {2:F},{3:F})", Amplitude, center, fwhm, baseline);
        }

        public override string Name()
        {
            return "Lorentzian";
        }

        public override double GetValueAt(double X)
        {
            X = GetX(X);

            // Outside of the function supports, we return 0 as the value 
            // of the function at the requested point.
            if (X < this.xMin || X > xMax)
                return 0;
            else
            {
                // x is measured in half-widths: amplitude 4, center 0, fwhm 2 and baseline 0 at X
                // = 1 give xc = 1 and a value of 4 / 2 = 2, half the peak.
                double xc = (X - center)/(fwhm*0.5f);
                // With fwhm 0, every off-center point gives an infinite xc and so just the
                // baseline, while the center gives 0/0 = NaN.
                return this.Amplitude / (xc * xc + 1.0f) + baseline;
            }
        }

        #endregion Implementation of virtual base class members

        #region Implementation of member functions to implement interface.

        public override Dictionary<string, double> GetParameters()
        {
            Dictionary<string, double> parameters = new Dictionary<string, double>();

            // Keys must match the lookups in SetParameters; StandardParametricFunction writes each
            // one as a Parameter element named by its key.
            parameters.Add("Amplitude", this.Amplitude);
            parameters.Add("FWHM", this.fwhm);
            parameters.Add("Mean", this.center);
            parameters.Add("Baseline", this.baseline);

            return parameters;
        }

        public override void SetParameters(Dictionary<string, double> parameters)
        {
            double _amplitude, _fwhm, _center, _baseline;
            if (!parameters.TryGetValue("Amplitude", out _amplitude)) { throw new ArgumentException("Failed to find the Amplitude in Lorentzian::SetParameters."); }
            if (!parameters.TryGetValue("FWHM", out _fwhm)) { throw new ArgumentException("Failed to find the Sigma in Lorentzian::SetParameters."); }
            if (!parameters.TryGetValue("Mean", out _center)) { throw new ArgumentException("Failed to find the Mean in Lorentzian::SetParameters."); }
            if (!parameters.TryGetValue("Baseline", out _baseline)) { throw new ArgumentException("Failed to find the Baseline in Lorentzian::SetParameters."); }

            // All four keys are checked before any field changes, so a missing key throws and
            // leaves the Lorentzian as it was.
            Amplitude = _amplitude;
            baseline = _baseline;
            center = _center;
            fwhm = _fwhm;
        }
        #endregion Implementation of member functions to implement interface.
    }
}
