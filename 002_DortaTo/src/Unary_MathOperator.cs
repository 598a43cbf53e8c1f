/*
 * Base for operators with one child function. Serialization nests the child's FunctionDescription
 * inside this one, and the reported limits are the overlap of this operator's own limits and the
 * child's.
 */
using System;
using System.Xml.Linq;

namespace DortaTo
{
    public abstract class Unary_MathOperator : MathFunction
    {
        public MathFunction m_input;

        protected override XElement[] SerializeSetup()
        {
            return new XElement[1] { m_input.Serialize() };
        }

        public Unary_MathOperator(MathFunction input)
        {
            m_input = input;
        }

        public override string ToString()
        {
            return string.Format("{0:S}({1:S})", Name(), m_input.ToString());
        }

        public override void DeSerialize(XElement A_0)
        {
            // This checks the first portion of the doc.
            CheckDocumentIsOfThisType(A_0);

            MathFunctionFactory f = new MathFunctionFactory();
            // Rebuilds the child from the first nested FunctionDescription; if there is none, the
            // factory gets null and throws ArgumentNullException.
            m_input = f.DeSerialize (A_0.Element("FunctionDescription"));

            TryParseXMin(A_0);
            TryParseXMax(A_0);
        }

        public override double xMin
        {
            set
            {
                m_xMin = value;
            }
            get
            {
                // An own limit of -infinity and a child limit of 0 give 0; the setter only changes
                // the own limit, so the getter can still return a narrower value.
                return Math.Max( m_xMin, m_input.xMin );
            }
        }

        public override double xMax
        {
            set
            {
                m_xMax = value;
            }

            get
            {
                return Math.Min(m_xMax, m_input.xMax);
            }
        }
    }
}
