/*
 * Takes the natural logarithm of its input function at each x; Clone deep-copies the input and the
 * raw range bounds.
 */
using System;

namespace DortaTo
{
    public partial class Ln : Unary_MathOperator
    {
        public override MathFunction Clone()
        {
            Ln newLog = new Ln(m_input.Clone());
            newLog.m_xMin = m_xMin;
            newLog.m_xMax = m_xMax;
            return newLog;
        }

        public override string Name()
        {
            return "Ln";
        }

        public override double GetValueAt(double X)
        {
            // Math.Log gives negative infinity at 0 and NaN for a negative input.
            return Math.Log(m_input.GetValueAt(X));
        }
    }
}
