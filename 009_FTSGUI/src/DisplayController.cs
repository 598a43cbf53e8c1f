/*
 * Keeps a primary data plot, a secondary line plot, the analysis tools and the user settings in
 * step with each other. RegisterTraces and RegisterSettings have to run before UpdateDataDisplay,
 * OnUserSettingsChange or any plot grid or tick event, because those paths dereference m_traces
 * and m_settings. The unit-change methods convert the plot's zoom ranges and markers in place
 * through m_view.m_displaySettings and the marker collections, then call UpdateDataDisplay.
 * UpdateDataDisplay rebuilds the analysis renderer, pushes units and fixed markers to the plot,
 * mirrors the X zoom range onto the secondary plot and redraws. When the horizontal scale changes,
 * OnHorizontalScaleChange stores the visible region in the settings and passes it to the analysis
 * controllers.
 */
using System;
using System.Drawing;

using DataPlot;
using LinePlot;
using FTSCommon;

namespace FTSGUI
{
    // ------------------------------------------------------------------------------------
    internal class DisplayController
    {
        /// <summary>
        /// This class reads and writes the plot's m_displaySettings, m_lineMarker and m_levelMarker
        /// fields directly, so changes made here act on the live plot state.
        /// </summary>
        DataPlotControl m_view; // the main display
        /// <summary>
        /// Supplies the renderer, the fixed markers and the per-tool controllers that receive the
        /// visible range.
        /// </summary>
        AnalysisControllerCollection m_analysis;
        /// <summary>
        /// Set by RegisterTraces. UpdateDataDisplay reads its ActiveTraceIdx and passes it to the
        /// analysis collection to get a renderer.
        /// </summary>
        TraceCollection m_traces;
        /// <summary>
        /// Null until RegisterSettings runs. It is the source of axis units and graph colours, and
        /// it receives changes to grid density and tick marks.
        /// </summary>
        UserSettings m_settings;

        /// <summary>
        /// Owns the secondary plot. Its highlight follows the primary X zoom range.
        /// </summary>
        SecondaryDisplayController m_secondaryDisplayController;

        /// <summary>
        /// Replaced on every UpdateDataDisplay call, then handed to the plot through
        /// RegisterSymbols.
        /// </summary>
        AnalysisRenderer m_renderer;

        // ----------------------------------------------------------------------------------------------
        public DisplayController(DataPlotControl primary, LinePlot.LinePlotControl secondary, AnalysisControllerCollection c)
        {
            m_view = primary;
            m_analysis = c;

            // The secondary controller is created here, so GetSecondary works before any Register
            // call has run.
            m_secondaryDisplayController = new SecondaryDisplayController(secondary);

            // Each of these four handlers writes into m_settings.graph, so these plot events need
            // RegisterSettings to have run first.
            m_view.HorizontalGridDensityChanged += Display_HorizontalGridDensityChange;
            m_view.VerticalGridDensityChanged += Display_VerticalGridDensityChange;
            m_view.HorizontalTickPropertyChanged += Display_HorizontalTickPropertyChange;
            m_view.VerticalTickPropertyChanged += Display_VerticalTickPropertyChange;
        }

        /// <summary>
        /// Raised only by the four grid and tick handlers below, after they copy the new plot value
        /// into m_settings. OnUserSettingsChange does not raise it.
        /// </summary>
        public event UserInteractionNotification ModifiedUserSettings;

        // ----------------------------------------------------------------------------------------------
        public void RegisterTraces(TraceCollection A_0)
        {
            m_traces = A_0;
            // The primary plot is given the same trace collection that this class keeps.
            m_view.Traces = A_0;
        }

        // ----------------------------------------------------------------------------------------------
        public void RegisterSettings(UserSettings A_0)
        {
            m_settings = A_0;
        }

        // ----------------------------------------------------------------------------------------------
        public void RegisterData(DataCollection A_0)
        {
            // The data collection goes only to the secondary display. The primary plot gets its
            // data through RegisterTraces.
            m_secondaryDisplayController.RegisterTraces(A_0);
        }

