/*
 * Takes the square root of its input function at each x; Clone deep-copies the input and the raw
 * range bounds.
 */
using System;

namespace DortaTo
{
    public partial class Sqrt : Unary_MathOperator
    {
        public override MathFunction Clone()
        {
            Sqrt newSqrt = new Sqrt(m_input.Clone());
            newSqrt.m_xMin = m_xMin;
            newSqrt.m_xMax = m_xMax;
            return newSqrt;
        }

        public override string Name()
        {
            return "Sqrt";
        }

        public override double GetValueAt(double X)
        {
            // Negative inputs give NaN; 9 gives 3.
            return Math.Sqrt(m_input.GetValueAt(X));
        }
    }
}
