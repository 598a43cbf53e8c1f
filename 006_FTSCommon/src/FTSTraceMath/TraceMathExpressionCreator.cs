/*
 * Turns an intermediate expression tree into a chain of executable trace math operators that read
 * from and write to one shared trace collection. The public Convert walks the tree recursively.
 * Each composite node goes to ParseOperator, which asks the factory for a binary, unary or scalar
 * operator in that order. The matching SetInput_* method then wires that operator's inputs, either
 * to trace indices or to nested operators built by CreateTemporary_*. The field holding the last
 * operator created ends up pointing at the root operator, and Convert then gives that operator the
 * caller's output trace.
 */
namespace FTSTraceMath
{
    using FTSCommon;
    using System;

    /// <summary>
    /// TraceMathExpressionCreator class
    /// 
    /// Instantiated in order to create trace find operations coming from an intermediate code representation.
    /// </summary>
    public class TraceMathExpressionCreator
    {
        /// <summary>
        /// Stores the traces the operators work on
        /// </summary>
        protected TraceCollection m_traces;

        /// <summary>
        /// Stores the last operator created
        /// </summary>
        TraceMath m_output;

        /// <summary>
        /// Stores a factory for the translation
        /// </summary>
        TraceMathFactory m_factory;

        /// <summary>
        /// Reset to zero at the start of each public Convert call.
        /// </summary>
        uint m_tempTraceCounter;
        
        public TraceMathExpressionCreator(TraceCollection t)
        {
            m_traces = t;

            m_factory = new TraceMathFactory();
        }

        /// <summary>
        /// Registers a new factory to this class
        /// </summary>
        /// <param name="newFactory">The new factory.</param>
        public void RegisterFactory(TraceMathFactory newFactory)
        {
            if (null != newFactory)
            {
                this.m_factory = newFactory;
            }
        }

        /// <summary>
        /// Converts - on a recursive level - an Expression object into a 
        /// TraceMath operator object. The intermediate code algebraic 
        /// expression have to be translated to a machine executable expression.
        /// </summary>
        TraceMath Convert(TraceMathIntermediateExpression.Expression e)
        {
            // A composite node is parsed into an operator tree, and m_output, which holds the root
            // of that tree, is returned.
            if (e.IsComposite())
            {
                TraceMathIntermediateExpression.Expression_Composite composite = (TraceMathIntermediateExpression.Expression_Composite)e;

                ParseOperator(composite);

                return m_output;
            }

            if (e.IsTraceIdentifyer())
            {
                TraceMathIntermediateExpression.Expression_Identifyer id = e as TraceMathIntermediateExpression.Expression_Identifyer;

                // A bare trace identifier becomes a single operator whose input is the trace at
                // the identifier's index.
                TraceMath op = m_factory.TryGetOperator(id);
                m_output = op;

                if (null == op)
                {
                    throw new ArgumentException(
                        string.Format(
                            "TraceMathExpressionCreator cannot convert an Expression of type {0:S}, TryGetOperator returned null",
                            e));
                }

                // Called only after the null check above, so SetInputTrace always runs on a real
                // operator.
                m_output.SetInputTrace(m_traces, id.GetIndex());

                return m_output;
            }

            if (e.IsNumeric())
            {
                TraceMathIntermediateExpression.Expression_Numeric scalar = e as TraceMathIntermediateExpression.Expression_Numeric;
                
                // A bare number gets an operator from the factory, but no input trace is set on
                // it.
                TraceMath op = m_factory.TryGetOperator(scalar);
                m_output = op;

                if (null == op)
                {
                    throw new ArgumentException(
                        string.Format(
                            "TraceMathExpressionCreator cannot convert an Expression of type {0:S}, TryGetOperator returned null",
                            e));
                }

                return op;
            }

            throw new ArgumentException(
                string.Format(
                "TraceMathExpressionCreator cannot convert an Expression of type {0:S}", e));
        }