        // ----------------------------------------------------------------------------------------------
        /// <summary>
        /// This is the default behaviour for x axis unit change. Derived classes may override this 
        /// function to customize x axis unit change behaviour.
        /// </summary>
        public virtual void OnXAxisUnitChange(Unit newUnit)
        {
            int                 i;
            float               minimumBoundX,
                                maximumBoundX;
            // The X-axis conversions use an environment built with the default constructor. The
            // Y-axis conversions further down pass three zeros instead.
            AtmosphericEnvironment environment = new AtmosphericEnvironment();
            // Read before any conversion, because it is the from-unit for every value converted
            // below. This method never sets XAxisUnit itself.
            int                 oldUnit = m_view.XAxisUnit;

            // Perform conversion
            m_view.m_displaySettings.zoomRangeX.min = (float)newUnit.ConvertValueTo(m_view.m_displaySettings.zoomRangeX.min, oldUnit, environment);
            m_view.m_displaySettings.zoomRangeX.max = (float)newUnit.ConvertValueTo(m_view.m_displaySettings.zoomRangeX.max, oldUnit, environment);
            DisplayRange r = m_view.m_displaySettings.zoomRangeX;

            // Validity check
            if (r.min > r.max)
            {
                // Tracing the example: swapTemp takes 0.25, which becomes zoomRangeX.min, and
                // r.max takes the old min of 0.5.
                float swapTemp = (float)r.max;
                r.max = r.min;
                m_view.m_displaySettings.zoomRangeX.min = swapTemp;
            }

            // Update the graph
            DisplayRange range = m_view.m_displaySettings.zoomRangeX;
            // The bounds are taken from the converted range before the redraw and are applied to
            // the bottom axis after it.
            maximumBoundX = (float)range.max;
            minimumBoundX = (float)range.min;
            // With bRescaleX false, UpdateDataDisplay calls OnHorizontalScaleChange only when the
            // plot shows no arrays.
            UpdateDataDisplay(false, false, false);
            m_view.SetBottomAxis(minimumBoundX, maximumBoundX, true);

            // Line marker coordinates are also needed to be converted
            for (i = 0; i < 2; i++)
                if (m_view.m_lineMarker[i].Show)
                    m_view.m_lineMarker[i].Position = newUnit.ConvertValueTo(m_view.m_lineMarker[i].Position, oldUnit, environment);
            // Only shown markers are converted, so hidden markers keep positions in the old unit.
            // The collection is registered again so the analysis tools see the converted
            // positions.
            m_analysis.RegisterLineMarkers(m_view.m_lineMarker);

            // Update the graph focus
            m_view.SetFocusOnGraph();
        }

        // ----------------------------------------------------------------------------------------------
        /// <summary>
        /// This is the default behaviour for primary y axis unit change. Derived classes may override 
        /// this function to customize primary y axis unit change behaviour.
        /// </summary>
        public virtual void OnPrimaryYAxisUnitChange(Unit newUnit)
        {
            // The left-axis unit is read before set_YAxisUnit runs below. It is the from-unit for
            // every marker and range conversion in this method.
            int         yAxisUnit = m_view.get_YAxisUnit((uint)DataPlotControl.AXIS_LEFT),
                        i;
            // Holds the left-axis lock state so it can be put back after the rescale.
            bool        bLocked;

            // Convert all level markers to new unit
            for (i = 0; i < 2; i++)
                ChangeLevelMarkerYAxisUnit((ushort)i, newUnit, yAxisUnit);

            // Convert all line markers to new unit
            ChangeLineMarkerYAxisUnit(0, newUnit, yAxisUnit);
            // Both line markers are converted with the same from-unit. A failed conversion sets a
            // marker's Value to 0.
            ChangeLineMarkerYAxisUnit(1, newUnit, yAxisUnit);

            // Convert the zoom range of Y axis to new unit
            DataPlot.DisplaySettings displaySettings = m_view.m_displaySettings;
            // The lock state is read before the rescale below, which may change it.
            bLocked = m_view.get_LockedY((uint)DataPlotControl.AXIS_LEFT);
            // There are three cases. With auto zoom on, the axis unlocked and a limit set, both
            // the range and the limits are converted. With auto zoom on, the axis unlocked and no
            // limit set, nothing is converted here and the rescale requested below fits the axis.
            // In every other case the range is converted and applied again as it stands.
            if (displaySettings.autoZoomY[0] && !bLocked) // Automatically zoom
            {
                DisplayRangeLimit limit = displaySettings.zoomRangeLimitY[0];
                if (limit.isMinLimitOn || limit.isMaxLimitOn)
                    // Some of the zoom Y limit are defined
                    ChangeDisplayZoomRangeYAxisUnit_LimitedRange(newUnit, yAxisUnit);
            }
            else
                ChangeDisplayZoomRangeYAxisUnit_ManuallySetRange(newUnit, yAxisUnit);

            // Rescale the graph
            m_view.ClearHistory();
            // UpdateDataDisplay then sets the left unit again from m_settings.get_yAxisUnit(0).
            // The new unit therefore stays in effect only if the settings already hold it.
            m_view.set_YAxisUnit((uint)DataPlotControl.AXIS_LEFT, newUnit.ToInt());
            UpdateDataDisplay(false, true, true);

            // So that the manually set range won't be cleared. 
            m_view.set_LockedY((uint)DataPlotControl.AXIS_LEFT, bLocked);
        }

