/*
 * Identity function: GetValueAt returns its argument, and serialization writes a fixed Value
 * element containing "X" under the type name "Input".
 */
using System;
using System.Xml.Linq;

namespace DortaTo
{
    public class X : MathFunction
    {
        protected override XElement[] SerializeSetup()
        {
            XElement d = new XElement("Value");
            d.SetValue("X");

            return new XElement[1] { d };
        }
        
        public X() {}
        
        public override MathFunction Clone()
        {
            X x = new X();
            x.m_xMin = this.m_xMin;
            x.m_xMax = this.m_xMax;

            return x;
        }

        public override string ToString()
        {
            return "X";
        }

        /// <summary>
        /// This string, not the class name, is the Type attribute that MathFunctionFactory matches
        /// to rebuild an X.
        /// </summary>
        public override string Name()
        {
            return "Input";
        }

        public override void DeSerialize(XElement A_0)
        {
            // Is the document of the correct type?
            CheckDocumentIsOfThisType(A_0);

            // If so, then we can read in our variables...
            var alleged_value = A_0.Element("Value");
            if (null == alleged_value)
            {
                throw new System.ArgumentException("Invalid XML document passed to X::DeSerialize.");
            }

            // The Value text must be exactly "X"; any other content is rejected rather than
            // ignored.
            if (!alleged_value.Value.Equals("X"))
            {
                throw new System.ArgumentException("Invalid XML document passed to X::DeSerialize.");
            }

            // Limits are read only after the Value check, so a wrong Value throws before either
            // limit is looked at.
            this.TryParseXMin(A_0);
            this.TryParseXMax(A_0);
        }

        public override double GetValueAt(double X)
        {
            return X;
        }
    }
}
