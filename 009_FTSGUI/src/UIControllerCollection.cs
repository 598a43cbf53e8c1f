/*
 * Sits between the plot controls, menu system, cursor view and settings row, creating one
 * sub-controller for each and fanning outside events out to them in a fixed order. The constructor
 * only stores the shared analysis collection, user settings and device manager, which are handed
 * on to each sub-controller. The Register methods must run before any event handler.
 * RegisterDisplays must come before RegisterMainMenu and RegisterTraces, and RegisterCursors must
 * come before RegisterTraces. Plot scale and bar-drag events from the primary plot come back
 * through the private handlers, which refresh cursors, the menu and the analysis markers.
 */
using FTSCommon;
using FTSGUI;
using DataPlot;
using LinePlot;

namespace FTSGUI
{
    //controller for menu, for display
    class UIControllerCollection : ControllerCollection
    {

        #region instance fields

        /// <summary>
        /// Set by RegisterDisplays. Most handlers use it with no null check, so they fail until
        /// displays are registered.
        /// </summary>
        DisplayController m_displayController;
        CursorDisplayController m_cursorController;
        /// <summary>
        /// Set by RegisterSettingsDisplay. RegisterTraces skips it while it is null, but the update
        /// handlers do not check it.
        /// </summary>
        SettingsRowController m_settingsController;
        /// <summary>
        /// Set by RegisterMainMenu. It stays null until then, and only RegisterTraces checks it.
        /// </summary>
        MainMenuController m_mainMenu;

        //settings and device manager needed for main menu control
        UserSettings m_settings;
        DeviceManager m_deviceMgr;
        AnalysisControllerCollection m_analysis;

        #endregion

        /// <summary>
        /// Only stores the shared objects. Every sub-controller field stays null until its matching
        /// Register call.
        /// </summary>
        public UIControllerCollection(AnalysisControllerCollection c, UserSettings us, DeviceManager dm)
        {
            m_analysis = c;
            m_settings = us;
            m_deviceMgr = dm;
        }
       
        #region event handlers
         
        /// <summary>
        /// Raised by OnModifiedUserSettings, which is wired to the display controller's event of
        /// the same kind in RegisterDisplays.
        /// </summary>
        public event UserInteractionNotification ModifiedUserSettings;

        public virtual void OnNewSpectrumArrived( ISpectrumDevice device )
        {
            m_mainMenu.UpdateCurrentSubMenu();
        }

        public virtual void OnTraceChange()
        {
            // Cursors are refreshed first, then the display sub-menu and the current sub-menu, and
            // finally the settings row.
            m_cursorController.OnTraceChange();
            m_mainMenu.UpdateSubMenu(MainMenuView.SubMenus.SUB_MENU_DISPLAY);
            m_mainMenu.UpdateCurrentSubMenu();
            m_settingsController.Update();
        }

        public virtual void OnPlotAxisChange()
        {
        }

        public void OnUpdateGraph(bool bRescaleX,
                               bool bRescaleY,
                               bool bRescaleY2)
        {
            m_displayController.UpdateDataDisplay(bRescaleX, bRescaleY, bRescaleY2);
            m_cursorController.UpdateDisplay();
        }

        public virtual void RegisterLevelMarkers(LevelMarkerCollection levelMarkers)
        {
            m_cursorController.RegisterLevelMarkers(levelMarkers);
        }

        public virtual void RegisterLineMarkers(LineMarkerCollection lineMarkers)
        {
            m_cursorController.RegisterLineMarkers(lineMarkers);
        }

        public virtual void RegisterMainMenu( MainMenuSystem menuSystem )
        {
            // This reads m_displayController, so RegisterDisplays must already have run or this
            // throws a null reference.
            m_mainMenu = new MainMenuController(menuSystem, m_settings);
            m_mainMenu.RegisterDisplays(m_displayController.GetPrimary(), m_displayController.GetSecondary());
            m_mainMenu.RegisterAnalysis(m_analysis);
            m_mainMenu.RegisterDeviceManager(m_deviceMgr);
        }

        public virtual void OnXAxisUnitChange(Unit newUnit)
        {
            m_displayController.OnXAxisUnitChange(newUnit);
            m_cursorController.OnTraceChange();
            m_mainMenu.OnXAxisUnitChange(newUnit);
        }

        public virtual void OnPrimaryYAxisUnitChange(Unit newUnit)
        {
            m_displayController.OnPrimaryYAxisUnitChange(newUnit);
            // The primary axis change re-reads traces for the cursors before redrawing them, while
            // the secondary change below only redraws.
            m_cursorController.OnTraceChange();
            m_cursorController.UpdateDisplay();
            m_mainMenu.OnPrimaryYAxisUnitChange(newUnit);
        }

        public virtual void OnSecondaryYAxisUnitChange( Unit newUnit )
        {
            m_displayController.OnSecondaryYAxisUnitChange(newUnit);
            m_cursorController.UpdateDisplay();
        }

