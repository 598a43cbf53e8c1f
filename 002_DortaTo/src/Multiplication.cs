/*
 * Multiplies the values of two subfunctions at each x and prints in infix form as "(a)*(b)"; Clone
 * deep-copies both terms and the raw range bounds.
 */
namespace DortaTo
{
    public partial class Multiplication : Binary_MathOperator
    {
        public override MathFunction Clone()
        {
            Multiplication multiplication = new Multiplication(m_term1.Clone(), m_term2.Clone());
            multiplication.m_xMin = m_xMin;
            multiplication.m_xMax = m_xMax;
            return multiplication;
        }

        public override string Operator()
        {
            return "*";
        }


        public override string Name()
        {
            return "Multiplication";
        }


        public override double GetValueAt(double X)
        {
            // term2 is evaluated before term1; zero times infinity gives NaN.
            return m_term2.GetValueAt(X) * m_term1.GetValueAt(X);
        }
    }
}
