/*
 * Stores a one-dimensional series of doubles in an array that grows as needed. Append converts an
 * incoming object and adds it, and get_Value reads a stored value back by position.
 */
using System;

namespace FTSTimeSeries {
    /// <summary>
    /// 型nが一次元でかつ有限長の系列を表現する。
    /// </summary>
    public partial class TimeSeries : AbstractTimeSeries {
        public TimeSeries(Type A_0, TimeSeriesGroup A_1)
            :
            base(A_0, A_1) {
            // The buffer starts with room for 1024 values, and Append doubles it when it is full.
            m_data = new double[1024];
        }
        #region オーバーライド(virtual関数)
        //! 一次元系列であるため、常に戻り値は1である。
        //! <returns>常に1である。</returns>
        public override uint Dimension {
            get {
                return 1;
            }
        }

        /// <summary>
        /// 添え字でアクセス可能な配列であるかのように振る舞う。
        /// </summary>
        /// <param name="A_0">要求する配列のインデックス</param>
        /// <returns>指定されたインデックスの値を返す</returns>
        public override double get_Value(uint A_0) {
                // Only the array bounds limit the index here; it is not checked against
                // m_dataLength.
                return m_data[A_0];
        }

        public override void Append(object newData) {
            int capacity = m_data.Length;
            if (capacity <= m_dataLength) {
                // The buffer grows before the value is converted. For example, with 1024 values
                // stored, the next call enlarges it to 2048 slots.
                Array.Resize<double>(ref m_data, capacity * 2);
            }
            // Conversions are tried as floating point, then integer, then boolean, and the first
            // that succeeds ends the call. If all three return false, Append returns without doing
            // anything more.
            if (TryAppendFloatingPointValue(newData)) {
                return;
            }
            if (TryAppendIntegerValue(newData)) {
                return;
            }
            if (TryAppendBooleanValue(newData)) {
                return;
            }
        }
        #endregion
    }
}
