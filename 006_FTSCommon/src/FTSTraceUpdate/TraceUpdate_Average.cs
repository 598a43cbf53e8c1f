namespace FTSTraceUpdate
{
    using FTSCommon;
    using FTSTraceMath;
    using System;

    /// <summary>
    /// This class represents the Average calculation method for real-time traces
    /// </summary>
    public class TraceUpdate_Average : TraceRealTimeUpdateOption_KeepReference
    {
        /// <summary>
        /// Gets which option this class is for
        /// </summary>
        public override TraceCalculationOption option
        {
            // The value returned here decides which calculation option this object stands for.
            get { return (TraceCalculationOption.TRACE_OPTION_AVERAGE); }
        }

        /// <summary>
        /// Contains the number of scans to average
        /// </summary>
        public uint AverageNum;

        /// <summary>
        /// When set, averaging stops once the number of scans to average has been reached
        /// </summary>
        public bool AverageAndStop;

        /// <summary>
        /// Contains the serial number that this trace is attached to
        /// </summary>
        public string Serial = String.Empty;

        /// <summary>
        /// Returns a string that represents the current object.
        /// </summary>
        /// <returns>
        /// A string that represents the current object.
        /// </returns>
        public override string ToString_Compact()
        {
            Update_Argument arg = this.Argument;
            if (null == arg)
            {
                // Label has the form "Avg[N]", for example "Avg[16]" when AverageNum is 16.
                return (string.Format("Avg[{0:D}]", AverageNum));
            }
            else
            {
                Update_Argument arg1 = arg;
                // With an argument set, the argument's label is appended in parentheses, for
                // example "Avg[16] (x)".
                return (string.Format("Avg[{0:D}]", AverageNum) + " (" + arg1.ToString_Compact() + ")");
            }
        }

        public override string ToString_Operation()
        {
            Update_Argument arg = this.Argument;
            if (null == arg)
            {
                // With no argument, the average is taken over the incoming data itself.
                return ("This trace is set to average the input data");
            }
            else
            {
                Update_Argument arg1 = arg;
                return ("This trace is set to average the value of " + arg1.ToString_Compact());
            }
        }

        /// <summary>
        /// Generates an appropriate trace math operator for this operation
        /// </summary>
        /// <returns>A valid trace math operator on success, null on failure</returns>
        public override TraceMath GenerateOperator(TraceCollection traces, ISpectrum updatedSpectrum, Update_Argument output)
        {
            // Null means nothing is updated this time, not an error.
            if (null == updatedSpectrum)
            {
                return (null);
            }

            // An empty Serial accepts spectra from any instrument; otherwise only a spectrum with
            // a matching instrument serial is averaged.
            if ((!Serial.Equals(String.Empty)) && (!Serial.Equals(updatedSpectrum.InstrumentSerial)))
            {
                return (null);
            }

            // In average-and-stop mode no operator is made once the output spectrum's count equals
            // AverageNum, so the result stays fixed.
            if (AverageAndStop)
            {
                // This step requires the output argument to be an index argument.
                Update_Argument_Index output_index = output as Update_Argument_Index;
                TraceData_ArrayData outputTrace = traces.GetTraceData(output_index.Index) as TraceData_ArrayData;

                // The comparison is exact equality, so a count that never equals AverageNum
                // exactly does not stop the averaging.
                if ((null != outputTrace) && (outputTrace.GetSpectrum().AverageNum == this.AverageNum))
                {
                    return (null);
                }
            }

            // The base class wires the input, the reference and the output slots before the count
            // is set.
            TraceMath_Average operation = base.GenerateOperator(traces, updatedSpectrum, output) as TraceMath_Average;

            // The count is copied onto the operator on every call, so a change to AverageNum takes
            // effect at the next update.
            operation.AverageNum = this.AverageNum;

            return (operation);
        }

        /// <summary>
        /// Gets the math enum.
        /// </summary>
        /// <returns></returns>
        protected override RT_MATH_OPTION GetMathEnum()
        {
            // This enum picks the math operator that the factory builds for this option.
            return RT_MATH_OPTION.RT_TRACE_MATH_AVERAGE;
        }
    }
}
