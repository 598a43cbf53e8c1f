using System;
using System.ComponentModel;
using System.Windows.Forms;
using FTSCommon;
using FTSScripting;

namespace FTSGUI
{
    /// <summary>
    /// Signature shared by the X, primary Y and secondary Y unit-change events.
    /// </summary>
    internal delegate void UnitChangedNotification(Unit value0);

    /// <summary>
    /// An instance of this class handles the propagation of local user events
    /// according to the instance of the UIControllerCollection currently held
    /// in the controller. Subclasses of UIControllerCollection impose different
    /// behaviours for each user interface type.
    /// 
    /// In essence it does all the heavy lifting in terms of perforing all of the
    /// predominant behaviours in the aspects relating to acquisition, analysis,
    /// display, and configuration. It handles all of the above in conjunction with
    /// its collaborators from the ControllerCollection framework.
    /// </summary>
    partial class MainViewController
    {
        /// <summary>Event invoked when the user wants to change the X-Axis units</summary>
        /// <param name="value0">the new X-axis unit</param>
        public event UnitChangedNotification OnXAxisUnitChange;
        /// <summary>Event invoked when the user wants to change the primary Y-Axis units</summary>
        /// <param name="value0">the new Primary Y-axis unit</param>
        public event UnitChangedNotification OnPrimaryYAxisUnitChange;
        /// <summary>Event invoked when the user wants to change the secondary Y-Axis units</summary>
        /// <param name="value0">the new Secondary Y-axis unit</param>
        public event UnitChangedNotification OnSecondaryYAxisUnitChange;

        UIControllerCollection m_uiControllers;
        TraceCollectionController m_traceController;
        AnalysisControllerCollection m_analysis;
        FTSLibController m_libController;
        FTSCommon.DataCollection m_dataCollection;
        public bool IsMainMenuCollapsed;
        public bool IsFullScreen;
        ThorlabsPrintableForm m_view;
        private ScriptInformationDialog m_scriptDialog;
        UserSettingsWriter m_settingsWriter;
        public MainViewController(UIControllerCollection uiControllers)
        {
            m_uiControllers = uiControllers;
            // Any settings modification reported by the UI controllers is written out straight
            // away.
            m_uiControllers.ModifiedUserSettings += new UserInteractionNotification(OnModifiedUserSettings);
            m_traceController = new TraceCollectionController();
            m_settingsWriter = new FTSCommon.UserSettingsWriter();
            m_libController = new FTSLibController();
            IsMainMenuCollapsed = false;
            IsFullScreen = false;

            // The completion handler closes the script dialog when RunScript has created one.
            GlobalData.ScriptEngine().RunWorkerCompleted += OnScriptCompleted;
        }

        public void RegisterAnalysis(AnalysisControllerCollection c)
        {
            m_analysis = c;
            // Peak, valley, OSNR and fixed-marker results all trigger a redraw without rescaling axes.
            m_analysis.GetPeakTrackController().OnDataChange += OnUpdateGraph;
            m_analysis.GetValleyTrackController().OnDataChange += OnUpdateGraph;
            m_analysis.GetOSNRController().OnDataChange += OnUpdateGraph;
            m_analysis.GetFixedMarkerController().OnDataChange += OnUpdateGraph;
        }

        public void RegisterTraces(TraceCollection A_0)
        {
            m_traceController.RegisterTraces(A_0);
            m_uiControllers.RegisterTraces(A_0);
            // RegisterAnalysis must have been called before this, otherwise m_analysis is null
            // here.
            m_analysis.OnTraceChange();
        }

        public void RegisterData(FTSCommon.DataCollection A_0)
        {
            m_dataCollection = A_0;
            m_uiControllers.RegisterData(A_0);
        }

        public void RegisterView(ThorlabsPrintableForm A_0)
        {
            m_view = A_0;
        }

        //*************************************
        // ControllerCollection Methods
        //*************************************

