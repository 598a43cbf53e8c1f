/*
 * Connects the power analysis view to the model. The controller reacts to trace and axis unit
 * changes and to recalculation requests by updating the integration limits and recomputing power.
 * The result, its unit code and any failure are exposed from the model's power data for the view
 * to show. When a new trace arrives, the x range of the current trace is passed to the inherited
 * limit handling before recalculation. Each handler does nothing unless power analysis is enabled.
 */
using System;
using System.Windows;
using System.Windows.Forms;
using FTSCommon;
using DataPlot;
using System.Runtime.InteropServices;

namespace FTSGUI
{
    public class AnalysisController_Power : AnalysisController_XAxisRange
    {
        public AnalysisController_Power(AnalysisView viewA, AnalysisManager model)
        {
            m_view = viewA;
            m_model = model;
            // Tells the shared x-axis range base class which analysis type it controls.
            m_analysisType = typeof(PowerAnalysis);
        }


        // ================
        // === Commands ===
        // ================

        public override void OnTraceChange()
        {
            if (m_model.IsEnabled_Power())
            {
                ISpectrum spectrum = m_model.GetspectrumToAnalyze();

                // update axis limits and limit controls
                if (null != spectrum)
                {
                    // Gives the base class the trace's x extent, so the limit controls can reflect
                    // the new trace before the power is recomputed.
                    SetCurTraceRange(spectrum.XMin, spectrum.XMax);
                }
                // update model
                this.Recalculate();
            }
        }

        public override UInt16 AnalyzedTraceIdx
        {
            get
            {
                return m_model.GetIndexOfActiveSpectrumTrace();
            }
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public bool IsSaturatedInterferogram() { return m_model.m_powerData.saturatedInterferogram; }

        public double GetPowerValue()
        {
            return m_model.m_powerData.Power;
        }

        public uint GetPowerUnit()
        {
            return (uint)m_model.m_powerData.yAxisUnit.ToInt();
        }

        /// <summary>
        /// Saturation is checked before errorReason, so a saturated interferogram always reports
        /// saturation. If no reason matches, null is returned.
        /// </summary>
        public string GetErrorMessage()
        {
            if(m_model.m_powerData.saturatedInterferogram)
            {
                return "Interferogram is Saturated.";
            }

            if(m_model.m_powerData.errorReason == PowerData.PowerCalculationFailureReason.PFAIL_EMPTY_INTERVAL)
            {
                return "Empty integration interval.";
            }
            if (m_model.m_powerData.errorReason == PowerData.PowerCalculationFailureReason.PFAIL_NO_DATA)
            {
                return "Active trace contains no data.";
            }
            if(m_model.m_powerData.errorReason == PowerData.PowerCalculationFailureReason.PFAIL_TRACE_NOT_SPECTRUM)
            {
                return "Active trace is not a spectrum.";
            }
            if(m_model.m_powerData.errorReason == PowerData.PowerCalculationFailureReason.PFAIL_UNIT_CONVERSION_EXCEPTION)
            {
                return "Active trace is not power calibrated.";
            }
            if(m_model.m_powerData.errorReason == PowerData.PowerCalculationFailureReason.PFAIL_OTHER_EXCEPTION)
            {
                return "Unknown error.";
            }
            return null;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public bool GetErrorStatus()
        {
            // A failed calculation is detected either by the saturation flag or by a NaN power
            // value.
            return (m_model.m_powerData.saturatedInterferogram || double.IsNaN(m_model.m_powerData.Power));
        }

        public void OnXAxisUnitChange(Unit newUnit)
        {
            // The old unit is read from the power data before SetXAxisUnit replaces it. The stored
            // limits are converted from that old unit, so the order of these two calls matters.
            if (m_model.IsEnabled_Power())
            {
                // update x axis limits in current unit
                this.ChangeUnitOfLimits(newUnit, m_model.m_powerData.xAxisUnit);

                // update data unit
                m_model.m_powerData.SetXAxisUnit(newUnit, new AtmosphericEnvironment());
                // update gui
                m_view.UpdateResult(); // in case we need to display xAxisOrdinate
                m_view.UpdateOptions();
            }
        }

        public void OnYAxisUnitChange(Unit newUnit)
        {
            if (m_model.IsEnabled_Power())
            {
                // update data unit
                m_model.m_powerData.SetYAxisUnit(newUnit);
                // update gui
                m_view.UpdateResult();
                m_view.UpdateOptions();
            }
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public override bool EnableGetFromMarkers()
        {
            // Marker limits are offered only when two markers are shown and a spectrum is
            // displayed.
            return (this.AreTwoMarkersShown() && uSettings.IsShowingSpectrum);
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public override bool EnableGetFromDisplayRange()
        {
            return uSettings.IsShowingSpectrum;
        }

        // ==============
        // === Others ===
        // ==============

        protected override void Recalculate()
        {
            // UpdateLimits runs before Update_Power, so the model integrates over the limits
            // currently entered.
            if (m_model.IsEnabled_Power())
            {
                // update model
                this.UpdateLimits();
                m_model.Update_Power();
                // update GUI
                m_view.UpdateResult();
                m_view.UpdateOptions();
            }
        }
    }
}