        // ----------------------------------------------------------------------------------------------
        /// <summary>
        /// This is the default behaviour for secondary y axis unit change. Derived classes may override 
        /// this function to customize secondary y axis unit change behaviour.
        /// </summary>
        public virtual void OnSecondaryYAxisUnitChange(Unit newUnit)
        {
            bool bLocked;

            // Update to new unit
            m_view.set_YAxisUnit((uint)DataPlotControl.AXIS_RIGHT, newUnit.ToInt());
            // The right axis is unlocked for the rescale, so UpdateDataDisplay can fit it to the
            // data in the new unit. No markers or ranges are converted for this axis.
            bLocked = m_view.get_LockedY((uint)DataPlotControl.AXIS_RIGHT);
            m_view.set_LockedY((uint)DataPlotControl.AXIS_RIGHT, false);
            UpdateDataDisplay(false, true, true);

            // So that the manually set range won't be cleared. 
            m_view.ClearHistory();
            // The lock state saved before the rescale is put back.
            m_view.set_LockedY((uint)DataPlotControl.AXIS_RIGHT, bLocked);
        }

        // ----------------------------------------------------------------------------------------------
        /// <summary>
        /// This is the default behaviour for user settings change. Derived classes may override this 
        /// function to customize use settings change behaviour.
        /// </summary>
        public virtual void OnUserSettingsChange()
        {
            // Each graph setting is copied to the matching plot property. LineWidth is cast to int
            // on the way.
            m_view.BackgroundColor = m_settings.graph.BackgroundColor;
            m_view.GridColor = m_settings.graph.GridColor;
            m_view.HBarColor = m_settings.graph.HBarColor;
            m_view.VBarColor = m_settings.graph.VBarColor;
            m_view.FixedMarkerColor = m_settings.graph.FixedMarkerColor;
            m_view.LineWidth = (int)m_settings.graph.LineWidth;
            m_view.ShowDataCrosses = m_settings.graph.ShowDataCrosses;
            m_view.EnableFadeOut = m_settings.graph.EnableDisplayPersistence;
            m_view.DisplayPersistenceSpeedPercent = m_settings.graph.DisplayPersistenceSpeedPercent;
            m_view.GridDensityX = m_settings.graph.gridDensityX;
            m_view.GridDensityY = m_settings.graph.gridDensityY;
            m_view.TickMarksX = m_settings.graph.tickMarksX;
            m_view.TickMarksY = m_settings.graph.tickMarksY;

            // If both showing flags are true, the spectrum zoom area takes precedence. The
            // interferogram area is checked only when no spectrum area was applied.
            bool zoomAreaSet = false;
            if (m_settings.IsShowingSpectrum)
            {
                SpectrumDisplaySettings graphSettings = m_settings.spectrumDisplay;
                if (graphSettings.serializeZoomArea)
                {
                    m_view.set_ZoomArea(0, graphSettings.zoomArea);
                    // Clearing the flag makes a stored zoom area apply only once. Later calls
                    // leave the current zoom as it is.
                    m_settings.spectrumDisplay.serializeZoomArea = false;
                    zoomAreaSet = true;
                }
            }
            if (!zoomAreaSet && m_settings.IsShowingInterferogram)
            {
                InterferogramDisplaySettings graphSettings = m_settings.interferogramDisplay;
                if (graphSettings.serializeZoomArea)
                {
                    m_view.set_ZoomArea(0, graphSettings.zoomArea);
                    m_settings.interferogramDisplay.serializeZoomArea = false;
                }
            }

            // The plot is refreshed once, after all properties are set. The secondary display
            // applies its own settings afterwards.
            m_view.ForceUpdate();

            m_secondaryDisplayController.OnUserSettingsChange();
        }

