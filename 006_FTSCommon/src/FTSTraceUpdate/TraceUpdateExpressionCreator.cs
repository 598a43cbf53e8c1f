/*
 * Turns a parsed trace math expression into a chain of real-time update options built by a
 * replaceable factory. Composite nodes are matched against binary, then unary, then scalar
 * operators; the operator's inputs are wired through the base class, and each finished operator
 * becomes m_output, so the last one added is the result. A plain trace identifier becomes the
 * factory's single operator, fed straight from the trace collection, and numbers are rejected.
 */
using System;

namespace FTSTraceUpdate
{
   /// <summary>
   /// A Class that can generate mathematical expressions from trace operations. 
   /// </summary>
   public class TraceUpdateExpressionCreator : FTSTraceMath.TraceMathExpressionCreator
   {
      /// <summary>
      /// Set by AddToOutput or by the identifier branch and never reset, so a conversion that
      /// produces no operator returns the previous result.
      /// </summary>
      private TraceRealTimeUpdateOption m_output;
      private TraceUpdateFactory m_factory;
      /// <summary>
      /// The first KeepReference option added through this instance; it is never cleared, so its
      /// rule applies to every later conversion made with this instance.
      /// </summary>
      private TraceRealTimeUpdateOption_KeepReference m_addedKeepReferenceOperation;

      public TraceUpdateExpressionCreator(FTSCommon.TraceCollection t)
         : base(t)
      {
         m_factory = new TraceUpdateFactory();
      }

      public void RegisterFactory(TraceUpdateFactory newFactory)
      {
         // A null factory is ignored and the current one is kept.
         if (null != newFactory)
            m_factory = newFactory; 
      }

      public TraceRealTimeUpdateOption ConvertToRealTimeUpdateOption(FTSTraceMath.TraceMathIntermediateExpression intermediate)
      {
            return ConvertExpression(intermediate.expression);
      }

      protected override void CreateTemporary_FirstArgument(FTSTraceMath.ITraceMath_UnaryOperator op, FTSTraceMath.TraceMathIntermediateExpression.Expression_Composite expression)
      {
         // The nested composite is parsed recursively, and the operator it produces becomes op's
         // input trace.
         TraceRealTimeUpdateOption_Unary input = ParseOperator(expression) as TraceRealTimeUpdateOption_Unary;

          (op as TraceRealTimeUpdateOption_Unary).SetInputTrace(input);
      }

      protected override void CreateTemporary_SecondArgument(FTSTraceMath.ITraceMath_BinaryOperator op, FTSTraceMath.TraceMathIntermediateExpression.Expression_Composite expression)
      {
         TraceRealTimeUpdateOption_Unary input = ParseOperator(expression) as TraceRealTimeUpdateOption_Unary;

       (op as TraceRealTimeUpdateOption_Binary).SetInputTrace2(input);
      }

      private TraceRealTimeUpdateOption ConvertExpression(FTSTraceMath.TraceMathIntermediateExpression.Expression e)
      {
         TraceRealTimeUpdateOption_Unary op;
         FTSTraceMath.TraceMathIntermediateExpression.Expression_Identifyer trace;
         if (e.IsComposite())
         {
            FTSTraceMath.TraceMathIntermediateExpression.Expression_Composite composite = (FTSTraceMath.TraceMathIntermediateExpression.Expression_Composite)e;
            // The returned operator is not used here; it reaches the caller through m_output,
            // which AddToOutput sets.
            ParseOperator(composite);
         }
         else if (e.IsTraceIdentifyer())
         {
            trace = e as FTSTraceMath.TraceMathIntermediateExpression.Expression_Identifyer;
            op = m_factory.TryGetOperator(trace);
            // If the factory yields no operator, m_output keeps whatever it held before.
            if (null != op)
            {
               op.SetInputTrace(m_traces, trace.GetIndex());
               m_output = op;
            }
         }
         else if (e.IsNumeric())
         {
            throw (new ArgumentException("Cannot update a trace as a numeric value"));
         }
         // ... not supported
         else
         {
             throw (new ArgumentException(string.Format("TraceRealTimeUpdateExpressionCreator cannot convert an Expression of type {0:S}", e)));
         }

         return m_output;
      }

      private TraceRealTimeUpdateOption ParseOperator(FTSTraceMath.TraceMathIntermediateExpression.Expression_Composite intermediate)
      {
         // Binary is tried first, then unary, then scalar; the first non-null match wins, and an
         // operator none of them knows throws.
         TraceRealTimeUpdateOption_Binary bop = m_factory.TryGetBinaryOperator(intermediate);
         if (null != bop)
         {
            SetInput_BinaryOperator(bop, intermediate);
            // AddToOutput runs after the inputs are wired, so any options added while wiring them
            // come first and this operator ends up as m_output.
            AddToOutput(bop);
            return bop;
         }

         TraceRealTimeUpdateOption_Unary uop = m_factory.TryGetUnaryOperator(intermediate);
         if (null != uop)
         {
            SetInput_UnaryOperator(uop, intermediate);
            AddToOutput(uop);
            return uop;
         }

         TraceRealTimeUpdateOption_Scalar sop = m_factory.TryGetScalarOperator(intermediate);
         if (null != sop)
         {
            SetInput_ScalarOperator(sop, intermediate);
            AddToOutput(sop);
            return sop;
         }

         throw new ArgumentException(string.Format("Failed to create math object from TraceMathIntermediateExpression::Operator {0:D}", intermediate.op));
      }


      private void AddToOutput(FTSTraceMath.ITraceMath_UnaryOperator op)
      {
         TraceRealTimeUpdateOption_KeepReference clear = op as TraceRealTimeUpdateOption_KeepReference;
         // Only the first KeepReference option is remembered; later ones do not replace it.
         if(null == m_addedKeepReferenceOperation &&
             null != clear)
             {
                 m_addedKeepReferenceOperation = clear;
             }

         if(null != m_output)
         {
             TraceRealTimeUpdateOption_KeepReference addedReferenceOp = m_addedKeepReferenceOperation;
             // Once a KeepReference option has been added and an output exists, adding any other
             // kind of option throws: KeepReference followed by a scalar addition fails here.
             if(null != addedReferenceOp && null == clear)
                 throw new ArgumentException(string.Format("Error in input: the operation: {0:S} needs to be the first operation in an expression", addedReferenceOp.ToString() ));
         }

         m_output = op as TraceRealTimeUpdateOption;
      }
   }
}
