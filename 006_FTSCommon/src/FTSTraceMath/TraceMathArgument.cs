/*
 * Adapts three sources of trace data to the TraceMathArgument interface used by trace math
 * operations: a slot in a TraceCollection addressed by index, a TraceData held directly, and the
 * result of another TraceMath computed on demand. Each answers type queries, x range and unit,
 * copies incoming data into its target, and reacts to updates in its own way. The index adapter
 * forwards every call to the collection, so it always sees the slot's current data. The direct
 * adapter copies only between like kinds of data. The math adapter runs its operation on first
 * use, serves the cached result afterwards and refuses writes.
 */
using System;

using FTSCommon;

namespace FTSTraceMath
{
    /* Items to circumvent the current data structure of the traces in the program. */
    public class TraceMathArgument_Index : TraceMathArgument
    {
        /// <summary>
        /// Slot number in m_traces; the argument never keeps the data itself.
        /// </summary>
        private UInt16         m_index;
        private TraceCollection m_traces;

        public TraceMathArgument_Index ( TraceCollection traces, UInt16 index ) { m_traces = traces; m_index = index; }

        public override TraceData GetData ()
        {
            return m_traces.GetTraceData( m_index );
        }

        /// <summary>
        /// Two index arguments are equal when their indices match; the collections they refer to
        /// are not compared.
        /// </summary>
        public override bool Equals ( ITraceMathArgument other )
        {
            TraceMathArgument_Index index = other as TraceMathArgument_Index;
            if (index == null)
            {
                return false;
            }
            else
            {
                bool o;
                if (this.m_index != index.m_index)
                {
                    o = false;
                }
                else
                {
                    o = true;
                }
                return o;
            }
        }

        public override bool IsFunction ()
        {
            return m_traces.IsFunction( m_index );
        }

        public override bool IsSpectrum ()
        {
            return m_traces.IsSpectrum( m_index );
        }

        public override bool IsInterferogram ()
        {
            return m_traces.IsInterferogram( m_index );
        }

        public override bool IsEmpty ()
        {
            return m_traces.IsEmpty( m_index );
        }

        public override double xMin ()
        {
            return this.GetXMinOfTrace( m_traces.GetTraceData( m_index ) );
        }

        public override double xMax ()
        {
            return this.GetXMaxOfTrace( m_traces.GetTraceData( m_index ) );
        }

        public override Unit GetXAxisUnit ()
        {
            return this.GetXAxisUnitOfTrace( m_traces.GetTraceData( m_index ) );
        }

        /// <summary>
        /// Array data goes through the collection's spectrum copy, and any other data is stored
        /// with SetData; a null source is rejected.
        /// </summary>
        public override TraceData CopyDataToTrace ( TraceData source )
        {
            if (null == source)
            {
                throw new ArgumentException( "Cannot copy null data to trace." );
            }
            TraceData_ArrayData data = source as TraceData_ArrayData;
            if (null != data)
            {
                return m_traces.CopySpectrumToTrace( m_index, data.GetSpectrum(), true );
            }
            m_traces.SetData( m_index, source );
            return m_traces.GetTraceData( m_index );
        }

        public override string ToString ()
        {
            // The label comes from Trace.GetLetterStringFromIndex for this slot.
            return global::FTSCommon.Trace.GetLetterStringFromIndex( m_index );
        }

        public override void OnUpdatedTrace ()
        {
            m_traces.OnUpdatedTrace( m_index );
        }
    }


    /// <summary>
    /// Wraps a TraceData directly, such as an intermediate result.
    /// </summary>
    public class TraceMathArgument_TraceData : TraceMathArgument
    {
        private TraceData m_data;

        /// <summary>
        /// Holds the trace as it is; null is allowed and makes the first copy create the data.
        /// </summary>
        public TraceMathArgument_TraceData ( TraceData data ) { m_data = data; }

        /// <summary>
        /// Builds the wrapped array data from the spectrum through TraceData_ArrayData.Create.
        /// </summary>
        public TraceMathArgument_TraceData ( ISpectrum data ) { m_data = TraceData_ArrayData.Create( data ); }

        public override TraceData GetData ()
        {
            return m_data;
        }

        public override bool Equals ( ITraceMathArgument other )
        {
            TraceMathArgument_TraceData data = other as TraceMathArgument_TraceData;
            bool bIsEqual;

            if (data == null)
            {
                bIsEqual = false;
            }
            else
            {
                // Reference comparison: two wrappers are equal only when they hold the same
                // TraceData object, or when both hold null.
                bIsEqual = ( GetData() == data.GetData() );
            }

            return bIsEqual;
        }

        public override bool IsEmpty ()
        {
            // A null m_data counts as empty, so this check works before any data has been copied
            // in.
            return m_data == null || this.m_data.IsEmpty();
        }

        public override bool IsSpectrum ()
        {
            return m_data.IsSpectrum();
        }

        public override bool IsInterferogram ()
        {
            return m_data.IsInterferogram();
        }

        public override bool IsFunction ()
        {
            // Null data and non-functional data both give false.
            return m_data != null && null != m_data as TraceData_FunctionalData;
        }

