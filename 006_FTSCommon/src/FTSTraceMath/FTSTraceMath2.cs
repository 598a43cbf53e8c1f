/*
 * Applies a scalar to a trace along one of four paths chosen by DoMath in the base class. An array
 * trace is changed in place by native routines, or first copied into the output and then changed;
 * a functional trace instead gets a new expression tree that wraps its displayed function with the
 * scalar. Each concrete operator fills in those paths for one arithmetic operation, and the
 * reversed flag puts the scalar on the left, as in scalar minus trace. The disjoint paths first
 * call m_output.CopyDataToTrace with term1's data and work on the trace object it returns.
 */
using System;
using FTSCommon;
using DortaTo;
using System.Diagnostics;

namespace FTSTraceMath
{
   public abstract class TraceMath_ScalarOperator : TraceMath_UnaryOperator, ITraceMath_ScalarOperator
   {
      /// <summary>
      /// Defaults to 0 and is only written through the scalar setter; there is no getter.
      /// </summary>
      protected float m_scalar;
      /// <summary>
      /// When true the scalar is the left operand, so subtraction computes scalar - trace and
      /// division scalar / trace; addition and multiplication do not read it.
      /// </summary>
      protected bool m_reversed;

      protected abstract void DoMath_OutputIsInput_Array();
      protected abstract void DoMath_OutputArrayDisjointFromInput();
      protected abstract void DoMath_OutputFunctionDisjointFromInput();

      protected abstract DortaTo.MathFunction GetNewFunction();

      public TraceMath_ScalarOperator()
      {
         m_reversed = false;
      }

      public virtual float scalar
      {
         set { m_scalar = value; }
      }
      public virtual bool reversed
      {
         set { m_reversed = value; }
      }

      /// <summary>
      /// No checks are made, so a zero divisor or any other scalar reaches the math routines as
      /// given.
      /// </summary>
      protected override void CheckParameters()
      {
      }

      /// <summary>
      /// The four cases come from two questions: is term1 a function or an array, and is the output
      /// the same trace object as term1 according to Equals.
      /// </summary>
      protected override void DoMath()
      {
         if (m_term1.IsFunction())
         {
            if (m_output.Equals(m_term1))
               DoMath_OutputIsInput_Function();
            else
               DoMath_OutputFunctionDisjointFromInput();
         }
         else
         {
            if (m_output.Equals(m_term1))
               DoMath_OutputIsInput_Array();
            else
               DoMath_OutputArrayDisjointFromInput();
         }
      }

      protected virtual void DoMath_OutputIsInput_Function()
      {
          // GetNewFunction builds on the output's current displayed function, so this path wraps
          // the existing function rather than copying term1.
          FTSCommon.TraceData_FunctionalData function = GetOutputFunction();
         MathFunction scalarfunction = GetNewFunction();
         // leave limits unchanged
         scalarfunction.xMin = function.GetDisplayedFunction().xMin;
         // The limits are read before SetFunction replaces the displayed function, which keeps the
         // x-range the trace had.
         scalarfunction.xMax = function.GetDisplayedFunction().xMax;
         // assign new data
         function.SetFunction(scalarfunction);
      }
   }

   #region Scalar Operators

   public class TraceMath_AddScalar : TraceMath_ScalarOperator
   {
       protected override unsafe void DoMath_OutputIsInput_Array()
       {
           Module1.FTS_AddScalar(GetOutputArray().GetRawData(), m_scalar);
       }

      protected override unsafe void DoMath_OutputArrayDisjointFromInput()
      {
         // The trace object returned by CopyDataToTrace is cast to array data and shifted in place
         // by the scalar.
         Module1.FTS_AddScalar(((FTSCommon.TraceData_ArrayData)m_output.CopyDataToTrace(m_term1.GetData())).GetRawData(), m_scalar);
      }

      protected override void DoMath_OutputFunctionDisjointFromInput()
      {
          FTSCommon.TraceData_FunctionalData d = (FTSCommon.TraceData_FunctionalData)m_output.CopyDataToTrace(m_term1.GetData());
          DortaTo.MathFunction f = new DortaTo.Addition(new DortaTo.Scalar((double)m_scalar), d.GetDisplayedFunction());
         f.xMin = d.GetDisplayedFunction().xMin;
         f.xMax = d.GetDisplayedFunction().xMax;
         d.SetFunction(f);
      }

