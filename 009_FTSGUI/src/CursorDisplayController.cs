/*
 * Turns the plot's two line markers (labelled 1 and 2) and two level markers (labelled 3 and 4)
 * into readout text for the cursor view, including a 2-1 / 4-3 difference or 2/1 / 4/3 quotient
 * line, and copies single marker readings to the clipboard. UpdateDisplay caches the visible
 * x-range and both y-axis units from the plot control and settings, then asks the view to refresh.
 * The view's UpdateMarkers call builds each label through GetMarkerText and GetMarkerDiffText. The
 * x unit and the active trace's y unit come from the trace collection, so RegisterTraces must be
 * called before OnTraceChange can set them. All numbers pass through FormatXValue or FormatYValue,
 * which pick an SI prefix and a decimal count that is either fixed by the user or derived from
 * each value's magnitude.
 */
using System;
using System.Drawing;
using System.IO;
using System.Text;
using System.Windows.Forms;
using System.Globalization;
using DataPlot;
using FTSCommon;

namespace FTSGUI
{
    /** 
     * The CursorDisplayController class acts as a controller for the Cursor View. 
     * It's only task is to update the UI with information on the traces and marker(s).
     */
    public class CursorDisplayController : UIController
    {

        public CursorDisplayController (CursorView view, DataPlotControl plot)
        {
            m_view = view;
            m_display = plot;
            // Index 0 holds the primary y-axis and index 1 the secondary one; UpdateDisplay fills
            // both slots on each visible refresh.
            m_curY_yAxisUnit = new Unit[2];
            m_showYAxis = new bool[2];
            m_cinfo = CultureInfo.InvariantCulture;
            m_nFormat = m_cinfo.NumberFormat;
            // A negative count means auto mode, in which GetNumberOfDigitsToUse derives the
            // decimals from each value's magnitude.
            m_decimalsToDisplay = -1;
            // Both delta readouts start as differences (2-1 and 4-3) rather than quotients.
            m_showLineMarkerDifference = true;
            m_showLevelMarkerDifference = true;
            // A click on a marker readout opens the plot's marker dialog.
            view.ShowLineMarkerDialog += plot.OnShowLineMarkerDialog;
            view.ShowLevelMarkerDialog += plot.OnShowLevelMarkerDialog;
        }

        // Public CursorDisplayController interface

        // Conmmunication methods

        // Removed all register methods in CursorDisplayController
        // constructor since it does not share any observered traces/settings with the UIController.
        public void RegisterLineMarkers (LineMarkerCollection l)
        {
        }

        public void RegisterLevelMarkers (LevelMarkerCollection l)
        {
        }

        public void OnTraceChange ()
        {
            // When trace data is available this also reaches UpdateDisplay, so the view is
            // refreshed with the new units.
            UpdateUnitsFromCurrentTrace ();
        }

        public void RegisterTraces (TraceCollection t)
        {
            // Without a registered collection, UpdateUnitsFromCurrentTrace leaves the units
            // untouched.
            m_traces = t;
        }
        
        // Public non-services

