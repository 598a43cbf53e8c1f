/*
 * Holds two subfunctions for each two-argument operator and supplies the shared infix string form,
 * XML round trip and combined x range. Serialization writes term1 then term2 as child elements,
 * and DeSerialize reads the first two FunctionDescription children back in that same order through
 * MathFunctionFactory, then parses the range bounds. Subclasses add only the operator symbol and
 * the evaluation.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace DortaTo
{
    public abstract class Binary_MathOperator : MathFunction
    {
        /// <summary>
        /// Both terms must be non-null before xMin, xMax, ToString or evaluation, since each of
        /// these reads them.
        /// </summary>
        public MathFunction m_term1;
        public MathFunction m_term2;

        public Binary_MathOperator(MathFunction term1, MathFunction term2)
        {
            m_term1 = term1;
            m_term2 = term2;
        }

        public override string ToString()
        {
            // Each term is wrapped in parentheses, so nesting stays readable, e.g. an Addition of
            // A and a Multiplication of B and C prints "(A)+((B)*(C))".
            return string.Format("({0:S}){1:S}({2:S})", m_term1.ToString(), Operator(), m_term2.ToString());
        }

        public abstract string Operator();

        protected override XElement[] SerializeSetup()
        {
            XElement[] arr = new XElement[2];

            // first function
            arr[0] = m_term1.Serialize();
            // Second function
            arr[1] = m_term2.Serialize();

            return arr;
        }

        public override void DeSerialize(XElement doc)
        {
            XElement funcDescr;

            CheckDocumentIsOfThisType(doc);

            IEnumerable<XElement> elements = doc.Elements("FunctionDescription");
            if (null == elements)
            {
                throw new ArgumentException("Invalid XML document passed to Binary_MathOperator::DeSerialize, no argument could be found to " + GetType() + ".");
            }

            // Children beyond the second are ignored, and fewer than two throw ArgumentException;
            // m_term1 is replaced before the second child is checked, so a document with one child
            // still overwrites it.
            IEnumerator<XElement> it = elements.GetEnumerator();
            MathFunctionFactory factory = new MathFunctionFactory();

            // get the first argument
            if (it.MoveNext())
            {
                funcDescr = it.Current;
                m_term1 = factory.DeSerialize(funcDescr);

                // get the second argument
                if (it.MoveNext())
                    {
                        funcDescr = it.Current;
                        m_term2 = factory.DeSerialize(funcDescr);

                        // Range bounds are read only after both terms are in place.
                        TryParseXMin(doc);
                        TryParseXMax(doc);
                    }
                else
                {
                    throw new ArgumentException("Invalid XML document passed to Binary_MathOperator::DeSerialize, no argument could be found to " + GetType() + ".");
                }
            }
            else
            {
                throw new ArgumentException("Invalid XML document passed to Binary_MathOperator::DeSerialize, no argument could be found to " + GetType() + ".");
            }
        }

        public override double xMin
        {
            get
            {
                // The x-range (the support) is always the support of the smaller of the two functions.
                return Math.Max(m_xMin, Math.Max(m_term1.xMin, m_term2.xMin));
            }
            // The setter stores only this operator's own bound, and the getter takes the largest
            // of it and both terms' xMin, so a value below the terms' has no effect: own -5 with
            // terms 0 and 2 gives 2.
            set { m_xMin = value; }
        }

        public override double xMax
        {
            get
            {
                // The x-range (the support) is always the support of the smaller of the two functions.
                return Math.Min(m_xMax, Math.Min(m_term1.xMax, m_term2.xMax));
            }
            // The upper end mirrors this: own 20 with terms 10 and 8 gives 8, and only an own
            // bound below 8 narrows it further.
            set { m_xMax = value; }
        }
    }
}