      protected override MathFunction GetNewFunction()
      {
          return new Addition(new Scalar(m_scalar), GetOutputFunction().GetDisplayedFunction());
      }
   }

   public class TraceMath_SubtractScalar : TraceMath_ScalarOperator
   {
     protected override unsafe void DoMath_OutputIsInput_Array()
       {
            if(m_reversed)
            {
                // Reversed subtraction s - x is done as negation followed by adding s: x = 3 and s
                // = 10 give -3, then 7.
                Module1.FTS_MultiplyScalar(GetOutputArray().GetRawData(), -1f);
                Module1.FTS_AddScalar(GetOutputArray().GetRawData(), m_scalar);
            }
            else
            {
                // Plain subtraction is addition of the negated scalar: x = 3 and s = 10 give -7.
                Module1.FTS_AddScalar(GetOutputArray().GetRawData(), -m_scalar);
            }
          
       }

      protected override unsafe void DoMath_OutputArrayDisjointFromInput()
      {
          FTSCommon.TraceData_ArrayData spectrum = (FTSCommon.TraceData_ArrayData)m_output.CopyDataToTrace(m_term1.GetData());

          if(m_reversed)
          {
              Module1.FTS_MultiplyScalar(spectrum.GetRawData(), -1f);
              Module1.FTS_AddScalar(spectrum.GetRawData(), m_scalar);
          }
          else
          {
              Module1.FTS_AddScalar(spectrum.GetRawData(), -m_scalar);
          }
      }

      protected override void DoMath_OutputFunctionDisjointFromInput()
      {
          FTSCommon.TraceData_FunctionalData d = (FTSCommon.TraceData_FunctionalData)m_output.CopyDataToTrace(m_term1.GetData());
         MathFunction function;

         // The operand order of the Subtraction node decides between scalar - f and f - scalar.
         if (m_reversed)
            function = new DortaTo.Subtraction(new DortaTo.Scalar((double)m_scalar), d.GetDisplayedFunction());
         else
            function = new DortaTo.Subtraction(d.GetDisplayedFunction(), new DortaTo.Scalar((double)m_scalar));

         function.xMin = d.GetDisplayedFunction().xMin;
         function.xMax = d.GetDisplayedFunction().xMax;
         d.SetFunction(function);
      }

      protected override MathFunction GetNewFunction()
      {
          FTSCommon.TraceData_FunctionalData d = GetOutputFunction();
         if (m_reversed)
             return new DortaTo.Subtraction(new DortaTo.Scalar((double)m_scalar), d.GetDisplayedFunction());
         else
             return new DortaTo.Subtraction(d.GetDisplayedFunction(), new DortaTo.Scalar((double)m_scalar));
      }
   }

   public class TraceMath_MultiplyScalar : TraceMath_ScalarOperator
   {
       protected override unsafe void DoMath_OutputIsInput_Array()
       {
           // This path runs only when m_output.Equals(m_term1), so the term1 array is scaled in
           // place.
           Module1.FTS_MultiplyScalar(GetTerm1Array().GetRawData(), m_scalar);
       }

      protected override unsafe void DoMath_OutputArrayDisjointFromInput()
      {
         FTSCommon.TraceData_ArrayData spectrum = (FTSCommon.TraceData_ArrayData)m_output.CopyDataToTrace(m_term1.GetData());
         Module1.FTS_MultiplyScalar(spectrum.GetRawData(), m_scalar);
      }

      protected override void DoMath_OutputFunctionDisjointFromInput()
      {
          FTSCommon.TraceData_FunctionalData d = (FTSCommon.TraceData_FunctionalData)m_output.CopyDataToTrace(m_term1.GetData());
          DortaTo.MathFunction f = new Multiplication(new Scalar((double)m_scalar), d.GetDisplayedFunction());
         f.xMin = d.GetDisplayedFunction().xMin;
         f.xMax = d.GetDisplayedFunction().xMax;
         d.SetFunction(f);
      }

      protected override MathFunction GetNewFunction()
      {
          return new Multiplication(new Scalar(m_scalar), GetOutputFunction().GetDisplayedFunction());
      }
   }