        /// <summary>
        /// Given an algebraic math intermediate code expression it is converted to a real operator in
        /// memory. One has to tell which ojutputTrace shall be used to store the result of the
        /// operation.
        /// </summary>
        public TraceMath Convert(TraceMathIntermediateExpression intermediate, ushort outputTrace)
        {
            m_tempTraceCounter = 0;

            // The return value and m_output are the same object here, because both composite and
            // leaf conversion return m_output.
            TraceMath op = Convert(intermediate.expression);

            // The output trace must be set after the whole tree is built; set earlier, m_output
            // could still point at a nested operator.
            m_output.SetOutputTrace(m_traces, outputTrace);

            return op;      
        }

        protected void SetInput_BinaryOperator(ITraceMath_BinaryOperator op, TraceMathIntermediateExpression.Expression_Composite intermediate)
        {
            // For a binary operator, each argument must be a trace index or a subexpression; a
            // numeric argument throws.
            if (intermediate.arg1.IsTraceIdentifyer())
            {
                TraceMathIntermediateExpression.Expression_Identifyer id = (TraceMathIntermediateExpression.Expression_Identifyer)intermediate.arg1;
                op.SetInputTrace(m_traces, id.GetIndex());
            }
            else if (intermediate.arg1.IsComposite())
            {
                TraceMathIntermediateExpression.Expression_Composite composite = (TraceMathIntermediateExpression.Expression_Composite)intermediate.arg1;
                CreateTemporary_FirstArgument(op, composite);
            }
            else
            {
                throw new ArgumentException("Missing input argument to: " + op.ToString());
            }

            if (intermediate.arg2.IsTraceIdentifyer())
            {
                TraceMathIntermediateExpression.Expression_Identifyer id = (TraceMathIntermediateExpression.Expression_Identifyer)intermediate.arg2;
                op.SetInputTrace2(m_traces, id.GetIndex());
            }
            else if (intermediate.arg2.IsComposite())
            {
                TraceMathIntermediateExpression.Expression_Composite composite = (TraceMathIntermediateExpression.Expression_Composite)intermediate.arg2;
                CreateTemporary_SecondArgument(op, composite);
            }
            else
            {
                throw new ArgumentException("Missing input argument to: " + op.ToString());
            }
        }

        protected void SetInput_ScalarOperator(ITraceMath_ScalarOperator op, TraceMathIntermediateExpression.Expression_Composite intermediate)
        {
            // Both arguments are checked, and the second check overwrites reversed, so the final
            // value comes from arg2. For "2 - t3", arg1 sets scalar = 2 and reversed = true, then
            // arg2 keeps reversed = true. For "t3 - 2", both branches leave reversed = false.
            if (intermediate.arg1.IsTraceIdentifyer())
            {
                TraceMathIntermediateExpression.Expression_Identifyer id = (TraceMathIntermediateExpression.Expression_Identifyer)intermediate.arg1;
                op.SetInputTrace(m_traces, id.GetIndex());
                op.reversed = false;
            }
            else if (intermediate.arg1.IsNumeric())
            {
                TraceMathIntermediateExpression.Expression_Numeric scalar = (TraceMathIntermediateExpression.Expression_Numeric)intermediate.arg1;
                op.scalar = scalar.GetValue();
                op.reversed = true;
            }
            else if (intermediate.arg1.IsComposite())
            {
                TraceMathIntermediateExpression.Expression_Composite composite = (TraceMathIntermediateExpression.Expression_Composite)intermediate.arg1;
                CreateTemporary_FirstArgument(op, composite);
                op.reversed = false;
            }

            if (intermediate.arg2.IsTraceIdentifyer())
            {
                TraceMathIntermediateExpression.Expression_Identifyer id = (TraceMathIntermediateExpression.Expression_Identifyer)intermediate.arg2;
                op.SetInputTrace(m_traces, id.GetIndex());
                op.reversed = true;
            }
            else if (intermediate.arg2.IsNumeric())
            {
                TraceMathIntermediateExpression.Expression_Numeric scalar = (TraceMathIntermediateExpression.Expression_Numeric)intermediate.arg2;
                op.scalar = scalar.GetValue();
                op.reversed = false;
            }
            else if (intermediate.arg2.IsComposite())
            {
                TraceMathIntermediateExpression.Expression_Composite composite = (TraceMathIntermediateExpression.Expression_Composite)intermediate.arg2;
                // A composite second argument is wired as the first input, just like a composite
                // first argument; only the reversed flag tells them apart.
                CreateTemporary_FirstArgument(op, composite);
                op.reversed = true;
            }
        }

