using System;

namespace FTSTimeSeries {
    /// <summary>
    /// Storage of TimeSeries: every value is kept as a double.
    /// </summary>
    public partial class TimeSeries {
        private double[] m_data;

        private bool TryAppendFloatingPointValue(object newData) {
            if (newData is double || newData is float) {
                m_data[m_dataLength++] = Convert.ToDouble(newData);
                return true;
            }
            return false;
        }

        private bool TryAppendIntegerValue(object newData) {
            if (newData is int || newData is uint || newData is long || newData is ulong
                || newData is short || newData is ushort || newData is byte || newData is sbyte) {
                m_data[m_dataLength++] = Convert.ToDouble(newData);
                return true;
            }
            return false;
        }

        /// <summary>
        /// true is stored as 1 and false as 0.
        /// </summary>
        private bool TryAppendBooleanValue(object newData) {
            if (newData is bool) {
                m_data[m_dataLength++] = ((bool)newData) ? 1.0 : 0.0;
                return true;
            }
            return false;
        }
    }

    /// <summary>
    /// Storage of TimeSeriesArray: one row of doubles per entry, with the row's length.
    /// </summary>
    public partial class TimeSeriesArray {
        private double[][] m_data;
        private int[] m_dataNum;
        private uint m_parameterNum;

        /// <summary>
        /// Appends one entry from an array of numbers or booleans; the buffers double when full.
        /// </summary>
        public override void Append(object newData) {
            Array values = (Array)newData;
            if (m_data.Length <= m_dataLength) {
                Array.Resize<double[]>(ref m_data, m_data.Length * 2);
                Array.Resize<int>(ref m_dataNum, m_dataNum.Length * 2);
            }
            double[] row = new double[values.Length];
            for (int i = 0; i < row.Length; ++i) {
                row[i] = Convert.ToDouble(values.GetValue(i));
            }
            m_data[m_dataLength] = row;
            m_dataNum[m_dataLength] = row.Length;
            ++m_dataLength;
        }
    }
}
