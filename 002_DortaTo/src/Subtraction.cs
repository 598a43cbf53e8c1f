/*
 * Subtracts term2 from term1 at each x and prints in infix form as "(a)-(b)"; Clone deep-copies
 * both terms and the raw range bounds.
 */
namespace DortaTo
{
    public partial class Subtraction : Binary_MathOperator
    {
        public override MathFunction Clone()
        {
            Subtraction subtraction = new Subtraction(m_term1.Clone(), m_term2.Clone());
            subtraction.m_xMin = m_xMin;
            subtraction.m_xMax = m_xMax;
            return subtraction;
        }

        public override string Operator()
        {
            return "-";
        }

        public override string Name()
        {
            return "Subtraction";
        }

        public override double GetValueAt(double X)
        {
            // Unlike Addition, swapping the terms flips the sign of the result.
            return m_term1.GetValueAt(X) - m_term2.GetValueAt(X);
        }
    }
}
