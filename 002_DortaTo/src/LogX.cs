/*
 * Takes the logarithm of term1 in the base given by term2 at each x, printed in call form as
 * "Log(a, b)" by the binary function base.
 */
using System;

namespace DortaTo
{
    public partial class LogX : Binary_MathFunction
    {
        public override MathFunction Clone()
        {
            LogX LogX = new LogX(m_term1.Clone(), m_term2.Clone());
            LogX.m_xMin = m_xMin;
            LogX.m_xMax = m_xMax;
            return LogX;
        }

        public override string Operator()
        {
            return "Log";
        }


        public override string Name()
        {
            return "Log";
        }


        public override double GetValueAt(double X)
        {
            // Example: term1 8 and term2 2 give 3; a base of 1 gives NaN.
            return (Math.Log(m_term1.GetValueAt(X), m_term2.GetValueAt(X)));
        }
    }
}
