/*
 * Holds a multi-dimensional series as a jagged array in which each entry m_data[i] is its own
 * array of doubles. m_dataLength counts the entries in use, and get_Dimension returns m_dataNum
 * for an entry. The two-index get_Value reads parameter A_0 of entry A_1 and returns NaN when
 * either index is out of range. The one-index overload reads parameter 0, and GetMaximumDimension
 * scans m_dataNum for the largest count.
 */
using System;

namespace FTSTimeSeries {
    /// <summary>
    /// 型nが多次元でかつ有限長の系列を表現する。
    /// </summary>
    public partial class TimeSeriesArray : AbstractTimeSeries {
        #region コンストラクタ
        /// <param name="maxParameterNum">最大のパラメータ数</param>
        public TimeSeriesArray(Type dataType, TimeSeriesGroup parent, uint maxParameterNum)
            :
            base(dataType, parent) {
            // Both tables start with 100 slots, but the entry arrays themselves are not allocated
            // yet, so each m_data[i] starts out null.
            m_data = new double[100][];
            m_dataNum = new int[100];
            m_dataLength = 0;
            // Dimension reports this maximum, not the length of any single entry.
            m_parameterNum = maxParameterNum;
        }
        #endregion

        #region 追加分
        /// <summary>
        /// 指定されたインデックスの配列の要素数を返す。
        /// </summary>
        /// <param name="A_0">要求する配列の長さのインデックス</param>
        /// <returns>指定されたインデックスにできる配列の長さを返す</returns>
        public virtual uint get_Dimension(uint A_0) {
            // 戻り値を得ることだけができる。
            return (uint)m_dataNum[A_0];
        }
        #endregion
        #region オーバーライド
        //! パラメータ数を返す。
        public override uint Dimension {
            get {
                return m_parameterNum;
            }
        }

        //! 添え字が範囲外の場合は「無い値」を返す
        public override double get_Value(uint A_0, uint A_1) {
            {
                // 要素として0番目のアクセスしていないので、等号は含まない。
                if (A_1 >= m_dataLength) {
                    // The entry index is checked against the entries in use, not against the
                    // 100-slot capacity.
                    return double.NaN;
                }
                double[] targetArray = m_data[A_1];
                // 要素として0番目ではアクセスしていないので、等号は含まない。
                if (A_0 >= (uint)targetArray.Length) {
                    // For example, an entry of length 3 gives values for A_0 from 0 to 2 and NaN
                    // for 3.
                    return double.NaN;
                }
                return targetArray[A_0];
            }
        }

        /// <summary>
        /// 一次元で表現可能な値をアクセスする場合に用いる。
        /// </summary>
        /// <param name="A_0"></param>
        /// <returns></returns>
        public override double get_Value(uint A_0) {
                // Reads the first parameter of entry A_0, so this returns NaN when nothing is
                // stored there.
                return get_Value(0, A_0);
        }

        public override uint GetMaximumDimension() {
            // With no entries, the result is 0 and m_dataNum is never read.
            if (m_dataLength == 0) {
                return 0;
            }
            // [unsigned int] araM1: 配列の各要素の個数を表す
            uint araM1 = (uint)m_dataNum[0];

            // 配列のすべてを走査する
            foreach (var aa in m_dataNum) {
                if (aa > 0) {
                    araM1 = Math.Max(araM1,(uint)aa);
                }
            }
            return araM1;
        }
        #endregion
    }
}
