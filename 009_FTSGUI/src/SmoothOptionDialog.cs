/*
 * Shows a dialog for choosing a smoothing type, its two parameters, a region of the trace and an
 * output trace, with a live preview of the result. The Load handler sets the range spin boxes from
 * the x extent of spec, fills the output trace list, copies the stored field values into the
 * controls and draws the first preview. After that, changing the type, the range radio buttons or
 * the range bounds redraws the preview at once, while parameter edits restart eventTimer so the
 * preview is redrawn on its Tick. m_freeze holds back previews while Load is still setting up
 * controls. Configuration stores the type, both parameters and the output trace as XML.
 */
using System;
using System.Windows.Forms;
using System.Xml.Linq;
using FTSCommon;
using LinePlot;

namespace FTSGUI
{
    partial class SmoothOptionDialog : MathOperationOptionDialog
    {
        /// <summary>
        /// Public fields carry the chosen settings and the marker and display ranges between the
        /// caller and the dialog; ExtractValuesFromDialog refreshes them from the controls.
        /// </summary>
        public int m_selectedType;
        public int m_param1;
        public int m_param2;
        /// <summary>
        /// Number of entries Load puts in cbOutputTrace; m_outputTrace indexes that list.
        /// </summary>
        public int m_traceNum;
        public double m_limitLow;
        public double m_limitHigh;
        public Unit m_limitUnit;
        /// <summary>
        /// When the two marker ends are equal, Load disables the "Between Markers" choice; the
        /// display pair works the same way.
        /// </summary>
        public double m_markerLow;
        public double m_markerHigh;
        public double m_displayLow;
        public double m_displayHigh;
        public int m_outputTrace;
        /// <summary>
        /// Set by Load; until then the Configuration setter only stores values, because the
        /// controls are not ready to receive them.
        /// </summary>
        private bool m_hasLoaded;
        private bool m_inUpdate;
        private bool m_userMoved;
        /// <summary>
        /// True while Load is configuring controls, so the change events raised by that setup draw
        /// no preview.
        /// </summary>
        private bool m_freeze;
        /// <summary>
        /// Starts at -1 so the first selection of any type, including 0, is always handled.
        /// </summary>
        private int m_lastSelectedType = -1;

        public SmoothOptionDialog()
        {
            InitializeComponent();
            m_inUpdate = false;
            m_outputTrace = 0;
            // Index 5 is "Gaussian" in the cbSmoothType item list.
            m_selectedType = 5;
            m_hasLoaded = false;
        }

        public override XElement Configuration
        {
            get
            {
                // The getter first reads the controls so the XML reflects what is currently shown,
                // not the values from the last OK.
                ExtractValuesFromDialog();
                return new XElement("SmoothOptionDialogContents",
                    new XElement("SelectedType", m_selectedType),
                    new XElement("Parameter1", m_param1),
                    new XElement("Parameter2", m_param2),
                    new XElement("OutputTrace", m_outputTrace)
                    );
            }
            set
            {
                // A null value leaves every stored setting unchanged.
                if (value != null)
                {
                    TryGetInt32Element(value, "SelectedType", ref m_selectedType);
                    TryGetInt32Element(value, "Parameter1", ref m_param1);
                    TryGetInt32Element(value, "Parameter2", ref m_param2);
                    TryGetInt32Element(value, "OutputTrace", ref m_outputTrace);
                    if (m_hasLoaded)
                        UpdateValuesInDialog();
                }
            }
        }

        protected override void ExtractValuesFromDialog()
        {
            m_selectedType = cbSmoothType.SelectedIndex;
            decimal n_param1 = nudParam1.Value;
            // The decimal-to-int cast truncates toward zero, e.g. 3.7 becomes 3.
            m_param1 = (int)n_param1;
            decimal n_param2 = nudParam2.Value;
            m_param2 = (int)n_param2;
            m_outputTrace = cbOutputTrace.SelectedIndex;
            // The region is given in the x unit of the previewed trace.
            m_limitLow = (double)nudRangeLow.Value;
            m_limitHigh = (double)nudRangeHigh.Value;
            // Stores the region unit as the x unit of spec, the same unit Load shows next to the
            // range boxes.
            m_limitUnit = Unit.Create((int)spec.xAxisUnit);
        }

