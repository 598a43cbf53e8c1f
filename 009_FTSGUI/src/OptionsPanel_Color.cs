/*
 * Edits a colour-analysis threshold through an AnalysisController_Color. The controller fills the
 * up-down box and its unit label, and user edits flow back through UserChangedThreshold. The
 * button takes the threshold from a marker. AddController must run before the panel loads, because
 * Load calls Update, which uses the controller.
 */
using System;
using System.Windows.Forms;

namespace FTSGUI
{
    internal partial class OptionsPanel_Color : UserControl
    {
        private AnalysisController_Color m_controller;

        /// <summary>
        /// True while the controller rewrites the up-down box, so that ValueChanged does not send
        /// that value back as a user change.
        /// </summary>
        private bool        m_updatingThreshold;


        public OptionsPanel_Color()
        {
            InitializeComponent();

            m_updatingThreshold = false;
        }

        public void AddController(AnalysisController_Color controller)
        {
            m_controller = controller;
            // On each notification from the controller, UpdateMarkers sets whether the marker
            // button is enabled and what it says.
            m_controller.OnEnableDisableGetThresholdFromMarker += new UserInteractionNotification(UpdateMarkers);
        }

        public void Update()
        {
            m_updatingThreshold = true;
            if (!nud_Threshold.Focused) {   // Would break or mess up input if updated when focused.
                m_controller.SetupThresholdSelector(nud_Threshold);
                lbl_threshold.Text = m_controller.GetThresholdUnit();
            }
            m_updatingThreshold = false;
        }

        public void UpdateMarkers()
        {
            btnGetFromMarkers.Enabled = m_controller.EnableGetThresholdFromMarkers();
            btnGetFromMarkers.Text = m_controller.GetThresholdFromMarkersExplanation();
        }

        private void ColorOptionsPanel_Load(object sender, EventArgs e)
		{
            Update(); 
        }
         
        private void nud_Threshold_ValueChanged(object sender, EventArgs e)
        {
            if (!m_updatingThreshold) {
                decimal val = nud_Threshold.Value;
                m_controller.UserChangedThreshold((float)val);
            }
        }

        private void btnGetFromMarkers_Click(object sender, EventArgs e)
        {
            m_controller.GetThresholdFromMarker();
            m_controller.SetupThresholdSelector(nud_Threshold);
            lbl_threshold.Text = m_controller.GetThresholdUnit();
        }
    }
}