   public class TraceMath_DivideScalar : TraceMath_ScalarOperator
   {
       protected override unsafe void DoMath_OutputIsInput_Array()
       {
           if (m_reversed)
           {
               // Reversed division s / x is the element-wise reciprocal times s: x = 4 and s = 2
               // give 0.25, then 0.5.
               Module1.FTS_InvertSpectrum(GetOutputArray().GetRawData());
               Module1.FTS_MultiplyScalar(GetOutputArray().GetRawData(), m_scalar);
           }
           else
           {
               // Division by s is multiplication by its reciprocal, computed in double and then
               // narrowed: s = 4 gives a factor of 0.25, and s = 0 gives an infinite factor.
               Module1.FTS_MultiplyScalar(GetOutputArray().GetRawData(), (float)(1.0 / m_scalar));
           }
       }

      protected override unsafe void DoMath_OutputArrayDisjointFromInput()
      {
          FTSCommon.TraceData_ArrayData spectrum = (FTSCommon.TraceData_ArrayData)m_output.CopyDataToTrace(m_term1.GetData());
          if (m_reversed)
          {
              Module1.FTS_InvertSpectrum(spectrum.GetRawData());
              Module1.FTS_MultiplyScalar(spectrum.GetRawData(), m_scalar);
          }
          else
          {
              Module1.FTS_MultiplyScalar(spectrum.GetRawData(), (float)(1.0 / m_scalar));
          }
      }

      protected override void DoMath_OutputFunctionDisjointFromInput()
      {
          FTSCommon.TraceData_FunctionalData d = (FTSCommon.TraceData_FunctionalData)m_output.CopyDataToTrace(m_term1.GetData());
         MathFunction f;
         if (m_reversed)
            f = new Division(new Scalar((double)m_scalar), d.GetDisplayedFunction());
         else
            f = new Division(d.GetDisplayedFunction(), new Scalar((double)m_scalar));

         f.xMin = d.GetDisplayedFunction().xMin;
         f.xMax = d.GetDisplayedFunction().xMax;
         d.SetFunction(f);
      }

      protected override MathFunction GetNewFunction()
      {
          FTSCommon.TraceData_FunctionalData d = GetOutputFunction();
         if (m_reversed)
             return new Division(new Scalar((double)m_scalar), d.GetDisplayedFunction());
         else 
             return new Division(d.GetDisplayedFunction(), new Scalar((double)m_scalar));
      }
   }

   public class TraceMath_ScalarPower : TraceMath_ScalarOperator
   {
       protected override unsafe void DoMath_OutputIsInput_Array()
       {
          // Reversed mode only logs a message, and Debug.WriteLine is compiled only into debug
          // builds; the trace is still raised to the power of the scalar.
          if (m_reversed)
             System.Diagnostics.Debug.WriteLine("Error: TraceMath_ScalarPower does not support the option m_reversed == true. ");
          Module1.FTS_SpectrumScalarMath(GetOutputArray().GetRawData(), m_scalar, math_operator.MATH_POWER );
       }

      protected override unsafe void DoMath_OutputArrayDisjointFromInput()
      {
         if (m_reversed)
            System.Diagnostics.Debug.WriteLine("Error: TraceMath_ScalarPower does not support the option m_reversed == true. ");
         TraceMathArgument a = m_term1;
         // Only this path checks that term1 and its data exist before copying; a missing input
         // throws CalculationFailureException naming the output trace.
         if(null != a && null != a.GetData())
         {
            FTSCommon.TraceData_ArrayData spectrum = (FTSCommon.TraceData_ArrayData)m_output.CopyDataToTrace(m_term1.GetData());
            Module1.FTS_SpectrumScalarMath(spectrum.GetRawData(), m_scalar, math_operator.MATH_POWER );
         }
         else
         {
             throw new CalculationFailureException("Failed to calculate output trace " + m_output.ToString() + " input is NULL");
         }
      }

      protected override void DoMath_OutputFunctionDisjointFromInput()
      {
          FTSCommon.TraceData_FunctionalData d = (FTSCommon.TraceData_FunctionalData)m_output.CopyDataToTrace(m_term1.GetData());
          // The function path also does not read m_reversed and always builds f to the power of
          // the scalar.
          DortaTo.MathFunction f = new PowerOf(d.GetDisplayedFunction(), new Scalar(m_scalar));
         f.xMin = d.GetDisplayedFunction().xMin;
         f.xMax = d.GetDisplayedFunction().xMax;
         d.SetFunction(f);
      }

      protected override MathFunction GetNewFunction()
      {
          return new PowerOf(GetOutputFunction().GetDisplayedFunction(), new Scalar(m_scalar));
      }
   }

   #endregion
}
