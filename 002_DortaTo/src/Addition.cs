/*
 * Adds the values of two subfunctions at each x; Clone deep-copies both terms and the raw range
 * bounds, and the binary operator base supplies string form, XML and range.
 */
namespace DortaTo
{
    public partial class Addition : Binary_MathOperator
    {
        public override MathFunction Clone()
        {
            Addition addition = new Addition(m_term1.Clone(), m_term2.Clone());
            addition.m_xMin = m_xMin;
            addition.m_xMax = m_xMax;
            return addition;
        }

        public override string Operator()
        {
            return "+";
        }

        public override string Name()
        {
            return "Addition";
        }

        public override double GetValueAt(double X)
        {
            // term2 is evaluated first, though the sum is the same either way.
            return m_term2.GetValueAt(X) + m_term1.GetValueAt(X);
        }
    }
}
