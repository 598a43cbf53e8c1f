/*
 * Collects the options for a derivative (method, order 1 to 5, output trace), keeps them in the
 * public fields, and saves or restores them as XML through Configuration. The Load handler fills
 * the controls from the fields. With preview on, it also lists the output traces and draws a first
 * preview. Changing the method or the order redraws the preview through UpdatePreview, which uses
 * CalculatePreview to run the derivative on the plot arrays. Ok copies the controls back into the
 * fields.
 */
using System;
using System.Windows.Forms;
using System.Xml.Linq;
using FTSCommon;
using DortaTo;

namespace FTSGUI
{
    /// <summary>
    /// Implements the dialog for the derivative calculation
    /// </summary>
    internal partial class DerivativeOptionDialog : MathOperationOptionDialog
    {
        public int m_selectedType = 0;
        public int m_selectedOrder = 1;
        /// <summary>
        /// Number of "Trace" entries Load puts in the output list; set it before the dialog is
        /// shown.
        /// </summary>
        public int m_traceNum = 0;
        public int m_outputTrace = 0;

        public DerivativeOptionDialog()
        {
            try
            {
                InitializeComponent();
            }
            catch
            {
                // Releases the partly built controls before the exception goes on to the caller.
                Dispose(true);
                throw;
            }
        }

        public override XElement Configuration
        {
            get
            {
                // Reads the controls first, so the XML shows what is on screen rather than the
                // last stored fields.
                ExtractValuesFromDialog();
                return new XElement("SmoothOptionDialogContents",
                                    new XElement("SelectedType", m_selectedType),
                                    new XElement("SelectedOrder", m_selectedOrder),
                                    new XElement("OutputTrace", m_outputTrace));
            }
            set
            {
                if (null != value)
                {
                    TryGetInt32Element(value, "SelectedType", ref m_selectedType);
                    TryGetInt32Element(value, "SelectedOrder", ref m_selectedOrder);
                    TryGetInt32Element(value, "OutputTrace", ref m_outputTrace);
                    UpdateValuesInDialog();
                }
            }
        }

        private void DerivativeOptionDialog_Load(object sender, EventArgs e)
        {
            AllocateDataForPlot();

            if (m_showPreview == false)
            {
                UpdateValuesInDialog();
            }
            else
            {
                for (int i = 0; i < m_traceNum; ++i)
                {
                    cbOutputTrace.Items.Add("Trace " + Trace.GetLetterStringFromIndex((uint)i));
                }

                UpdateValuesInDialog();
                UpdatePreview(true);
            }
        }

        private void nudOrder_ValueChanged(object sender, EventArgs e)
        {
            UpdatePreview(false);
        }

        protected override unsafe void CalculatePreview(float* x, float* y, uint length)
        {
            // The method index follows the designer item order: 0 is Finite Difference, 1 is
            // Savitsky-Golay.
            Module1.FTS_Derivative_Array(x, y, length, (uint)ValueFormat.VALUE_FORMAT_ARRAY, (byte)nudOrder.Value, (byte)cbDerivationType.SelectedIndex);
        }

        protected override void ExtractValuesFromDialog()
        {
            m_selectedType = cbDerivationType.SelectedIndex;
            m_selectedOrder = (int)nudOrder.Value;
            // This is -1 when no output trace is selected.
            m_outputTrace = cbOutputTrace.SelectedIndex;
        }

        private void cbDerivationType_SelectedIndexChanged(object sender, EventArgs e)
        {
            UpdatePreview(false);
        }

        protected override void UpdateValuesInDialog()
        {
            // A stored order outside 1 to 5, or an index with no matching item, throws here. Any
            // assignment before the failing one has already taken effect.
            try
            {
                cbDerivationType.SelectedIndex = m_selectedType;
                nudOrder.Value = m_selectedOrder;
                cbOutputTrace.SelectedIndex = m_outputTrace;
            }
            catch (Exception)
            {
            }
        }

        private void btnOk_Click(object sender, EventArgs e)
        {
            ExtractValuesFromDialog();
            DialogResult = DialogResult.OK;
            Close();
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            Close();
        }
    }
}//namespace
