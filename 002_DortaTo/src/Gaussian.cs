/*
 * Evaluates a Gaussian peak on a baseline and exposes amplitude, width, center and baseline as a
 * named parameter dictionary, which StandardParametricFunction turns into XML and back.
 * GetParameters and SetParameters share the keys "Amplitude", "Sigma", "Mean" and "Baseline".
 * Points outside the x range, after mapping through GetX, evaluate to 0 rather than to the
 * baseline.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Xml.Linq;

namespace DortaTo
{
    public class Gaussian : StandardParametricFunction
    {
        public double Amplitude;
        public double center;
        /// <summary>
        /// Standard deviation: one sigma from center the peak has fallen to about 0.607 of the
        /// amplitude.
        /// </summary>
        public double sigma;
        public double baseline;

        /// <summary>
        /// Range bounds are left at the base class defaults.
        /// </summary>
        public Gaussian(double amplitude, double center, double sigma, double baseLine)
        {
            Amplitude = amplitude;
            baseline = baseLine;
            this.center = center;
            this.sigma = sigma;
        }
        /// <summary>
        /// Copy constructor
        /// </summary>
        /// <param name="p"></param>
        public Gaussian(Gaussian p)
        {
            // A null source leaves all four shape fields at zero.
            if (p != null)
            {
                Amplitude = p.Amplitude;
                baseline = p.baseline;
                center = p.center;
                sigma = p.sigma;
                xMin = p.xMin;
                xMax = p.xMax;
            }
        }

        public Gaussian()
        {
            Amplitude = 0.0f;
            baseline = 0.0f;
            center = 0.0f;
            sigma = 0.0f;
            xMin = 0.0f;
            xMax = 0.0f;
        }

        #region Implementation of virtual base class members

        public override MathFunction Clone()
        {
            Gaussian gaussian = new Gaussian(this);
            // The raw bound fields are copied again after the copy constructor set them through
            // the properties, and the input filter is cloned rather than shared.
            gaussian.m_xMin = m_xMin;
            gaussian.m_xMax = m_xMax;
            gaussian.m_inputFilter = (null == m_inputFilter) ? null : m_inputFilter.Clone();
            return gaussian;
        }

        public override string ToString()
        {
            // Invariant culture with F gives two decimals, e.g. "Gauss(2.00, 1.00, 0.50,0.00)".
            return string.Format(CultureInfo.InvariantCulture, "Gauss({0:F}, {1:F}, {2:F},{3:F})", Amplitude, center, sigma, baseline);
        }

        public override string Name()
        {
            return "Gaussian";
        }

        public override double GetValueAt(double X)
        {
            X = GetX(X);
            if (X < this.xMin || X > xMax)
                return 0;
            else
            {
                double xc = X - center;
                // Example: amplitude 2, center 1, sigma 1 and baseline 0.5 at X = 2 give xc = 1
                // and 2 * e^-0.5 + 0.5, about 1.713. With sigma 0 every off-center point leaves
                // just the baseline, and the center gives 0/0 = NaN.
                return Amplitude * Math.Exp(-(xc*xc) / (2.0f*sigma*sigma)) + baseline;
            }
        }

        #endregion Implementation of virtual base class members

        #region Implementation of member functions to implement interface.

        public override Dictionary<string, double> GetParameters()
        {
            Dictionary<string, double> parameters = new Dictionary<string, double>();

            // Keys must match the lookups in SetParameters; the center is stored under "Mean".
            parameters.Add("Amplitude", this.Amplitude);
            parameters.Add("Sigma", this.sigma);
            parameters.Add("Mean", this.center);
            parameters.Add("Baseline", this.baseline);

            return parameters;
        }

        public override void SetParameters(Dictionary<string, double> parameters)
        {
            double _amplitude, _sigma, _center, _baseline;
            if (!parameters.TryGetValue("Amplitude", out _amplitude)) { throw new ArgumentException("Failed to find the Amplitude in Gaussian::SetParameters."); }
            if (!parameters.TryGetValue("Sigma", out _sigma)) { throw new ArgumentException("Failed to find the Sigma in Gaussian::SetParameters."); }
            if (!parameters.TryGetValue("Mean", out _center)) { throw new ArgumentException("Failed to find the Mean in Gaussian::SetParameters."); }
            if (!parameters.TryGetValue("Baseline", out _baseline)) { throw new ArgumentException("Failed to find the Baseline in Gaussian::SetParameters."); }

            // All four keys are checked before any field changes, so a missing key throws and
            // leaves the Gaussian as it was.
            Amplitude = _amplitude;
            baseline = _baseline;
            center = _center;
            sigma = _sigma;
        }
        #endregion Implementation of member functions to implement interface.
    }
}