        // ----------------------------------------------------------------------------------------------
        public virtual void RestoreDefaultSettings()
        {
        }

        // ----------------------------------------------------------------------------------------------
        public void UpdateDataDisplay(bool bRescaleX, bool bRescaleY, bool bRescaleY2)
        {
            FixedMarker markerData;

            // For each axis 0 and 1 the plot indexer gets -100.0 when a spectrum uses a log unit,
            // -1.0 when a spectrum uses a linear power unit, and float.MinValue in every other
            // case.
            for (byte i = 0; i < 2; ++i)
            {
                if (m_settings.IsShowingSpectrum && UnitProperties.IsLogUnit(m_settings.get_yAxisUnit(i)))
                    m_view[i] = -100.0;
                else if (m_settings.IsShowingSpectrum && m_settings.get_yAxisUnit(i).IsLinearPower())
                    m_view[i] = -1.0;
                else
                    m_view[i] = float.MinValue;
            }

            // The renderer is rebuilt from the current traces, so analysis symbols follow any
            // change to the traces.
            m_renderer = m_analysis.GetAnalysisRenderer(m_traces);
            m_view.RegisterSymbols(m_renderer);

            m_view.ActiveChannel = (uint)m_traces.ActiveTraceIdx;

            // The units come from m_settings, which overrides any unit set on the plot before this
            // call.
            m_view.set_YAxisUnit(0, m_settings.get_yAxisUnit(0).ToInt());
            m_view.set_YAxisUnit(1, m_settings.get_yAxisUnit(1).ToInt());
            // The rescale flags go to the plot unchanged. bRescaleX may still be forced to true
            // below.
            m_view.UpdateDisplay(bRescaleX, bRescaleY, bRescaleY2);

            // Without displayed arrays the horizontal scale is always refreshed
            if (m_view.DisplayedArrayNum == 0)
                bRescaleX = true;

            // Get the display data for the fixed marker controller
            markerData = m_analysis.GetFixedMarkerController().GetMarkerData();
            // An empty list is registered too, so cleared markers leave the plot; a null result
            // leaves the previous registration in place.
            if (markerData != null && markerData.position != null)
                m_view.RegisterFixedMarkers(markerData.position, markerData.level, markerData.axis);

            // Update the secondary display
            DisplayRange r = m_view.m_displaySettings.zoomRangeX;
            // Runs after the plot update, so the secondary highlight reflects any zoom change that
            // UpdateDisplay made.
            m_secondaryDisplayController.UpdateHighLight((float)r.min, (float)r.max);
            m_secondaryDisplayController.Update();

            // Redraw the display
            m_view.RedrawDisplay(true);

            // The visible region reaches the settings and the analysis tools only when an X
            // rescale was requested or no arrays are displayed.
            if (bRescaleX == true)
                OnHorizontalScaleChange();
        }

        // ----------------------------------------------------------------------------------------------
        public LineMarkerCollection GetLineMarkers()
        {
            return m_view.m_lineMarker;
        }

        // ----------------------------------------------------------------------------------------------
        public LevelMarkerCollection GetLevelMarkers()
        {
            return m_view.m_levelMarker;
        }

        // ----------------------------------------------------------------------------------------------
        /// <summary>
        /// This handles horizontal scale change
        /// </summary>
        public void OnHorizontalScaleChange()
        {
            RectangleF zoomArea, fullArea;

            // Only left-axis areas are stored. The right axis is not recorded here.
            zoomArea = m_view.get_ZoomArea((uint)DataPlotControl.AXIS_LEFT);
            fullArea = m_view.get_FullDisplayArea((uint)DataPlotControl.AXIS_LEFT);
            m_settings.SetDisplayRegion(fullArea, zoomArea);

            // Update the other display
            DisplayRange r = m_view.m_displaySettings.zoomRangeX;
            // Keeps the secondary highlight in line with the new X zoom range.
            m_secondaryDisplayController.UpdateHighLight((float)r.min, (float)r.max);

            // Power, peak/valley-track and OSNR tools work only on spectra, so they get the visible range
            // only in that mode. Statistics are updated in every mode.
            if (m_settings.IsShowingSpectrum)
            {
                // The zoom area is read again before each group of assignments. The peak-track and
                // valley-track controllers share one read.
                zoomArea = m_view.get_ZoomArea((uint)DataPlotControl.AXIS_LEFT);
                m_analysis.GetPowerController().DisplayedRange = zoomArea;

                zoomArea = m_view.get_ZoomArea((uint)DataPlotControl.AXIS_LEFT);
                m_analysis.GetPeakTrackController().DisplayedRange = zoomArea;
                m_analysis.GetValleyTrackController().DisplayedRange = zoomArea;

                zoomArea = m_view.get_ZoomArea((uint)DataPlotControl.AXIS_LEFT);
                m_analysis.GetOSNRController().DisplayedRange = zoomArea;
            }

            // The statistics tool gets the range outside the spectrum check, so it is updated in
            // interferogram mode as well.
            zoomArea = m_view.get_ZoomArea((uint)DataPlotControl.AXIS_LEFT);
            m_analysis.GetStatisticsController().DisplayedRange = zoomArea;
        }

