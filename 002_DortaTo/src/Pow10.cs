/*
 * Raises 10 to the value of its input function at each x; Clone deep-copies the input and the raw
 * range bounds.
 */
using System;

namespace DortaTo
{
    public partial class Pow10 : Unary_MathOperator
    {
        public override MathFunction Clone()
        {
            Pow10 newLog = new Pow10(m_input.Clone());
            newLog.m_xMin = m_xMin;
            newLog.m_xMax = m_xMax;
            return newLog;
        }

        public override string Name()
        {
            return "Pow10";
        }

        public override double GetValueAt(double X)
        {
            // An input of 2 gives 100 and -1 gives 0.1.
            return Math.Pow(10.0f, m_input.GetValueAt(X));
        }
    }
}