        public virtual void OnAcquisitionSettingsChange()
        {
            m_settingsController.Update();
        }

        public virtual void OnUserSettingsChange()
        {
            m_displayController.OnUserSettingsChange();
            m_settingsController.Update();
        }

        public virtual void OnActiveInstrumentChange( ISpectrumDevice device )
        {
            m_mainMenu.UpdateCurrentSubMenu();
            // A new instrument reuses the display controller's user-settings refresh rather than a
            // separate path.
            m_displayController.OnUserSettingsChange();
            m_settingsController.Update();
        }

        public virtual void RestoreDefaultSettings()
        {
            m_displayController.RestoreDefaultSettings();
            m_mainMenu.UpdateCurrentSubMenu();
        }

        public void UpdateAcquisitionControls()
        {
            m_mainMenu.UpdateSweepMenu();
        }

        #endregion

        #region public instance methods

        public CursorDisplayController GetCursorController()
        {
            return m_cursorController;
        }

        public MainMenuController GetMainMenuController()
        {
            return m_mainMenu;
        }

        public void RegisterDisplays(DataPlotControl primary, LinePlotControl secondary)
        {
            // Calling this twice replaces the controller but subscribes the handlers again, so
            // each plot event would then be handled twice.
            DisplayController dC = new DisplayController(primary, secondary, m_analysis);
            m_displayController = dC;
            
            m_displayController.RegisterSettings(m_settings);
            m_displayController.ModifiedUserSettings += new UserInteractionNotification(OnModifiedUserSettings);

            // Only the primary plot's scale and bar events are hooked. The secondary plot raises
            // none here.
            primary.HorizontalChanged += new HorizontalScaleChangeHandle(OnHorizontalScaleChange);
            primary.VerticalChanged += new VerticalScaleChangeHandle(OnVerticalScaleChange);
            primary.VerticalBarChanged += new BarDragHandler(OnVerticalBarChanged);
            primary.HorizontalBarChanged += new BarDragHandler(OnHorizontalBarChanged);
        }

        public void RegisterTraces(TraceCollection traces)
        {
            // The display and cursor controllers are required. The menu and settings row are
            // optional, and any that are registered later do not receive these traces.
            m_displayController.RegisterTraces(traces);
            m_cursorController.RegisterTraces(traces);
            if (m_mainMenu != null) m_mainMenu.RegisterSpectrumTraces(traces);
            if (m_settingsController != null) m_settingsController.RegisterSpectrumTraces(traces);
        }

        public void RegisterData(DataCollection data)
        {
            // Needs both the display controller and the main menu to be registered already.
            m_displayController.RegisterData(data);
            m_mainMenu.RegisterData(data);
        }

        public void RegisterCursors(CursorView view, DataPlotControl plot)
        {
            CursorDisplayController controller = new CursorDisplayController(view , plot);
            m_cursorController = controller;
            view.RegisterController(controller);
            m_cursorController.RegisterUserSettings(m_settings);
        }

        public void RegisterSettingsDisplay(SettingsView view)
        {
            // If the view is not a SettingsRow, the cast yields null and that null is passed to
            // the constructor.
            SettingsRowController controller = new SettingsRowController(view as SettingsRow, m_deviceMgr);
            m_settingsController = controller;
            controller.RegisterUserSettings(m_settings);
        }

        public void OnUpdateCursors()
        {
            m_cursorController.OnTraceChange();
            m_cursorController.UpdateDisplay();
        }
        #endregion

        #region OnEvent Methods

        private void OnVerticalBarChanged(int barIndex, double value1, double value2, double value3)
        {
            // The bar index and values are ignored. The current line markers are re-read from the
            // display controller and given to the analysis collection.
            m_cursorController.UpdateDisplay();
            m_analysis.RegisterLineMarkers(m_displayController.GetLineMarkers());
        }

        private void OnHorizontalBarChanged(int barIndex, double value1, double value2, double value3)
        {
            // Horizontal bars are level markers, so these go to the analysis collection's
            // level-marker registration.
            m_cursorController.UpdateDisplay();
            m_analysis.RegisterLevelMarkers(m_displayController.GetLevelMarkers());
        }

        private void OnHorizontalScaleChange()
        {
            m_displayController.OnHorizontalScaleChange();
            m_mainMenu.OnHorizontalScaleChange();
        }

        private void OnVerticalScaleChange(uint display)
        {
            // The uint is narrowed to a byte. In an unchecked context a value of 256 would wrap to
            // 0, so only 0–255 map through unchanged.
            byte dataDisplayToModify = (byte)display;
            m_displayController.OnVerticalScaleChange(dataDisplayToModify);
            m_mainMenu.OnVerticalScaleChange(dataDisplayToModify);
        }

        private void OnModifiedUserSettings()
        {
            // The null check covers the case where nothing has subscribed to ModifiedUserSettings.
            if (ModifiedUserSettings != null)
                ModifiedUserSettings();
        }

        #endregion

    }
}