        protected override void UpdateValuesInDialog()
        {
            try
            {
                // The type is set before the parameters because its change handler resets the
                // parameter limits and writes the type's default into nudParam1; the stored
                // parameters then overwrite that default.
                cbSmoothType.SelectedIndex = m_selectedType;


                decimal n_param1 = m_param1;
                WinFormUtil.SetValueOfNud(nudParam1, n_param1);
                decimal n_param2 = m_param2;
                WinFormUtil.SetValueOfNud(nudParam2, n_param2); 
                // Assigning an index the list does not contain throws, for example when
                // m_outputTrace is not below the number of traces; the catch below swallows this
                // and leaves later controls unchanged.
                cbOutputTrace.SelectedIndex = m_outputTrace;
            }
            catch (Exception)
            {
                // This should not happen, but just to be sure the program will not crash. 
            }
        }

        private void cbSmoothType_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            int n_selectedType = cbSmoothType.SelectedIndex;

            // Repeating the index that was handled last does nothing, so limits and defaults are
            // not reset again.
            if (n_selectedType != m_lastSelectedType)
            {
                m_lastSelectedType = n_selectedType;
                SmoothType n_functionType = SmoothTypes.GetInstance((UInt16)n_selectedType);

                labelParam1.Text = n_functionType.GetParameterDescription((UInt16)0);
                labelParam2.Text = n_functionType.GetParameterDescription((UInt16)1);
                
                // Index 0 ("None") takes no parameters, so both spin boxes are disabled.
                if (n_selectedType == 0)
                {
                    decimal n_inc = 1;
                    nudParam1.Increment = n_inc;
                    nudParam1.Enabled = false;
                    nudParam2.Enabled = false;
                }
                else
                {
                    nudParam1.Enabled = true;
                    decimal n_DefaultValue;
                    // Minimum is set before Maximum and Value, so the default is assigned only
                    // once the new type's limits are in place.
                    decimal n_MinValue = (decimal)n_functionType.GetParameterMinimumValue(0);
                    nudParam1.Minimum = n_MinValue;
                    decimal n_inc = (decimal)n_functionType.GetParameterValueIncrement(0);
                    nudParam1.Increment = n_inc;
                    decimal n_MaxValue = (decimal)n_functionType.GetParameterMaximumValue(0);
                    nudParam1.Maximum = n_MaxValue;
                    n_DefaultValue = (decimal)n_functionType.GetParameterDefaultValue(0);
                    // Assigning Value raises nudParam1_ValueChanged, which for type 2 also caps
                    // nudParam2 and starts the preview timer.
                    nudParam1.Value = n_DefaultValue;
                    
                    nudParam2.Enabled = true;
                    decimal n_MinValue1 = (decimal)n_functionType.GetParameterMinimumValue(1);
                    nudParam2.Minimum = n_MinValue1;
                    decimal n_inc1 = (decimal)n_functionType.GetParameterValueIncrement(1);
                    nudParam2.Increment = n_inc1;
                    decimal n_MaxValue1 = (decimal)n_functionType.GetParameterMaximumValue(1);
                    nudParam2.Maximum = n_MaxValue1;
                    // For type 2 the second parameter must stay below the first, e.g. with
                    // nudParam1 at 7 its maximum becomes 6, or the type's own maximum if that is
                    // lower.
                    if (n_selectedType == 2)
                        nudParam2.Maximum = Math.Min(n_MaxValue1, nudParam1.Value - 1);
                    labelParam2.Visible = true;
                }

                // A type change redraws the preview at once instead of waiting for the timer.
                if (!m_freeze)
                    UpdatePreview(false);
                lpGraph.Focus();
            }
        }

        /// <summary>
        /// The chosen smoothing over the chosen region.
        /// </summary>
        protected override unsafe void CalculatePreview(float* x, float* y, uint length)
        {
            // The low bound is rounded up and the high bound down to whole indices, so only
            // samples inside the region are smoothed; e.g. indices 10.3 and 20.8 give 11 to 20.
            uint from = (uint)Math.Ceiling(spec.GetIndexAtX((double)nudRangeLow.Value));
            uint to = (uint)Math.Floor(spec.GetIndexAtX((double)nudRangeHigh.Value));
            // The pair is put in ascending order, which covers traces whose x decreases with
            // index.
            MinMax.Order<uint>(ref from, ref to);
            // The upper index is clamped to the last element of y; the smoothing works on y in
            // place.
            Module1.FTS_Smooth_Array(y, cbSmoothType.SelectedIndex, (int)nudParam1.Value, (int)nudParam2.Value, from, Math.Min(to, length - 1));
        }

