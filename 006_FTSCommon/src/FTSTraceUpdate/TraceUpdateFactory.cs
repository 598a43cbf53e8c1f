using System;
using FTSCommon;

namespace FTSTraceUpdate
{
   /// <summary>
   /// Maps parsed operators to new trace update objects. The methods are virtual, so a derived
   /// factory registered with RegisterFactory can swap in other operators.
   /// </summary>
   public class TraceUpdateFactory : IDisposable
   {
      public TraceUpdateFactory()
      {
      }
      #region IDispose implementation

      /// <summary>
      /// Virtual Dispose method for exchangeability of TraceUpdateFactory derived classes.
      /// Use <see cref="Dispose()"/> to free all resources that are owned by this instance.
      /// </summary>
      protected virtual void Dispose(bool bDisposing)
      {
      }
      /// <summary>
      /// Use <see cref="Dispose()"/> to free all resources that are owned by this instance.
      /// </summary>
      public void Dispose()
      {
         Dispose(true);
         GC.SuppressFinalize(this);
      }

      #endregion IDispose implementation

      /// <summary>
      /// Creates and returns a trace copy operator for the trace identified by expression.
      /// </summary>
      /// <param name="expression">The data object that describes the operator</param>
      /// <returns>a TraceUpdate_Copy object</returns>
      public virtual TraceRealTimeUpdateOption_Unary TryGetOperator(FTSTraceMath.TraceMathIntermediateExpression.Expression_Identifyer expression)
      {
             // Every identifier gives a new copy operator; the expression's content is not looked
             // at. Because of this, the default factory never returns null here.
             return new TraceUpdate_Copy();
      }

      /// <summary>
      /// Creates and returns a binary trace update operator object if expression represents a binary operator.
      /// </summary>
      /// <param name="expression">is the parsed trace math expression element</param>
      /// <returns>A TraceUpdate_Binary object, or null if expression does not represent a binary operation like 'add' or 'multiply'</returns>
      public virtual TraceRealTimeUpdateOption_Binary TryGetBinaryOperator(FTSTraceMath.TraceMathIntermediateExpression.Expression_Composite expression)
      {
         // Any operator not listed returns null. This lets the caller go on to try the unary and
         // scalar lookups.
         switch (expression.op)
         {
            case FTSTraceMath.TraceMathIntermediateExpression.Operator.ADD_TRACES:
               return new TraceUpdate_Addition();
            case FTSTraceMath.TraceMathIntermediateExpression.Operator.SUBTRACT_TRACES:
               return new TraceUpdate_Subtraction();
            case FTSTraceMath.TraceMathIntermediateExpression.Operator.MULTIPLY_TRACES:
               return new TraceUpdate_Multiplication();
            case FTSTraceMath.TraceMathIntermediateExpression.Operator.DIVIDE_TRACES:
               return new TraceUpdate_Division();
             case FTSTraceMath.TraceMathIntermediateExpression.Operator.STITCH_TRACES:
               return new TraceUpdate_Stitch();
            default:
               return null;
         }
      }

      /// <summary>
      /// Creates and returns a scalar trace update operator object if expression represents a binary
      /// operator and one of the operands is a scalar number.
      /// </summary>
      /// <param name="expression">is the parsed trace math expression element</param>
      /// <returns>A TraceUpdate_Scalar object, or null if expression does not represent a scalar arithmetic operation like 'multiply by scalar' and the like</returns>
      public virtual TraceRealTimeUpdateOption_Scalar TryGetScalarOperator(FTSTraceMath.TraceMathIntermediateExpression.Expression_Composite expression)
      {
         switch (expression.op)
         {
            case FTSTraceMath.TraceMathIntermediateExpression.Operator.ADD_SCALAR:
               return new TraceUpdate_Scalar_Addition();
            case FTSTraceMath.TraceMathIntermediateExpression.Operator.SUBTRACT_SCALAR:
               return new TraceUpdate_Scalar_Subtraction();
            case FTSTraceMath.TraceMathIntermediateExpression.Operator.MULTIPLY_SCALAR:
               return new TraceUpdate_Scalar_Multiplication();
            case FTSTraceMath.TraceMathIntermediateExpression.Operator.DIVIDE_SCALAR:
               return new TraceUpdate_Scalar_Division();
            case FTSTraceMath.TraceMathIntermediateExpression.Operator.POWER_SCALAR:
               return new TraceUpdate_Scalar_Power();
            default:
               return null;
         }
      }

