/*
 * Takes the base-10 logarithm of its input function at each x; Clone deep-copies the input and the
 * raw range bounds.
 */
using System;

namespace DortaTo
{
    public partial class Log10 : Unary_MathOperator
    {
        public override MathFunction Clone()
        {
            Log10 newLog = new Log10(m_input.Clone());
            newLog.m_xMin = m_xMin;
            newLog.m_xMax = m_xMax;
            return newLog;
        }

        public override string Name()
        {
            return "Log10";
        }

        public override double GetValueAt(double X)
        {
            // An input of 1000 gives 3; zero gives negative infinity and a negative input NaN.
            return Math.Log10(m_input.GetValueAt(X));
        }
    }
}
