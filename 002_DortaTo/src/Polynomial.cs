/*
 * Evaluates a polynomial whose coefficients run from the constant term up to the given order,
 * stored in an array of order + 1 entries. Parameters travel as "Order" plus one "Coefficient (i
 * order)" key per term, which StandardParametricFunction writes to and reads from XML. DeSerialize
 * must read the order and resize the array before the shared parameter parsing runs, because
 * SetParameters fills exactly order + 1 slots. Points outside the x range, after mapping through
 * GetX, evaluate to 0.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml.Linq;
using System.Globalization;

namespace DortaTo
{
    public partial class Polynomial : StandardParametricFunction
    {
        /// <summary>
        /// Highest power; every constructor and DeSerialize leave the coefficient array with order
        /// + 1 entries.
        /// </summary>
        public uint order;
        /// <summary>
        /// coefficients[i] multiplies X to the power i.
        /// </summary>
        public double[] coefficients;

        /// <summary>
        /// Copy constructor
        /// </summary>
        /// <param name="p"></param>
        public Polynomial(Polynomial p)
        {
            if (p != null)
            {
                order = p.order;
                // The array is reallocated at the source's order; a source without coefficients
                // leaves them all zero.
                AllocateCoefficientArray();
                if (p.coefficients != null)
                {
                    for (int i = 0; i < p.order + 1; ++i)
                    {
                        coefficients[i] = p.coefficients[i];
                    }
                }
                xMin = p.xMin;
                xMax = p.xMax;
            }
        }

        /// <summary>
        /// Constuctor taking an order for the polynomial, and an array of that size + 1 (for the 0'th order term) with 
        /// coefficients.
        /// </summary>
        /// <param name="order"></param>
        public Polynomial(uint order, double[] coefficients)
        {
            // Only the first order + 1 entries of the passed array are copied, so it must hold at
            // least that many or indexing throws; a null array leaves every coefficient zero.
            this.order = order;
            AllocateCoefficientArray();
            if (coefficients != null)
            {
                for (int i = 0; i < this.order + 1; ++i)
                {
                    this.coefficients[i] = coefficients[i];
                }
            }
        }

        public Polynomial(uint order)
        {
            this.order = order;
            // All coefficients start at zero.
            AllocateCoefficientArray();
        }
        public Polynomial()
        {
            // Order 0 with one zero coefficient, i.e. the constant 0.
            order = 0;
            AllocateCoefficientArray();
        }

        #region Implementation of virtual base class members

        public override MathFunction Clone()
        {
            Polynomial polynomial = new Polynomial(this);
            polynomial.m_xMin = m_xMin;
            polynomial.m_xMax = m_xMax;
            polynomial.m_inputFilter = (null == m_inputFilter) ? null : m_inputFilter.Clone();
            return polynomial;
        }

        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();

            // Prints the order, then each coefficient in exponent notation, e.g. order 1 with 1
            // and 2 gives "Polynomial(1, 1.000000E+000, 2.000000E+000)".
            sb.AppendFormat(CultureInfo.InvariantCulture, "Polynomial({0:D}", order);
            for (uint i = 0; i < order + 1; ++i)
            {
                sb.AppendFormat(CultureInfo.InvariantCulture, ", {0:E}", coefficients[i]);
            }
            sb.AppendFormat(")");

            return sb.ToString();
        }

        public override string Name()
        {
            return "Polynomial";
        }

        public override void DeSerialize(XElement doc)
        {
            IEnumerator<XElement> it = doc.Elements("Parameter").GetEnumerator();
            bool found = false;
            while (it.MoveNext())
            {
                XElement element = it.Current;
                if (null != element.Attribute("Name") && element.Attribute("Name").Value.Equals("Order"))
                {
                    double _order;
                    if (!double.TryParse(element.Value.ToString(), NumberStyles.Any, CultureInfo.InvariantCulture, out _order))
                    {
                        throw new ArgumentException("Failed to parse the order in provided XML document.");
                    }
                    // Orders 0 to 20 are accepted; a fractional value is truncated by the cast, so
                    // "2.7" gives order 2.
                    if (_order < 0 || _order > 20)
                    {
                        throw new ArgumentException("Provided document specifies an illegal polynomial order.");
                    }

                    order = (uint)_order;

                    // Sizing happens here, before base.DeSerialize fills the slots.
                    AllocateCoefficientArray();
                    found = true;
                    // Only the first Parameter named "Order" counts.
                    break;
                }
            }
            if (!found)
            {
                throw new ArgumentException("Failed to find the order of the polynomial in provided XML document.");
            }

            // We call the baseclass implementation to fill in the parameters from this base class
            base.DeSerialize(doc);
        }

        public override double GetValueAt(double X)
        {
            X = GetX(X);
            if (X < this.xMin || X > xMax)
            {
                return 0;
            }
            else
            {
                double[] c = coefficients;
                double y = c[0];
                double x = X;

                // Powers of X build up in x, one multiplication per term: coefficients 1, 2, 3 at
                // X = 2 give y = 1, then 2*2 + 1 = 5, then 3*4 + 5 = 17.
                for (int i = 1; i <= order; ++i)
                {
                    y = c[i]*x + y;
                    x *= X;
                }

                return y;
            }
        }

        #endregion Implementation of virtual base class members

        #region Implementation of member functions to implement interface.

        public override Dictionary<string, double> GetParameters()
        {
            Dictionary<string, double> parameters = new Dictionary<string, double>();
            // The order goes in as a double beside the coefficients; SetParameters does not read
            // it, so only DeSerialize or a constructor changes the order.
            parameters.Add("Order", order);
            for (uint i = 0; i <= order; ++i)
            {
                string stringOrder = string.Format("Coefficient ({0:D} order)", i);
                parameters.Add(stringOrder, coefficients[i]);
            }

            return parameters;
        }

        public override void SetParameters(Dictionary<string, double> parameters)
        {
            // The array must already hold order+1 entries (see DeSerialize); each is looked up by the
            // key GetParameters writes.
            for (uint i = 0; i <= order; ++i)
            {
                string stringOrder = string.Format("Coefficient ({0:D} order)", i);
                // TryGetValue writes straight into the array, so a missing key throws after
                // earlier coefficients are already replaced and with the missing one set to 0.
                if (!parameters.TryGetValue(stringOrder, out coefficients[i])) { throw new ArgumentException("Failed to find the " + stringOrder + " in Polynomial::SetParameters."); }
            }
        }
#endregion Implementation of member functions to implement interface.

        private void AllocateCoefficientArray()
        {
            // Any previous coefficients are discarded.
            coefficients = new double[order + 1];
            coefficients[0] = 0;
        }

    }
}