        // View specific interface
        public bool UpdateMarkers (MARKER_IDENTIFIER markers, Label marker1Label, Label marker2Label, Label deltaLabel, CheckBox checkBox)
        {
            // Becomes true only when this call itself changes the lock checkbox. A programmatic
            // change to Checked also raises the CheckedChanged event in WinForms, and the return
            // value reports that it happened.
            bool didTouchCheckBox = false;
            
            MovableMarkerCollection currentMarkers = GetMarkers (markers);

            // A hidden marker's label is only hidden; its old text stays in place until the marker
            // is shown again.
            marker1Label.Visible = currentMarkers.GetElementAt(0).Show;
            if (currentMarkers.GetElementAt(0).Show)
                marker1Label.Text = GetMarkerText (markers, 0);

            marker2Label.Visible = currentMarkers.GetElementAt(1).Show;
            if (currentMarkers.GetElementAt(1).Show)
                marker2Label.Text = GetMarkerText (markers, 1);

            // The delta label and the lock checkbox need both markers, so with one marker or none
            // they are hidden and their state is left as it was.
            bool show = (currentMarkers.GetElementAt(0).Show && currentMarkers.GetElementAt(1).Show);

            deltaLabel.Visible = show;
            checkBox.Visible = show;
            
            if (show)
            {
                // AreMarkersLocked also unlocks a half-locked pair, so after this test the two
                // markers are either both locked or both unlocked, matching the checkbox.
                if (AreMarkersLocked (currentMarkers)) 
                {
                    // Set "Lock" checkbox, if not already set
                    if (!checkBox.Checked)
                    {
                        checkBox.Checked = true;
                        didTouchCheckBox = true;
                    }
                }
                else
                {
                    // Clear "Lock" checkbox, if not already cleared
                    if (checkBox.Checked)
                    {
                        checkBox.Checked = false;
                        didTouchCheckBox = true;
                    }
                }
                
                // The delta text is rebuilt on every call, so a difference/quotient toggle shows
                // up on the next update.
                deltaLabel.Text = GetMarkerDiffText (markers);
            }
            
            return didTouchCheckBox;
        }

        // Sets the number of decimals to display to auto.
        public void SetAutoDecimals ()
        {
            m_decimalsToDisplay = -1;
        }

        public bool IsAutoDeterminedDecimalNum ()
        {
            // Only the sentinel set by SetAutoDecimals, or the initial value, is negative here.
            return m_decimalsToDisplay < 0;
        }

        // Sets the number of decimals that should be displayed.
        public void SetDisplayDecimals (uint decimalNum)
        {
            // Any count given here ends auto mode; GetNumberOfDigitsToUse then returns it
            // unchanged for every value, including zero.
            m_decimalsToDisplay = (int)decimalNum;
        }

        // Gets the number of decimals that should be displayed.
        public int GetDisplayDecimals ()
        {
            return m_decimalsToDisplay;
        }

        // This one is fetching all the display data from the GeneralDataPlot.m_display, and then
        // it's notifying the view.
        public void UpdateDisplay ()
        {
            // Only display if markers are visible
            if (m_display.m_lineMarker.IsAnyEnabled() || m_display.m_levelMarker.op_Subscript(0).Show || m_display.m_levelMarker.op_Subscript(1).Show)
            {
                // This block runs only when at least one line marker or either level marker is
                // shown; otherwise the cached range and units keep their previous values.
                double x_max = m_display.MaxX ();
                double x_min = m_display.MinX ();
                // The cached range drives FormatXValue: the maximum picks the shared SI prefix and
                // the span sets the minimum decimal count.
                SetXAxisProperties (x_min, x_max);

                RectangleF priArea = m_display.get_ZoomArea (0);
                RectangleF priAxesArea = m_display.get_ZoomArea (0);

                // The primary axis is always marked as shown, so level marker readouts always
                // contain the primary value.
                Unit yAxisUnit = m_settings.get_yAxisUnit (0);
                double top = priArea.Top;
                double bottom = priAxesArea.Bottom;
                m_curY_yAxisUnit[0] = yAxisUnit;
                m_showYAxis[0] = true;

                // Get the y-values and y-unit of the secondary axis.
                RectangleF secArea = m_display.get_ZoomArea (1);
                RectangleF secAxesArea = m_display.get_ZoomArea (1);

                // The secondary axis flag decides whether level marker texts, deltas and clipboard
                // copies include the second value.
                bool show = m_display.ShowSecondaryY;
                yAxisUnit = m_settings.get_yAxisUnit (1);
                double secTop = secArea.Top;
                double secBottom = secAxesArea.Bottom;
                m_curY_yAxisUnit[1] = yAxisUnit;
                m_showYAxis[1] = show;

                // The view reads its marker labels back through UpdateMarkers after the caches
                // above are set.
                m_view.UpdateDisplay ();
            }
        }