        private void btnOk_Click(object sender, System.EventArgs e)
        {
            // Values are copied into the public fields before closing, so the caller can read them
            // after ShowDialog returns.
            ExtractValuesFromDialog();
            DialogResult = DialogResult.OK;
            Close();
        }

        private void btnCancel_Click(object sender, System.EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            Close();
        }

        private void SmoothOptionDialog_Load(object sender, System.EventArgs e)
        {
            m_freeze = true;
            m_hasLoaded = true;

            // Without a preview the range controls keep their designer state and m_freeze stays
            // true, so later change handlers draw no preview.
            AllocateDataForPlot();

            if (m_showPreview)
            {
                FTSpectrum n_FTSpectrum = spec as FTSpectrum;
                if (n_FTSpectrum != null && n_FTSpectrum.IsInterferogram())
                    rbEntireRange.Text = "Entire Interferogram";
                else
                    rbEntireRange.Text = "Entire Spectrum";
                label_xAxisUnit.Text = "[" + Unit.Create((int)spec.xAxisUnit).ToString() + "]";
                int nDecPrecision;
                // Decimal places follow the x span; a span of 5 gives 2 - floor(0.70) = 2 places
                // and steps of 0.01, a span of 0.5 gives 3 places and steps of 0.001, and a span
                // of 100 or more gives whole steps.
                if (Math.Abs(spec.XMax - spec.XMin) < 100)
                    nDecPrecision = 2 - (int)Math.Floor(Math.Log10(Math.Abs(spec.XMax - spec.XMin)));
                else
                    nDecPrecision = 0;

                // Initialize the low boundary 
                decimal minValue = (decimal)spec.XMin;
                // Limits are set before Value so the assigned value lies in range.
                nudRangeLow.Minimum = minValue;
                decimal maxValue = (decimal)spec.XMax;
                nudRangeLow.Maximum = maxValue;

                nudRangeLow.DecimalPlaces = nDecPrecision;
                double dInc = -(double)nDecPrecision;
                decimal inc = (decimal)Math.Pow(10, dInc);
                nudRangeLow.Increment = inc;
                decimal newValue = nudRangeLow.Minimum;
                nudRangeLow.Value = newValue;

                // Initialize the high limit
                decimal minValue1 = (decimal)spec.XMin;
                nudRangeHigh.Minimum = minValue1;
                decimal maxValue1 = (decimal)spec.XMax;
                nudRangeHigh.Maximum = maxValue1;
                nudRangeHigh.DecimalPlaces = nDecPrecision;
                decimal inc1 = (decimal)Math.Pow(10, dInc);
                nudRangeHigh.Increment = inc1;
                decimal newValue1 = nudRangeHigh.Maximum;
                nudRangeHigh.Value = newValue1;

                nudRangeLow.Enabled = false;
                nudRangeHigh.Enabled = false;

                // Checking this raises rbEntireRange_CheckedChanged, which sets both bounds to the
                // full extent; m_freeze keeps it from drawing.
                rbEntireRange.Checked = true;
                // Don't forget to use the marker
                rbMarkerRange.Enabled = (m_markerLow != m_markerHigh);
                // Don't forget to use the display range
                rbDisplayRange.Enabled = (m_displayLow != m_displayHigh);

                // Initialize out put trace number.
                int nTraceIndex = 0;
                while (nTraceIndex < m_traceNum)
                {
                    // List position matches the trace index, so the selected index can be stored
                    // directly as m_outputTrace.
                    cbOutputTrace.Items.Add("Trace " + Trace.GetLetterStringFromIndex((UInt32)nTraceIndex));
                    nTraceIndex++;
                }

                // The freeze is lifted before the stored values are applied, so their change
                // handlers run normally; UpdatePreview(true) then draws the first preview.
                m_freeze = false;

                UpdateValuesInDialog();
                UpdatePreview(true);
                lpGraph.Focus();
            }
        }

        private void SmoothOptionDialog_FormClosing(object sender, FormClosingEventArgs e)
        {
        }

