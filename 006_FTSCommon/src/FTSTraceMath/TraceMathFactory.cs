/*
 * Maps nodes of a parsed intermediate expression to new trace math operator objects. A numeric
 * leaf becomes a set-to-constant operator that holds the node's value, and an identifier leaf
 * becomes a copy operator. A composite node is dispatched on its op field by one of three methods,
 * for binary, scalar or unary operators. Each of these returns null for an op it does not handle,
 * so a caller can try them in turn. Derivative ops also read their order from the node's second
 * argument. Every method is virtual, so a subclass can change the mapping.
 */
using System;

namespace FTSTraceMath
{
	/// <summary>
	/// Class: TraceMathFactory
	/// </summary>
	public class TraceMathFactory
	{
		/// <summary>
		/// The factory holds no state, and each successful call returns a newly built operator.
		/// </summary>
		public TraceMathFactory()
		{

		}


		/// <summary>
		/// <p> Gets an operator that sets the trace to the value of a numeric expression. </p>
		/// </summary>
		/// <param name="id">Numeric expression holding the constant value.</param>
		/// <returns>
		///	<p>Returns an operator setting the trace to the constant.</p> 
		///	</returns>
		public virtual TraceMath TryGetOperator(TraceMathIntermediateExpression.Expression_Numeric id)
		{
			TraceMath_SetTraceToConstant ret = new TraceMath_SetTraceToConstant();
			// Only the evaluated value is kept; the returned operator holds no reference to the
			// expression node.
			ret.ConstantValue = id.GetValue();
			return ret;
		}

		public virtual TraceMath TryGetOperator(TraceMathIntermediateExpression.Expression_Identifyer id)
		{
			// The identifier node is not read here, so the copy operator carries nothing from it.
			return new TraceMath_Copy();
		}


		/// <summary>
		/// Handles only the five trace-with-trace ops; scalar and unary ops fall through to the
		/// null at the end.
		/// </summary>
		public virtual TraceMath_BinaryOperator TryGetBinaryOperator(TraceMathIntermediateExpression.Expression_Composite exp)
		{
			TraceMathIntermediateExpression.Operator op = exp.op;
			
			switch (op)
			{
				case TraceMathIntermediateExpression.Operator.ADD_TRACES:
					{
						return new TraceMath_Addition_LinSpace();
					}
				case TraceMathIntermediateExpression.Operator.SUBTRACT_TRACES:
					{
						return new TraceMath_Subtraction_LinSpace();
					}
				case TraceMathIntermediateExpression.Operator.MULTIPLY_TRACES:
					{
                        return new TraceMath_Multiplication();
					}
				case TraceMathIntermediateExpression.Operator.DIVIDE_TRACES:
					{
						return new TraceMath_Division();
					}
				case TraceMathIntermediateExpression.Operator.STITCH_TRACES:
					{
						return new TraceMath_Stitch();
					}
			}
			return null;
		}

		/// <summary>
		/// Handles only the five trace-with-scalar ops; any other op returns null.
		/// </summary>
		public virtual TraceMath_ScalarOperator TryGetScalarOperator(TraceMathIntermediateExpression.Expression_Composite exp)
		{
			TraceMathIntermediateExpression.Operator op = exp.op;

			switch (op)
			{
				case TraceMathIntermediateExpression.Operator.ADD_SCALAR:
					{
						return new TraceMath_AddScalar();
					}
				case TraceMathIntermediateExpression.Operator.SUBTRACT_SCALAR:
					{
						return new TraceMath_SubtractScalar();
					}
				case TraceMathIntermediateExpression.Operator.MULTIPLY_SCALAR:
					{
						return new TraceMath_MultiplyScalar();
					}
				case TraceMathIntermediateExpression.Operator.DIVIDE_SCALAR:
					{
						return new TraceMath_DivideScalar();
					}
				case TraceMathIntermediateExpression.Operator.POWER_SCALAR:
					{
						return new TraceMath_ScalarPower();
					}
			}
			return null;

		}

		
		/// <summary>
		/// Natural log and base-10 log share one TraceMath_LogX class and differ only in its Base.
		/// </summary>
		public virtual TraceMath_UnaryOperator TryGetUnaryOperator(TraceMathIntermediateExpression.Expression_Composite exp)
		{
			TraceMathIntermediateExpression.Operator op = exp.op;
			
			switch (op)
			{
				case TraceMathIntermediateExpression.Operator.NEGATE_TRACE:
					{
						return new TraceMath_Negate();
					}
				case TraceMathIntermediateExpression.Operator.LN_TRACE:
					{
						TraceMath_LogX ret = new TraceMath_LogX();
						ret.Base = Math.E;
						return ret;
					}
				case TraceMathIntermediateExpression.Operator.LOG10_TRACE:
					{
						TraceMath_LogX ret = new TraceMath_LogX();
						ret.Base = 10;
						return ret;
					}
				case TraceMathIntermediateExpression.Operator.SQRT_TRACE:
					{
						return new TraceMath_Sqrt();
					}
				case TraceMathIntermediateExpression.Operator.EXP_TRACE:
					{
						return new TraceMath_Exp();
					}
				case TraceMathIntermediateExpression.Operator.DERIVATIVE_TRACE_SG:
					{

						// The order passed to the constructor is overwritten below by the node's
						// second argument.
						TraceMath_SavitskyGolayDerivative ret = new TraceMath_SavitskyGolayDerivative(1);

						TraceMathIntermediateExpression.Expression exp2 = exp.arg2;
						if (exp2 != null && exp2.IsNumeric())
						{
							TraceMathIntermediateExpression.Expression_Numeric n2 = (TraceMathIntermediateExpression.Expression_Numeric)(exp.arg2);
							// Truncates the value to an int and keeps its low 8 bits, so 2.7 gives
							// 2 and 258 also gives 2. The Order setter in TraceMath_Derivative
							// throws for anything above 5, so -1, which becomes 255, is rejected
							// there.
							ret.Order = (byte)((int)n2.GetValue() & 0xff);
							return ret;
						}
						else
						{
							// A missing or non-numeric second argument is an error; there is no
							// default order.
							throw new ArgumentException(
								"A Derivative Operator expects the order as second parameter. ");
						}
					}

				case TraceMathIntermediateExpression.Operator.DERIVATIVE_TRACE_FD:
                    {

                        TraceMath_FiniteDifferenceDerivative ret = new TraceMath_FiniteDifferenceDerivative(1);

                        TraceMathIntermediateExpression.Expression exp2 = exp.arg2;
                        if (exp2 != null && exp2.IsNumeric())
                        {
                            TraceMathIntermediateExpression.Expression_Numeric n2 = (TraceMathIntermediateExpression.Expression_Numeric)(exp.arg2);
                            // Same truncation and masking as the Savitsky-Golay case above.
                            ret.Order = (byte)((int)n2.GetValue() & 0xff);
                            return ret;
                        }
                        else
                        {
                            throw new ArgumentException(
                                "A Derivative Operator expects the order as second parameter. ");
                        }
                    }
			}
			// Any op that is not unary gives null.
			return null;
		}
	}
}
