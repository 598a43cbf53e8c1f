namespace FTSTraceMath
{
    using System;
    using FTSCommon;
    using System.Security.Permissions;
    using System.Security;
    using System.Runtime.InteropServices;
    using System.Runtime.ConstrainedExecution;

    /// <summary>
    /// Adapter class for arguments of type TraceMathArgument
    /// </summary>
    public abstract class TraceMathArgument : ITraceMathArgument
    {
        public abstract FTSCommon.TraceData GetData();

        [return:MarshalAs(UnmanagedType.U1)]
        public abstract bool Equals(ITraceMathArgument other);

        public abstract FTSCommon.TraceData CopyDataToTrace(FTSCommon.TraceData source);

        public abstract void OnUpdatedTrace();

        [return:MarshalAs(UnmanagedType.U1)]
        public virtual bool IsEmpty()
        {
            // The defaults all answer false; derived arguments override the ones that apply to
            // them.
            return false;
        }

        [return:MarshalAs(UnmanagedType.U1)]
        public virtual bool IsFunction()
        {
            return false;
        }

        [return:MarshalAs(UnmanagedType.U1)]
        public virtual bool IsSpectrum()
        {
            return false;
        }

        [return:MarshalAs(UnmanagedType.U1)]
        public virtual bool IsInterferogram()
        {
            return false;
        }

        public abstract double xMin();

        public abstract double xMax();

        public abstract FTSCommon.Unit GetXAxisUnit();

        protected double GetXMinOfTrace(FTSCommon.TraceData trace)
        {
            TraceData_ArrayData arrayData = trace as TraceData_ArrayData;
            if (null != arrayData)
            {
                return arrayData.GetSpectrum().XMin;
            }

            TraceData_FunctionalData functionalData = trace as TraceData_FunctionalData;
            if (null != functionalData)
            {
                return functionalData.XMin();
            }

            // A trace type that is not known reports 0.0 rather than throwing; the unit lookup
            // below throws instead.
            return 0.0;
        } /* end of xMin() */

        protected double GetXMaxOfTrace(FTSCommon.TraceData trace)
        {
            TraceData_ArrayData arrayData = trace as TraceData_ArrayData;
            if (null != arrayData)
            {
                return arrayData.GetSpectrum().XMax;
            }

            TraceData_FunctionalData functionalData = trace as TraceData_FunctionalData;
            if (null != functionalData)
            {
                return functionalData.XMax();
            }

            return 0.0;
        } /* end of xMax() */

        protected Unit GetXAxisUnitOfTrace(FTSCommon.TraceData trace)
        {
            TraceData_ArrayData arrayData = trace as TraceData_ArrayData;
            if (null != arrayData)
            {
                // Array spectra store the unit as an enum, so it is turned into a Unit object
                // here.
                return Unit.Create((int)arrayData.GetSpectrum().xAxisUnit);
            }

            TraceData_FunctionalData functionalData = trace as TraceData_FunctionalData;
            if (null != functionalData)
            {
                return functionalData.GetXAxisUnit();
            }

            throw new Exception("Cannot get the x-axis unit of an unknown type of trace.");
        } /* end of GetXAxisUnit() */
    }
    /*--------------------------------------------------------------------------*/

    /// <summary>
    /// Thrown if the temporary copies involved in the calculation of a (functional) operator
    /// are incompatible
    /// e.g. a spectrum has been added with a function.
    /// </summary>
    public class CalculationArgumentException : Exception
    {
        public CalculationArgumentException(string str) : base(str) { }
    }

    /// <summary>
    /// Thrown if a TraceMath operator fails.
    /// Can thus always be assumed that the implementation of the operator itself is "correct".
    /// </summary>
    public class CalculationFailureException : Exception
    {
        public CalculationFailureException(string str) : base(str) { }
    }
    /*--------------------------------------------------------------------------*/

    /// <summary>
    /// Abstract base classes from which all TraceMath operators are inherited.
    /// </summary>
    public abstract class TraceMath : ITraceMath_UnaryOperator, ITraceMathArgument
    {
        /// Action (final result) of the operator is either stored in
        ///                     - "output" value of the nary operator if it is non-empty
        ///                     - m_op if m_op is of type NaryOperator and has assumed a final output value.
        ///                       This is for instance the case with  y = -x; Because the answer ultimately modifies y.Data(),
        ///                       the operator modifying y's data (in this case the operator -1 * x) will set
        ///                       the output of the unary operator, making it unnecessary for the user to make
        ///                       a TraceMath_Nary out of the operator -1 * x...
        /// 
        protected TraceMathArgument m_output;
        /// <summary>
        /// Input of a unary operator; DoMath reads from it and writes into m_output.
        /// </summary>
        protected TraceMathArgument m_term1;
        /// <summary>
        /// When true, PostOperationEvent tells the output argument that the trace has been updated.
        /// </summary>
        protected bool Notify;

        /// <summary>
        /// Check whether operator parameters can be used.
        /// </summary>
        protected abstract void CheckParameters();

        /// <summary>
        /// The implementation of the operator.
        /// </summary>
        protected abstract void DoMath();

        /// <summary>
        /// Carries out the trace math in the nary operator.
        /// </summary>
        public void DoOperation()
        {
            // Order matters: parameters are checked first, then the math runs, then the update is
            // sent only after the math has finished.
            this.CheckParameters();
            this.DoMath();
            this.PostOperationEvent();
        }

        /// <summary>
        /// Sets the trace that will receive the output of the computation.  If this trace is also an input trace, it modifies
        /// the values of the input trace.
        /// </summary>
        /// <param name="trace">Trace that will receive the output of the computation.</param>
        public virtual void SetOutputTrace(FTSCommon.TraceData trace)
        {
            // deep copy
            this.m_output = new TraceMathArgument_TraceData(trace);
        } /* end of SetOutputTrace() */

        /// <summary>
        /// Sets the trace that will receive the output of the computation. It sets the caller m_isUpdated variable
        /// because it calls a member variable of the traces object.
        /// </summary>
        /// <param name="traces">A managed set of traces of data that the output trace is stored.</param>
        /// <param name="idx">The index of the trace that will receive the output of the computation.</param>
        public virtual void SetOutputTrace(FTSCommon.TraceCollection traces, ushort idx)
        {
            // Refers to a trace by its slot in the collection, so the trace is looked up through
            // the collection and index.
            this.m_output = new TraceMathArgument_Index(traces, idx);
        } /* end of SetOutputTrace() */

        public virtual void SetInputTrace(FTSCommon.ISpectrum data)
        {
            // deep copy
            m_term1 = new TraceMathArgument_TraceData(data);
        }

        /// <summary>
        /// Sets the input trace for a unary operator.
        /// </summary>
        /// <param name="trace">Input trace of a unary operator.</param>
        public virtual void SetInputTrace(FTSCommon.TraceData trace)
        {
            // deep copy
            m_term1 = new TraceMathArgument_TraceData(trace);
        } /* end of SetInputTrace() */

        /// <summary>
        /// Sets the input trace for either a unary or binary operator.
        /// </summary>
        /// <param name="traces">Container of traces where the input trace can be found</param>
        /// <param name="inputIndex">Index of the input trace</param>
        public virtual void SetInputTrace(FTSCommon.TraceCollection traces, ushort inputIndex)
        {
            this.m_term1 = new TraceMathArgument_Index(traces, inputIndex);
        } /* end of SetInputTrace() */

        /// <summary>
        /// Sets the input trace for a unary operators.
        /// </summary>
        /// <param name="op">Nested unary operator which acts as the input trace for this operator.</param>
        public virtual void SetInputTrace(ITraceMath_UnaryOperator op)
        {
            // Only TraceMath instances can be nested; any other implementation throws.
            TraceMath nestedOp = op as TraceMath;
            if (null == nestedOp)
            {
                throw new ArgumentException("Bad unary operator passed in call to TraceMath::SetInputTrace. ");
            }
            m_term1 = new TraceMathArgument_TraceMath(nestedOp);
        }

        /// <summary>
        /// Determines if the operator automatically notifies the output trace to update its GUI
        /// after the operator is finished with its computation. 
        /// </summary>
        /// <param name="doNotify">set to true to have the object notify its output trace on update</param>
        public void EnableNotify([MarshalAs(UnmanagedType.U1)] bool doNotify)
        {
            // tell the TraceMath_TraceDataUpdater scheduler that this operator object should cause a trace update, it will
            // set SetIsUpdated() at the end of each computation
            Notify = doNotify;
        } /* end of EnableNotify() */

        /// <summary>
        /// Retrieve the output trace of this operator.
        /// </summary>
        /// <returns></returns>
        public virtual FTSCommon.TraceData GetData()
        {
            return m_output.GetData();
        }

        /// <summary>
        /// Determines whether this object and other are equal.
        /// Though this member is public, the argument must implicitly have the type TraceData_NaryOperator.
        /// </summary>
        /// <param name="other">Another object implementing TraceData.  An argument of an incompatible type leads to an Exception.</param>
        /// <returns>True if this is replacable by the argument, false otherwise.
        /// If a false is returned, the argument data should not be used in any future operations.</returns>
        [return:MarshalAs(UnmanagedType.U1)]
        public virtual bool Equals(ITraceMathArgument other)
        {
            // These members of an operator-as-argument are not implemented and throw when called.
            throw new NotImplementedException("TraceMath::Equals is not yet implemented. ");
        }

        /// <summary>
        /// Checks whether the container currently stores data.
        /// </summary>
        /// <returns>True if there is currently a valid trace stored, false otherwise</returns>
        [return:MarshalAs(UnmanagedType.U1)]
        public virtual bool IsEmpty()
        {
            throw new NotImplementedException("TraceMath::IsEmpty is not yet implemented. ");
        }

        /// <summary>
        /// Checks whether the container currently stores a function data object.
        /// </summary>
        /// <returns>True if there is currently function data stored, false otherwise</returns>
        [return:MarshalAs(UnmanagedType.U1)]
        public virtual bool IsFunction()
        {
            throw new NotImplementedException("TraceMath::IsFunction is not yet implemented. ");
        }

        /// <summary>
        /// Checks whether the container currently stores spectral data
        /// </summary>
        /// <returns>True if there is currently spectral data stored, false otherwise</returns>
        [return:MarshalAs(UnmanagedType.U1)]
        public virtual bool IsSpectrum()
        {
            throw new NotImplementedException("TraceMath::IsSpectrum is not yet implemented. ");
        }

        /// <summary>
        /// Checks whether the container currently stores interferogram data
        /// </summary>
        /// <returns>True if there is currently interferogram data stored, false otherwise</returns>
        [return:MarshalAs(UnmanagedType.U1)]
        public virtual bool IsInterferogram()
        {
            throw new NotImplementedException("TraceMath::IsInterferogram is not yet implemented. ");
        }

        /// <summary>
        /// An operator cannot be the target of a copy.
        /// </summary>
        public virtual FTSCommon.TraceData CopyDataToTrace(FTSCommon.TraceData source) { throw new InvalidOperationException("Cannot copy a spectrum to a TraceMath object. "); }
        public virtual FTSCommon.TraceData_FunctionalData CopyFunctionToTrace(FTSCommon.TraceData_FunctionalData source) { throw new System.InvalidOperationException("Cannot copy a function to a TraceMath object. "); }

        /// <summary>
        /// For performance reasons, some spectrum properties are simply copied over without checking.
        /// 
        /// This method ensures that beside the data itself, the internal properties of the spectrum
        /// object are correct.
        /// </summary>
        /// <param name="src">Original spectrum</param>
        protected virtual void SetPropertiesOfOutputTrace(FTSCommon.TraceData src)
        {
            TraceData_ArrayData outputArray = m_output.GetData() as TraceData_ArrayData;
            TraceData_ArrayData sourceArray = src as TraceData_ArrayData;
            if (null != outputArray && null != sourceArray)
            {
                // Only the length is corrected, and only when both the output and the source are
                // array traces.
                outputArray.GetSpectrum().Length = sourceArray.GetSpectrum().Length;
            }
        }

        /// <summary>
        /// Called after the mathematical operation has taken place.
        /// </summary>
        protected virtual void PostOperationEvent()
        {
            // if the output trace is maintained by some host class (instead of locally),
            // the host must be told to update itself.
            if (Notify)
            {
                // Basically the host should emit a PropertyChanged which eventually forces the corresponding
                // plot to be updated automatically.
                m_output.OnUpdatedTrace();
            }
        } /* end of PostOperationEvent() */
    } /* end of class TraceMath */
}