        /// <summary>
        /// Updates the controllers effected by a change the traces collection. Traces
        /// are "added" when importing log files in "overlay" mode or when a new spectrum
        /// is collected. 
        /// </summary>
        public virtual void OnTraceChange()
        {
            m_uiControllers.OnTraceChange();
        }

        /// <summary>
        /// Updates the controllers effected by the acquisition of a new interferogram
        /// </summary>
        public void OnNewInterferogram()
        {
            m_uiControllers.OnAcquisitionSettingsChange();
        }

        public void OnNewSpectrum()
        {
            // The primary axis takes the unit the new spectrum was converted to (settings start in counts).
            TraceCollection traces = m_dataCollection.m_spectrumTraces;
            Unit unit = traces.IsEmpty(traces.ActiveTraceIdx) ? null : traces.GetTraceData(traces.ActiveTraceIdx).GetYAxisUnit();
            if (null != unit && unit.ToInt() != GlobalData.UserSettings().get_yAxisUnit(0).ToInt())
                ApplyNewPrimaryYAxisUnit(unit, GlobalData.UserSettings().get_yAxisUnit(0));
        }

        /// <summary>
        /// Updates the Graph. It is invoked by events such as point-tracking, importing log-files, 
        /// optical signal to noise ratio calculations, or the throwing of new traces in the collection.
        /// </summary>
        /// <param name="bRescaleX">A bool indicating whether the x-axis needs rescaling</param>
        /// <param name="bRescaleY">A bool indicating whether the y-axis needs rescaling</param>
        /// <param name="bRescaleY2">A bool indicating whether the y2-axis needs rescaling</param>
        public void OnUpdateGraph(bool bRescaleX, bool bRescaleY, bool bRescaleY2)
        {
            m_uiControllers.OnUpdateGraph(bRescaleX, bRescaleY, bRescaleY2);
        }
        public void OnUpdateGraph()
        {
            m_uiControllers.OnUpdateGraph(false, false, false);
        }

        public void OnUpdateCursors()
        {
            m_uiControllers.OnUpdateCursors();
        }

        /// <summary>
        /// Event driven in response to user input. Invoked when the user wants
        /// to change the units of the X-Axis
        /// </summary>
        /// <param name="value0">the newly requested X-Axis unit</param>
        protected void raise_OnXAxisUnitChange(Unit value0)
        {
            // The delegate is copied to a local so a handler removed between the null check and
            // the call cannot cause a null invocation.
            UnitChangedNotification handler = OnXAxisUnitChange;
            if (handler != null)
            {
                handler(value0);
            }
        }

        /// <summary>
        /// Event driven in response to user input. Invoked when the user wants
        /// to change the units of the primary Y-Axis
        /// </summary>
        /// <param name="value0">the newly requested primary Y-Axis unit</param>
        protected void raise_OnPrimaryYAxisUnitChange(Unit value0)
        {
            UnitChangedNotification handler = OnPrimaryYAxisUnitChange;
            if (handler != null)
            {
                handler(value0);
            }
        }

        /// <summary>
        /// Event driven in response to user input. Invoked when the user wants
        /// to change the units of the secondary Y-Axis
        /// </summary>
        /// <param name="value0">the newly requested secondary Y-Axis unit</param>
        protected void raise_OnSecondaryYAxisUnitChange(Unit value0)
        {
            UnitChangedNotification handler = OnSecondaryYAxisUnitChange;
            if (handler != null)
            {
                handler(value0);
            }
        }