        // ----------------------------------------------------------------------------------------------
        public void OnVerticalScaleChange(byte A_0)
        {
            RectangleF zoomArea, fullArea;

            // Records the left-axis region in the settings and nothing more. The analysis tools
            // and the secondary display are not updated on a vertical change.
            zoomArea = m_view.get_ZoomArea((uint)DataPlotControl.AXIS_LEFT);
            fullArea = m_view.get_FullDisplayArea((uint)DataPlotControl.AXIS_LEFT);
            m_settings.SetDisplayRegion(fullArea, zoomArea);
        }

        // ----------------------------------------------------------------------------------------------
        public DataPlotControl GetPrimary()
        {
            return m_view;
        }

        // ----------------------------------------------------------------------------------------------
        public LinePlotControl GetSecondary()
        {
            // The secondary plot is owned by the secondary controller. This class holds no direct
            // field for it.
            return m_secondaryDisplayController.GetDisplay();
        }

        // ----------------------------------------------------------------------------------------------
        private float ConvertValue(float Value, Unit newYAxisUnit, int oldYAxisUnit, float defaultValue)
        {
            try
            {
                // A conversion that fails returns defaultValue instead of throwing. Callers pass
                // -99.9 for minimums and 99.9 for maximums.
                return (float)newYAxisUnit.ConvertValueTo(Value, oldYAxisUnit, 0.0, 0.0, 0.0);
            }
            catch (ConversionException)
            {
                return defaultValue;
            }
        }

        // ----------------------------------------------------------------------------------------------
        private void Display_HorizontalGridDensityChange()
        {
            // Copies the one changed plot property into the settings and notifies subscribers. The
            // three handlers below follow the same pattern.
            m_settings.graph.gridDensityX = m_view.GridDensityX;

            if (ModifiedUserSettings != null)
                ModifiedUserSettings();
        }

        // ----------------------------------------------------------------------------------------------
        private void Display_VerticalGridDensityChange()
        {
            m_settings.graph.gridDensityY = m_view.GridDensityY;

            if (ModifiedUserSettings != null)
                ModifiedUserSettings();
        }

        // ----------------------------------------------------------------------------------------------
        private void Display_HorizontalTickPropertyChange()
        {
            m_settings.graph.tickMarksX = m_view.TickMarksX;

            if (ModifiedUserSettings != null)
                ModifiedUserSettings();
        }

        // ----------------------------------------------------------------------------------------------
        private void Display_VerticalTickPropertyChange()
        {
            m_settings.graph.tickMarksY = m_view.TickMarksY;

            if (ModifiedUserSettings != null)
                ModifiedUserSettings();
        }

        // -----------------------------------------------------------------------------------------------

        private void ChangeLineMarkerYAxisUnit(ushort markerIdx, Unit newUnit, int oldYAxisUnit)
        {
            // Hidden markers are left unconverted. A failed conversion sets Value to 0.
            if (m_view.m_lineMarker[markerIdx].Show)
            {
                try
                {
                    m_view.m_lineMarker[markerIdx].Value = (float)newUnit.ConvertValueTo(m_view.m_lineMarker[markerIdx].Value, oldYAxisUnit, 0.0, 0.0, 0.0);
                }
                catch (ConversionException)
                {
                    m_view.m_lineMarker[markerIdx].Value = 0;
                }
            }
        }

