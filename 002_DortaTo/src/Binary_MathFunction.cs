/*
 * Prints binary functions in call form, so a Max of terms a and b reads "Max(a, b)" instead of the
 * infix "(a)Max(b)".
 */
namespace DortaTo
{
    public abstract partial class Binary_MathFunction : Binary_MathOperator
    {
        public override string ToString()
        {
            return string.Format("{0:S}({1:S}, {2:S})", Operator(), m_term1.ToString(), m_term2.ToString());
        }
    }
}