        public void ToggleShowLineMarkerDifference ()
        {
            // Switches between difference (2-1) and quotient (2/1) for the line marker delta
            // readout.
            m_showLineMarkerDifference = !m_showLineMarkerDifference;
        }

        public void ToggleShowLevelMarkerDifference ()
        {
            // Switches between difference (4-3) and quotient (4/3) for the level marker delta
            // readout.
            m_showLevelMarkerDifference = !m_showLevelMarkerDifference;
        }

        public string GetSwitchLineDiffQuotientText ()
        {
            // The text names the mode the toggle would switch to, so it is the opposite of the
            // current mode.
            return m_showLineMarkerDifference ? "Show Quotient" : "Show Difference";
        }

        public string GetSwitchLevelDiffQuotientText ()
        {
            return m_showLevelMarkerDifference ? "Show Quotient" : "Show Difference";
        }

        public void CopyValueToClipboard (int markerIndex)
        {
            // Indices 1 and 2 select line markers 0 and 1. Any other index selects level marker
            // markerIndex - 3, so 3 and 4 map to level markers 0 and 1.
            string marker;
            DataObject clipboardObj = new DataObject ();

            if (1 == markerIndex || 2 == markerIndex)
            {
                int idx = markerIndex - 1; //line index
                double rawValue = m_display.m_lineMarker.op_Subscript(idx).Value;
                string valToClipboard = FormatYValue (rawValue, m_activeTraceYAxisUnit, false);
                // Position and value are joined by a tab so that a paste into a spreadsheet fills
                // two cells.
                marker = FormatXValue (m_display.m_lineMarker.op_Subscript(idx).Position, false) + "\t" + valToClipboard;

                clipboardObj.SetText (marker);
                // The same text is also offered in CSV format as a UTF-8 stream, beside the plain
                // text.
                clipboardObj.SetData (DataFormats.CommaSeparatedValue, new MemoryStream (Encoding.UTF8.GetBytes (marker)));
            }
            else
            {
                // With the secondary axis shown, both axis readings are copied and tab-separated;
                // otherwise only the primary reading is copied.
                if (m_showYAxis[1])
                {
                    double value1 = m_display.m_levelMarker.op_Subscript(markerIndex - 3).Value1;
                    double value2 = m_display.m_levelMarker.op_Subscript(markerIndex - 3).Value2;
                    string val1ToClipboard = FormatYValue (value1, m_curY_yAxisUnit[0], false);
                    string val2ToClipboard = FormatYValue (value2, m_curY_yAxisUnit[1], false);
                    marker = val1ToClipboard + "\t" + val2ToClipboard;
                }
                else
                {
                    double rawValue = m_display.m_levelMarker.op_Subscript(markerIndex - 3).Value1;
                    marker = FormatYValue (rawValue, m_curY_yAxisUnit[0], false);
                }
                
                clipboardObj.SetText (marker);
                clipboardObj.SetData (DataFormats.CommaSeparatedValue, new MemoryStream (Encoding.UTF8.GetBytes (marker)));
            }
            
            // Passing true keeps the data on the clipboard after the application exits.
            Clipboard.SetDataObject (clipboardObj, true);
        }

        public void LockCursorDistance (int bars, bool @lock)
        {
            // Bars 0 locks the distance of vertical bars 0 and 1, and bars 1 locks that of
            // horizontal bars 0 and 1. Any other value does nothing.
            switch (bars)
            {
                case 0: //horizontal

                    m_display.LockVBars (0, 1, @lock);

                    break;
                case 1: //vertical

                    m_display.LockHBars (0, 1, @lock);

                    break;
            }
        }

        // CursorDisplayController private interface
        private CursorView m_view;
        /// <summary>
        /// Negative means auto; otherwise it is the fixed decimal count applied to every formatted
        /// value.
        /// </summary>
        private int m_decimalsToDisplay;
        private DataPlotControl m_display;