        /// <summary>
        /// Event driven in response to user input. Invoked when the user wants to
        /// change the scaling of the Y-Axis Unit. The current units of the Y-Axis
        /// will determine whether the Y-Axis unit needs to be changes between linear and
        /// logarithmic units when this method is invoked.
        /// </summary>
        /// <param name="newScaling">the newly requested scaling of the Y-Axis</param>
        public void OnUserChangeYAxisScaling(FTSCommon.AXIS_SCALING newScaling)
        {
            // Scaling changes are ignored while an interferogram is displayed.
            if (!GlobalData.UserSettings().IsShowingInterferogram)
            {
                // These read the current axis units before the scaling is stored, and are passed
                // below as the old units.
                Unit newYAxisUnit = GlobalData.UserSettings().get_yAxisUnit(0);
                Unit newY2AxisUnit = GlobalData.UserSettings().get_yAxisUnit(1);
                GlobalData.UserSettings().yAxisScaling = newScaling;
                // The traces are converted first, then the axis units stored for axes 0 and 1 are
                // read back and applied, with the units captured above as the previous values.
                m_traceController.OnUserChangeYAxisScaling(newScaling);
                this.ApplyNewPrimaryYAxisUnit(GlobalData.UserSettings().get_yAxisUnit(0), newYAxisUnit);
                this.ApplyNewSecondaryYAxisUnit(GlobalData.UserSettings().get_yAxisUnit(1), newY2AxisUnit);
            }
        }

        /// <summary>
        /// Event driven in response to user input. Invoked when the user wants to
        /// change the power mode of the Y-Axis Unit. The current units of the Y-Axis
        /// will determine how power mode is handled
        /// </summary>
        /// <param name="newPowerMode">the newly requested scaling of the Y-Axis</param>
        public void OnUserChangePowerMode(AXIS_POWER_MODE newPowerMode)
        {
            // The mode is stored before the traces are converted and before the new axis units are
            // derived from it.
            GlobalData.UserSettings().spectrumDisplay.yAxisPowerMode = newPowerMode;
            m_traceController.OnUserChangePowerMode(newPowerMode);

            Unit newYAxisUnit = ChangeYAxisPowerMode_GetNewYAxisUnit(0, GlobalData.UserSettings().spectrumDisplay.yAxisPowerMode, GlobalData.UserSettings());
            Unit newY2AxisUnit = ChangeYAxisPowerMode_GetNewYAxisUnit(1, GlobalData.UserSettings().spectrumDisplay.yAxisPowerMode, GlobalData.UserSettings());

            // A null result means the axis needs no new unit, so it is left unchanged.
            if (null != newYAxisUnit)
                ApplyNewPrimaryYAxisUnit(newYAxisUnit, GlobalData.UserSettings().spectrumDisplay.m_yAxisUnit);

            if (null != newY2AxisUnit)
                ApplyNewSecondaryYAxisUnit(newY2AxisUnit, GlobalData.UserSettings().spectrumDisplay.m_y2AxisUnit);

            // Settings are saved even when neither axis unit changed, so the new power mode
            // persists.
            m_settingsWriter.Write(GlobalData.UserSettings());
        }

        /// <summary>
        /// Event driven in response to user input. Invoked when the user wants to
        /// change the X-Axis Unit. This method will determine whether the requested
        /// unit can be allowed. It will be denied when a user has selected a display with 
        /// a display Axis Property which denies the change.
        /// </summary>
        /// <param name="newXAxisUnit">the newly requested X-axis Unit</param>
        public void OnUserChangeXAxisUnit(int newXAxisUnit)
        {
            UserSettings settings = GlobalData.UserSettings();
            // The int comes from the user's menu selection and is turned into a Unit before
            // validation.
            FTSCommon.Unit newUnit = FTSCommon.Unit.Create(newXAxisUnit);

            bool bSetNewXAxisUnit = true;

            if (settings.IsShowingSpectrum)
            {
                // While a spectrum is shown, units not allowed on a spectral X axis are rejected
                // silently.
                if (false == UnitProperties.IsLegalSpectrumXaxisUnit(newUnit))
                {
                    bSetNewXAxisUnit = false;
                }
            }

            // X-unit changes are never applied while an interferogram is shown.
            if (bSetNewXAxisUnit && !settings.IsShowingInterferogram)
            {
                Unit oldUnit = Unit.Create(GlobalData.UserSettings().xAxisUnit.ToInt());
                ApplyNewXAxisUnit(Unit.Create(newXAxisUnit), oldUnit);
            }
        }

