/*
 * Holds an algebraic expression as a tree in intermediate form, ready for conversion into trace
 * math operators. Leaves are either a float constant or a trace index. Inner nodes carry an
 * operator code and up to two child expressions. Three virtual predicates, each returning false by
 * default, let a consumer check a node's kind before casting it to the matching subclass.
 */
namespace FTSTraceMath
{
    /// <summary>
    /// Intermediate expression
    /// </summary>
    public class TraceMathIntermediateExpression
    {
        public enum Operator
        {
            COPY_TRACE,
            ADD_TRACES,
            ADD_SCALAR,
            SUBTRACT_TRACES,
            SUBTRACT_SCALAR,
            NEGATE_TRACE,
            NEGATE_SCALAR,
            DIVIDE_TRACES,
            DIVIDE_SCALAR,
            MULTIPLY_TRACES,
            MULTIPLY_SCALAR,
            POWER_SCALAR,
            LOG10_TRACE,
            LN_TRACE,
            EXP_TRACE,
            SQRT_TRACE,
            DERIVATIVE_TRACE_FD,
            DERIVATIVE_TRACE_SG,
            AVGERAGE_TRACE,
            MIN_HOLD,
            MAX_HOLD,
            STITCH_TRACES
        }

        /// <summary>
        /// Each concrete subclass overrides exactly one predicate to return true, so at most one
        /// predicate is true for any node.
        /// </summary>
        public abstract class Expression
        {
            /// <summary>
            /// Dynamic type checking, return true when the expression is composite.
            /// </summary>
            public virtual bool IsComposite()
            {
                return false;
            }

            /// <summary>
            /// Dynamic type checking, return true when the expression is numeric.
            /// </summary>
            public virtual bool IsNumeric()
            {
                return false;
            }

            /// <summary>
            /// Dynamic type checking for traces, returns true if this expression is a trace 
            /// identifyer
            /// </summary>
            public virtual bool IsTraceIdentifyer()
            {
                return false;
            }
        }

        public class Expression_Numeric : Expression
        {
            public Expression_Numeric(float value) { m_value = value; }

            public float GetValue()
            {
                return m_value;
            }

            public override bool IsNumeric()
            {
                return true;
            }

            float m_value;
        }

        /// <summary>
        /// The index refers to a trace in the collection that the expression is later converted
        /// against.
        /// </summary>
        public class Expression_Identifyer : Expression
        {
            public Expression_Identifyer(ushort index) { m_index = index; }

            public ushort GetIndex()
            {
                return m_index;
            }

            public override bool IsTraceIdentifyer()
            {
                return true;
            }

            ushort m_index;
        }

        /// <summary>
        /// For unary operations only arg1 is read by the creator; arg2 is read by the binary and
        /// scalar paths.
        /// </summary>
        public class Expression_Composite : Expression
        {
            public override bool IsComposite()
            {
                return true;
            }
            public Operator op;
            public Expression arg1;
            public Expression arg2;
        }
        /// <summary>
        /// Root of the tree; the creator's public Convert begins its recursion here.
        /// </summary>
        public Expression expression;
    }
}