        private void nudParam1_ValueChanged(object sender, EventArgs e)
        {
            // For type 2 this keeps parameter 2 below parameter 1; e.g. lowering parameter 1 from
            // 9 to 5 while parameter 2 is 6 sets parameter 2 to 4 and caps it there.
            if (cbSmoothType.SelectedIndex == 2)
            {
                if (nudParam2.Value >= nudParam1.Value)
                {
                    decimal min1 = 1;
                    nudParam2.Value = nudParam1.Value - min1;
                }

                decimal min = 1;
                nudParam2.Maximum = nudParam1.Value - min;

            }

            if (!m_freeze)
            {
                // Restarting the timer on every change means the preview is recomputed only once
                // the edits pause for the timer interval.
                if (eventTimer.Enabled)
                    eventTimer.Stop();
                eventTimer.Start();
            }
        }

        private void nudParam2_ValueChanged(object sender, EventArgs e)
        {
            if (!m_freeze)
            {
                if (eventTimer.Enabled)
                    eventTimer.Stop();
                eventTimer.Start();
            }
        }

        private void rbUserRange_CheckedChanged(object sender, EventArgs e)
        {
            if (rbUserRange.Checked)
            {
                // The current bound values are kept; the user edits them from here.
                m_inUpdate = true;

                nudRangeLow.Enabled = true;
                nudRangeHigh.Enabled = true;


                lpGraph.Focus();
                m_inUpdate = false;
                if (!m_freeze)
                    UpdatePreview(false);
            }
        }

        private void rbDisplayRange_CheckedChanged(object sender, EventArgs e)
        {
            if (rbDisplayRange.Checked)
            {
                m_inUpdate = true;
                nudRangeLow.Enabled = false;
                nudRangeHigh.Enabled = false;

                decimal value = (decimal)(m_displayLow);
                // The stored range must lie within the spin box limits set at Load (XMin to XMax),
                // otherwise NumericUpDown throws.
                nudRangeLow.Value = value;
                decimal value1 = (decimal)(m_displayHigh);
                nudRangeHigh.Value = value1;

                m_inUpdate = false;
                if (!m_freeze)
                    UpdatePreview(false);
                lpGraph.Focus();
            }
        }

        private void rbMarkerRange_CheckedChanged(object sender, EventArgs e)
        {
            if (rbMarkerRange.Checked)
            {
                m_inUpdate = true;
                nudRangeLow.Enabled = false;
                nudRangeHigh.Enabled = false;

                decimal value = (decimal)(m_markerLow);
                nudRangeLow.Value = value;
                decimal value1 = (decimal)(m_markerHigh);
                nudRangeHigh.Value = value1;

                m_inUpdate = false;
                if (!m_freeze)
                    UpdatePreview(false);
                lpGraph.Focus();
            }
        }

        private void rbEntireRange_CheckedChanged(object sender, EventArgs e)
        {
            if (rbEntireRange.Checked)
            {
                m_inUpdate = true;
                nudRangeLow.Enabled = false;

                nudRangeHigh.Enabled = false;

                // Limits are reset to the full extent of spec before the values are set to its two
                // ends.
                decimal minValue = (decimal)spec.XMin;
                nudRangeLow.Minimum = minValue;
                decimal maxValue = (decimal)spec.XMax;
                nudRangeLow.Maximum = maxValue;
                decimal newValue = nudRangeLow.Minimum;
                nudRangeLow.Value = newValue;

                decimal minValue1 = (decimal)spec.XMin;
                nudRangeHigh.Minimum = minValue1;
                decimal maxValue1 = (decimal)spec.XMax;
                nudRangeHigh.Maximum = maxValue1;
                decimal newValue1 = nudRangeHigh.Maximum;
                nudRangeHigh.Value = newValue1;

                m_inUpdate = false;
                if (!m_freeze)
                    UpdatePreview(false);
                lpGraph.Focus();
            }
        }

        private void nudRangeLow_ValueChanged(object sender, EventArgs e)
        {
            if (!m_freeze)
            {
                // Range edits redraw immediately, without the timer delay used for the parameters.
                UpdatePreview(false);
            }
        }

        private void nudRangeHigh_ValueChanged(object sender, EventArgs e)
        {
            if (!m_freeze)
            {
                UpdatePreview(false);
            }
        }

        private void eventTimer_Tick(object sender, EventArgs e)
        {
            // Stopping first makes each burst of parameter edits produce a single preview.
            eventTimer.Stop();
            UpdatePreview(false);
        }
    }
}
