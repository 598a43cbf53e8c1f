/*
 * Copies a time series into unmanaged per-curve float buffers: x holds the time offsets and y
 * holds the values, one curve per dimension. The buffers and the parallel managed arrays len,
 * colors, axes and options are reallocated together when the length or dimension outgrows them.
 * Statistics are updated incrementally: m_dataSumLength records how many values have already been
 * added, so each call only adds the new tail.
 */
using System;
using System.Drawing;
using System.Runtime.InteropServices;

namespace FTSGUI
{
    public unsafe partial class TimeSeriesPanel_Controller
    {
        /// <summary>
        /// Copies the time series into the plot buffers, one curve per dimension in use with the time
        /// offsets as x values, and adds the values not seen before to the statistics. A series
        /// shorter than what was copied before starts the statistics over.
        /// </summary>
        public void CopyData(FTSTimeSeries.ITimeSeries data)
        {
            uint length = data.Length;
            // At least one curve is kept even when the series reports a maximum dimension of 0.
            uint dimension = Math.Max(1u, data.GetMaximumDimension());
            // A series shorter than the last copy is treated as new data, so the stored data is
            // cleared before the statistics loop.
            if (length < m_dataSumLength)
                ClearData();
            if (length > allocatedArraySize || dimension > m_allocatedParameterNum)
                AllocateValueBuffer(dimension, Math.Max(length, 2 * allocatedArraySize));

            m_parameterNum = dimension;
            m_yAxisUnit = data.Unit;
            for (uint d = 0; d < dimension; d++)
            {
                for (uint i = 0; i < length; i++)
                {
                    xValues[d][i] = data.get_TimeOffset(i);
                    yValues[d][i] = (float)data.get_Value(d, i);
                }
                len[d] = length;
                colors[d] = graphColor;
                axes[d] = 0;
                options[d] = 0;
            }
            // Only values from index m_dataSumLength on are added. With 100 seen before and a
            // length of 150, 50 values enter the statistics.
            for (uint i = m_dataSumLength; i < length; i++)
            {
                m_statistics.UpdateMeanAndVariance(data.get_Value(i));
            }
            m_dataSumLength = length;
        }

        private void AllocateValueBuffer(uint parameterNum, uint arraySize)
        {
            // Frees the old buffers first; nothing from them is copied over.
            DestroyValueBuffer();
            xValues = (float**)Marshal.AllocHGlobal((int)(parameterNum * sizeof(float*)));
            yValues = (float**)Marshal.AllocHGlobal((int)(parameterNum * sizeof(float*)));
            for (uint d = 0; d < parameterNum; d++)
            {
                xValues[d] = (float*)Marshal.AllocHGlobal((int)(arraySize * sizeof(float)));
                yValues[d] = (float*)Marshal.AllocHGlobal((int)(arraySize * sizeof(float)));
            }
            len = new uint[parameterNum];
            colors = new Color[parameterNum];
            axes = new short[parameterNum];
            options = new uint[parameterNum];
            m_allocatedParameterNum = parameterNum;
            allocatedArraySize = arraySize;
        }

        private void DestroyValueBuffer()
        {
            // The loop bound is the recorded allocation count, so exactly the inner arrays that
            // were allocated get freed. The null checks cover a first call, when nothing exists
            // yet.
            for (uint d = 0; d < m_allocatedParameterNum; d++)
            {
                Marshal.FreeHGlobal((IntPtr)xValues[d]);
                Marshal.FreeHGlobal((IntPtr)yValues[d]);
            }
            if (null != xValues) Marshal.FreeHGlobal((IntPtr)xValues);
            if (null != yValues) Marshal.FreeHGlobal((IntPtr)yValues);
            // Nulling the pointers and zeroing the counts makes a repeated call free nothing a
            // second time.
            xValues = null;
            yValues = null;
            m_allocatedParameterNum = 0;
            allocatedArraySize = 0;
        }
    }
}