        /// <summary>
        /// Label prefixes for markers 1 to 4. Line markers use the first two and level markers the
        /// last two.
        /// </summary>
        private const string Marker1Str = "1:    ";
        private const string Marker2Str = "2:    ";
        private const string Marker3Str = "3:    ";
        private const string Marker4Str = "4:    ";

        private TraceCollection m_traces;

        /// <summary>
        /// Taken from the active trace. Null until UpdateUnitsFromCurrentTrace succeeds, which
        /// FormatXValue attempts lazily.
        /// </summary>
        private Unit m_curX_xAxisUnit;
        private Unit[] m_curY_yAxisUnit;

        /// <summary>
        /// The active trace's y unit, used for line marker values and their clipboard copies. Level
        /// markers use m_curY_yAxisUnit instead.
        /// </summary>
        private Unit m_activeTraceYAxisUnit;
        private bool[] m_showYAxis;

        private CultureInfo m_cinfo;
        /// <summary>
        /// Invariant culture, so the decimal separator is always a point whatever the user's
        /// locale.
        /// </summary>
        private NumberFormatInfo m_nFormat;
        
        private bool m_showLineMarkerDifference;
        private bool m_showLevelMarkerDifference;
        
        /// <summary>
        /// The visible x-range cached by UpdateDisplay; zero values make FormatXValue fall back to
        /// the value's own magnitude.
        /// </summary>
        private double m_minXShown;
        private double m_maxXShown;

        private void UpdateUnitsFromCurrentTrace ()
        {
            // Units change only when traces are registered and the active index yields trace data;
            // otherwise they keep their previous values.
            if (null != m_traces)
            {
                TraceData traceData = m_traces.GetTraceData (m_traces.ActiveTraceIdx);
                if (null != traceData)
                {
                    m_curX_xAxisUnit = traceData.GetXAxisUnit ();
                    m_activeTraceYAxisUnit = traceData.GetYAxisUnit ();
                    UpdateDisplay ();
                }
            }
        }

        /// <summary>
        /// Formats the value in fixed-point with GetNumberOfDigitsToUse decimals, then appends the
        /// unit, or its differentiated form for deltas. Example in auto mode: 12.5 gives
        /// floor(log10 12.5) = 1, so 4 - 1 = 3 decimals and "12.500" followed by the unit.
        /// </summary>
        private string FormatValue_NoPrefix (double value, double rangeValue, Unit unit, bool difference)
        {
            // Format the values with the specified number of digits.
            StringBuilder sb = new StringBuilder (30);
            string value1Format;
            int decimalsToUse = GetNumberOfDigitsToUse (value);
            value1Format = string.Format ("F{0:D0}", decimalsToUse);
            sb.Append (value.ToString (value1Format, CultureInfo.InvariantCulture.NumberFormat));

            sb.Append (" ");
            if (difference)
                sb.Append (unit.Differentiate ().ToString ());
            else
                sb.Append (unit.ToString ());

            return sb.ToString ();
        }

        private static string GetFormatString (int nDigitsToUse)
        {
            // Builds a .NET fixed-point format string; for example 2 gives "F2".
            return string.Format ("F{0:D0}", nDigitsToUse);
        }

        private static bool IsZero (double value)
        {
            // Converts to float, halves and compares with float.Epsilon, the smallest positive
            // float. So only zero and values of roughly 1e-45 or less in magnitude count as zero;
            // even 1e-30 does not.
            return Math.Abs ((float)value * 0.5f) < float.Epsilon;
        }

        private static bool IsZero (float value)
        {
            if (Math.Abs (value * 0.5f) < float.Epsilon)
                return true; // Good enough for us

            return false;
        }

