/*
 * Raises term1 to the power of term2 at each x and prints in infix form as "(a)^(b)"; Clone
 * deep-copies both terms and the raw range bounds.
 */
using System;

namespace DortaTo
{
    public partial class PowerOf : Binary_MathOperator
    {
        public override MathFunction Clone()
        {
            PowerOf PowerOf = new PowerOf(m_term1.Clone(), m_term2.Clone());
            PowerOf.m_xMin = m_xMin;
            PowerOf.m_xMax = m_xMax;
            return PowerOf;
        }

        public override string Operator()
        {
            return "^";
        }


        public override string Name()
        {
            return "PowerOf";
        }


        public override double GetValueAt(double X)
        {
            // A negative base with a fractional exponent gives NaN, e.g. -8 to the power 1/3.
            return Math.Pow(m_term1.GetValueAt(X), m_term2.GetValueAt(X));
        }
    }
}
