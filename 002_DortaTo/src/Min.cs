/*
 * Picks the smaller of two subfunction values at each x, printed in call form as "Min(a, b)";
 * Clone deep-copies both terms and the raw range bounds.
 */
using System;
using System.Linq;

namespace DortaTo
{
    public partial class Min : Binary_MathFunction
    {
        public override MathFunction Clone()
        {
            Min Min = new Min(m_term1.Clone(), m_term2.Clone());
            Min.m_xMin = m_xMin;
            Min.m_xMax = m_xMax;
            return Min;
        }

        public override string Operator()
        {
            return "Min";
        }


        public override string Name()
        {
            return "Min";
        }


        public override double GetValueAt(double X)
        {
            // If either value is NaN, Math.Min returns NaN.
            return (Math.Min(m_term1.GetValueAt(X), m_term2.GetValueAt(X)));
        }
    }
}