        private int GetNumberOfDigitsToUse (double value)
        {
            // See if the number of digits to use has been explicitly set.
            if (m_decimalsToDisplay >= 0)
                return m_decimalsToDisplay;

            // While we can actually have a division by the value 0
            // here we know that value will not be big enough to cause an overflow error.
            if (IsZero (value))
                return 3;

            // Calculate the number of decimals to use in order to get
            // at least three digits of precision.
            int decimalsToUse;
            // Auto mode aims for at least three significant digits. At 100 or more, 4 decimals are
            // used. Below that, 4 - floor(log10|v|): 5 gives 4 decimals, 50 gives 3, and 0.05
            // gives floor(-1.3) = -2, so 6 decimals. The IsZero check above keeps Log10 from
            // receiving zero.
            if (Math.Abs (value) >= 100)
                decimalsToUse = 4;
            else
                decimalsToUse = 4 - (int)(Math.Floor (Math.Log10 (Math.Abs (value))));

            return decimalsToUse;
        }

        private void SetXAxisProperties (double x_min, double x_max)
        {
            m_minXShown = x_min;
            m_maxXShown = x_max;
        }

        private void SetYAxisProperties (int axis, double y_min, double y_max, Unit yAxisUnit, bool show)
        {
            // Stores the unit and the visibility flag for one axis slot, as UpdateDisplay does
            // inline.
            m_curY_yAxisUnit[axis] = yAxisUnit;
            m_showYAxis[axis] = show;
        }

        private string FormatXValue (double value, bool useOwn)
        {
            int k;
            StringBuilder sb = new StringBuilder (30);
            double xPrefixOrder;

            // If the x unit is not yet known, fetch it from the active trace before use.
            if (null == m_curX_xAxisUnit)
                UpdateUnitsFromCurrentTrace ();

            if (m_curX_xAxisUnit.CanUseSIPrefix ())
            {
                // Get the prefix order to use.
                xPrefixOrder = m_curX_xAxisUnit.PrefixOrder ();
                int prefixOrder;

                // Calculate the prefix order to use and the number of digits to use.
                if (!IsZero (value))
                {
                    // With useOwn false and a nonzero visible maximum, the prefix comes from that
                    // maximum so every marker shares the plot's prefix. The value is then scaled
                    // by 10^(unit order - chosen order): with unit order 0 and chosen order 3,
                    // 2500 becomes 2.5 and the order-3 prefix is appended.
                    if (!IsZero (m_maxXShown) && !useOwn)
                        prefixOrder = UserSettings.GetSuitablePrefixOrder (m_maxXShown, xPrefixOrder);
                    else
                        prefixOrder = UserSettings.GetSuitablePrefixOrder (value, xPrefixOrder);
                    value = Math.Pow (10, xPrefixOrder - prefixOrder) * value;
                }
                else
                    prefixOrder = (int)xPrefixOrder;

                // Calculate the number of digits to use.
                int decimalsToUse;
                // Decimals are the larger of those the auto/explicit rule gives for the visible
                // minimum and k, which is derived from the scaled visible span. For spans under
                // 100, k = 2 - floor(log10 span); a span of 0.5 gives floor(-0.3) = -1, so k = 3.
                if (!IsZero (m_minXShown) && !useOwn)
                {
                    decimalsToUse = GetNumberOfDigitsToUse (m_minXShown);
                    double oc_min = Math.Pow (10, xPrefixOrder - prefixOrder) * m_minXShown;
                    double oc_max = Math.Pow (10, xPrefixOrder - prefixOrder) * m_maxXShown;
                    double ocDiff = oc_max - oc_min;

                    if (Math.Abs (ocDiff) >= 100)
                        k = 0;
                    else
                        k = 2 - (int)(Math.Floor (Math.Log10 (Math.Abs (ocDiff))));

                    decimalsToUse = Math.Max (decimalsToUse, k);
                }
                else
                {
                    // With useOwn true, as for the 2-1 distance, or a zero minimum, the scaled
                    // value alone decides the decimals.
                    decimalsToUse = GetNumberOfDigitsToUse (value);
                }

                // Format the value with the correct prefix.
                string valueFormat;
                valueFormat = string.Format ("F{0:D0}", decimalsToUse);
                sb.Append (value.ToString (valueFormat, m_nFormat));
                sb.Append (" ");
                sb.Append (Unit.GetSIPrefix (prefixOrder));
                sb.Append (m_curX_xAxisUnit.ToString_NoPrefix ());

                return sb.ToString ();
            }
            else
            {
                // Units without SI prefixes are printed plainly with the unit text.
                if (useOwn)
                    return FormatValue_NoPrefix (value, value, m_curX_xAxisUnit, false);
                else 
                    return FormatValue_NoPrefix (value, m_maxXShown - m_minXShown, m_curX_xAxisUnit, false);
            }
        }

