/*
 * Drives the coherence-length panel. On each trace or device change it asks the shared analysis
 * model to recompute, fetches the CoherenceLengthData result, turns its error flag into a message,
 * picks an SI prefix and tells the view to redraw. The view reads value, error, unit and average
 * count back through the overrides here, which scale the stored values from prefix order -2 to the
 * chosen order. Average count and display decimals are written to the coherence entry of the user
 * settings, so uSettings must be assigned first. Nothing is recomputed while coherence analysis is
 * disabled in the model.
 */
using System;
using System.Linq;
using System.Runtime.InteropServices;

using ChromaticityPlot;
using DataPlot;
using FTSCommon;
using GraphAxes;
using LinePlot;
using System.Windows.Forms;

namespace FTSGUI
{
    internal class AnalysisController_Coherence : AnalysisController_InterferogramAnalysis
    {
        /// <summary>
        /// Error codes compared against the result's errorFlag; any other code falls through to the
        /// value check in UpdateErrorMessage.
        /// </summary>
        private const UInt32 ERROR_FLAG_SATURATED                   = 275;
        private const UInt32 ERROR_FLAG_UNDERSIZE                   = 276;
        private const UInt32 ERROR_FLAG_DECONSTRUCTIVE              = 277;
        private const UInt32 ERROR_FLAG_COHERENCE_LENGTH_SATURATED  = 278;

        private CoherenceLengthData        m_result;
        private Type                       m_resultType;

        public AnalysisController_Coherence( AnalysisView view, AnalysisManager model )
        {
            m_model = model;
            m_view = view;
            // Range enforced in SetupAverageSelector: 1 to one billion.
            AverageNum_Min = 1.0;
            AverageNum_Max = 1000000000.0;

            m_currentPrefixOrder = 0.0;
            m_errorMessage = null;
            // -1 means automatic decimals; see UserChangedDisplayDecimals.
            m_displayDecimals = -1;
            m_displayNeedsRedraw = true;
            
            // Type key used to look up this analysis' result in the model's result store.
            m_resultType = ( new CoherenceLengthData() ).GetType();
        }

        // update result, called by data acquisition module
        public override void OnTraceChange()
        {
            if ( m_model.IsEnabled_Coherence() == true )
            {
                // Order matters: the model must update before GetResult fetches, and the error
                // message and prefix both read the freshly fetched result.
                m_model.Update_Coherence();
                GetResult();
                UpdateErrorMessage();
                UpdateValuePrefix();
                m_displayNeedsRedraw = true;				

                m_view.UpdateOptions();
                m_view.UpdateResult();
            }
        }

        // update result, called by data acquisition module
        public override void OnActiveDeviceChange()
        {
            OnTraceChange();
        }

        public override void SetupAverageSelector( NumericUpDown averageSelector )
        {
            // Clamps the stored count before handing it to the control, since setting Value
            // outside Minimum and Maximum throws; e.g. a stored 0 becomes 1.
            CoherenceSettings.averageNum = (uint)Math.Min( CoherenceSettings.averageNum, (uint)AverageNum_Max );
            CoherenceSettings.averageNum = (uint)Math.Max( CoherenceSettings.averageNum, (uint)AverageNum_Min );

            averageSelector.Maximum = (Decimal) AverageNum_Max;
            averageSelector.Minimum = (Decimal) AverageNum_Min;
            averageSelector.Value   = (Decimal) CoherenceSettings.averageNum;
        }

        // User changed the average number
        public override void AverageNumChanged( Double newAverage )
        {
            // The uint cast drops the fraction, e.g. 2.7 becomes 2; there is no clamping here, so
            // this relies on the selector's range.
            CoherenceSettings.averageNum = (uint)newAverage;
        }

        public override void UserChangedDisplayDecimals( Int32 selectionOption )
        {
            // Option 0 or below selects automatic; option n above zero means n-1 decimals, e.g.
            // option 3 gives 2. Only explicit choices are saved, so picking automatic leaves the
            // stored setting unchanged.
            if ( selectionOption <= 0 )
            {
                m_displayDecimals = -1; // automatic mode
                m_displayNeedsRedraw = true;
            }
            else
            {
				int selection = selectionOption - 1;
                m_displayDecimals = selection;
                m_displayNeedsRedraw = true;
                CoherenceSettings.displayDecimals = selection;
            }
            m_view.UpdateResult();
        }