        // -----------------------------------------------------------------------------------------------
        private void ChangeLevelMarkerYAxisUnit(ushort markerIdx, Unit newUnit, int oldYAxisUnit)
        {
            // Only Value1 is converted. A hidden marker keeps its value in the old unit.
            if (m_view.m_levelMarker[markerIdx].Show)
            {
                double minY, maxY;
                float newValue = 0;
                // Convert current YAxisUnit to new unit
                double oldValue = m_view.m_levelMarker[markerIdx].Value1;
                try
                {
                    newValue = (float)newUnit.ConvertValueTo(oldValue, oldYAxisUnit, 0.0, 0.0, 0.0);
                }
                catch (ConversionException)
                {
                    // Falls back to the middle of axis 0. For example, MinY -60 and MaxY -20 give
                    // -40, which is then converted. This fallback call is outside the try, so a
                    // ConversionException raised here propagates to the caller.
                    maxY = m_view.MaxY(0); minY = m_view.MinY(0);
                    newValue = (float)newUnit.ConvertValueTo((minY + maxY) * 0.5, oldYAxisUnit, 0.0, 0.0, 0.0);
                }

                // Move the level marker
                m_view.m_levelMarker[markerIdx].MoveTo(newValue, 0);
            }
        }

        // ----------------------------------------------------------------------------------------------
        private void ChangeDisplayZoomRangeYAxisUnit_LimitedRange(Unit newUnit, int oldYAxisUnit)
        {
            // Convert current zoom range to new unit
            ChangeDisplayZoomRangeYAxisUnit(newUnit, oldYAxisUnit);

            // Convert current zoom range limit to new unit
            m_view.m_displaySettings.zoomRangeLimitY[0].min = ConvertValue((float)(m_view.m_displaySettings.zoomRangeLimitY[0].min), newUnit,
                oldYAxisUnit, -99.9f);
            // The limits use the same fallbacks as the zoom range: -99.9 for the minimum and 99.9
            // for the maximum.
            m_view.m_displaySettings.zoomRangeLimitY[0].max = ConvertValue((float)(m_view.m_displaySettings.zoomRangeLimitY[0].max), newUnit,
                oldYAxisUnit, 99.9f);
            
            // Adjust zoom range
            DataPlot.DisplaySettings displaySettings = m_view.m_displaySettings;
            // Clamps the converted range into the converted limits. For example, a range of -80 to
            // 10 with limits of -70 to 0 becomes -70 to 0.
            DisplayRange range = displaySettings.zoomRangeY[0];
            double limit = displaySettings.zoomRangeLimitY[0].min;
            if (range.min < limit)
                range.min = limit;
            
            limit = displaySettings.zoomRangeLimitY[0].max;
            if (range.max > limit)
                range.max = limit;

            // Reset the zoom range
            {
                // Applies zoomRangeY[0] to the left axis.
                DataPlotControl temp = m_view;
                DisplayRange r = temp.m_displaySettings.zoomRangeY[0];
                temp.SetLeftAxis(r.min, r.max, true);
            }
        }

        // ----------------------------------------------------------------------------------------------
        private void ChangeDisplayZoomRangeYAxisUnit_ManuallySetRange(Unit newUnit, int oldYAxisUnit)
        {
            // Convert current zoom range to new unit
            ChangeDisplayZoomRangeYAxisUnit(newUnit, oldYAxisUnit);

            // Reset the zoom range
            {
                DataPlotControl temp = m_view;
                // The range converted just above is applied to the left axis without any clamping
                // to limits.
                DisplayRange r = temp.m_displaySettings.zoomRangeY[0];
                temp.SetLeftAxis(r.min, r.max, true);
            }
        }

        // ----------------------------------------------------------------------------------------------
        private void ChangeDisplayZoomRangeYAxisUnit(Unit newUnit, int oldYAxisUnit)
        {
            // Converts both ends of the left-axis zoom range. An end that cannot be converted
            // becomes -99.9 for the minimum or 99.9 for the maximum.
            m_view.m_displaySettings.zoomRangeY[0].min = ConvertValue((float)m_view.m_displaySettings.zoomRangeY[0].min, newUnit, oldYAxisUnit, -99.9f);
            m_view.m_displaySettings.zoomRangeY[0].max = ConvertValue((float)m_view.m_displaySettings.zoomRangeY[0].max, newUnit, oldYAxisUnit, 99.9f);
        }
    }

}