        private string FormatYValue (double value, Unit yAxisUnit, bool difference)
        {
            int prefixOrder, k, decimalsToUse;
            double yPrefixOrder;
            string valueFormat;
            StringBuilder sb;

            // Format the value.
            if (!yAxisUnit.CanUseSIPrefix ())
            {
                // Normalized units get "/" and the x unit appended, both here and in the SI branch
                // below.
                string formattedString = FormatValue_NoPrefix (value, value, yAxisUnit, difference);
                if (yAxisUnit.IsNormalized ())
                {
                    return formattedString + "/" + m_curX_xAxisUnit;
                }
                else
                {
                    return formattedString;
                }
            }

            // Get the prefix order to use.
            yPrefixOrder = yAxisUnit.PrefixOrder ();

            // Calculate the prefix order to use and the number of digits to use.
            if (! IsZero (value))
            {
                // The y prefix is always chosen from the value itself, not from an axis range. For
                // example, with unit order 0, if 0.0042 gets order -3, it is scaled to 4.2; auto
                // mode then gives 4 - 0 = 4, so "g4" prints "4.2".
                prefixOrder = UserSettings.GetSuitablePrefixOrder (value, yPrefixOrder);
                value = Math.Pow (10, yPrefixOrder - prefixOrder) * value;
                    
                decimalsToUse = GetNumberOfDigitsToUse (value);
                // In auto mode "g" is used, so decimalsToUse acts as significant digits; an explicit
                // count uses "F" and means places after the point.
                valueFormat = string.Format (IsAutoDeterminedDecimalNum () ? "g{0:D0}" : "F{0:D0}", decimalsToUse);
            }
            else
            {
                // Zero keeps the unit's own prefix and always prints three decimals, even in
                // explicit-decimal mode.
                prefixOrder = (int)yPrefixOrder;
                valueFormat = string.Format ("F{0:D0}", 3);
            }

            // Format the value with the correct prefix.
            sb = new StringBuilder (30);
            sb.Append (value.ToString (valueFormat, m_nFormat));
            sb.Append (" ");
            sb.Append (Unit.GetSIPrefix (prefixOrder));
            sb.Append (yAxisUnit.ToString_NoPrefix ());
            if (yAxisUnit.IsNormalized ())
            {
                sb.Append ("/" + m_curX_xAxisUnit);
            }
            
            return sb.ToString ();
        }

        private string FormatYValue (double value, int axis, bool difference)
        {
            // Formats with the cached unit of axis 0 (primary) or 1 (secondary).
            return FormatYValue (value, m_curY_yAxisUnit[axis], difference);
        }

        private string FormatYValue (double value, bool difference)
        {
            // Both shorter overloads use the active trace's y unit.
            return FormatYValue (value, m_activeTraceYAxisUnit, difference);
        }

        private string FormatYValue (double value)
        {
            return  FormatYValue (value, m_activeTraceYAxisUnit, false);
        }