        // Clear the accumulated average of analysis result display		
        public override void ClearAverage()
        {
            // m_result is null until the first fetch, so clearing before any result does nothing.
            if ( m_result != null )
            {
                m_result.Clear();
            }
        }

        // Tell the view the X axis unit changed. The view needs
        // to correspondingly update all GUI components it manages
        public void OnXAxisUnitChange( Unit newUnit )
        {
            // all fine
        }

        public Int32 DisplayDecimals
        {
            get
            {
                return m_displayDecimals;
            }
            set
            {
                m_displayDecimals = value;
                m_displayNeedsRedraw = true;
            }
        }

        // magic value indicating saturated
        [return: MarshalAs( UnmanagedType.U1 )]
        public override Boolean IsLowerLimitValue()
        {
            // True only for the coherence-length-saturated flag; m_result must already have been
            // fetched.
            return ( m_result.errorFlag == ERROR_FLAG_COHERENCE_LENGTH_SATURATED ) ? true : false;
        }

        public override String GetUnitString()
        {
            String l = m_result.xAxisUnit.ToString_NoPrefix();
            // The unit symbol without its own prefix, preceded by the prefix for the order chosen
            // in UpdateValuePrefix.
            return Unit.GetSIPrefix( (int)m_currentPrefixOrder ) + l;
        }

        public override Unit GetUnit()
        {
            return m_result.xAxisUnit;
        }

        public override Int32 AverageNum()
        {
            // Fetches the result first so the count reflects the model's latest data even between
            // trace events.
            GetResult();
            return (int)m_result.averageNum;
        }

        public override String GetAnalyzedDevice()
        {
            GetResult();
            return m_result.AnalyzedDevice;
        }

        protected CoherenceAnalysisSettings CoherenceSettings
        {
            get
            {
                return uSettings.m_analysisSettings[typeof( CoherenceAnalysis )] as CoherenceAnalysisSettings;
            }
        }

        protected override void UpdateView()
        {
            m_view.UpdateResult();
        }

        // update prefix
        protected void UpdateValuePrefix()
        {
            // Stored values are at order -2; an invalid value keeps the display at that order.
            m_inputPrefixOrder = -2;
            m_currentPrefixOrder = -2;

            if ( IsValidValue() == true )
            {
                m_currentPrefixOrder = UserSettings.GetSuitablePrefixOrder( m_result.value_cm, m_inputPrefixOrder );
            }
        }

        // flags of all supported errors
        protected virtual void UpdateErrorMessage()
        {
            switch ( m_result.errorFlag )
            {
                case ERROR_FLAG_SATURATED:
                    m_errorMessage = "Interferogram is Saturated";
                    break;
                case ERROR_FLAG_UNDERSIZE:
                    m_errorMessage = "Interferogram Intensity Too Low";
                    break;
                case ERROR_FLAG_DECONSTRUCTIVE:
                    m_errorMessage = "Irregular Interferogram Structure";
                    break;
                case ERROR_FLAG_COHERENCE_LENGTH_SATURATED:
                    m_errorMessage = "Coherence Length Too Large To Be Measured";
                    break;
                default:
                    // With no known flag, a negative value marks that no result exists yet.
                    if ( m_result.value_cm < 0.0 )
                    {
                        m_errorMessage = "No Data, Waiting for Next Interferogram";
                    }
                    else
                    {
                        m_errorMessage = null;
                    }
                    break;
            }
        }

        protected override Double GetValueToShow()
        {
            // Scales from the input order to the display order: e.g. input -2 and chosen -3 give
            // 10^1 = 10, so 1.5 becomes 15.
            return Math.Pow( 10.0, -( m_currentPrefixOrder - m_inputPrefixOrder ) ) * m_result.value_cm;
        }

        protected override Double GetValueErrorToShow()
        {
            // Uses the same factor as the value, so value and error stay in the same unit.
            return Math.Pow( 10.0, -( m_currentPrefixOrder - m_inputPrefixOrder ) ) * m_result.valueError_cm;
        }

        public override Boolean IsValidValue()
        {
            // Negative values are the no-data marker, and infinity is rejected; NaN also fails,
            // since any comparison with NaN is false.
            return ( null != m_result ) && ( m_result.value_cm >= 0 ) && !Double.IsInfinity( m_result.value_cm );
        }

        private void GetResult()
        {
            // The "as" cast gives null for a result of another type; IsValidValue checks for null,
            // but the unit, flag and average members read m_result directly.
            m_result = m_model.m_result.GetResult( m_resultType ) as CoherenceLengthData;
        }
    }
}
