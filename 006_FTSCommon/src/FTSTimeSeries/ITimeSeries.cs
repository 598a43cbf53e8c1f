/*
 * Provides the shared base for time series that hold one parameter's values, and a growing buffer
 * of timestamps stored as seconds after the first one. AbstractTimeSeries keeps the name, comment,
 * unit and original data type, but reads each point's time offset through its parent
 * TimeSeriesGroup's indexer, so series in one group share that group's timing. Subclasses supply
 * the stored values through get_Value, Append and Dimension. TimeStampSeries.Append takes the
 * first stamp as the origin and stores each later one as a float offset from it, doubling its
 * buffer when full.
 */
using System;
using System.Runtime.CompilerServices;

using FTSCommon;

namespace FTSTimeSeries
{
    //------------------------------------------------------------------- //
    public abstract class AbstractTimeSeries : ITimeSeries
    {
        protected uint m_dataLength;
        protected TimeSeriesGroup m_parent;
        protected Unit m_dataUnit;
        protected String m_name;
        protected String m_comment;
        protected Type m_originalDataType;

        public AbstractTimeSeries(Type dataType, TimeSeriesGroup parent)
        {
            m_parent = parent;
            m_dataLength = 0;
            m_originalDataType = dataType;

            // The setters below ignore null, so name and comment stay non-null strings for the
            // object's life.
            string empty = "";
            m_name = empty;
            m_comment = empty;
            
            m_dataUnit = new Unit_No_Unit();
        }

        /// <summary>
        /// Only the count is reset, so Length reports 0 afterwards.
        /// </summary>
        public virtual void Clear()
        {
            m_dataLength = 0;
        }

        public virtual string Name
        {
            get
            {
                return m_name;
            }
            set
            {
                if (value != null)
                {
                    m_name = value;
                }
            }
        }

        public virtual string Comment
        {
            get
            {
                return m_comment;
            }
            set
            {
                if (value != null)
                {
                    m_comment = value;
                }
            }
        }

        public virtual Unit Unit
        {
            get
            {
                return m_dataUnit;
            }
            set
            {
                if (null != value)
                {
                    m_dataUnit = value;
                }
            }
        }

        public abstract uint Dimension { get; }

        /// <summary>
        /// Falls back to the single-index value and ignores the dimension unless a subclass
        /// overrides it, which matches GetMaximumDimension returning 1.
        /// </summary>
        public virtual double get_Value(uint dimension, uint idx)
        {
            return this.get_Value(idx);
        }

        /// <summary>
        /// A point's time offset comes from the parent group, not from this series.
        /// </summary>
        public virtual float this[uint index]
        {
            get
            {
                return m_parent[index];
            }
        }
        public virtual float get_TimeOffset(uint index)
        {
            return this[index];
        }

        public virtual uint Length { get { return m_dataLength; } }

        public abstract double get_Value(uint idx);

        public abstract void Append(object newData);

        /// <summary>
        /// Gives the name followed by the unit's text in square brackets, with no space between
        /// them.
        /// </summary>
        public override string ToString()
        {
            return Name + "[" + Unit + "]";
        }

        public virtual Type OriginalDataType()
        {
            return m_originalDataType;
        }

        /// <summary>
        /// One CSV column per series unless a subclass reports more dimensions.
        /// </summary>
        public virtual uint GetMaximumDimension()
        {
            return 1;
        }
    }

    public class TimeStampSeries
    {
        /// <summary>
        /// Offsets in seconds from m_startTime. Only the first m_dataLength entries are valid, and
        /// the rest is spare capacity.
        /// </summary>
        public float[] m_diffTime_seconds;
        public DateTime m_startTime;
        public uint m_dataLength;

        public void Clear()
        {
            m_dataLength = 0;
        }

        public void Append(DateTime newTimeStamp)
        {
            // Resize array if not big enough
            const int initialSize = 1024;
            // The buffer is created on the first Append with 1024 slots.
            if (null == m_diffTime_seconds)
            {
                m_diffTime_seconds = new float[initialSize];
            }
            // Grows when the count reaches capacity. For example, the 1025th stamp doubles 1024
            // slots to 2048 before index 1024 is written.
            if (m_diffTime_seconds.Length <= m_dataLength) // If < then should have already been resized
            {
                ResizeArray();
            }

            // The first stamp, including the first one after Clear, becomes the new origin, so
            // offsets restart at 0.
            if (0 == m_dataLength)
            {
                m_diffTime_seconds[0] = 0.0f;
                m_startTime = newTimeStamp;
            }
            else
            {
                TimeSpan difference = newTimeStamp.Subtract(m_startTime);
                double totSec = difference.TotalSeconds;
                // A stamp 2.5 s after the origin is stored as 2.5f, and a stamp earlier than the
                // origin gives a negative offset.
                m_diffTime_seconds[m_dataLength] = (float)totSec;
            }

            ++m_dataLength;
        }

        private void ResizeArray()
        {
            float[] oldArray = m_diffTime_seconds;
            int oldSize = oldArray.Length;
            // The array doubles in size and all old entries are copied, so appends take amortised
            // constant time.
            m_diffTime_seconds = new float[oldSize * 2]; // double size of array
            Array.Copy(oldArray, m_diffTime_seconds, oldSize);
        }
    }
}