      public virtual TraceRealTimeUpdateOption_Unary TryGetUnaryOperator(FTSTraceMath.TraceMathIntermediateExpression.Expression_Composite expression)
      {
         switch (expression.op)
         {
            case FTSTraceMath.TraceMathIntermediateExpression.Operator.NEGATE_TRACE:
               return new TraceUpdate_Negate();
            case FTSTraceMath.TraceMathIntermediateExpression.Operator.LN_TRACE:
            {
               TraceUpdate_Log uto = new TraceUpdate_Log();
               // Natural log and log10 share one class and differ only in the Base set here.
               uto.Base = Math.E;
               return uto;
            }
            case FTSTraceMath.TraceMathIntermediateExpression.Operator.LOG10_TRACE:
            {
               TraceUpdate_Log uto = new TraceUpdate_Log();
               uto.Base = 10.0f;
               return uto;
            }
            case FTSTraceMath.TraceMathIntermediateExpression.Operator.SQRT_TRACE:
               return new TraceUpdate_Sqrt();
            case FTSTraceMath.TraceMathIntermediateExpression.Operator.EXP_TRACE:
               return new TraceUpdate_Exp();
            case FTSTraceMath.TraceMathIntermediateExpression.Operator.MIN_HOLD:
               return new TraceUpdate_Min();
            case FTSTraceMath.TraceMathIntermediateExpression.Operator.MAX_HOLD:
               return new TraceUpdate_Max();
            // Average, the derivatives and their orders take their count from arg2. arg2 must be
            // numeric, or ArgumentException is thrown.
            case FTSTraceMath.TraceMathIntermediateExpression.Operator.AVGERAGE_TRACE:
            {
               TraceUpdate_Average uto = new TraceUpdate_Average();
               if(expression.arg2.IsNumeric())
               {
                   FTSTraceMath.TraceMathIntermediateExpression.Expression_Numeric e = (FTSTraceMath.TraceMathIntermediateExpression.Expression_Numeric)expression.arg2;
                   // The double value is cast to uint, so fractions are truncated; for example,
                   // 3.7 gives 3. Negative or out-of-range values have no defined uint result in
                   // an unchecked cast.
                   uto.AverageNum = (uint)(double)(e.GetValue());
                   return uto;
               }
               else
               {
                  throw (new ArgumentException("An 'Average' Operator expects the number of Traces to average as second parameter. "));
               }
            }
            case FTSTraceMath.TraceMathIntermediateExpression.Operator.DERIVATIVE_TRACE_FD:
            {
               TraceUpdate_Derivative_FiniteDifference uto = new TraceUpdate_Derivative_FiniteDifference();
               if(expression.arg2.IsNumeric())
               {
                   FTSTraceMath.TraceMathIntermediateExpression.Expression_Numeric e = (FTSTraceMath.TraceMathIntermediateExpression.Expression_Numeric)expression.arg2;
                   uto.Order = (uint)(double)(e.GetValue());
                   return uto;
               }
               else
                  throw (new ArgumentException("A Derivative Operator expects the order as second parameter. "));
            }
            case FTSTraceMath.TraceMathIntermediateExpression.Operator.DERIVATIVE_TRACE_SG:
            {
               TraceUpdate_Derivative_SavitskyGolay uto = new TraceUpdate_Derivative_SavitskyGolay();
               if(expression.arg2.IsNumeric())
               {
                  FTSTraceMath.TraceMathIntermediateExpression.Expression_Numeric n = (FTSTraceMath.TraceMathIntermediateExpression.Expression_Numeric)expression.arg2;
                  uto.Order = (uint)(double)(n.GetValue());
                  return uto;
               }
               else
                  throw (new ArgumentException("A Derivative Operator expects the order as second parameter. "));
            }
            default:
               return null;
         }
      }
   }


}
