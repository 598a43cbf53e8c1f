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
    /// trace there is no preview. The preview shows the trace with the dialog's operation, as now
    /// set, applied to a copy (CalculatePreview).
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
        private IntPtr m_previewData = IntPtr.Zero;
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
            m_previewData = Marshal.AllocHGlobal((int)(m_plotLength * sizeof(float)));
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
        /// Applies the dialog's operation to y (length values at x) for the preview; without an
        /// override the trace is shown as it is.
        /// </summary>
        protected virtual unsafe void CalculatePreview(float* x, float* y, uint length)
        {
        }

        /// <summary>
        /// Draws the previewed trace; recalcAxes fits the axes to it.
        /// </summary>
        protected unsafe void UpdatePreview(bool recalcAxes = true)
        {
            if (!m_showPreview)
                return;

            float* x = (float*)m_xPlotData;
            float* y = (float*)m_previewData;
            Buffer.MemoryCopy((void*)m_yPlotData, y, m_plotLength * sizeof(float), m_plotLength * sizeof(float));
            CalculatePreview(x, y, m_plotLength);
            lpGraph.RegisterData(&x, &y, 1, new uint[] { m_plotLength }, new short[] { 0 },
                                 new Color[] { Color.Blue }, new uint[] { 0 }, recalcAxes, recalcAxes);
        }

        private void FreeDataForPlot()
        {
            if (IntPtr.Zero != m_xPlotData) Marshal.FreeHGlobal(m_xPlotData);
            if (IntPtr.Zero != m_yPlotData) Marshal.FreeHGlobal(m_yPlotData);
            if (IntPtr.Zero != m_previewData) Marshal.FreeHGlobal(m_previewData);
            m_xPlotData = IntPtr.Zero;
            m_yPlotData = IntPtr.Zero;
            m_previewData = IntPtr.Zero;
        }

        protected override void Dispose(bool disposing)
        {
            FreeDataForPlot();
            base.Dispose(disposing);
        }
    }
}