        private MovableMarkerCollection GetMarkers (MARKER_IDENTIFIER markerIdentifier)
        {
            // Any identifier other than LINE_MARKER returns the level markers.
            if (MARKER_IDENTIFIER.LINE_MARKER == markerIdentifier)
                return m_display.m_lineMarker;
            else
                return m_display.m_levelMarker;
        }

        private string GetMarkerText (MARKER_IDENTIFIER markerIdentifier, int index)
        {
            // Any identifier other than the two handled ones throws ArgumentException.
            switch (markerIdentifier)
            {
                case MARKER_IDENTIFIER.LINE_MARKER:
                    return GetLineMarkerText (index);
                case MARKER_IDENTIFIER.LEVEL_MARKER:
                    return GetLevelMarkerText (index);
                default:
                    throw new ArgumentException ("Unhandled markerIdentifier in CursorDisplayController::GetMarkerText.");
            }
        }

        private bool AreMarkersLocked (MovableMarkerCollection markers)
        {
            // Both locked returns true. If exactly one is locked, both are unlocked and false is
            // returned, so the pair never stays half-locked.
            if (markers.GetElementAt (0).IsLocked && markers.GetElementAt (1).IsLocked)
                return true;
            else if (markers.GetElementAt (0).IsLocked || markers.GetElementAt (1).IsLocked)
            {
                markers.GetElementAt (0).Unlock ();
                markers.GetElementAt (1).Unlock ();
            }

            return false;
        }

        private string GetMarkerDiffText (MARKER_IDENTIFIER markerIdentifier)
        {
            switch (markerIdentifier)
            {
                case MARKER_IDENTIFIER.LINE_MARKER:
                    return GetLineMarkerDiffText ();
                case MARKER_IDENTIFIER.LEVEL_MARKER:
                    return GetLevelMarkerDiffText ();
                default:
                    throw new ArgumentException ("Unhandled markerIdentifier in CursorDisplayController::GetMarkerDiffText.");
            }
        }

        /// <summary>
        /// Index 0 is labelled "1:" and any other index "2:". The position is on the first line and
        /// the value on an indented second line.
        /// </summary>
        private string GetLineMarkerText (int idx)
        {
            if (idx == 0)
            {
                double rawValue = m_display.m_lineMarker.op_Subscript(0).Value;
                string value1AsStr = FormatYValue (rawValue, m_activeTraceYAxisUnit, false);

                return Marker1Str + FormatXValue (m_display.m_lineMarker.op_Subscript(0).Position, false) + "\r\n    " + value1AsStr;
            }
            else
            {
                double rawValue = m_display.m_lineMarker.op_Subscript(idx).Value;
                string value1AsStr = FormatYValue (rawValue, m_activeTraceYAxisUnit, false);

                return Marker2Str + FormatXValue (m_display.m_lineMarker.op_Subscript(idx).Position, false) + "\r\n    " + value1AsStr;
            }
        }