        public void OnUserChangeApodizationType(int newApodizationType)
        {
            FTSCommon.OSADevice spec = GlobalData.DeviceManager().GetActiveOSA();
            if (null != spec)
            {
                // The apodisation type is sent to the native library as a byte, so values above
                // 255 are truncated.
                Module1.FTS_SetAcquisitionOption_ApodisationType(spec.SpecIndex, (byte)newApodizationType);
                m_settingsWriter.Write(GlobalData.UserSettings());
                m_uiControllers.OnAcquisitionSettingsChange();
            }
        }

        public void OnUserChangeActiveInstrument(FTSCommon.ISpectrumDevice A_0)
        {
            m_uiControllers.OnActiveInstrumentChange(A_0);
            m_analysis.OnActiveInstrumentChange(A_0);
        }

        public void StartSingleAcquisition()
        {
        }

        public void OnScriptStarted()
        {
        }

        public void OnUserSettingsChange()
        {
            m_uiControllers.OnUserSettingsChange();
            m_analysis.OnUserSettingsChange();
            m_settingsWriter.Write(GlobalData.UserSettings());
        }

        public UIController GetCursorController()
        {
            return m_uiControllers.GetCursorController();
        }

        public void UpdateMenu()
        {
            m_uiControllers.GetMainMenuController().UpdateCurrentSubMenu();
        }

        public MainMenuController GetMainMenuController()
        {
            return m_uiControllers.GetMainMenuController();
        }

        public void RestoreDefaultSettings()
        {
            m_uiControllers.RestoreDefaultSettings();
        }

        public void OnModifiedUserSettings()
        {
            m_settingsWriter.Write(GlobalData.UserSettings());
        }

        public void UpdateAcquisitionControls()
        {
            m_uiControllers.UpdateAcquisitionControls();
        }

        public void RunScript(FTSScript newScript)
        {
            try
            {
                // The dialog is created and shown before the script starts, because the completion
                // handler closes it.
                this.m_scriptDialog = new ScriptInformationDialog(GlobalData.ScriptEngine());
                this.m_scriptDialog.Show(this.m_view);
                GlobalData.ScriptEngine().RunScript(newScript);
                this.UpdateAcquisitionControls();
            }
            catch (Exception ex)
            {
                MessageBox.Show(string.Concat("Failed to run script. Error returned was: ", ex.Message), "Error running script", MessageBoxButtons.OK, MessageBoxIcon.Hand);

                // If the dialog was created before the failure it is closed, so no stale progress
                // window stays open.
                if (null != this.m_scriptDialog)
                {
                    this.m_scriptDialog.Close();
                    this.m_scriptDialog = null;
                }
            }
        }

        /// <summary>
        /// Determines whether the requested scaling change will be allowed. This is determined by the display
        /// settings enforced by the user unit selection.
        /// </summary>
        /// <param name="newScaling">The requested scaling mode, either logarithmic or linear</param>
        /// <param name="settings">The user settings which are enforcing limits on the acceptability of the request</param>
        /// <returns>A bool indicating when the requested scaling is allowed</returns>
        bool CanChangeToThisYAxisScaling(FTSCommon.AXIS_SCALING newScaling, UserSettings settings)
        {
            bool bAllow = true;

            if (settings.IsShowingInterferogram)
            {
                bAllow = false;
            }

            return bAllow;
        }

        bool CanSetThisXAxisUnit(FTSCommon.Unit newXAxisUnit, UserSettings settings)
        {
            if (settings.IsShowingSpectrum)
            {
                if (false == UnitProperties.IsLegalSpectrumXaxisUnit(newXAxisUnit))
                {
                    return false;
                }
            }

            if (settings.IsShowingInterferogram)
            {
                return false;
            }
            return true;
        }