        protected void SetInput_UnaryOperator(ITraceMath_UnaryOperator op, TraceMathIntermediateExpression.Expression_Composite intermediate)
        {
            // Only arg1 is read for a unary operator; a numeric arg1 throws, because the operation
            // needs a trace input.
            if (intermediate.arg1.IsTraceIdentifyer())
            {
                TraceMathIntermediateExpression.Expression_Identifyer id = (TraceMathIntermediateExpression.Expression_Identifyer)intermediate.arg1;
                op.SetInputTrace(m_traces, id.GetIndex());
            }
            else if (intermediate.arg1.IsComposite())
            {
                TraceMathIntermediateExpression.Expression_Composite composite = (TraceMathIntermediateExpression.Expression_Composite)intermediate.arg1;
                CreateTemporary_FirstArgument(op, composite);
            }
            else
            {
                throw new ArgumentException("Missing input argument to: " + op.ToString() + ". This operation needs a trace as input.");
            }
        }

        /// <summary>
        /// Sets the first argument to the trace math operation to the segment of intermediate code passed
        /// as an argument
        /// </summary>
        protected virtual void CreateTemporary_FirstArgument(ITraceMath_UnaryOperator op, TraceMathIntermediateExpression.Expression_Composite expression)
        {
            // The nested operator is built recursively, and its output becomes this operator's
            // input, so operators chain in memory rather than through a temporary trace index.
            // This also sets m_output to the nested operator, which the caller overwrites
            // afterwards.
            TraceMath_UnaryOperator temporary_arg1 = ParseOperator(expression) as TraceMath_UnaryOperator;

            (op as TraceMath_UnaryOperator).SetInputTrace(temporary_arg1);
        }

        /// <summary>
        /// Sets the second argument to the trace math operation to the segment of intermediate code passed
        /// as an argument
        /// </summary>
        protected virtual void CreateTemporary_SecondArgument(ITraceMath_BinaryOperator op, TraceMathIntermediateExpression.Expression_Composite expression)
        {
            // Works like the first-argument case, but it feeds the nested operator into the binary
            // operator's second input.
            TraceMath_UnaryOperator temporary_arg1 = ParseOperator(expression) as TraceMath_UnaryOperator;
            
            (op as TraceMath_BinaryOperator).SetInputTrace2(temporary_arg1);
        }

        /// <summary>
        /// Converts the expression sent as an argument to an math operator and sets
        /// up the different components of the pipeline 
        /// </summary>
        TraceMath ParseOperator(TraceMathIntermediateExpression.Expression_Composite intermediate)
        {
            // The factory's lookups are tried in a fixed order: a node the factory accepts as
            // binary is never tried as unary or scalar.
            TraceMath_BinaryOperator binary = m_factory.TryGetBinaryOperator(intermediate);

            if (null != binary)
            {
                this.SetInput_BinaryOperator(binary, intermediate);
                m_output = binary as TraceMath;

                return binary;
            }

            TraceMath_UnaryOperator unary = m_factory.TryGetUnaryOperator(intermediate);

            if (null != unary)
            {
                this.SetInput_UnaryOperator(unary, intermediate);
                m_output = unary as TraceMath;

                return unary;
            }

            TraceMath_ScalarOperator scalar = m_factory.TryGetScalarOperator(intermediate);

            if (null != scalar)
            {
                this.SetInput_ScalarOperator(scalar, intermediate);
                m_output = scalar as TraceMath;

                return scalar;
            }

            throw new ArgumentException(
                "TraceMathExpressionCreator cannot convert operator of type '" +
                 intermediate.op + "' to Math operator");

        }

        private void AddToOutput(ITraceMath_UnaryOperator op)
        {
            m_output = op as TraceMath;
        }
    }
}
