/*
 * Combines two traces point by point: subtraction and addition in linear or log space, division,
 * multiplication, transmission and absorbance. The inherited unary-operator base supplies the
 * output argument and the first operand, and one of the SetInputTrace2 overloads supplies the
 * second. CheckParameters confirms that all three arguments are set. It then checks that the two
 * traces that will be combined have the same length and nearly the same x range. DoMath then picks
 * one of three abstract routines, depending on whether the output is the same argument as term 1,
 * as term 2, or neither. When both operands are functions, the result is a new expression tree.
 * Otherwise native routines work on the arrays, and any nonzero status becomes a
 * CalculationFailureException.
 */
using System;
using FTSCommon;
using System.Runtime.InteropServices;

namespace FTSTraceMath
{
    //interface types.
    public abstract class TraceMath_BinaryOperator
        : TraceMath_UnaryOperator, ITraceMath_BinaryOperator
    {
        /// <summary>
        /// Second operand. It stays null until a SetInputTrace2 overload runs, and
        /// CheckParametersExists rejects it while null. DoMath compares it with the output argument
        /// to detect writing in place.
        /// </summary>
        protected TraceMathArgument m_term2;

        //types to override.
        protected abstract void DoMath_OutputIsTerm1();
        /// <summary>
        /// Runs when the output is the same argument as term 2. The result must overwrite term 2's
        /// storage while still reading term 1, so operators whose order matters must restore the
        /// order here.
        /// </summary>
        protected abstract void DoMath_OutputIsTerm2();
        /// <summary>
        /// Runs when the output is separate from both inputs. The subtraction, addition, division
        /// and multiplication versions first copy term 1 into the output and then combine it with
        /// term 2 in place, so neither input is changed.
        /// </summary>
        protected abstract void DoMath_OutputDisjointFromInput();


        //generated implementation functions.

        public TraceMath_BinaryOperator()
        : base()
        {}


        /// <summary>
        /// Wraps a spectrum as term 2. Every overload replaces any earlier second operand, so the
        /// last call wins.
        /// </summary>
        virtual public void SetInputTrace2(FTSCommon.ISpectrum data)
        {
            m_term2 = new TraceMathArgument_TraceData(data);
        }

        /// <summary>
        /// Like the spectrum overload, but starts from existing trace data.
        /// </summary>
        virtual public void SetInputTrace2(FTSCommon.TraceData t)
        {
            m_term2 = new TraceMathArgument_TraceData(t);
        }

        /// <summary>
        /// Stores the collection and the index rather than a data object, so term 2 is the trace
        /// found at that index of the collection.
        /// </summary>
        virtual public void SetInputTrace2(FTSCommon.TraceCollection traces, ushort idx)
        {
            m_term2 = new TraceMathArgument_Index(traces, idx);
        }

        /// <summary>
        /// Lets the result of another operator serve as term 2, which chains calculations together.
        /// </summary>
        virtual public void SetInputTrace2(ITraceMath_UnaryOperator op)
        {
            TraceMath _search_result;
            // Only a concrete TraceMath object can be wrapped as an argument. Null, or any other
            // implementation of the interface, fails the cast and raises ArgumentException before
            // m_term2 changes.
            if (null == (_search_result = op as TraceMath))
            {
                throw new System.ArgumentException("Bad unary operator passed in call to TraceMath_BinaryOperator::SetInputTrace2. ");
            }

            m_term2 = new TraceMathArgument_TraceMath(_search_result);
        }


        /// <summary>
        /// Checks run in a fixed order: first that the arguments exist, then that the two traces to
        /// be combined match. Which pair is compared depends on aliasing. When the output is term
        /// 1, its array already holds term 1's data and is compared with term 2. When the output is
        /// term 2, it is compared with term 1.
        /// </summary>
        override protected void CheckParameters()
        {
            // Must run first, because every later check dereferences all three arguments.
            CheckParametersExists();

            if (Term1IsOutput())
            {
                // Length is compared only when at least one side holds sampled data, since a
                // function has no sample count. The x-range checks below run for every pair.
                if (!(m_output.IsFunction() && m_term2.IsFunction()))
                {
                    //we don't check if both are functions, we need good data.
                    AssertTracesHaveSameLength(GetOutputArray(), GetTerm2Array());
                }

                // Both ends of the x range must agree within about one percent; TracesHaveSameXMin
                // shows the arithmetic.
                AssertTracesHaveSameXMin((TraceMathArgument)m_output, (TraceMathArgument)m_term2);
                AssertTracesHaveSameXMax((TraceMathArgument)m_output, (TraceMathArgument)m_term2);
            }
            else
            {
                if (Term2IsOutput())
                {
                    // Here the output holds term 2's data, so it is compared with term 1.
                    if (!(m_output.IsFunction() && m_term1.IsFunction()))
                    {
                        //we don't check if both are functions, we need good data.
                        AssertTracesHaveSameLength(GetOutputArray(), GetTerm1Array());
                    }

                    AssertTracesHaveSameXMin((TraceMathArgument)m_output, (TraceMathArgument)m_term1);
                    AssertTracesHaveSameXMax((TraceMathArgument)m_output, (TraceMathArgument)m_term1);
                }
                else
                {
                    // Neither input is the output, so the two inputs are compared directly and
                    // whatever the output holds now is ignored.
                    if (!(m_term1.IsFunction() && m_term2.IsFunction()))
                    {
                        //we don't check if both are functions, we need good data.
                        AssertTracesHaveSameLength(GetTerm1Array(), GetTerm2Array());
                    }

                    AssertTracesHaveSameXMin((TraceMathArgument)m_term1, (TraceMathArgument)m_term2);
                    AssertTracesHaveSameXMax((TraceMathArgument)m_term1, (TraceMathArgument)m_term2);
                }
            }
        }
        
        /// <summary>
        /// Checks the output, then input 1, then input 2, and throws for the first one missing, so
        /// the message names one argument only.
        /// </summary>
        virtual protected void CheckParametersExists()
        {
            if (null == m_output)
            {
                throw new CalculationFailureException("Output not set to binary operator.");
            }
            if (null == m_term1)
            {
                throw new CalculationFailureException("Input 1 not set to binary operator.");
            }
            if (null == m_term2)
            {
                throw new CalculationFailureException("Input 2 not set to binary operator.");
            }
        }
 
        /*!
         * Performs the math and sets the properties, the destructors etc, in the output trace.
         */
        override protected void DoMath()
        {
            // After the math, each branch passes the operand that was not overwritten to
            // SetPropertiesOfOutputTrace. In the disjoint case term 2 is passed, even though the
            // output was filled from term 1.
            if (Term1IsOutput())
            {
                DoMath_OutputIsTerm1();
                SetPropertiesOfOutputTrace(m_term2.GetData());
            }
            else
            {
                if (Term2IsOutput())
                {
                    // Term 1 is the input that stays untouched here, so its properties are the
                    // ones passed on.
                    DoMath_OutputIsTerm2();
                    SetPropertiesOfOutputTrace(m_term1.GetData());
                }
                else
                {
                    DoMath_OutputDisjointFromInput();
                    SetPropertiesOfOutputTrace(m_term2.GetData());
                }
            }
        }

        //helper functions.
        [return: MarshalAs(UnmanagedType.U1)]
        protected bool Term1IsOutput()
        {
            // Uses the argument's own Equals. A true result means the calculation writes into term
            // 1's storage.
            return m_output.Equals(m_term1);
        }

        [return: MarshalAs(UnmanagedType.U1)]
        protected bool Term2IsOutput()
        {
            // A true result means the calculation writes into term 2's storage, and the operator
            // must read term 1 without swapping the operands.
            return m_output.Equals(m_term2);
        }

        [return: MarshalAs(UnmanagedType.U1)]
        protected bool AreBothFunctions(TraceMathArgument arg1, TraceMathArgument arg2)
        {
            return (arg1.IsFunction() && arg2.IsFunction());
        }

        [return: MarshalAs(UnmanagedType.U1)]
        virtual protected bool AreConvertableUnits(FTSCommon.Unit unit1, FTSCommon.Unit unit2)
        {
            try
            {
                // The value itself does not matter; only whether a conversion throws is checked.
                const double value = 0.0;
                AtmosphericEnvironment env = new AtmosphericEnvironment();

                unit1.ConvertValueTo(value, unit2, env);
                unit2.ConvertValueTo(value, unit1, env);

                return true;
            }
            catch (FTSCommon.ConversionException) { }

            return false;
        }

        /// <summary>
        /// Throws ArgumentException, naming the output trace, when the sample counts differ, for
        /// example 1024 against 512. If either side is null the check is skipped. This happens when
        /// GetOutputArray meets a function-valued output.
        /// </summary>
        virtual protected void AssertTracesHaveSameLength(TraceData_ArrayData trace1, TraceData_ArrayData trace2)
        {
            if (null != trace1 && null != trace2)
            {
                if (trace1.GetSpectrum().Length != trace2.GetSpectrum().Length)
                {
                    throw new ArgumentException(
                        "Could not calculate trace " + m_output.ToString() + ". Inputs are of different length (length1 = "
                        + trace1.GetSpectrum().Length + " and length2 = " + trace2.GetSpectrum().Length + ") "
                    );
                }
            }
        }

        /// <summary>
        /// Turns a false result from TracesHaveSameXMin into an ArgumentException that names the
        /// output trace.
        /// </summary>
        virtual protected void AssertTracesHaveSameXMin(TraceMathArgument arg1, TraceMathArgument arg2)
        {
            if (!(TracesHaveSameXMin(arg1, arg2)))
            {
                throw new ArgumentException(
                    "Could not calculate trace " + m_output.ToString() + ". Inputs have different x-axis ranges."
                )
                ;
            }
        }

        /// <summary>
        /// Same as the lower-bound check, applied to the upper ends of the x axis.
        /// </summary>
        virtual protected void AssertTracesHaveSameXMax(TraceMathArgument arg1, TraceMathArgument arg2)
        {
            if (!(TracesHaveSameXMax(arg1, arg2)))
            {
                throw new ArgumentException(
                    "Could not calculate trace " + m_output.ToString() + ". Inputs have different x-axis ranges."
                );
            }
        }

        /*
         * \brief Gets the trace of input 1 as an array, by generating 
         */
        override protected FTSCommon.TraceData_ArrayData GetTerm1Array()
        {
            // A function-valued term 1 is sampled at term 2's points. Term 2's data is cast to
            // array data and its spectrum is passed to GenerateSpectrum, so this path needs term 2
            // to hold sampled data. Each call builds a fresh array.
            if (null != (m_term1.GetData() as FTSCommon.TraceData_FunctionalData))
            {
                return (TraceData_ArrayData.Create((m_term1.GetData() as FTSCommon.TraceData_FunctionalData).GenerateSpectrum((m_term2.GetData() as FTSCommon.TraceData_ArrayData).GetSpectrum())));
            }

            // Sampled data is returned as it is. Any data that is neither functional nor array
            // data gives null.
            return (m_term1.GetData() as FTSCommon.TraceData_ArrayData);
        }

        /*
         * \brief Get the output trace as an array
         */
        override protected FTSCommon.TraceData_ArrayData GetOutputArray()
        {
            // Returns null when the output holds functional data, and AssertTracesHaveSameLength
            // then skips its comparison.
            return (m_output.GetData() as FTSCommon.TraceData_ArrayData); //I don't think we can call generate array on the output trace, so we just get it here.
        }

        virtual protected FTSCommon.TraceData_ArrayData GetTerm2Array()
        {
            // Mirror of GetTerm1Array: a function-valued term 2 is sampled at term 1's points,
            // which needs term 1 to hold sampled data.
            if (null != (m_term2.GetData() as FTSCommon.TraceData_FunctionalData))
            {
                return (TraceData_ArrayData.Create((m_term2.GetData() as FTSCommon.TraceData_FunctionalData).GenerateSpectrum((m_term1.GetData() as FTSCommon.TraceData_ArrayData).GetSpectrum())));
            }

            return (m_term2.GetData() as FTSCommon.TraceData_ArrayData);
        }

        [return: MarshalAs(UnmanagedType.U1)]
        virtual protected bool TracesHaveSameXMin(TraceMathArgument arg1, TraceMathArgument arg2)
        {
            // Compares lower x bounds within a relative tolerance, after bringing arg2 into arg1's
            // unit when the units differ.
            double x0 = arg1.xMin();
            double x1;

            // Units are matched by their integer codes. Equal codes mean no conversion is needed.
            if (arg1.GetXAxisUnit().ToInt() == arg2.GetXAxisUnit().ToInt())
            {
                x1 = arg2.xMin();
            }
            else
            {
                // Both ends of arg2 are converted and the smaller result is taken, because a unit
                // conversion can reverse the order of the ends. Each call builds its own default
                // AtmosphericEnvironment.
                AtmosphericEnvironment env = new AtmosphericEnvironment();
                double v1 = arg1.GetXAxisUnit().ConvertValueTo(arg2.xMin(), arg2.GetXAxisUnit(), env);
                double v2 = arg1.GetXAxisUnit().ConvertValueTo(arg2.xMax(), arg2.GetXAxisUnit(), env);

                x1 = Math.Min(v1, v2);
            }


            // The tolerance is one percent of the larger magnitude. For 1000 and 1005 the
            // difference is 5 and the limit is 10.05, so they match. For 1000 and 1020 the
            // difference is 20 and the limit is 10.2, so they fail. At zero the limit is zero, so
            // only an exact match passes. The 0.01f literal is widened from float, so the factor
            // is very slightly below 0.01.
            if (Math.Abs(x0 - x1) > Math.Max(Math.Abs(x0), Math.Abs(x1)) * 0.01f)
            {
                return false;
            }
            return true;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        virtual protected bool TracesHaveSameXMax(TraceMathArgument arg1, TraceMathArgument arg2)
        {
            // Same test for the upper bound, taking the larger converted end of arg2.
            double x0 = arg1.xMax();
            double x1;

            if (arg1.GetXAxisUnit().ToInt() == arg2.GetXAxisUnit().ToInt())
            {
                x1 = arg2.xMax();
            }
            else
            {
                AtmosphericEnvironment env = new AtmosphericEnvironment();
                double v1 = arg1.GetXAxisUnit().ConvertValueTo(arg2.xMin(), arg2.GetXAxisUnit(), env);
                double v2 = arg1.GetXAxisUnit().ConvertValueTo(arg2.xMax(), arg2.GetXAxisUnit(), env);

                x1 = Math.Max(v1, v2);
            }


            if (Math.Abs(x0 - x1) > Math.Max(Math.Abs(x0), Math.Abs(x1)) * 0.01f)
            {
                return false;
            }
            return true;
        }
    }

    /// <summary>
    /// Shared base for both kinds of subtraction. It handles the in-place term 1 case and the
    /// disjoint case. Subclasses choose the native operator and handle the case where the output is
    /// term 2, because subtraction depends on operand order.
    /// </summary>
    public abstract class TraceMath_Subtraction
        : TraceMath_BinaryOperator
    {
        //overrides.
        protected abstract math_operator GetMathOperator();


        /// <summary>
        /// The output holds term 1, so term 1 minus term 2 is written into it.
        /// </summary>
        override protected unsafe void DoMath_OutputIsTerm1()
        {
            // When both are functions, the output's function is replaced by a subtraction tree
            // built from its current displayed function and term 2's. Otherwise the array path
            // runs.
            if (m_output.IsFunction() && m_term2.IsFunction())
            {
                ((TraceData_FunctionalData)m_output.GetData()).SetFunction(
                    new DortaTo.Subtraction(
                        ((TraceData_FunctionalData)m_output.GetData()).GetDisplayedFunction()
                        , ((TraceData_FunctionalData)m_term2.GetData()).GetDisplayedFunction()
                    )
                );
            }
            else
            {
                // The native routine changes the first array in place using the second array and
                // the operator the subclass selected. A nonzero status means failure.
                int status = Module1.FTS_SpectrumBinaryMath(
                    GetOutputArray().GetRawData(),
                    GetTerm2Array().GetRawData(),
                    GetMathOperator()
                );

                if (0 != status)
                {
                    throw new CalculationFailureException(string.Format("Failed to calculate {0:S}, error code: {1:D}", m_output.ToString(), status));
                }
            }
        }

        /// <summary>
        /// The output first receives a copy of term 1. CopyDataToTrace returns the output's new
        /// data, which then has term 2 subtracted from it.
        /// </summary>
        override protected unsafe void DoMath_OutputDisjointFromInput()
        {
            if (m_term1.IsFunction() && m_term2.IsFunction())
            {
                ((TraceData_FunctionalData)m_output.CopyDataToTrace(m_term1.GetData())).SetFunction(
                    new DortaTo.Subtraction(
                        ((TraceData_FunctionalData)m_term1.GetData()).GetDisplayedFunction()
                        , ((TraceData_FunctionalData)m_term2.GetData()).GetDisplayedFunction()
                    )
                );
            }
            else
            {
                // Both input arrays are fetched before the copy. If one input is a function, it is
                // sampled here on the other input's points.
                TraceData_ArrayData term1 = GetTerm1Array();
                TraceData_ArrayData term2 = GetTerm2Array();
                TraceData_ArrayData output = (m_output.CopyDataToTrace(term1) as TraceData_ArrayData);

                int status = Module1.FTS_SpectrumBinaryMath(
                    output.GetRawData(),
                    term2.GetRawData(),
                    GetMathOperator()
                );

                if (0 != status)
                {
                    throw new CalculationFailureException(string.Format("Failed to calculate {0:S}, error code: {1:D}", m_output.ToString(), status));
                }
            }
        }
    }

    /// <summary>
    /// Linear-space subtraction.
    /// </summary>
    public class TraceMath_Subtraction_LinSpace
        : TraceMath_Subtraction
    {
        /// <summary>
        /// The output holds term 2, but the result must still be term 1 minus term 2.
        /// </summary>
        override protected unsafe void DoMath_OutputIsTerm2()
        {
            // The function branch places term 1 first and the output's current function second,
            // which keeps the order.
            if (m_output.IsFunction() && m_term1.IsFunction())
            {
                ((TraceData_FunctionalData)m_output.GetData()).SetFunction(
                    new DortaTo.Subtraction(
                        ((TraceData_FunctionalData)m_term1.GetData()).GetDisplayedFunction()
                        , ((TraceData_FunctionalData)m_output.GetData()).GetDisplayedFunction()
                    )
                );
            }
            else
            {
                // This step computes output minus term 1, that is term 2 minus term 1, in place.
                int status = Module1.FTS_SpectrumBinaryMath(
                    GetOutputArray().GetRawData(),
                    GetTerm1Array().GetRawData(),
                    GetMathOperator()
                );

                if (0 != status)
                {
                    throw new CalculationFailureException(string.Format("Failed to calculate {0:S}, error code: {1:D}", m_output.ToString(), status));
                }

                // Negating restores the operand order. With term 1 = 5 and term 2 = 3, the step
                // above gives 3 - 5 = -2, and times -1 that becomes 2 = 5 - 3.
                status = Module1.FTS_MultiplyScalar(GetOutputArray().GetRawData(), -1f);
                if (0 != status)
                {
                    throw new CalculationFailureException(string.Format("Failed to calculate {0:S}, error code: {1:D}", m_output.ToString(), status));
                }
            }
        }

        override protected math_operator GetMathOperator()
        {
            // Selects the linear subtraction routine in the native call.
            return math_operator.subtract_lin;
        }
    }

    /// <summary>
    /// Log-space subtraction. It reuses the base cases with the logarithmic operator.
    /// </summary>
    public class TraceMath_Subtraction_LogSpace
        : TraceMath_Subtraction
    {
        /// <summary>
        /// This class has no function branch, so every case goes through the arrays: output (term
        /// 2) combined with term 1, then inverted.
        /// </summary>
        override protected unsafe void DoMath_OutputIsTerm2()
        {
            int status = Module1.FTS_SpectrumBinaryMath(
                GetOutputArray().GetRawData(),
                GetTerm1Array().GetRawData(),
                GetMathOperator()
            );

            if (0 != status)
            {
                throw new CalculationFailureException(string.Format("Failed to calculate {0:S}, error code: {1:D}", m_output.ToString(), status));
            }

            // Inversion follows the operation, where the linear class multiplies by -1.
            status = Module1.FTS_InvertSpectrum(GetOutputArray().GetRawData());
            if (0 != status)
            {
                throw new CalculationFailureException(string.Format("Failed to calculate {0:S}, error code: {1:D}", m_output.ToString(), status));
            }
        }

        override protected math_operator GetMathOperator()
        {
            // Selects the logarithmic subtraction routine in the native call.
            return math_operator.subtract_log;
        }
    }

    /// <summary>
    /// Division of term 1 by term 2. All three aliasing cases are written out because the order of
    /// the operands matters.
    /// </summary>
    public class TraceMath_Division
        : TraceMath_BinaryOperator
    {
        override protected unsafe void DoMath_OutputIsTerm1()
        {
            // When both are functions, the output's function becomes its current function divided
            // by term 2's function.
            if (m_output.IsFunction() && m_term2.IsFunction())
            {
                ((TraceData_FunctionalData)m_output.GetData()).SetFunction(
                    new DortaTo.Division(
                        ((TraceData_FunctionalData)m_output.GetData()).GetDisplayedFunction()
                        , ((TraceData_FunctionalData)m_term2.GetData()).GetDisplayedFunction()
                    )
                );
            }
            else
            {
                // The native routine divides the first array by the second in place.
                int status = Module1.FTS_DivideSpectra(
                    GetOutputArray().GetRawData(),
                    GetTerm2Array().GetRawData()
                );

                if (0 != status)
                {
                    throw new CalculationFailureException(string.Format("Failed to calculate {0:S}, error code: {1:D}", m_output.ToString(), status));
                }
            }
        }

        /// <summary>
        /// The output holds term 2, but the result must still be term 1 divided by term 2.
        /// </summary>
        override protected unsafe void DoMath_OutputIsTerm2()
        {
            // The function branch puts term 1 in the numerator and the output's current function
            // in the denominator.
            if (m_output.IsFunction() && m_term1.IsFunction())
            {
                ((TraceData_FunctionalData)m_output.GetData()).SetFunction(
                    new DortaTo.Division(
                        ((TraceData_FunctionalData)m_term1.GetData()).GetDisplayedFunction()
                        , ((TraceData_FunctionalData)m_output.GetData()).GetDisplayedFunction()
                    )
                );
            }
            else
            {
                // The array path inverts the output, which holds term 2, and then multiplies by
                // term 1. The result matches the function branch, term 1 over term 2.
                FTSCommon.TraceData_ArrayData output = GetOutputArray();
                //this is a bit bad solving it for clearity instead of speed.
                int status = Module1.FTS_InvertSpectrum(output.GetRawData());
                if (0 != status)
                {
                    throw new CalculationFailureException(string.Format("Failed to calculate {0:S}, error code: {1:D}", m_output.ToString(), status));
                }

                // A function-valued term 1 is sampled on the output's spectrum here, because term
                // 2 is the output.
                status = Module1.FTS_MultiplySpectra(output.GetRawData(), GetTerm1Array().GetRawData());
                if (0 != status)
                {
                    throw new CalculationFailureException(string.Format("Failed to calculate {0:S}, error code: {1:D}", m_output.ToString(), status));
                }
            }
        }

        override protected unsafe void DoMath_OutputDisjointFromInput()
        {
            if (m_term1.IsFunction() && m_term2.IsFunction())
            {
                ((TraceData_FunctionalData)m_output.CopyDataToTrace(m_term1.GetData())).SetFunction(
                    new DortaTo.Division(
                        ((TraceData_FunctionalData)m_term1.GetData()).GetDisplayedFunction()
                        , ((TraceData_FunctionalData)m_term2.GetData()).GetDisplayedFunction()
                    )
                );
            }
            else
            {
                // Term 1's array is fetched and copied into the output before term 2 is fetched.
                // The copy is then divided by term 2 in place.
                int status = Module1.FTS_DivideSpectra(((TraceData_ArrayData)m_output.CopyDataToTrace(GetTerm1Array())).GetRawData(), GetTerm2Array().GetRawData());
                if (0 != status)
                {
                    throw new CalculationFailureException(string.Format("Failed to calculate {0:S}, error code: {1:D}", m_output.ToString(), status));
                }
            }
        }
    }

    /// <summary>
    /// Shared base for linear and log addition. Because addition does not depend on order, all
    /// three cases live here and subclasses only pick the native operator.
    /// </summary>
    public abstract class TraceMath_Addition
        : TraceMath_BinaryOperator
    {
        //overrides.
        protected abstract math_operator GetMathOperator();


        /// <summary>
        /// The output holds term 1 and has term 2 added to it in place, either as a function tree
        /// or in the native routine.
        /// </summary>
        override protected unsafe void DoMath_OutputIsTerm1()
        {
            if (m_output.IsFunction() && m_term2.IsFunction())
            {
                ((TraceData_FunctionalData)m_output.GetData()).SetFunction(
                    new DortaTo.Addition(
                        ((TraceData_FunctionalData)m_output.GetData()).GetDisplayedFunction()
                        , ((TraceData_FunctionalData)m_term2.GetData()).GetDisplayedFunction()
                    )
                );
            }
            else
            {
                int status = Module1.FTS_SpectrumBinaryMath(
                    GetOutputArray().GetRawData(),
                    GetTerm2Array().GetRawData(),
                    GetMathOperator()
                );

                if (0 != status)
                {
                    throw new CalculationFailureException(string.Format("Failed to calculate {0:S}, error code: {1:D}", m_output.ToString(), status));
                }
            }
        }

        /// <summary>
        /// The output holds term 2. Adding term 1 in place gives the right result with no
        /// reordering step, unlike subtraction.
        /// </summary>
        override protected unsafe void DoMath_OutputIsTerm2()
        {
            // The function tree puts the output first, which is harmless because addition does not
            // depend on order.
            if (m_output.IsFunction() && m_term1.IsFunction())
            {
                ((TraceData_FunctionalData)m_output.GetData()).SetFunction(
                    new DortaTo.Addition(
                        ((TraceData_FunctionalData)m_output.GetData()).GetDisplayedFunction()
                        , ((TraceData_FunctionalData)m_term1.GetData()).GetDisplayedFunction()
                    )
                );
            }
            else
            {
                int status = Module1.FTS_SpectrumBinaryMath(
                    GetOutputArray().GetRawData(),
                    GetTerm1Array().GetRawData(),
                    GetMathOperator()
                );

                if (0 != status)
                {
                    throw new CalculationFailureException(string.Format("Failed to calculate {0:S}, error code: {1:D}", m_output.ToString(), status));
                }
            }
        }

        /// <summary>
        /// The output first receives term 1's data, then term 2 is added to it, so both inputs are
        /// left unchanged.
        /// </summary>
        override protected unsafe void DoMath_OutputDisjointFromInput()
        {
            if (m_term1.IsFunction() && m_term2.IsFunction())
            {
                ((TraceData_FunctionalData)m_output.CopyDataToTrace(m_term1.GetData())).SetFunction(
                    new DortaTo.Addition(
                        ((TraceData_FunctionalData)m_term1.GetData()).GetDisplayedFunction()
                        , ((TraceData_FunctionalData)m_term2.GetData()).GetDisplayedFunction()
                    )
                );
            }
            else
            {
                // Both arrays are fetched before the copy. A function-valued input is sampled on
                // the other input's points.
                TraceData_ArrayData term1 = GetTerm1Array();
                TraceData_ArrayData term2 = GetTerm2Array();
                TraceData_ArrayData output = (m_output.CopyDataToTrace(term1) as TraceData_ArrayData);

                int status = Module1.FTS_SpectrumBinaryMath(
                    output.GetRawData(),
                    term2.GetRawData(),
                    GetMathOperator()
                );

                if (0 != status)
                {
                    throw new CalculationFailureException(string.Format("Failed to calculate {0:S}, error code: {1:D}", m_output.ToString(), status));
                }
            }
        }
    }

    public class TraceMath_Addition_LinSpace
        : TraceMath_Addition
    {
        /// <summary>
        /// Selects the linear addition routine in the native call.
        /// </summary>
        override protected math_operator GetMathOperator()
        {
            return math_operator.add_lin;
        }
    }

    public class TraceMath_Addition_LogSpace
        : TraceMath_Addition
    {
        /// <summary>
        /// Selects the logarithmic addition routine in the native call.
        /// </summary>
        override protected math_operator GetMathOperator()
        {
            return math_operator.add_log;
        }
    }

    /// <summary>
    /// Multiplication does not depend on order, like addition. It uses the dedicated native
    /// spectrum multiply rather than an operator selector.
    /// </summary>
    public class TraceMath_Multiplication
        : TraceMath_BinaryOperator
    {
        /// <summary>
        /// The output holds term 1 and is multiplied by term 2 in place.
        /// </summary>
        override protected unsafe void DoMath_OutputIsTerm1()
        {
            if (m_output.IsFunction() && m_term2.IsFunction())
            {
                ((TraceData_FunctionalData)m_output.GetData()).SetFunction(
                    new DortaTo.Multiplication(
                        ((TraceData_FunctionalData)m_output.GetData()).GetDisplayedFunction()
                        , ((TraceData_FunctionalData)m_term2.GetData()).GetDisplayedFunction()
                    )
                );
            }
            else
            {
                int status = Module1.FTS_MultiplySpectra(
                    GetOutputArray().GetRawData(),
                    GetTerm2Array().GetRawData()
                );

                if (0 != status)
                {
                    throw new CalculationFailureException(string.Format("Failed to calculate {0:S}, error code: {1:D}", m_output.ToString(), status));
                }
            }
        }

        /// <summary>
        /// The output holds term 2 and is multiplied by term 1 in place, with no reordering step.
        /// </summary>
        override protected unsafe void DoMath_OutputIsTerm2()
        {
            if (m_output.IsFunction() && m_term1.IsFunction())
            {
                ((TraceData_FunctionalData)m_output.GetData()).SetFunction(
                    new DortaTo.Multiplication(
                        ((TraceData_FunctionalData)m_output.GetData()).GetDisplayedFunction()
                        , ((TraceData_FunctionalData)m_term1.GetData()).GetDisplayedFunction()
                    )
                );
            }
            else
            {
                int status = Module1.FTS_MultiplySpectra(
                    GetOutputArray().GetRawData(),
                    GetTerm1Array().GetRawData()
                );

                if (0 != status)
                {
                    throw new CalculationFailureException(string.Format("Failed to calculate {0:S}, error code: {1:D}", m_output.ToString(), status));
                }
            }
        }

        override protected unsafe void DoMath_OutputDisjointFromInput()
        {
            // When both are functions, the output takes term 1's data and a product tree of the
            // two displayed functions.
            if (m_term1.IsFunction() && m_term2.IsFunction())
            {
                ((TraceData_FunctionalData)m_output.CopyDataToTrace(m_term1.GetData())).SetFunction(
                    new DortaTo.Multiplication(
                        ((TraceData_FunctionalData)m_term1.GetData()).GetDisplayedFunction()
                        , ((TraceData_FunctionalData)m_term2.GetData()).GetDisplayedFunction()
                    )
                );
            }
            else
            {
                // Term 1's array is copied into the output and then multiplied by term 2's array
                // in place.
                int status = Module1.FTS_MultiplySpectra(((TraceData_ArrayData)m_output.CopyDataToTrace(GetTerm1Array())).GetRawData(), GetTerm2Array().GetRawData());
                if (0 != status)
                {
                    throw new CalculationFailureException(string.Format("Failed to calculate {0:S}, error code: {1:D}", m_output.ToString(), status));
                }
            }
        }
    }

    /// <summary>
    /// Transmission of an input (term 1) against an intensity reference (term 2). The output must
    /// be a separate trace.
    /// </summary>
    public class TraceMath_Transmission
        : TraceMath_BinaryOperator
    {
        /// <summary>
        /// Writing in place is refused. The result is built fresh from both inputs into a newly
        /// sized output, so it cannot overwrite an operand.
        /// </summary>
        override protected void DoMath_OutputIsTerm1()
        {
            throw new ArgumentException(
                "Could not calculate trace " + m_output.ToString() + ". Inputs and outputs are overlapping."
            )
            ;
        }

        override protected void DoMath_OutputIsTerm2()
        {
            throw new ArgumentException(
                "Could not calculate trace " + m_output.ToString() + ". Inputs and outputs are overlapping."
            )
            ;
        }

        /* 
         * term 1 input.
         * term 2 intensity reference.
         */
        override protected unsafe void DoMath_OutputDisjointFromInput()
        {
            // For two functions the output becomes 100 times term 1 divided by term 2, that is,
            // the input as a percentage of the reference.
            if (m_term1.IsFunction() && m_term2.IsFunction())
            {
                ((TraceData_FunctionalData)m_output.CopyDataToTrace(m_term1.GetData())).SetFunction(
                    new DortaTo.Multiplication(
                        new DortaTo.Scalar(100.0)
                        , new DortaTo.Division(
                            ((TraceData_FunctionalData)m_term1.GetData()).GetDisplayedFunction()
                            , ((TraceData_FunctionalData)m_term2.GetData()).GetDisplayedFunction()
                        )
                    )
                );
            }
            else
            {
                // The output is sized from term 1: the same sample count, with an x array only
                // when term 1 stores its x values as an array.
                FTSCommon.ISpectrum data = GetTerm1Array().GetSpectrum();

                bool xvalues = (FTSCommon.ValueFormat.VALUE_FORMAT_ARRAY == data.xValueFormat ? true : false);
                GetOutputArray().SetupSpectrum(data.Length, xvalues);

                // The native routine writes into the output's raw data. Each GetTerm1Array or
                // GetTerm2Array call regenerates a function-valued input.
                int status = Module1.FTS_CalculateTransmission_2(
                    GetTerm1Array().GetRawData(),
                    GetTerm2Array().GetRawData(),
                    GetOutputArray().GetRawData()
                );

                if (0 != status)
                {
                    throw new CalculationFailureException(string.Format("Failed to calculate {0:S}, error code: {1:D}", m_output.ToString(), status));
                }
            }
        }
    }

    /// <summary>
    /// Absorbance of an input (term 1) against an intensity reference (term 2). Like transmission,
    /// it needs a separate output.
    /// </summary>
    public class TraceMath_Absorbance
        : TraceMath_BinaryOperator
    {
        /// <summary>
        /// Writing in place is refused for the same reason as for transmission: the output is sized
        /// and filled from both inputs.
        /// </summary>
        override protected void DoMath_OutputIsTerm1()
        {
            throw new ArgumentException(
                "Could not calculate trace " + m_output.ToString() + ". Inputs and outputs are overlapping."
            )
            ;
        }

        override protected void DoMath_OutputIsTerm2()
        {
            throw new ArgumentException(
                "Could not calculate trace " + m_output.ToString() + ". Inputs and outputs are overlapping."
            )
            ;
        }

        /* 
         * term 1 input.
         * term 2 intensity reference.
         */
        override protected unsafe void DoMath_OutputDisjointFromInput()
        {
            // For two functions the output becomes the base-10 logarithm of the reference divided
            // by the input. The operands are reversed compared with transmission.
            if (m_term1.IsFunction() && m_term2.IsFunction())
            {
                ((TraceData_FunctionalData)m_output.CopyDataToTrace(m_term1.GetData())).SetFunction(
                    new DortaTo.Log10(
                        new DortaTo.Division(
                            ((TraceData_FunctionalData)m_term2.GetData()).GetDisplayedFunction()
                            , ((TraceData_FunctionalData)m_term1.GetData()).GetDisplayedFunction()
                        )
                    )
                );
            }
            else
            {
                // The output takes term 1's sample count, and has an x array only when term 1
                // keeps its x values as an array.
                FTSCommon.ISpectrum data = GetTerm1Array().GetSpectrum();

                bool xvalues = (FTSCommon.ValueFormat.VALUE_FORMAT_ARRAY == data.xValueFormat ? true : false);
                GetOutputArray().SetupSpectrum(data.Length, xvalues);
                // The native routine reads both inputs and writes into the output that was just
                // set up. A nonzero status is raised as a CalculationFailureException.
                int status = Module1.FTS_CalculateAbsorbance_2(
                    GetTerm1Array().GetRawData(),
                    GetTerm2Array().GetRawData(),
                    GetOutputArray().GetRawData()
                );

                if (0 != status)
                {
                    throw new CalculationFailureException(string.Format("Failed to calculate {0:S}, error code: {1:D}", m_output.ToString(), status));
                }
            }
        }
    }

}