        public override double xMin ()
        {
            return this.GetXMinOfTrace(m_data);
        }

        public override double xMax ()
        {
            return this.GetXMaxOfTrace(m_data);
        }

        public override Unit GetXAxisUnit ()
        {
            return this.GetXAxisUnitOfTrace(m_data);
        }

        /// <summary>
        /// Fills the data already held in place, so every holder of the same TraceData object sees
        /// the result.
        /// </summary>
        public override TraceData CopyDataToTrace ( TraceData source )
        {
            TraceData_FunctionalData output;
            TraceData_FunctionalData input;

            if (null == source)
            {
                throw new ArgumentException( "Cannot copy a null trace to another trace. " );
            }

            // When nothing is held yet, a clone of the source becomes the data, so later changes
            // to the source do not reach this trace.
            if (null == m_data)
            {
                m_data = (TraceData) source.Clone();
                return m_data;
            }

            TraceData_ArrayData output_array_data = m_data as TraceData_ArrayData;
            TraceData_ArrayData input_array_data = source as TraceData_ArrayData;

            // Array into array: the spectrum is set in place, and any failure is rethrown as a
            // CalculationFailureException whose message contains the original exception text.
            if ((null != output_array_data) && (null != input_array_data))
            {
                try
                {
                    output_array_data.SetData(input_array_data.GetSpectrum());
                }
                catch (Exception e)
                {
                    throw new CalculationFailureException("Failed to copy spectrum to trace in TraceMathArgument_TraceData::CopySpectrumToTrace. Error given was: " + e);
                }
                return m_data;
            }

            // Function into function: the displayed function and both axis units are taken from
            // the source.
            output = m_data as TraceData_FunctionalData;
            input  = source as TraceData_FunctionalData;
            if( (null != output) && (null != input) )
            {
                output.SetFunction( input.GetDisplayedFunction() );
                output.ReInterpretXAxisUnit     ( input.GetXAxisUnit() );
                output.ReInterpretYAxisUnit     ( input.GetYAxisUnit() );
                return m_data;
            }

            // Any other pairing, such as array data into a function, is refused.
            throw new CalculationFailureException (string.Format("Failed to copy data to trace. The output Trace was not of the same type as the input. Input is {0:S} and output is {1:S}", source.GetType(), m_data.GetType() ) );
        }

        public override string ToString ()
        {
            return "Intermediate Trace";
        }

        /// <summary>
        /// Only spectrum data needs its display spectrum refreshed after an update; other kinds
        /// need nothing.
        /// </summary>
        public override void OnUpdatedTrace ()
        {
            TraceData_Spectrum spectrum = m_data as TraceData_Spectrum;

            if (null != spectrum)
            {
                spectrum.UpdateDisplaySpectrum();
            }

            return;
        }
    }

    /**
     * Will store/answer a math_call to some trace. */
    public class TraceMathArgument_TraceMath : TraceMathArgument
    {
        /// <summary>
        /// The operation whose output this argument stands for; m_cache holds that output after the
        /// first query.
        /// </summary>
        private TraceMath m_math;
        private TraceData m_cache;

        public TraceMathArgument_TraceMath ( TraceMath math ) { m_math = math; }

        public override TraceData GetData ()
        {
            this.UpdateCache();
            return this.m_cache;
        }

        public override bool Equals ( ITraceMathArgument other )
        {
            // Always false, even when compared with the same instance.
            return false;
        }

        public override bool IsFunction ()
        {
            this.UpdateCache();
            return this.m_cache as TraceData_FunctionalData != null;
        }

        public override bool IsSpectrum ()
        {
            this.UpdateCache();
            return this.m_cache.IsSpectrum();
        }

        public override bool IsInterferogram ()
        {
            this.UpdateCache();
            return this.m_cache.IsInterferogram();
        }

        public override double xMin ()
        {
            this.UpdateCache();
            return this.GetXMinOfTrace(m_cache);
        }

        public override double xMax ()
        {
            this.UpdateCache();
            return this.GetXMaxOfTrace(m_cache);
        }

        public override Unit GetXAxisUnit () {
            this.UpdateCache();
            return this.GetXAxisUnitOfTrace(m_cache);
        }

        public override TraceData CopyDataToTrace ( TraceData source )
        {
            // The computed result is read-only, so any write throws.
            throw new Exception( "Illegal call to TraceMathArgument_TraceMath::CopySpectrumToTrace" );
        }

        public override string ToString ()
        {
            return "";
        }

        public override void OnUpdatedTrace ()
        {
        }

        /// <summary>
        /// The operation's output trace is set to null, the operation is run, and its GetData
        /// result is cached. If DoOperation throws, m_cache stays null and the next query tries
        /// again. Once cached, later changes to the operation's inputs are not picked up.
        /// </summary>
        private void UpdateCache ()
        {
            if (null == m_cache)
            {
                this.m_math.SetOutputTrace((TraceData)null);
                this.m_math.DoOperation();
                this.m_cache = this.m_math.GetData();
            }
            return;
        }
    }
}