        private string GetLineMarkerDiffText ()
        {
            double position, value;

            if (m_showLineMarkerDifference)
            {
                // The difference is marker 2 minus marker 1, so it is negative when marker 2 is
                // left of or below marker 1.
                position = m_display.m_lineMarker.op_Subscript(1).Position - m_display.m_lineMarker.op_Subscript(0).Position;
                value = m_display.m_lineMarker.op_Subscript(1).Value - m_display.m_lineMarker.op_Subscript(0).Value;

                string value1AsStr;

                // Format the values with the specified number of digits.
                value1AsStr = FormatYValue (value, m_activeTraceYAxisUnit, true);
                // useOwn is true so the span chooses its own prefix and decimals rather than those
                // of the visible range; the value uses the differentiated unit.
                return "2-1: " + FormatXValue ((float)position, true) + "\r\n    " + value1AsStr;
            }
            else
            {
                position = m_display.m_lineMarker.op_Subscript(1).Position / m_display.m_lineMarker.op_Subscript(0).Position;
                value = m_display.m_lineMarker.op_Subscript(1).Value / m_display.m_lineMarker.op_Subscript(0).Value;

                int decimalsToUse1, decimalsToUse2;

                // Quotient decimals are 2 - floor(log10|q|): 1.5 gives 2 decimals ("1.50") and
                // 0.25 gives 3 ("0.250"). Ratios of 100 or more, infinity from dividing by zero,
                // zero and NaN all get 0 decimals.
                if (Math.Abs (position) >= 100 || IsZero (position) || double.IsNaN (position))
                    decimalsToUse1 = 0;
                else
                    decimalsToUse1 = 2 - (int)(Math.Floor (Math.Log10 (Math.Abs (position))));

                if (Math.Abs (value) >= 100 || IsZero (value) || double.IsNaN (value))
                    decimalsToUse2 = 0;
                else
                    decimalsToUse2 = 2 - (int)(Math.Floor (Math.Log10 (Math.Abs (value))));

                string value1Format, value2Format;

                value1Format = GetFormatString (decimalsToUse1);
                value2Format = GetFormatString (decimalsToUse2);

                // A ratio has no unit, so the quotient lines carry no units and no SI prefixes.
                return "2/1: " + position.ToString (value1Format, m_nFormat) + "\r\n" + value.ToString (value2Format, m_nFormat);
            }
        }

        private string GetLevelMarkerText (int idx)
        {
            string innerText;

            // Level index 0 is labelled "3:" and any other index "4:".
            if (idx == 0)
                innerText = Marker3Str;
            else
                innerText = Marker4Str;

            double rawValue1 = m_display.m_levelMarker.op_Subscript(idx).Value1;
            string value1AsStr = FormatYValue (rawValue1, m_curY_yAxisUnit[0], false);

            string marker1Text = innerText + value1AsStr;

            // With the secondary axis shown, its reading follows in parentheses on the next line.
            if (m_showYAxis[1])
            {
                double rawValue2 = m_display.m_levelMarker.op_Subscript(idx).Value2;
                string value2AsStr = FormatYValue (rawValue2, m_curY_yAxisUnit[1], false);

                return marker1Text + "\r\n  (" + value2AsStr + ")";
            }

            return marker1Text;
        }

        private string GetLevelMarkerDiffText ()
        {
            double value1, value2;

            if (m_showLevelMarkerDifference)
            {
                // Marker 4 minus marker 3 on the primary axis, printed in the differentiated unit;
                // the secondary difference is added below only when that axis is shown.
                value1 = m_display.m_levelMarker.op_Subscript(1).Value1 - m_display.m_levelMarker.op_Subscript(0).Value1;

                // Format the values with the specified number of digits.
                string value1AsStr = FormatYValue (value1, m_curY_yAxisUnit[0], true);

                string marker1Text = "4-3: " + value1AsStr;

                if (m_showYAxis[1])
                {
                    value2 = m_display.m_levelMarker.op_Subscript(1).Value2 - m_display.m_levelMarker.op_Subscript(0).Value2;

                    string value2AsStr = FormatYValue (value2, m_curY_yAxisUnit[1], true);

                    return marker1Text + "\r\n  (" + value2AsStr + ")";
                }

                return marker1Text;
            }
            else
            {
                // The quotient readout covers only the primary axis value, using the same decimal
                // rule as the line marker quotient.
                value1 = m_display.m_levelMarker.op_Subscript(1).Value1 / m_display.m_levelMarker.op_Subscript(0).Value1;

                int decimalsToUse;

                if (Math.Abs (value1) >= 100 || IsZero (value1) || double.IsNaN (value1))
                    decimalsToUse = 0;
                else
                    decimalsToUse = 2 - (int)(Math.Floor (Math.Log10 (Math.Abs (value1))));

                string valueFormat = string.Format ("F{0:D0}", decimalsToUse);

                return "4/3: " + value1.ToString (valueFormat, m_nFormat);
            }
        }
    }
}
