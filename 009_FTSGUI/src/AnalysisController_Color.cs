/*
 * Fills a six-row property list with color-analysis results and lets the user set the power
 * threshold that the color analysis uses. A threshold arrives from the threshold selector, or from
 * one of two level markers, in whatever y-axis unit and scaling are active. It is converted to a
 * raw power value, stored in the shared color analysis settings, and the model is recomputed if
 * color analysis is enabled. SetupThresholdSelector does the reverse conversion and picks the SI
 * prefix order. UserChangedThreshold and GetThresholdUnit both depend on that prefix order, so the
 * selector should be set up before either is used.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;

using FTSCommon;
using DataPlot;

namespace FTSGUI
{
    class AnalysisController_Color : AnalysisController_Trace
    {
        public AnalysisController_Color(AnalysisView view, AnalysisManager model)
        {
            m_view = view;
            m_model = model;
            m_listViewManager = new ListViewController();
            // The order of these six labels fixes the row order built by SetupPropertiesList, and
            // UpdateInfo finds each row by this exact text.
            m_listDescription_parameter = new string[] { "CIE x", "CIE y", "CIE z", "Dominant Wavelength [nm]", "Color Purity", "CCT [K]" };
        }

        // ================
        // === Messages ===
        // ================

        public event ThresholdChangedNotification OnUserChangedThreshold;
        /// <summary>
        /// Raised by RegisterMarkers so the view can re-query EnableGetThresholdFromMarkers once
        /// the markers are known.
        /// </summary>
        public event UserInteractionNotification OnEnableDisableGetThresholdFromMarker;

        // ================
        // === Commands ===
        // ================

        public void UserChangedThreshold(double newThreshold)
        {
            //Convert to the correct power units
            double power = newThreshold;
            // Picks the inverse of the display conversion in SetupThresholdSelector. Example for
            // logarithmic scaling of a non-dBm unit: an input of 2 gives 10^2 = 100. If no branch
            // matches, the input is stored unchanged.
            if (uSettings.yAxisScaling == AXIS_SCALING.AXIS_SCALING_LOGARITHMIC
                && !uSettings.get_yAxisUnit(0).IsLogPower())
            {
                // Logarithmic scaling of a non-dBm unit shows log10 of the stored value.
                power = Math.Pow(10.0, newThreshold);
            }
            else if (uSettings.get_yAxisUnit(0).IsLogPower())
            {
                // dBm to linear, with 0 dBm = 1. An input of -30 gives 10^-3 = 0.001. This branch
                // applies whatever the axis scaling is.
                power = Math.Pow(10.0, newThreshold * 0.1);
            }
            else if (uSettings.get_yAxisUnit(0).IsLinearPower())
            {
                //newThreshold = prefix * power value, where prefix = 0.001, 0.000001 etc
                power = Math.Pow(10.0, m_thresholdPrefixOrder + 3) * newThreshold;
            }
            // The store and the recomputation happen only when the value actually changes, so
            // repeated identical input does not recompute the model.
            if (power != ColorSettings.threshold)
            {
                ColorSettings.threshold = power;

                // The new threshold is always stored, but the model and view are refreshed only
                // while color analysis is enabled.
                if (m_model.IsEnabled_Color())
                {
                    // Update value
                    m_model.Update_Color();
                    m_view.UpdateOptions();
                    m_view.UpdateResult();
                }
            }
        }

        /// <summary>
        /// Recomputes the color result for a new or changed trace, and only while color analysis is
        /// enabled.
        /// </summary>
        public override void OnTraceChange()
        {
            if (m_model.IsEnabled_Color())
            {
                // Update value
                m_model.Update_Color();
                m_view.UpdateOptions();
                m_view.UpdateResult();
            }
        }

        public override UInt16 AnalyzedTraceIdx
        {
            get
            {
                return m_model.GetIndexOfActiveSpectrumTrace();
            }
        }

        public void OnXAxisUnitChange(Unit newUnit)
        {
        }

        /// <summary>
        /// Only the options are refreshed, so the threshold selector and its unit label can be
        /// rebuilt for the new y unit.
        /// </summary>
        public void OnYAxisUnitChange(Unit newUnit)
        {
            m_view.UpdateOptions();
        }

        /// <summary>
        /// The collection is kept for GetThresholdFromMarker and for the enable check. A null
        /// argument disables the marker button.
        /// </summary>
        public void RegisterMarkers(LevelMarkerCollection _markers)
        {
            m_markers = _markers;
            if (OnEnableDisableGetThresholdFromMarker != null)
                OnEnableDisableGetThresholdFromMarker();
        }

        /// <summary>
        /// Marker 0 takes priority over marker 1. The prefix order is forced to -3 first, so in
        /// linear power mode the marker value is scaled by 10^0 and taken as-is.
        /// </summary>
        public void GetThresholdFromMarker()
        {
            if (m_markers != null && m_markers[0] != null && m_markers[1] != null)
            {
                if (m_markers[0].Show)
                {
                    m_thresholdPrefixOrder = -3;
                    UserChangedThreshold(m_markers[0].Value1);
                }
                else if (m_markers[1].Show)
                {
                    m_thresholdPrefixOrder = -3;
                    UserChangedThreshold(m_markers[1].Value1);
                }
            }
        }

        // ================
        // === Data Out ===
        // ================

        public void UpdateInfo(ListView propertiesList)
        {
            // Each result that is negative is shown as "N/A". The x, y and z values use four
            // decimals and the rest use two. For example, 0.31271 is displayed as "0.3127".
            ColorData data = m_model.m_colorData;

            int index;

            // The invariant culture keeps a dot as the decimal separator whatever the system
            // locale is.
            System.Globalization.NumberFormatInfo formatInfo = System.Globalization.NumberFormatInfo.InvariantInfo;

            // x 
            index = m_listViewManager.GetIndexOfProperty(propertiesList, m_listDescription_parameter[0]);
            float f = data.CIE1932_x;
            if (f >= 0)
                propertiesList.Items[index].SubItems[1].Text = f.ToString("F4", formatInfo);
            else
                propertiesList.Items[index].SubItems[1].Text = "N/A";

            // y
            index = m_listViewManager.GetIndexOfProperty(propertiesList, m_listDescription_parameter[1]);
            f = data.CIE1932_y;
            if (f >= 0)
                propertiesList.Items[index].SubItems[1].Text = f.ToString("F4", formatInfo);
            else
                propertiesList.Items[index].SubItems[1].Text = "N/A";

            // z
            index = m_listViewManager.GetIndexOfProperty(propertiesList, m_listDescription_parameter[2]);
            f = data.CIE1932_z;
            if (f >= 0)
                propertiesList.Items[index].SubItems[1].Text = f.ToString("F4", formatInfo);
            else
                propertiesList.Items[index].SubItems[1].Text = "N/A";

            // Main wavelength
            index = m_listViewManager.GetIndexOfProperty(propertiesList, m_listDescription_parameter[3]);
            f = data.mainWavelength_nm;
            if (f >= 0)
                propertiesList.Items[index].SubItems[1].Text = f.ToString("F2", formatInfo);
            else
                propertiesList.Items[index].SubItems[1].Text = "N/A";

            // Color purity
            index = m_listViewManager.GetIndexOfProperty(propertiesList, m_listDescription_parameter[4]);
            f = data.colorPurity;
            if (f >= 0)
                propertiesList.Items[index].SubItems[1].Text = f.ToString("F2", formatInfo);
            else
                propertiesList.Items[index].SubItems[1].Text = "N/A";

            // CCT
            index = m_listViewManager.GetIndexOfProperty(propertiesList, m_listDescription_parameter[5]);
            f = data.correlatedColorTemperature;
            if (f >= 0)
                propertiesList.Items[index].SubItems[1].Text = f.ToString("F2", formatInfo);
            else
                propertiesList.Items[index].SubItems[1].Text = "N/A";
        }

        /// <summary>
        /// The list must be built by this method before UpdateInfo runs, because UpdateInfo looks
        /// the rows up by the same description strings. Each row gets its array index as its second
        /// argument.
        /// </summary>
        public void SetupPropertiesList(ListView propertiesList)
        {
            m_listViewManager.InitializePropertiesList(propertiesList); 
            ListViewItem[] items = new ListViewItem[6];
            items[0] = m_listViewManager.GetNewListViewItem(m_listDescription_parameter[0], 0);
            items[1] = m_listViewManager.GetNewListViewItem(m_listDescription_parameter[1], 1);
            items[2] = m_listViewManager.GetNewListViewItem(m_listDescription_parameter[2], 2);
            items[3] = m_listViewManager.GetNewListViewItem(m_listDescription_parameter[3], 3);
            items[4] = m_listViewManager.GetNewListViewItem(m_listDescription_parameter[4], 4);
            items[5] = m_listViewManager.GetNewListViewItem(m_listDescription_parameter[5], 5);
            propertiesList.Items.AddRange(items);
        }

        /// <summary>
        /// Converts the stored raw threshold into the unit shown and sets the selector's range,
        /// decimals and value. The method also sets m_thresholdPrefixOrder, which is later used by
        /// UserChangedThreshold and GetThresholdUnit. If uSettings is null, the control is left
        /// untouched.
        /// </summary>
        public void SetupThresholdSelector(NumericUpDown nud)
        {
            double val;
            double min, max;
            Unit dispUnit;

            UserSettings calcSett = this.uSettings;
            if (calcSett != null)
            {
                dispUnit = calcSett.get_yAxisUnit(0);
                if (uSettings.yAxisScaling == AXIS_SCALING.AXIS_SCALING_LOGARITHMIC)
                {
                    min = -150;
                    max = 100;
                    if (dispUnit.IsLogPower())
                    {
                        // The conversion is 10·log10. For a threshold of 0, log10 gives negative
                        // infinity, which is clamped to -500. That is outside [-150, 100], so the
                        // value is then reset to the midpoint, -25.
                        double thresh = ColorSettings.threshold;

                        /* convert raw power into logarithmic power */
                        val = Math.Max(-500, Math.Log10(thresh) * 10); // we don't want to go below -500 dBm
                    }
                    else
                    {
                        val = Math.Log10(ColorSettings.threshold);
                    }
                    nud.DecimalPlaces = 2;
                }
                else if (dispUnit.IsLinearPower())
                {
                    min = -0.01;
                    max = 1e+6;
                    // A zero threshold would have no meaningful prefix, so the prefix order is set
                    // to 0.
                    if (Math.Abs(ColorSettings.threshold) < Single.Epsilon)
                    {
                        m_thresholdPrefixOrder = 0;
                    }
                    else
                    {
                        m_thresholdPrefixOrder = 
                            UserSettings.GetSuitablePrefixOrder(ColorSettings.threshold, -3);
                        // this is definitely not going to be too small
                    }
                    // Scales by 10^-(order+3), inverting UserChangedThreshold. For example, if the
                    // order were -6 and the threshold 0.002, the value shown would be 0.002·10^3 =
                    // 2.
                    val = ColorSettings.threshold * Math.Pow(10.0, -(m_thresholdPrefixOrder - -3));
                    nud.DecimalPlaces = 3;
                }
                else
                {
                    min = -0.01;
                    max = 1e+10;
                    val = ColorSettings.threshold;
                    nud.DecimalPlaces = 5;
                }

                // Any value out of range is replaced by the midpoint of the range. In the linear
                // power case that is (1e6 - 0.01)/2 = 499999.995.
                if (val < min || val > max)
                {
                    val = (max + min) * 0.5;
                }

                nud.Minimum = (decimal)min;
                nud.Maximum = (decimal)max;
                nud.Value = (decimal)val;
            }
        }

        /// <summary>
        /// The label follows the same unit branches as the selector. The W prefix comes from the
        /// order last set by SetupThresholdSelector or GetThresholdFromMarker.
        /// </summary>
        public string GetThresholdUnit()
        {
            UserSettings _calcSett = this.uSettings;
            if (_calcSett == null)
            {
                return "";
            }
            else if (_calcSett.get_yAxisUnit(0).IsLogPower())
            {
                return "Threshold [dBm]";
            }
            else if (uSettings.get_yAxisUnit(0).IsLinearPower())
            {
                return "Threshold [" + Unit.GetSIPrefix(m_thresholdPrefixOrder)
                    + "W]";
            }
            else
            {
                return "Threshold [" + uSettings.get_yAxisUnit(0) + "]";
            }
        }   

        /// <summary>
        /// The U1 marshalling makes the bool a one-byte value for interop callers.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        public bool EnableGetThresholdFromMarkers()
        {
            // Both markers must exist and at least one of them must be shown.
            if (m_markers == null || m_markers[0] == null || m_markers[1] == null)
            {
                return false;
            }
            else if (m_markers[0].Show || m_markers[1].Show)
            {
                return true;
            }
            return false;
        }

        public string GetThresholdFromMarkersExplanation()
        {
            // The throw at the end cannot be reached through this check, because the check already
            // guarantees that one of the two markers is shown. Markers 0 and 1 are labelled 3 and
            // 4 to the user.
            if (!EnableGetThresholdFromMarkers())
            {
                return "Get From Marker";
            }
            else if (m_markers[0].Show)
            {
                return "Get From Marker 3";
            }
            else if (m_markers[1].Show)
            {
                return "Get From Marker 4";
            }
            throw new NotImplementedException("Error in the implementation of AnalysisController_Color::GetThresholdFromMarkersExplanation.");
        }






        public float CIE1932_x { get { return m_model.m_colorData.CIE1932_x; } }
        public float CIE1932_y { get { return m_model.m_colorData.CIE1932_y; } }

        public string NotAvailableStr()
        {
            return "N/A"; 
        }

        /// <summary>
        /// Looks up the settings entry under typeof(ColorAnalysis). The as-cast yields null if that
        /// entry has another type.
        /// </summary>
        private ColorAnalysisSettings ColorSettings
        {
            get
            {
                return this.uSettings.m_analysisSettings[typeof(ColorAnalysis)] as ColorAnalysisSettings; 
            }
        }

        private ListViewController m_listViewManager;

        /// <summary>
        /// Power-of-ten exponent used when the threshold is shown in linear power units. For
        /// example, -3 stands for the "m" prefix in the label.
        /// </summary>
        private int m_thresholdPrefixOrder;

        private string[] m_listDescription_parameter;

        DataPlot.LevelMarkerCollection m_markers;
       
    }
}
