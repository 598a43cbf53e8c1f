using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace FTSGUI
{
    /// <summary>
    /// Resampling by a factor, or onto the x values of another trace.
    /// </summary>
    public enum RESAMPLING_OPTION { RESAMPLE_BY_FACTOR, TRACE_NO_X }

    /// <summary>
    /// Dialog to configure the resampling operation
    /// </summary>
    internal partial class ResamplingDialog : OptionDialog
    {
        /// <summary>
        /// Minimum length for a readable argument
        /// </summary>
        public const uint MINIMUM_OUTPUT_LENGTH = 20;
        #region Public Attributes

        /// <summary>
        /// Resampling factor in [% of the initial spectrum length]
        /// </summary>
        public double m_resamplingFactor;

        /// <summary>
        /// Array to retrieve x-axis from trace if x-axis is not uniformly spaced
        /// </summary>
        public UInt16 m_traceXAxisArray;

        /// <summary>
        /// Option for resampling
        /// </summary>
        public RESAMPLING_OPTION m_resamplingOption;

        /// <summary>
        /// Traces which are selectable to retrieve x-axis length from
        /// </summary>
        public String[] m_tracesWithXAxisData;
        #endregion

        #region Protected Attributes

        /// <summary>
        /// Boolean which indicates if updates are currently processed
        /// </summary>
        protected bool m_isInUpdate;

        /// <summary>
        /// Initial length of the trace (for resampling factor and final length calculations)
        /// </summary>
        protected uint m_initialLength;
        #endregion
        /// <constructor>
        /// Constructs a dialog for configuring the resampling operation
        /// </constructor>
        public ResamplingDialog()
        {
            try
            {
                InitializeComponent();
                m_resamplingFactor = 1.0;           //Default value
                m_initialLength = 0;
                m_traceXAxisArray = 0;
                m_resamplingOption = RESAMPLING_OPTION.RESAMPLE_BY_FACTOR;
                m_isInUpdate = false;
            }
            catch
            {
                // If the designer setup throws, the partly built form is released before the
                // exception propagates.
                Dispose(true);
                throw;
            }
        }
        /// <summary>
        /// Sets the spectrum length of the base spectrum. This value is needed to calculate the corresponding resampling
        /// factor for a given final length
        /// </summary>
        /// <param name="initialLength">uint (length of spectrum in points)</param>
        /// <returns>void</returns>
        public void SetInitialSpectrumLength(uint initialLength)
        {
            // Must be called before the dialog is shown, because the load handler derives the
            // final length and the minimum factor from this value.
            m_initialLength = initialLength;
        }
        /// <summary>
        /// Implementation of XMLNode
        /// </summary>
        public override System.Xml.Linq.XElement Configuration
        {
            get
            {
                ExtractValuesFromDialog();
                //Create new Node
                System.Xml.Linq.XElement node = new System.Xml.Linq.XElement("ResamplingDialogContents");
                return node;
            }
            set
            {
                if(null != value)
                {
                    UpdateValuesInDialog();
                }                    
            }
        }

        /// <summary>
        /// Extracts the values from the Button, input fields etc
        /// </summary>
        /// <returns>void</returns>
        protected override void ExtractValuesFromDialog()
        {
            // Only the settings of the selected mode are refreshed, so the field of the other mode
            // keeps its earlier value.
            if (radio_TraceXValues.Checked)
            {
                m_resamplingOption = RESAMPLING_OPTION.TRACE_NO_X;
                m_traceXAxisArray = System.Convert.ToUInt16(combo_TraceList.SelectedIndex);
            }
            else
            {
                m_resamplingOption = RESAMPLING_OPTION.RESAMPLE_BY_FACTOR;
                // The factor spin box has 9 decimal places, so this conversion to double loses no
                // precision a user could enter.
                m_resamplingFactor = System.Convert.ToDouble(nud_ResamplingFactor.Value);
            }
        }
        /// <summary>
        /// Updates the values in the Dialog with the values given in trace
        /// </summary>
        protected override void UpdateValuesInDialog()
        {
        }
        /// <summary>
        /// Eventhandler for value change in Resampling factor
        /// </summary>
        /// <userparam name="sender">Control: Control which invoked the method</userparam>
        /// <userparam name="e">EventArgs: EventArguments supplied with the event</userparam>
        /// <returns>void</returns>
        private void nud_ResamplingFactor_ValueChanged(object sender, EventArgs e)
        {
            // Each spin box writes into the other one, which raises that one's ValueChanged. The
            // flag stops the second handler from writing back and looping.
            if (!m_isInUpdate)
            {//prevent the control from CHANGING, when we are listening
                m_isInUpdate = true;
                double cfValue = System.Convert.ToDouble(nud_ResamplingFactor.Value);
                m_resamplingFactor = cfValue;
                // The final length is the initial length times the factor. For example, 1000
                // points at a factor of 0.5 give 500.
                System.Decimal dcNrOfPoints = System.Convert.ToDecimal(m_initialLength * cfValue);

                // The final length spin box has no decimal places, so a fractional product is
                // shown rounded.
                nud_FinalLength.Value = dcNrOfPoints;

                m_isInUpdate = false;
            }//if
        }
        /// <summary>
        /// Eventhandler for value change in Final Length
        /// </summary>
        /// <userparam name="sender">Control: Control which invoked the method</userparam>
        /// <userparam name="e">EventArgs: EventArguments supplied with the event</userparam>
        /// <returns>void</returns>
        private void nud_FinalLength_ValueChanged(object sender, EventArgs e)
        {
            if (!m_isInUpdate)
            {//prevent the control from CHANGING, when we are listening
                m_isInUpdate = true;
                double cfValue;
                System.Decimal dcValue = new Decimal(m_initialLength);

                // This is the inverse of the factor handler. For example, 500 points out of 1000
                // gives a factor of 0.5.
                cfValue = System.Convert.ToDouble(nud_FinalLength.Value / dcValue);

                m_resamplingFactor = cfValue;
                System.Decimal dcNrOfPoints = System.Convert.ToDecimal(cfValue);

                nud_ResamplingFactor.Value = dcNrOfPoints;

                m_isInUpdate = false;
            }//if
        }


        /// <summary>
        /// Eventhandler for Ok-Button Click
        /// </summary>
        /// <userparam name="sender">Control: Control which invoked the method</userparam>
        /// <userparam name="e">EventArgs: EventArguments supplied with the event</userparam>
        /// <returns>void</returns>
        private void btn_Ok_Click(object sender, EventArgs e)
        {
            ExtractValuesFromDialog();
            // Only the uniform branch of the extraction writes the factor, so in trace mode this
            // test checks the last factor that was set.
            if (Math.Abs(m_resamplingFactor) < double.Epsilon)
            {
                MessageBox.Show("Resampling factor must be larger than zero", "Error in input", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            DialogResult = DialogResult.OK;
        }
        /// <summary>
        /// Eventhandler for Cancel-Button Click
        /// </summary>
        /// <userparam name="sender">Control: Control which invoked the method</userparam>
        /// <userparam name="e">EventArgs: EventArguments supplied with the event</userparam>
        /// <returns>void</returns>
        private void btn_cancel_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
        }
        /// <summary>
        /// Eventhandler for loading the dialog
        /// </summary>
        /// <userparam name="sender">Control: Control which invoked the method</userparam>
        /// <userparam name="e">EventArgs: EventArguments supplied with the event</userparam>
        /// <returns>void</returns>
        private void ResamplingDialog_Load(object sender, EventArgs e)
        {
            // The fields are reset on every load, so a reused dialog starts from a factor of 1
            // again.
            m_isInUpdate = false;
            m_resamplingFactor = 1.0;
            //FinalLength settings
            // Raising the minimum raises the length to 20; the factor is not made to follow, as its
            // own minimum is still 1 here.
            m_isInUpdate = true;
            nud_FinalLength.Minimum = (decimal)(MINIMUM_OUTPUT_LENGTH);
            m_isInUpdate = false;
            // The designer caps the final length at 1000000. This upper limit is lifted so that
            // any initial length is accepted.
            nud_FinalLength.Maximum = decimal.MaxValue;
            //For the sake of clarity
            decimal dcInitialLength = new Decimal(m_initialLength);

            // The minimum is already set to 20 at this point, so a shorter trace starts at 20.
            // Setting the value raises ValueChanged, which recomputes the factor as the final
            // length divided by the initial length, 1 for 20 points or more.
            nud_FinalLength.Value = Math.Max(dcInitialLength, nud_FinalLength.Minimum);

            decimal dcNrOfPoints = new Decimal(m_initialLength);
            decimal dcMinimalLength = new decimal(MINIMUM_OUTPUT_LENGTH);

            // This is the smallest factor that keeps the output at 20 points or more. For example,
            // with 1000 points it is 20 / 1000 = 0.02.
            decimal cfMinimalFactor = dcMinimalLength / dcNrOfPoints;


            // The minimum is lowered before the value is set, so that a factor below the
            // designer's minimum of 1 becomes selectable.
            nud_ResamplingFactor.Minimum = cfMinimalFactor;
            nud_ResamplingFactor.Maximum = decimal.MaxValue;
            //Default value, raised to the smallest factor for a trace shorter than 20 points
            decimal defaultValue = new decimal(1.0);
            nud_ResamplingFactor.Value = Math.Max(defaultValue, cfMinimalFactor);

            // Checking this radio button raises CheckedChanged, which enables both spin boxes.
            radio_UniformResampling.Checked = true;
            combo_TraceList.Enabled = false;

            combo_TraceList.Items.Clear();
            String[] traceString = m_tracesWithXAxisData;
            if (null != traceString && 0 != traceString.Length)
            {
                combo_TraceList.Items.AddRange(traceString);
                // The first trace is preselected so that the extraction reads a real index rather
                // than -1.
                combo_TraceList.SelectedIndex = 0;
            }
            else
            {
                // With no traces to take an x-axis from, the trace option cannot be chosen, and
                // only uniform resampling remains.
                radio_TraceXValues.Enabled = false;
                combo_TraceList.Enabled = false;
            }
        }

        private void radio_UniformResampling_CheckedChanged(object sender, EventArgs e)
        {
            // The factor and the length describe the same setting, so they are enabled and
            // disabled together.
            nud_ResamplingFactor.Enabled = radio_UniformResampling.Checked;
            nud_FinalLength.Enabled = radio_UniformResampling.Checked;
        }

        private void radio_TraceXValues_CheckedChanged(object sender, EventArgs e)
        {
            combo_TraceList.Enabled = radio_TraceXValues.Checked;
        }

    }
}
