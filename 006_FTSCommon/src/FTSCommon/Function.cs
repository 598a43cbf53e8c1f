/*
 * Wraps an optional math function together with input and output units behind IFunction, forwards
 * the x-range to the wrapped function and produces a readable summary of its parameters. Both
 * constructors start the units as Unit_No_Unit, so the units stay non-null unless a caller sets
 * them to null. The wrapped function can be null, and the range accessors then fall back to
 * defaults. Clone and ToString dispatch on the wrapped function, with per-type string helpers for
 * Gaussian, Lorentzian and Polynomial.
 */
using System;
using System.Text;
using DortaTo;

namespace FTSCommon
{
    /// <summary>
    /// A hack to make IFunction interopable
    /// </summary>
    public class Function : IFunction
    {
        /// <summary>
        /// Can be null, after the default constructor or after a null assignment through the
        /// function property.
        /// </summary>
        private MathFunction m_function;
        private Unit m_xAxisUnit;
        private Unit m_yAxisUnit;

        /// <summary>
        /// Constructor with simple initialization
        /// </summary>
        /// <param name="f"></param>
        public Function(MathFunction f)
        {
            m_function = f;

            m_xAxisUnit = new Unit_No_Unit();
            m_yAxisUnit = new Unit_No_Unit();
        }

        /// <summary>
        /// Constructor with simple default initialization
        /// </summary>
        public Function()
        {
            m_function = null;

            m_xAxisUnit = new Unit_No_Unit();
            m_yAxisUnit = new Unit_No_Unit();
        }

        /// <summary>
        /// Interface implementation of clone function. Needed for do/undo, etc.
        /// </summary>
        /// <returns></returns>
        public virtual IFunction Clone()
        {
            // Requires a wrapped function, because Clone is called on it directly. The new
            // Function already holds fresh Unit_No_Unit units, so a null unit in the source leaves
            // the clone with Unit_No_Unit rather than null.
            Function retval = new Function(m_function.Clone());

            if (m_xAxisUnit != null) retval.m_xAxisUnit = m_xAxisUnit.Copy();

            if (m_yAxisUnit != null) retval.m_yAxisUnit = m_yAxisUnit.Copy();

            return retval;
        }

        /// <summary>
        /// A string conversion
        /// </summary>
        /// <returns></returns>
        public override String ToString()
        {
            // The specific types are tested before the MathFunction case. A null m_function
            // matches no type pattern and falls through to the empty string.
            switch (m_function)
            {
                case Gaussian g:
                    return GaussianToString(g);
                case Lorentzian l:
                    return LorentzianToString(l);
                case Polynomial p:
                    return PolynomialToString(p);
                case MathFunction unknown:
                    return unknown.ToString();
            }
            return "";
        }

        /// <summary>
        /// Get/set the math function
        /// </summary>
        public virtual DortaTo.MathFunction function
        {
            get { return m_function; }
            set { m_function = value; }
        }

        /// <summary>
        /// Interface implementation of input Units on X-axis
        /// </summary>
        public virtual Unit InputUnit
        {
            get { return m_xAxisUnit; }
            set { m_xAxisUnit = value; }
        }

        /// <summary>
        /// Interface implementation of output Units at Y-axis
        /// </summary>
        public virtual Unit OutputUnit
        {
            get { return m_yAxisUnit; }
            set { m_yAxisUnit = value; }
        }

        /// <summary>
        /// Set/Get minimum x value of function
        /// </summary>
        public virtual double xMin
        {
            get
            {
                // With no wrapped function the getter reports 0.0 and the setter silently drops
                // the value.
                MathFunction f = m_function;
                if (f != null)
                    return f.xMin;
                return 0.0;
            }
            set
            {
                MathFunction f = m_function;
                if (f != null)
                    f.xMin = value;
            }
        }

        /// <summary>
        /// Set/Get maximum x value of function
        /// </summary>
        public virtual double xMax
        {
            get
            {
                // Same null handling as xMin.
                MathFunction f = m_function;
                if (f != null)
                    return f.xMax;
                return 0.0;
            }
            set
            {
                MathFunction f = m_function;
                if (f != null)
                    f.xMax = value;
            }
        }

        String GaussianToString(Gaussian gauss)
        {
            System.Text.StringBuilder builder = new System.Text.StringBuilder(20);

            // Both unit strings are empty, so each value is followed by a lone space, and
            // InvariantCulture makes G always use a period. For example, center 1550.5 and sigma 2
            // start the text as "center: 1550.5  width: 2 ".
            String XUnit = "";
            String YUnit = "";

            builder.AppendFormat(System.Globalization.CultureInfo.InvariantCulture, "center: {0:G} {1}",
                                 gauss.center, XUnit);
            builder.AppendFormat(System.Globalization.CultureInfo.InvariantCulture, " width: {0:G} {1}",
                                 gauss.sigma, XUnit);
            builder.AppendFormat(System.Globalization.CultureInfo.InvariantCulture, " amplitude: {0:G} {1}",
                                 gauss.Amplitude, YUnit);
            builder.AppendFormat(System.Globalization.CultureInfo.InvariantCulture, " baseline: {0:G} {1}",
                                 gauss.baseline, YUnit);

            return builder.ToString();
        }

        String LorentzianToString(Lorentzian lorentzian)
        {
            System.Text.StringBuilder builder = new System.Text.StringBuilder(20);

            String XUnit = "";
            String YUnit = "";

            builder.AppendFormat(System.Globalization.CultureInfo.InvariantCulture, "center: {0:G} {1}",
                                 lorentzian.center, XUnit);
            // Reports fwhm where the Gaussian summary reports sigma as its width; otherwise the
            // layout matches GaussianToString.
            builder.AppendFormat(System.Globalization.CultureInfo.InvariantCulture, " fwhm: {0:G} {1}",
                                 lorentzian.fwhm, XUnit);
            builder.AppendFormat(System.Globalization.CultureInfo.InvariantCulture, " amplitude: {0:G} {1}",
                                 lorentzian.Amplitude, YUnit);
            builder.AppendFormat(System.Globalization.CultureInfo.InvariantCulture, " baseline: {0:G} {1}",
                                 lorentzian.baseline, YUnit);

            return builder.ToString();
        }

        String PolynomialToString(Polynomial poly)
        {
            System.Text.StringBuilder builder = new System.Text.StringBuilder(20);

            // No separator is appended between entries, so order 1 with coefficients 2 and 0.5
            // gives "order=1p0=2p1=0.5".
            builder.AppendFormat(System.Globalization.CultureInfo.InvariantCulture, "order={0:D}", poly.order);

            uint i = 0;
            // The do-while prints p0 through p{order}, which is order+1 entries, and it prints p0
            // even at order 0, so coefficients must hold at least order+1 values.
            do
            {
                builder.AppendFormat(System.Globalization.CultureInfo.InvariantCulture, "p{0:D}={1:G}",
                                     i, poly.coefficients[(int)i]);
                i++;
            } while (i <= poly.order);

            return builder.ToString();
        }
    }
}
