/*
 * Picks the larger of two subfunction values at each x, printed in call form as "Max(a, b)"; Clone
 * deep-copies both terms and the raw range bounds.
 */
using System;
using System.Linq;

namespace DortaTo
{
    public partial class Max : Binary_MathFunction
    {
        public override MathFunction Clone()
        {
            Max Max = new Max(m_term1.Clone(), m_term2.Clone());
            Max.m_xMin = m_xMin;
            Max.m_xMax = m_xMax;
            return Max;
        }

        public override string Operator()
        {
            return "Max";
        }


        public override string Name()
        {
            return "Max";
        }


        public override double GetValueAt(double X)
        {
            // If either value is NaN, Math.Max returns NaN.
            return  (Math.Max(m_term1.GetValueAt(X), m_term2.GetValueAt(X)));
        }
    }
}
