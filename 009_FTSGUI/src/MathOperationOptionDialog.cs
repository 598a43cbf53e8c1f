using System;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using FTSCommon;
using LinePlot;

namespace FTSGUI
{
    /// <summary>
    /// Base of the trace math dialogs with a preview plot of the trace they work on (spec).
    /// AllocateDataForPlot copies the trace into plot buffers when the dialog loads; without a
    /// trace there is no preview.
    /// </summary>
    abstract class MathOperationOptionDialog : OptionDialog
    {
        protected LinePlotControl lpGraph;
        protected GroupBox gbPreview;
        protected Button btnOk;
        protected Button btnCancel;

        public ISpectrum spec;
        protected bool m_showPreview;

        private IntPtr m_xPlotData = IntPtr.Zero;
        private IntPtr m_yPlotData = IntPtr.Zero;
        private uint m_plotLength;

        protected unsafe void AllocateDataForPlot()
        {
            FreeDataForPlot();
            m_showPreview = (null != spec) && (spec.Length > 0) && (null != lpGraph);
            if (!m_showPreview)
                return;

            m_plotLength = spec.Length;
            m_xPlotData = Marshal.AllocHGlobal((int)(m_plotLength * sizeof(float)));
            m_yPlotData = Marshal.AllocHGlobal((int)(m_plotLength * sizeof(float)));
            float* x = (float*)m_xPlotData;
            float* y = (float*)m_yPlotData;
            float* xSource = spec.GetXArray();
            float* ySource = spec.GetSpectralData();
            // An evenly spaced trace has no x array; its x values run from XMin to XMax.
            double step = (m_plotLength > 1) ? (spec.XMax - spec.XMin) / (m_plotLength - 1) : 0.0;
            for (uint i = 0; i < m_plotLength; i++)
            {
                x[i] = (null != xSource) ? xSource[i] : (float)(spec.XMin + i * step);
                y[i] = ySource[i];
            }
        }

        /// <summary>
        /// Draws the trace in the preview; recalcAxes fits the axes to it.
        /// </summary>
        protected unsafe void UpdatePreview(bool recalcAxes = true)
        {
            if (!m_showPreview)
                return;

            float* x = (float*)m_xPlotData;
            float* y = (float*)m_yPlotData;
            lpGraph.RegisterData(&x, &y, 1, new uint[] { m_plotLength }, new short[] { 0 },
                                 new Color[] { Color.Blue }, new uint[] { 0 }, recalcAxes, recalcAxes);
        }

        private void FreeDataForPlot()
        {
            if (IntPtr.Zero != m_xPlotData) Marshal.FreeHGlobal(m_xPlotData);
            if (IntPtr.Zero != m_yPlotData) Marshal.FreeHGlobal(m_yPlotData);
            m_xPlotData = IntPtr.Zero;
            m_yPlotData = IntPtr.Zero;
        }

        protected override void Dispose(bool disposing)
        {
            FreeDataForPlot();
            base.Dispose(disposing);
        }
    }
}