        void ApplyNewXAxisUnit(Unit newUnit, Unit oldUnit)
        {
            // The setting is stored first so the collaborators notified below read the new unit.
            GlobalData.UserSettings().xAxisUnit = newUnit;

            this.m_libController.OnXAxisUnitChange(newUnit);
            this.m_traceController.OnXAxisUnitChange(newUnit);
            // The analysis controller reads the unit back from settings, which already holds
            // newUnit at this point.
            this.m_analysis.OnXAxisUnitChange(GlobalData.UserSettings().xAxisUnit);
            this.m_uiControllers.OnXAxisUnitChange(newUnit);

            GlobalData.UserSettings().xAxisUnit = GlobalData.UserSettings().xAxisUnit;

            // The unit is also copied into whichever display profile is active, so it is restored
            // when that view is shown again.
            if (GlobalData.UserSettings().IsShowingInterferogram)
            {
                GlobalData.UserSettings().interferogramDisplay.m_xAxisUnit = GlobalData.UserSettings().xAxisUnit;
            }
            else
            {
                GlobalData.UserSettings().spectrumDisplay.m_xAxisUnit = GlobalData.UserSettings().xAxisUnit;
            }
            this.m_settingsWriter.Write(GlobalData.UserSettings());
        }

        void ApplyNewPrimaryYAxisUnit(Unit newUnit, Unit oldUnit)
        {
            // The unit is stored for axis 0 before notifying, then the settings are saved last.
            GlobalData.UserSettings().set_yAxisUnit(0, newUnit);

            this.m_libController.OnPrimaryYAxisUnitChange(newUnit);
            m_uiControllers.OnPrimaryYAxisUnitChange(newUnit);
            this.m_analysis.OnPrimaryYAxisUnitChange(newUnit);
            if (OnPrimaryYAxisUnitChange != null)
                this.OnPrimaryYAxisUnitChange(newUnit);
            this.m_settingsWriter.Write(GlobalData.UserSettings());
        }

        void ApplyNewSecondaryYAxisUnit(Unit newUnit, Unit oldUnit)
        {
            // Axis 1 is the secondary Y axis; the trace controller's handler for it is empty, so
            // trace data is not converted here.
            GlobalData.UserSettings().set_yAxisUnit(1, newUnit);
            this.m_traceController.OnSecondaryYAxisUnitChange(newUnit);
            this.m_analysis.OnSecondaryYAxisUnitChange(newUnit);
            this.m_uiControllers.OnSecondaryYAxisUnitChange(newUnit);
            if (null != (OnSecondaryYAxisUnitChange))
                this.OnSecondaryYAxisUnitChange(newUnit);
            this.m_settingsWriter.Write(GlobalData.UserSettings());
        }

        /// <summary>
        /// The unit the given Y axis takes in the new power mode, or null when the mode leaves it
        /// unchanged (for example a unit that is no optical power).
        /// </summary>
        Unit ChangeYAxisPowerMode_GetNewYAxisUnit(int axis, AXIS_POWER_MODE powerMode, UserSettings settings)
        {
            Unit oldUnit = settings.get_yAxisUnit((byte)axis);
            UnitConversions conversions = new UnitConversions();
            Unit newUnit = (AXIS_POWER_MODE.POWER_DENSITY == powerMode) ? conversions.GetNormalizedEquivalent(oldUnit) : conversions.GetNonNormalizedEquivalent(oldUnit);
            return (newUnit.ToInt() == oldUnit.ToInt()) ? null : newUnit;
        }

        void OnScriptCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // A script started some other way leaves m_scriptDialog null, so there is nothing to
            // close.
            if (null != this.m_scriptDialog)
            {
                this.m_scriptDialog.Close();
                this.m_scriptDialog = null;
            }
            this.m_uiControllers.UpdateAcquisitionControls();
        }
    }
}
