/*
 * Applies e to the power of its single input function at each x; Clone deep-copies the input and
 * the raw range bounds.
 */
using System;

namespace DortaTo
{
    public partial class Exp : Unary_MathOperator
    {
        public override MathFunction Clone()
        {
            Exp newExp = new Exp(m_input.Clone());
            newExp.m_xMin = m_xMin;
            newExp.m_xMax = m_xMax;
            return newExp;
        }

        public override string Name()
        {
            return "Exp";
        }

        public override double GetValueAt(double X)
        {
            // Inputs above about 709.78 overflow to positive infinity.
            return Math.Exp(m_input.GetValueAt(X));
        }
    }
}
