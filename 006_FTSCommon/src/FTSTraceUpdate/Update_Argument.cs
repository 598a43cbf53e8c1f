namespace FTSTraceUpdate
{
    using FTSCommon;
    using FTSTraceMath;
    using System.Runtime.InteropServices;

    /// <summary>
    /// Abstract base class for arguments in real-time operations via QScript
    /// </summary>
    public abstract class Update_Argument : IRealTimeOption
    {
        /// <summary>
        /// Base for one argument slot of an operator during real-time updates; each subclass
        /// supplies the trace in its own way.
        /// </summary>
        public Update_Argument() { } /* std. constructor */

        /// <summary>
        /// Used implicitly in TraceMath_TraceDataUpdater to differentiate between lots of different updated capable
        /// types.
        /// </summary>
        /// <returns>True must only be returned in the derived class Update_Argument_Index.</returns>
        [return:MarshalAs(UnmanagedType.U1)]
        public virtual bool IsDirectlyUpdated()
        {
            return false;
        } /* end of IsDirectlyUpdated() */

        public abstract TraceMath SetOperatorArgument(TraceMath op, TraceCollection traces, ISpectrum updatedSpec, ushort argumentIndex);
        public abstract string ToString_Compact();
        public abstract string ToString_Operation();
        [return:MarshalAs(UnmanagedType.U1)]
        public abstract bool DependsOn(ushort traceIndex);
        public abstract void OnRemovedTraceIndex(ushort indexToRemove);
        public abstract void RearrangeTraceIndices(ushort[] lookUpTableOfIndices);
    }
    /*---------------------------------------------------------------------------------------*/

    /// <summary>
    /// Sets one of a TraceMath's arguments from an index into a TraceCollection.
    /// </summary>
    public class Update_Argument_Index : Update_Argument
    {
        public ushort Index;

        public Update_Argument_Index(ushort index) { Index = index; }

        /// <summary>
        /// Sets the specified operator's n'th input trace to the trace at Index.
        /// </summary>
        /// <param name="op">The operator whose input trace is set by calling this method.</param>
        /// <param name="traces">Container of traces which is used as storage for all input traces.</param>
        /// <param name="updatedSpec">The spectrum which was updated in real-time and is now overwriting traces.</param>
        /// <param name="argumentIndex">Specifies the (operator-dependent) not inherently named input trace as in op.SetInputTraceN(goodtrace) for n = argumentIndex + 1</param>
        /// <returns>The input operator's new operator object if any, null otherwise.</returns>
        public override TraceMath SetOperatorArgument(TraceMath op, TraceCollection traces, ISpectrum updatedSpec, ushort argumentIndex)
        {
            // Mapping: 1 sets the second input (op must be a TraceMath_BinaryOperator), 2 sets the
            // output, any other value sets the first input.
            if (1 == argumentIndex)
            {
                (op as TraceMath_BinaryOperator).SetInputTrace2(traces, Index);
            }
            else if (2 == argumentIndex)
            {
                op.SetOutputTrace(traces, Index);
            }
            else
            {
                op.SetInputTrace(traces, Index);
            }
            // Always returns null because no nested operator is generated here.
            return null;
        } /* end of SetOperatorArgument() */

        /// <summary>
        /// Concise description of the argument expressing the trace it represents.
        /// </summary>
        /// <returns>Squence of letters which specifies the argument's trace.</returns>
        public override string ToString_Operation()
        {
            return FTSCommon.Trace.GetLetterStringFromIndex(Index);
        } /* end of ToString_Operation() */

        public override string ToString_Compact()
        {
            return FTSCommon.Trace.GetLetterStringFromIndex(Index);
        }

        [return:MarshalAs(UnmanagedType.U1)]
        public override bool DependsOn(ushort traceIndex)
        {
            // True only for an exact match with Index.
            return traceIndex == Index;
        }

        public override void OnRemovedTraceIndex(ushort indexToRemove)
        {
            // Keeps pointing at the same trace after a lower slot is removed. An argument that
            // equals the removed index is left as it is.
            if (Index > indexToRemove)
            {
                --Index;
            }
        }

        public override void RearrangeTraceIndices(ushort[] lookUpTableOfIndices)
        {
            // The table maps old indices to new ones and must contain an entry at Index.
            Index = lookUpTableOfIndices[Index];
        }
    }
    /*---------------------------------------------------------------------------------------*/

    /// <summary>
    /// Represents an argument of a TraceMath object as an entire TraceMath object from the
    /// perspective of TraceMath_TraceDataUpdater.
    /// </summary>
    public class Update_Argument_Option : Update_Argument
    {
        private TraceRealTimeUpdateOption m_option;

        public Update_Argument_Option(TraceRealTimeUpdateOption option) { m_option = option; }
        
        /// <summary>
        /// Sets the specified operator's n'th input trace to an operator defined in this argument object.
        /// </summary>
        /// <param name="op">The operator whose input trace is set by calling this method.</param>
        /// <param name="traces">Container of traces which is used as storage for all input traces.</param>
        /// <param name="updatedSpec">The spectrum which was updated in real-time and is now overwriting traces.</param>
        /// <param name="argumentIndex">Specifies the (operator-dependent) not inherently named input trace as in op.SetInputTraceN(goodtrace) for n = argumentIndex + 1.</param>
        /// <returns>The input operator, if any</returns>
        public override TraceMath SetOperatorArgument(TraceMath op, TraceCollection traces, ISpectrum updatedSpec, ushort argumentIndex)
        {
            // Each call builds a new nested operator; with a null result nothing is set, and null
            // is returned.
            TraceMath generatedOp = m_option.GenerateOperator(traces, updatedSpec, null);
            if (null != generatedOp)
            {
                // Only the first and second inputs are handled; any other argumentIndex leaves op
                // unchanged but still returns generatedOp.
                if (0 == argumentIndex)
                {
                    op.SetInputTrace((ITraceMath_UnaryOperator)generatedOp);
                }
                else if (1 == argumentIndex)
                {
                    (op as TraceMath_BinaryOperator).SetInputTrace2((ITraceMath_UnaryOperator)generatedOp);
                }
            }
            return generatedOp;
        } /* end of SetOperatorArgument() */

        /// <summary>
        /// Concise description of the argument expressing the trace it represents.
        /// </summary>
        /// <returns>Squence of letters which specifies the argument's trace.</returns>
        public override string ToString_Operation()
        {
            return m_option.ToString_Operation();
        }

        public override string ToString_Compact()
        {
            return m_option.ToString_Compact();
        }

        [return:MarshalAs(UnmanagedType.U1)]
        public override bool DependsOn(ushort traceIndex)
        {
            return m_option.DependsOn(traceIndex);
        }

        public override void OnRemovedTraceIndex(ushort indexToRemove)
        {
            m_option.OnRemovedTraceIndex(indexToRemove);
        }

        public override void RearrangeTraceIndices(ushort[] lookUpTableOfIndices)
        {
            m_option.RearrangeTraceIndices(lookUpTableOfIndices);
        }
    }
    /*---------------------------------------------------------------------------------------*/

    /// <summary>
    /// Sets one of a TraceMath's arguments to an array.
    /// </summary>
    public class Update_Argument_Array : Update_Argument
    {
        private TraceData_ArrayData argument;

        public Update_Argument_Array(TraceData_ArrayData array) { argument = array; }

        /// <summary>
        /// Set the array argument as the the specified operator's n'th input.
        /// </summary>
        /// <param name="op">The operator whose input trace is set by calling this method.</param>
        /// <param name="traces">Container of traces which is not used in this operator.</param>
        /// <param name="updatedSpec">The spectrum which was not used as of the implementation of this member.</param>
        /// <param name="argumentIndex">Specifies the (operator-dependent) not inherently named input trace as in op.SetInputTraceN(goodtrace) for n = argumentIndex + 1</param>
        /// <returns>The input operator's new operator object if any, null otherwise.</returns>
        public override TraceMath SetOperatorArgument(TraceMath op, FTSCommon.TraceCollection traces, FTSCommon.ISpectrum updatedSpec, ushort argumentIndex)
        {
            // Uses the same argumentIndex mapping as Update_Argument_Index, but with the fixed
            // array instead of a collection slot.
            if (1 == argumentIndex)
            {
                (op as TraceMath_BinaryOperator).SetInputTrace2((FTSCommon.TraceData)argument);
            }
            else if (2 == argumentIndex)
            {
                op.SetOutputTrace((FTSCommon.TraceData)argument);
            }
            else
            {
                op.SetInputTrace((FTSCommon.TraceData)argument);
            }
            return null;
        } /* end of SetOperatorArgument() */


        /// <summary>
        /// Concise description of the argument expressing the trace it represents.
        /// </summary>
        /// <returns>Squence of letters which specifies the argument's trace.</returns>
        public override string ToString_Operation()
        {
            return "Temp";
        } /* end of ToString_Operation() */

        public override string ToString_Compact()
        {
            return "Temp";
        }

        [return:MarshalAs(UnmanagedType.U1)]
        public override bool DependsOn(ushort traceIndex)
        {
            // The array is not stored in any collection, so it never depends on one and changes to
            // trace indices have no effect on it.
            return false;
        }

        public override void OnRemovedTraceIndex(ushort indexToRemove) { }

        public override void RearrangeTraceIndices(ushort[] lookUpTableOfIndices) { }
    }
}
