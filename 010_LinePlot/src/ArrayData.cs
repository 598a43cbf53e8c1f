using System.Collections.Generic;
using System.Drawing;

namespace LinePlot
{
    /// <summary>
    /// Common part of the array and curve holders: the number of channels and their colours.
    /// </summary>
    abstract class DisplayData
    {
        public uint numChannels;

        public virtual void Clear()
        {
            numChannels = 0;
        }

        public abstract Color GetColor(ushort chnIdx);
        public abstract void SetColor(ushort chnIdx, Color c);
    }

    /// <summary>
    /// Holds the registered data arrays, one NativeDisplayData per channel. While fade-out is
    /// enabled the arrays are copied, and each registration moves the previous frame into
    /// m_fadeOutData, where its colours fade towards the background.
    /// </summary>
    class ArrayData : DisplayData, System.IDisposable
    {
        public NativeDisplayData[] m_displayedData;
        public LinkedList<NativeDisplayData[]> m_fadeOutData;
        private PlotProperties m_properties;

        public ArrayData(PlotProperties p)
        {
            m_properties = p;
            m_fadeOutData = new LinkedList<NativeDisplayData[]>();
            numChannels = 0;
        }

        /// <summary>
        /// Null scaling or offset arrays mean a scale of 1 and an offset of 0 for every channel.
        /// </summary>
        public unsafe void RegisterData(float** xData, float** pdata, float[] scaling, float[] offset, int channels,
                                        uint[] len, short[] axis, Color[] color, uint[] options)
        {
            bool fadeOut = m_properties.FadeOutEnabled;
            if (fadeOut && null != m_displayedData && m_displayedData.Length > 0 && m_displayedData[0] is NativeDisplayData_DataOwner)
            {
                m_fadeOutData.AddFirst(m_displayedData);
                FadeHistory();
            }
            else
            {
                Release(m_displayedData);
                if (!fadeOut)
                    ClearHistory();
            }

            m_displayedData = new NativeDisplayData[channels];
            for (int i = 0; i < channels; i++)
            {
                float s = (null == scaling) ? 1.0f : scaling[i];
                float o = (null == offset) ? 0.0f : offset[i];
                m_displayedData[i] = fadeOut
                    ? new NativeDisplayData_DataOwner(xData[i], pdata[i], s, o, len[i], axis[i], color[i], options[i])
                    : new NativeDisplayData(xData[i], pdata[i], s, o, len[i], axis[i], color[i], options[i]);
            }
            numChannels = (uint)channels;
        }

        /// <summary>
        /// A channel drawn in the background colour would be invisible, so it gets the inverse
        /// colour.
        /// </summary>
        public void CheckColors(Color background)
        {
            for (ushort i = 0; i < numChannels; i++)
            {
                Color c = GetColor(i);
                if (c.ToArgb() == background.ToArgb())
                    SetColor(i, Color.FromArgb(c.A, 255 - c.R, 255 - c.G, 255 - c.B));
            }
        }

        public override void Clear()
        {
            base.Clear();
            Release(m_displayedData);
            m_displayedData = null;
        }

        public void ClearHistory()
        {
            foreach (NativeDisplayData[] frame in m_fadeOutData)
                Release(frame);
            m_fadeOutData.Clear();
        }

        /// <summary>
        /// Value of a channel at a fractional index, interpolated linearly and shown the way it
        /// is drawn: (value - offset) * scale.
        /// </summary>
        public unsafe double GetValueAtIndex(int chn, double index)
        {
            NativeDisplayData d = m_displayedData[chn];
            uint i = (uint)index;
            double value = d.m_yAxisData[i];
            if (i + 1 < d.m_numPoints)
                value += (index - i) * (d.m_yAxisData[i + 1] - value);
            return (value - d.m_yOffset) * d.m_yScaleFactor;
        }

        public override Color GetColor(ushort chnIdx)
        {
            return m_displayedData[chnIdx].m_color;
        }

        public override void SetColor(ushort chnIdx, Color c)
        {
            m_displayedData[chnIdx].m_color = c;
        }

        public void Dispose()
        {
            Clear();
            ClearHistory();
        }

        /// <summary>
        /// Each registration blends the kept frames once more towards the background by
        /// FadeOutSpeed, so a frame n registrations old keeps FadeOutSpeed^n of its colour; frames
        /// below a tenth are dropped.
        /// </summary>
        private void FadeHistory()
        {
            double speed = m_properties.FadeOutSpeed;
            Color bg = m_properties.m_backgroundColor;
            int keep = (int)System.Math.Ceiling(System.Math.Log(0.1) / System.Math.Log(speed));
            while (m_fadeOutData.Count > keep)
            {
                Release(m_fadeOutData.Last.Value);
                m_fadeOutData.RemoveLast();
            }
            foreach (NativeDisplayData[] frame in m_fadeOutData)
                foreach (NativeDisplayData d in frame)
                    d.m_color = Color.FromArgb((int)(bg.R + (d.m_color.R - bg.R) * speed),
                                               (int)(bg.G + (d.m_color.G - bg.G) * speed),
                                               (int)(bg.B + (d.m_color.B - bg.B) * speed));
        }

        private static void Release(NativeDisplayData[] frame)
        {
            if (null == frame)
                return;
            foreach (NativeDisplayData d in frame)
                (d as System.IDisposable)?.Dispose();
        }
    }
}
