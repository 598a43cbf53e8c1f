/*
 * Divides the value of term1 by term2 at each x; Clone deep-copies both terms and the raw range
 * bounds.
 */
namespace DortaTo
{
    public partial class Division : Binary_MathOperator
    {
        public override MathFunction Clone()
        {
            Division division = new Division(m_term1.Clone(), m_term2.Clone());
            division.m_xMin = m_xMin;
            division.m_xMax = m_xMax;
            return division;
        }

        public override string Operator()
        {
            return "/";
        }


        public override string Name()
        {
            return "Division";
        }


        public override double GetValueAt(double X)
        {
            // Double division never throws: a zero divisor gives plus or minus infinity, or NaN
            // when term1 is also zero.
            return m_term1.GetValueAt(X) / m_term2.GetValueAt(X);
        }
    }
}
