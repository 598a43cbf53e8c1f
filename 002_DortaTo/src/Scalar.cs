/*
 * Constant function: GetValueAt returns the stored value whatever X is. The value is saved to and
 * read from a single Value child using invariant-culture number formatting.
 */
using System;
using System.Xml.Linq;
using System.Globalization;

namespace DortaTo
{
    public class Scalar : MathFunction
    {
        public double value;

        public Scalar(double v)
        {
            value = v;
        }

        protected override XElement[] SerializeSetup()
        {
            XElement d = new XElement("Value");
            d.SetValue(value.ToString(NumberFormatInfo.InvariantInfo));
     
            return new XElement[1] { d };
        }

        public override MathFunction Clone()
        {
            Scalar s = new Scalar(value);
            s.m_xMin = this.m_xMin;
            s.m_xMax = this.m_xMax;
            return s;
        }

        public override string ToString()
        {
            // The F format gives two decimals under the invariant culture, so 2.5 prints as "2.50"
            // and 1.234 as "1.23".
            return String.Format(CultureInfo.InvariantCulture, "{0:F}", value);
        }

        public override string Name()
        {
            return "Scalar";
        }

        public override void DeSerialize(XElement A_0)
        {
            // Is the document of the correct type?
            CheckDocumentIsOfThisType(A_0);

            // If so, then we can read in our variables...
            var alleged_value = A_0.Element("Value");
            if (null == alleged_value)
            {
                throw new System.ArgumentException("Invalid XML document passed to Scalar::DeSerialize.");
            }

            double temp;
            // If the text does not parse, value keeps what it had; for an instance made by
            // MathFunctionFactory that is 1.
            if (double.TryParse(alleged_value.Value, NumberStyles.Any, NumberFormatInfo.InvariantInfo, out temp))
            {
                this.value = temp;
            }

            // Both limits are required: each helper throws ArgumentException when its Limit entry
            // is absent or unparseable.
            this.TryParseXMin(A_0);
            this.TryParseXMax(A_0);
        }

        public override double GetValueAt(double X)
        {
            return this.value;
        }
    }
}
