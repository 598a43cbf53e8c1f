/*
 * Main window of the spectrum application. It receives the plot, overview plot, cursor panel,
 * settings row, menu, data and analysis objects through its setters, docks them, and wires their
 * events to the main view controller, the analysis manager and the trace collections. Device
 * events arrive on device threads and go through RunOnUIThread before the data collection stores
 * the new trace and the views redraw. Most user actions end with the same sequence: OnTraceChange
 * on the main view and the analysis controllers, then OnUpdateGraph and UpdateMenu. ShownTraces
 * picks the spectrum or interferogram collection from the user settings at every call, so each
 * handler follows the current mode.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using FTSCommon;
using DataPlot;
using LinePlot;

namespace FTSGUI
{
    /// <summary>
    /// The main window. Module1.main builds the models, controllers and views and hands them over
    /// through the Set methods; Setup then lays them out and joins them: the menu buttons, the
    /// settings row, the devices' data events and the analysis panels all meet here.
    /// </summary>
    internal partial class Form1 : ThorlabsPrintableForm, FTSGUIMainUserInterface
    {
        /// <summary>
        /// Central controller, set in the constructor, so it exists before any Set method or Setup
        /// runs.
        /// </summary>
        internal MainViewController m_mainView;
        internal DataPlotControl m_display;
        internal LinePlotControl m_secondaryDisplay;
        internal CursorPanel m_cursorPanel;
        internal SettingsRow m_settingsView;
        internal DataCollection m_data;
        internal AnalysisControllerCollection m_analysisControllers;
        internal AnalysisPanelCollection m_analysisViews;
        internal AnalysisManager m_analysisModels;
        internal MainMenuSystem m_menu;
        /// <summary>
        /// Null until a long-term test has been configured; each new test started from the menu
        /// replaces it.
        /// </summary>
        TimeSeriesController m_timeSeries;
        // Devices whose data events are already routed here.
        readonly List<ISpectrumDevice> m_connectedDevices = new List<ISpectrumDevice>();
        // The panel that shows each analysis type.
        readonly Dictionary<Type, AnalysisPanel_Main> m_panelOfAnalysis = new Dictionary<Type, AnalysisPanel_Main>();

        /// <summary>
        /// The main view is stored here; every other part arrives later through the Set methods.
        /// </summary>
        public Form1(MainViewController mainView)
        {
            m_mainView = mainView;
            InitializeComponent();
        }

        /// <summary>
        /// Reads the horizontal DPI from a temporary Graphics of this form, which the using block
        /// disposes once the value is read.
        /// </summary>
        public float GetScreenResolution_DPI()
        {
            using (Graphics g = CreateGraphics())
            {
                return g.DpiX;
            }
        }

        /// <summary>
        /// Each setter only stores its reference; nothing is laid out or connected until Setup
        /// runs.
        /// </summary>
        public void SetDisplay(DataPlotControl display) { m_display = display; }
        public void SetSecondaryDisplay(LinePlotControl display) { m_secondaryDisplay = display; }
        public void SetCursorPanel(CursorPanel panel) { m_cursorPanel = panel; }
        public void SetSettingsView(SettingsRow view) { m_settingsView = view; }
        public void SetDataCollection(DataCollection data) { m_data = data; }
        public void SetAnalysisControllers(AnalysisControllerCollection controllers) { m_analysisControllers = controllers; }
        public void SetAnalysisViews(AnalysisPanelCollection views) { m_analysisViews = views; }
        public void SetAnalysisModels(AnalysisManager models) { m_analysisModels = models; }
        public void SetMainMenuSystem(MainMenuSystem menu) { m_menu = menu; }

        /// <summary>
        /// Lays out the parts handed over by the Set methods and joins them. All Set methods must
        /// have run before.
        /// </summary>
        public void Setup()
        {
            // The settings are read once here and reused below for the plug-in list and the first
            // split-view choice.
            UserSettings settings = GlobalData.UserSettings();
            // Layout is suspended while the docked controls are added, so the form arranges them
            // once, at ResumeLayout(true).
            SuspendLayout();
            m_display.Dock = DockStyle.Fill;
            m_secondaryDisplay.Dock = DockStyle.Fill;
            // The main plot fills the first split panel and the overview plot the second;
            // SetSplitView collapses the second when option 0 is chosen.
            splitView.Panel1.Controls.Add(m_display);
            splitView.Panel2.Controls.Add(m_secondaryDisplay);
            // The cursor panel is a narrow column beside the plot; the menu and the settings row
            // take the height of their strips.
            m_cursorPanel.Dock = DockStyle.Left;
            m_settingsView.Dock = DockStyle.Bottom;
            m_menu.Dock = DockStyle.Top;
            // AutoSize with GrowAndShrink lets the menu and the settings strip take exactly the
            // height of their content, leaving the rest to the fill area.
            m_settingsView.AutoSize = m_menu.AutoSize = true;
            m_settingsView.AutoSizeMode = m_menu.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            Controls.Add(m_cursorPanel);
            Controls.Add(m_settingsView);
            Controls.Add(m_menu);
            // Docked controls are laid out from the last added, so the fill area comes first.
            Controls.SetChildIndex(splitView, 0);
            ResumeLayout(true);

            // The analysis manager gets both the whole data collection and the collection shown
            // now; OnSwitchIntSpecMode registers the shown one again when the mode changes.
            m_analysisModels.RegisterDataCollection(m_data);
            m_analysisModels.RegisterTraceCollection(ShownTraces());
            // The main view controller gets this form as its view, plus the analysis controllers,
            // data and shown traces, before any of its update methods are called below.
            m_mainView.RegisterView(this);
            m_mainView.RegisterAnalysis(m_analysisControllers);
            m_mainView.RegisterData(m_data);
            m_mainView.RegisterTraces(ShownTraces());
            // The analysis controllers work with the display's marker arrays; tsbMarker_Click and
            // MoveLineMarker register them again after each marker change.
            m_analysisControllers.RegisterLineMarkers(m_display.m_lineMarker);
            m_analysisControllers.RegisterLevelMarkers(m_display.m_levelMarker);
            // The menu controller keeps both collections, whichever one is shown.
            m_mainView.GetMainMenuController().RegisterSpectrumTraces(m_data.m_spectrumTraces);
            m_mainView.GetMainMenuController().RegisterInterferogramTraces(m_data.m_inteferogramTraces);

            // Only the mode switch is handled in this form; the other settings-row callbacks go
            // straight to the main view controller.
            m_settingsView.OnSwitchIntSpecMode = OnSwitchIntSpecMode;
            m_settingsView.OnSwitchDisplayScaling = m_mainView.OnUserChangeYAxisScaling;
            m_settingsView.OnChangeXAxisUnit = m_mainView.OnUserChangeXAxisUnit;
            m_settingsView.OnChangePowerMode = m_mainView.OnUserChangePowerMode;
            m_settingsView.OnChangeApodisationType = m_mainView.OnUserChangeApodizationType;

            // These three come after the registrations above because their handlers use the menu,
            // the analysis panels and controllers, and the shown traces.
            SetupAnalysisPanels();
            SetupMenuConnections();
            SetupTraceLabels();
            // The status bar shows the last message; a click on it opens the log of all of them.
            statusStrip.ShowItemToolTips = true;
            statusLabel.ToolTipText = "Click for the system message log";
            statusLabel.Click += delegate { new TraceLogDialog().Show(this); };

            // Every device listed from now on gets its data events routed here.
            GlobalData.DeviceManager().OnActiveInstrumentChanged += OnDeviceListChanged;
            // The plug-in settings saved last time are passed in; OnFormClosing writes the
            // plug-ins' configuration back into the same field.
            GlobalData.DeviceManager().InitializeDeviceList(settings.pluginsSettings);

            // ShowingZoomOutSpectrum wins over ShowingZoomOutInterferogram: both set gives option
            // 1, only the interferogram flag gives 2, neither gives 0.
            SetSplitView(settings.ShowingZoomOutSpectrum ? 1 : (settings.ShowingZoomOutInterferogram ? 2 : 0));
            // With everything connected, the controller refreshes from settings and traces, and
            // the graph is drawn with all three flags set.
            m_mainView.OnUserSettingsChange();
            m_mainView.OnTraceChange();
            m_mainView.OnUpdateGraph(true, true, true);
            ShowStatusMessage("Ready");
        }

        /// <summary>
        /// The settings are written once more on exit, together with the plug-ins' configuration.
        /// </summary>
        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            // The base handler runs first, so a close that it cancels leaves the settings file
            // untouched.
            base.OnFormClosing(e);
            if (e.Cancel) return;
            // the devices' own settings (each plug-in's Configuration) go into the file too
            GlobalData.UserSettings().pluginsSettings = GlobalData.DeviceManager().GetConfigurationOfPlugins();
            // A new file handler writes the global settings, which now include the plug-in
            // configuration just collected.
            new UserSettingsFileHandler(GlobalData.UserSettings()).WriteSettings();
        }

        /// <summary>
        /// Chosen afresh on each call from IsShowingSpectrum, so holders of the result, such as the
        /// trace labels, the main view and the analysis manager, must be given the other collection
        /// when the mode switches.
        /// </summary>
        internal TraceCollection ShownTraces()
        {
            return GlobalData.UserSettings().IsShowingSpectrum ? m_data.m_spectrumTraces : m_data.m_inteferogramTraces;
        }

        #region analysis panels
        void SetupAnalysisPanels()
        {
            AnalysisPanelCollection v = m_analysisViews;
            // EnableAnalysis and the screenshot look panels up in this dictionary by analysis
            // type, so every type that can be switched on needs an entry here.
            m_panelOfAnalysis[typeof(WavemeterAnalysis)] = v.wavemeter;
            m_panelOfAnalysis[typeof(CoherenceAnalysis)] = v.coherence;
            m_panelOfAnalysis[typeof(DetectorSignalAnalysis)] = v.signal;
            m_panelOfAnalysis[typeof(OSNRAnalysis)] = v.OSNR;
            m_panelOfAnalysis[typeof(PowerAnalysis)] = v.power;
            m_panelOfAnalysis[typeof(StatisticsAnalysis)] = v.statistics;
            m_panelOfAnalysis[typeof(PeakTrackAnalysis)] = v.peakTrack;
            m_panelOfAnalysis[typeof(ValleyTrackAnalysis)] = v.valleyTrack;
            m_panelOfAnalysis[typeof(ColorAnalysis)] = v.color;
            m_panelOfAnalysis[typeof(FixedMarkerAnalysis)] = v.fixedMarker;
            foreach (AnalysisPanel_Main panel in m_panelOfAnalysis.Values)
            {
                // Panels start hidden; EnableAnalysis shows one when its analysis is switched on.
                panel.Visible = false;
                // The height leaves 24 pixels of the analysis area free, and DockStyle.None keeps
                // the fixed width instead of stretching the panel.
                panel.Size = new Size(782, analysisArea.Height - 24);   // the panels' designed width
                panel.Dock = DockStyle.None;
                // A panel's own quit raises OnQuitAnalysis with its analysis type, which switches
                // that analysis off through EnableAnalysis.
                panel.OnQuitAnalysis += OnAnalysisQuit;
                analysisArea.Controls.Add(panel);
            }
            // The peak and valley tables report the row picked; the handlers read that row's
            // position from the matching analysis result.
            v.peakTrack.AddFixedMarkerHere += OnAddFixedMarkerAtPeak;
            v.peakTrack.MoveMovableMarkersHere += OnMoveMarkersToPeak;
            v.valleyTrack.AddFixedMarkerHere += OnAddFixedMarkerAtValley;
            v.valleyTrack.MoveMovableMarkersHere += OnMoveMarkersToValley;
        }

        void OnAnalysisQuit(Type analysisType)
        {
            EnableAnalysis(analysisType, false);
        }

        /// <summary>
        /// Switches one analysis on or off: the model runs it, its panel and menu button follow.
        /// </summary>
        void EnableAnalysis(Type analysisType, bool enable)
        {
            // Returns at once when the state already matches, so repeated calls neither run the
            // model updates again nor redraw.
            if (m_analysisModels.IsEnabled(analysisType) == enable) return;
            if (analysisType == typeof(FixedMarkerAnalysis))
            {   // once disabled, the update finds no analyser and clears the markers
                m_analysisModels.EnableFixedMarker(enable);
                m_analysisModels.Update_FixedMarkers();
            }
            else
                m_analysisModels.EnableAnalysis(analysisType, enable);
            // The whole analysis area is visible only while at least one mode is enabled, so
            // hiding the last panel also hides the area.
            m_panelOfAnalysis[analysisType].Visible = enable;
            analysisArea.Visible = m_analysisModels.IsEnabled_AnyMode();
            // Menu buttons are matched by their Tag, which holds the analysis Type;
            // AnalysisButton_Click reads the same tag.
            foreach (ToolStripItem item in m_menu.tb_Analysis.Items)
            {
                if (analysisType.Equals(item.Tag)) ((ToolStripButton)item).Checked = enable;
            }
            // The controllers refresh first, then the graph and the menu, so the redraw sees the
            // new analysis state.
            m_analysisControllers.OnTraceChange();
            m_mainView.OnUpdateGraph();
            m_mainView.UpdateMenu();
        }

        /// <summary>
        /// Each of these four turns a table row into an x position through ExtremePosition, then
        /// adds a fixed marker there or moves line marker 0 there.
        /// </summary>
        void OnAddFixedMarkerAtPeak(uint row) { AddFixedMarker(ExtremePosition(typeof(PeakTrackData), row)); }
        void OnAddFixedMarkerAtValley(uint row) { AddFixedMarker(ExtremePosition(typeof(ValleyTrackData), row)); }
        void OnMoveMarkersToPeak(uint row) { MoveLineMarker(ExtremePosition(typeof(PeakTrackData), row)); }
        void OnMoveMarkersToValley(uint row) { MoveLineMarker(ExtremePosition(typeof(ValleyTrackData), row)); }

        /// <summary>
        /// Takes the latest result of the given type from the analysis manager and indexes its
        /// Position list by row; both peak and valley track data are read as extreme-point results.
        /// </summary>
        double ExtremePosition(Type resultType, uint row)
        {
            return ((ExtremePointAnalysisResult)m_analysisModels.m_result.GetResult(resultType)).Position[row];
        }
        #endregion

        #region devices
        /// <summary>
        /// Called after each rebuild of the device list: routes the data events of every device
        /// not yet connected.
        /// </summary>
        void OnDeviceListChanged(ISpectrumDevice activeDevice)
        {
            // The whole device list is walked on each call; m_connectedDevices keeps a device from
            // being subscribed twice, which would deliver each of its spectra twice.
            foreach (ISpectrumDevice device in GlobalData.DeviceManager().GetAllSpectrumDevices())
            {
                if (m_connectedDevices.Contains(device)) continue;
                m_connectedDevices.Add(device);
                // A device may offer spectrum acquisition, interferogram acquisition, both or
                // neither; each interface gets its own subscriptions.
                ISpectrumAcquisitionDevice acq = device as ISpectrumAcquisitionDevice;
                if (acq != null)
                {
                    acq.OnRetrievedSpectrum += OnDeviceSpectrum;
                    acq.OnTemporaryAcquisitionError += OnAcquisitionError;
                    // Temporary and fatal errors are handled alike: the message goes to the status
                    // bar and the acquisition buttons are refreshed.
                    acq.OnFatalAcquisitionError += OnAcquisitionError;
                }
                IInterferogramAcquisitionDevice igram = device as IInterferogramAcquisitionDevice;
                if (igram != null) igram.OnRetrievedInterferogram += OnDeviceInterferogram;
            }
            // The event may come from a non-UI thread, so the acquisition controls are refreshed
            // through RunOnUIThread.
            RunOnUIThread(m_mainView.UpdateAcquisitionControls);
        }

        // While a script runs, it hands each spectrum over itself (OP_AcquireSingleSpectrum).
        void OnDeviceSpectrum(ISpectrumDevice device)
        {
            // IsBusy is read when the event arrives; a spectrum that comes while a script runs is
            // left to the script.
            if (!GlobalData.ScriptEngine().IsBusy) OnAcquiredSpectrum(device);
        }

        /// <summary>
        /// Interferograms are always passed on, whether or not a script runs.
        /// </summary>
        void OnDeviceInterferogram(ISpectrumDevice device)
        {
            OnAcquiredInterferogram(device);
        }

        void OnAcquisitionError(ISpectrumDevice device, string message)
        {
            RunOnUIThread(delegate
            {
                ShowStatusMessage(message);
                m_mainView.UpdateAcquisitionControls();
            });
        }

        /// <summary>
        /// Device events come from the devices' threads; the work is done on the UI thread.
        /// </summary>
        void RunOnUIThread(MethodInvoker work)
        {
            // BeginInvoke queues the work and returns at once, so the device thread does not wait;
            // on the UI thread the work runs directly.
            if (InvokeRequired)
                BeginInvoke(work);
            else
                work();
        }
        #endregion

        #region FTSGUIMainUserInterface
        public void OnAcquiredSpectrum(ISpectrumDevice device)
        {
            // The whole update runs on the UI thread because it touches the display and the data
            // collection.
            RunOnUIThread(delegate
            {
                // Taken before the data changes: while the plot shows no arrays, the first
                // spectrum redraws with all three flags set; later spectra redraw with them
                // cleared.
                bool first = m_display.DisplayedArrayNum == 0;
                // Returns the number of traces that took the spectrum, reported in the status
                // message below.
                uint updated = m_data.OnNewSpectrum(device);
                // The long-term test analyses the spectrum before the analysis panels start their
                // background searches on the same analyses; a closed test's controller is spent.
                if (m_timeSeries != null && m_timeSeries.IsRunning) m_timeSeries.OnNewSpectrumArrived(device);
                // In interferogram view the spectrum is stored, but the main view and the analysis
                // controllers are not told; the menu controller and the graph always are.
                if (GlobalData.UserSettings().IsShowingSpectrum)
                {
                    m_mainView.OnNewSpectrum();
                    m_mainView.OnTraceChange();
                    m_analysisControllers.OnNewSpectrumArrived(device);
                }
                m_mainView.GetMainMenuController().OnNewSpectrumArrived(device);
                m_mainView.OnUpdateGraph(first, first, first);
                m_mainView.UpdateAcquisitionControls();
                // Example: a spectrum stored in two traces reports "stored in 2 trace(s)" after
                // the device's model string.
                ShowStatusMessage(String.Format("Spectrum from {0} stored in {1} trace(s)", device.GetDeviceModel(), updated));
            });
        }

        public void OnAcquiredInterferogram(ISpectrumDevice device)
        {
            RunOnUIThread(delegate
            {
                // Stored in every case; the main view's trace list is refreshed only while
                // interferograms are shown.
                m_data.OnNewInterferogram(device);
                m_mainView.OnNewInterferogram();
                m_analysisControllers.OnNewInterferogramArrived(device);
                if (GlobalData.UserSettings().IsShowingInterferogram) m_mainView.OnTraceChange();
                m_mainView.OnUpdateGraph();
            });
        }

        /// <summary>
        /// Both mode changes reuse the main view's new-interferogram path, run on the UI thread.
        /// </summary>
        public void OnSensitivityModeChanged(ISpectrumDevice device)
        {
            RunOnUIThread(m_mainView.OnNewInterferogram);
        }

        public void OnResolutionModeChanged(ISpectrumDevice device)
        {
            RunOnUIThread(m_mainView.OnNewInterferogram);
        }

        public void OnRawTraceLoaded(ushort traceIndex, bool rescaleGraph)
        {
            RunOnUIThread(delegate
            {
                // A trace read from a file or restored by undo holds its own units; it is shown in the displayed ones.
                if (!ShownTraces().IsEmpty(traceIndex) && !ShownTraces().IsInterferogram(traceIndex))
                    ConvertToSpectrumView(ShownTraces().GetTraceData(traceIndex));
                // The loaded trace becomes active before the redraw, so the trace labels and
                // analyses follow it.
                ShownTraces().ActiveTraceIdx = traceIndex;
                m_mainView.OnTraceChange();
                m_analysisControllers.OnTraceChange();
                // rescaleGraph is false after undo or redo and true when the replay dialog loads a
                // trace.
                m_mainView.OnUpdateGraph(rescaleGraph, rescaleGraph, rescaleGraph);
            });
        }

        /// <summary>
        /// A spectrum comes in its own units; it is shown in the units of the spectrum view.
        /// </summary>
        static void ConvertToSpectrumView(TraceData data)
        {
            // The x values are converted first, then the y values with the scaling and power mode
            // of the spectrum display.
            UserSettings settings = GlobalData.UserSettings();
            data.ConvertXAxisDataTo(settings.spectrumDisplay.m_xAxisUnit);
            data.ConvertYAxisDataTo(settings.yAxisScaling, settings.spectrumDisplay.yAxisPowerMode);
        }

        public void ShowStatusMessage(string status)
        {
            // Goes through RunOnUIThread, so device events and other threads can post messages
            // too.
            RunOnUIThread(delegate { statusLabel.Text = status; });
        }

        public bool SetTraceNum(uint newTraceNum)
        {
            // Accepts 1 to MAX_CHANNELS; 0 or a larger count returns false without touching the
            // settings or the traces.
            if (newTraceNum == 0 || newTraceNum > (uint)TraceCollection.MAX_CHANNELS) return false;
            // The settings, both trace collections, the data collection's settings and the label
            // bar are all resized, so the spectrum and interferogram views keep the same number of
            // traces.
            GlobalData.UserSettings().trace.Number = newTraceNum;
            m_data.m_spectrumTraces.SetCapacity(newTraceNum);
            m_data.m_inteferogramTraces.SetCapacity(newTraceNum);
            m_data.RegisterUserSettings(GlobalData.UserSettings());
            traceLabels.ChangeTraceLabelNum((ushort)newTraceNum);
            m_mainView.OnTraceChange();
            m_mainView.OnUpdateGraph();
            return true;
        }

        /// <summary>
        /// The mode's runtime type is the key, so it must be one of the types mapped in
        /// SetupAnalysisPanels.
        /// </summary>
        public void EnableAnalysisMode(IAnalysisMode mode, bool enable)
        {
            EnableAnalysis(mode.GetType(), enable);
        }
        #endregion

        #region views
        /// <summary>
        /// The trace label bar shows the shown traces; it polls them for changes when the
        /// application is idle, and its requests are carried out here.
        /// </summary>
        void SetupTraceLabels()
        {
            traceLabels.SetTraceCollection(ShownTraces());
            traceLabels.ChangeTraceLabelNum(ShownTraces().Count());
            // UpdateDisplay runs each time the application's message queue becomes empty.
            Application.Idle += delegate { traceLabels.UpdateDisplay(); };
            // The common redraw order: the main view and the analysis controllers see the changed
            // traces, then the graph is drawn.
            TraceChangeHandler redraw = delegate { m_mainView.OnTraceChange(); m_analysisControllers.OnTraceChange(); m_mainView.OnUpdateGraph(); };
            traceLabels.TraceChange += redraw;
            traceLabels.OnTraceVisibilityChange += redraw;
            traceLabels.OnTraceAxisChange += delegate { m_mainView.OnUpdateGraph(false, true, true); };
            traceLabels.OnTraceUpdateOptionChange += delegate(ushort idx)
            {
                // A trace calculated from others is computed at once; it follows them from now on.
                UserSettings s = GlobalData.UserSettings();
                // The x unit is passed only in spectrum view and null for interferograms; the y
                // scaling and power mode are passed either way.
                ShownTraces().Calculate(idx, s.IsShowingSpectrum ? s.xAxisUnit : null, s.yAxisScaling, s.spectrumDisplay.yAxisPowerMode);
                redraw(idx, true);
            };
            traceLabels.OnChangeActiveTrace += delegate { redraw(ShownTraces().ActiveTraceIdx, true); };
            traceLabels.OnTraceNameChanged += delegate { m_mainView.OnUpdateGraph(); };
            traceLabels.OnRequestClearTrace += delegate(ushort idx, bool redrawRequired)
            {
                ShownTraces().Clear(idx);
                redraw(idx, redrawRequired);
            };
            traceLabels.LoadSaveTrace += delegate(ushort idx, int load)
            {
                // load 0 saves the trace; any other value makes that trace active and opens the
                // file dialog, which loads into the active trace.
                if (load == 0) { new SaveTraceController(this, ShownTraces()).Save(idx); return; }
                ShownTraces().ActiveTraceIdx = idx;
                LoadTrace();
            };
            traceLabels.AddRemoveTrace += delegate(ushort idx, bool add)
            {
                if (!add) ShownTraces().RemoveTrace(idx);
                // Adding asks for one slot more than Count returns; removing deletes the trace
                // first and then sets the count to whatever Count returns afterwards.
                SetTraceNum(add ? ShownTraces().Count() + 1u : ShownTraces().Count());
            };
        }

        /// <summary>
        /// Spectrum or interferogram: the plot, controllers and analyses change to the other trace
        /// set (the settings row has already switched the settings).
        /// </summary>
        void OnSwitchIntSpecMode()
        {
            // Every holder of the shown collection is given the newly chosen one; averaging is
            // offered only in spectrum view.
            TraceCollection traces = ShownTraces();
            m_mainView.RegisterTraces(traces);
            m_analysisModels.RegisterTraceCollection(traces);
            traceLabels.SetTraceCollection(traces);
            traceLabels.EnableAverage(GlobalData.UserSettings().IsShowingSpectrum);
            m_mainView.OnUserSettingsChange();
            m_mainView.OnUpdateGraph(true, true, true);
        }

        /// <summary>
        /// 0 normal view, 1 split view with the spectrum overview, 2 the interferogram overview.
        /// </summary>
        void SetSplitView(int option)
        {
            // ShowingZoomOutSpectrum is true only for option 1; option 2 sets
            // ShowingZoomOutInterferogram, and no option here clears that flag.
            UserSettings settings = GlobalData.UserSettings();
            settings.ShowingZoomOutSpectrum = (option == 1);
            if (option == 2) settings.ShowingZoomOutInterferogram = true;
            // Option 0 collapses the overview panel; 1 and 2 show it.
            splitView.Panel2Collapsed = (option == 0);
            // The combo box is written only when it differs and the index is within its items, so
            // a change made in the box itself does not set it again.
            if (m_menu.cbSplitView.SelectedIndex != option && option < m_menu.cbSplitView.Items.Count)
                m_menu.cbSplitView.SelectedIndex = option;
            m_mainView.OnUpdateGraph();
        }

        /// <summary>
        /// A user change is also recorded through OnModifiedUserSettings; the call from Setup skips
        /// this.
        /// </summary>
        void cbSplitView_SelectedIndexChanged(object sender, EventArgs e)
        {
            SetSplitView(m_menu.cbSplitView.SelectedIndex);
            m_mainView.OnModifiedUserSettings();
        }

        /// <summary>
        /// The screenshot is drawn from the display, cursor panel, settings row and the visible
        /// analysis panels into a new bitmap of the requested size, which the caller receives.
        /// </summary>
        protected override Bitmap RenderScreenShotToGraphics(uint width, uint height)
        {
            ImageRenderer renderer = new ImageRenderer();
            renderer.settings = GlobalData.UserSettings();
            renderer.display = m_display;
            renderer.cursorPanel = m_cursorPanel;
            renderer.statusRow = m_settingsView;
            foreach (AnalysisPanel_Main panel in m_panelOfAnalysis.Values)
            {
                if (panel.Visible) renderer.AddAnalysisPanel(panel);
            }
            Bitmap bitmap = new Bitmap((int)width, (int)height);
            using (Graphics g = Graphics.FromImage(bitmap))
            {
                renderer.RenderScreenShot(g, width, height);
            }
            return bitmap;
        }

        /// <summary>
        /// Collapsing hides all eight strips; expanding shows only the strip that is current in the
        /// menu.
        /// </summary>
        void ToggleMenuCollapse()
        {
            m_mainView.IsMainMenuCollapsed = !m_mainView.IsMainMenuCollapsed;
            foreach (ToolStrip strip in new ToolStrip[] { m_menu.tb_Sweep, m_menu.tb_File, m_menu.tb_Display, m_menu.tb_Level, m_menu.tb_Marker, m_menu.tb_Math, m_menu.tb_Analysis, m_menu.tb_Help })
            {
                strip.Visible = !m_mainView.IsMainMenuCollapsed && strip == m_menu.m_curToolStrip;
            }
        }

        /// <summary>
        /// Full screen drops the border and covers the bounds of the screen the form is on; leaving
        /// it restores a sizable border and maximises the window instead of restoring the earlier
        /// size.
        /// </summary>
        void ToggleFullScreen()
        {
            m_mainView.IsFullScreen = !m_mainView.IsFullScreen;
            if (m_mainView.IsFullScreen)
            {
                FormBorderStyle = FormBorderStyle.None;
                Bounds = Screen.FromControl(this).Bounds;
            }
            else
            {
                FormBorderStyle = FormBorderStyle.Sizable;
                WindowState = FormWindowState.Maximized;
            }
        }
        #endregion

        #region menu
        void SetupMenuConnections()
        {
            MainMenuSystem m = m_menu;
            m.OnShowSetupDialog += ShowSetupDialog;
            // Collapse/expand and expand alone both flip the same collapsed flag.
            m.OnCollapseExpandMenus += ToggleMenuCollapse;
            m.OnExpandMenus += ToggleMenuCollapse;
            m.OnToggleFullScreen += ToggleFullScreen;
            m.OnSaveActiveTrace += delegate { new SaveTraceController(this, ShownTraces()).Save(ShownTraces().ActiveTraceIdx); };
            m.OnExportActiveTrace += delegate { new SaveTraceController(this, ShownTraces()).Export(ShownTraces().ActiveTraceIdx); };
            m.OnSaveAllTraces += SaveAllTraces;
            m.OnClearAllTraces += ClearAllTraces;
            m.OnLoadTrace += LoadTrace;
            m.OnPrintScreen += PrintForm;
            m.SaveScreenShot += SaveScreenshot;
            m.OnShowReplayDialog += ShowReplayDialog;
            m.cbSplitView.SelectedIndexChanged += cbSplitView_SelectedIndexChanged;

            m.tsbSingle.Click += tsbSingle_Click;
            m.tsbRepeat.Click += tsbRepeat_Click;
            // Rebuilds the device list with the stored plug-in settings; devices found again are
            // routed by OnDeviceListChanged.
            m.tsbSearchForSpectrometers.Click += delegate { GlobalData.DeviceManager().InitializeDeviceList(GlobalData.UserSettings().pluginsSettings); };
            // The device dialog is modal; the acquisition buttons are refreshed once it closes.
            m.tsbViewDeviceDialog.Click += delegate { new DeviceDialog().ShowDialog(this); m_mainView.UpdateAcquisitionControls(); };
            m.tsbViewSingleValueDeviceDialog.Click += delegate { new SingleValueDeviceDialog().Show(this); };
            m.tsbPulsedAcquisition.Click += delegate { m_mainView.RunScript(new StandardScriptGenerator().GetPulsedMeasurementScript(this, GlobalData.DeviceManager().GetActiveOSA())); };
            m.tsbCollectBackground.Click += tsbCollectBackground_Click;
            // The list is rebuilt each time the drop-down opens, so presets saved, renamed or
            // deleted since the last opening appear.
            m.tsbLoadAcquisitionSettings.DropDownOpening += delegate { FillAcquisitionSettingsList(); };
            m.tsbSaveAcquisitionSettings.Click += delegate
            {   // the preset holds the instruments' present settings
                // A copy of the global settings is used, so putting the plug-in configuration into
                // it leaves the live settings as they are.
                UserSettings settings = new UserSettings(GlobalData.UserSettings());
                settings.pluginsSettings = GlobalData.DeviceManager().GetConfigurationOfPlugins();
                new SaveAcquisitionSettingsDialog(settings).ShowDialog(this);
            };

            foreach (ToolStripButton marker in new ToolStripButton[] { m.tsbMarker1, m.tsbMarker2, m.tsbMarker3, m.tsbMarker4 })
                marker.Click += tsbMarker_Click;
            // These four share the cached m_markerSearch, so repeated presses advance; left and
            // right start from the position of line marker 0.
            m.tsbPeakFindMovableMarker.Click += delegate { MoveLineMarker(() => MarkerSearch().FindNextPeak()); };
            m.tsbValleyFindMovableMarker.Click += delegate { MoveLineMarker(() => MarkerSearch().FindNextValley()); };
            m.tsbMovableMarkerSearchLeft.Click += delegate { MoveLineMarker(() => MarkerSearch().FindNextPeakLeft(m_display.m_lineMarker[0].Position)); };
            m.tsbMovableMarkerSearchRight.Click += delegate { MoveLineMarker(() => MarkerSearch().FindNextPeakRight(m_display.m_lineMarker[0].Position)); };
            // Marking every peak or valley uses a fresh search each time, so it starts from the
            // beginning.
            m.tsbPeakFindMarker.Click += delegate { AddFixedMarkersAtAll(search => search.FindNextPeak()); };
            m.tsbValleyFindMarker.Click += delegate { AddFixedMarkersAtAll(search => search.FindNextValley()); };
            m.tsbAddFixedMarker.Click += delegate { AddFixedMarker(m_display.m_lineMarker[0].Position); };
            m.tsbRemoveFixedMarker.Click += tsbRemoveFixedMarker_Click;
            // Clearing switches the fixed-marker analysis off, which removes its markers as noted
            // in EnableAnalysis.
            m.tsbClearFixedMarkers.Click += delegate { EnableAnalysis(typeof(FixedMarkerAnalysis), false); m_mainView.OnUpdateGraph(); };

            // Module1.GetController picks the controller for each of these buttons from the
            // sender.
            foreach (ToolStripItem item in new ToolStripItem[] { m.tsbAddNoise, m.tsbApodise, m.tsbCurveFit, m.tsbCutSpectrum,
                m.tsbDerivative, m.tsbInvert, m.tsbResample, m.tsbStitch, m.tsbSmooth, m.tsbZeroOut, m.tsbPhaseCorrectInterferogram,
                m.tsbSyntheticSpectrum_QuickSetItem[0] })
                item.Click += MathButton_Click;
            m.tsbSpectrumMath.Click += delegate { RunTraceOperation(new AdvancedTraceMathController()); };
            m.tsbCalculateSpectrum.Click += delegate { CalculateSpectrum(); };
            // AfterUndoRedo reloads the returned trace only when the index is zero or more; the
            // menu is refreshed either way.
            m.tsbUndo.Click += delegate { AfterUndoRedo(ShownTraces().Undo()); };
            m.tsbRedo.Click += delegate { AfterUndoRedo(ShownTraces().Redo()); };

            // Only items whose Tag is a Type are analysis buttons; other items on the strip get no
            // handler here.
            foreach (ToolStripItem item in m.tb_Analysis.Items)
            {
                if (item.Tag is Type) item.Click += AnalysisButton_Click;
            }
            m.tsbTimeSeries.Click += tsbTimeSeries_Click;

            m.tsbSaveImage.Click += delegate { SaveScreenshot(); };
            m.tsbPrint.Click += delegate { PrintForm(); };
            m.tsbReplay.Click += delegate { ShowReplayDialog(); };
        }

        /// <summary>
        /// The shortcuts that the menu's tooltips promise; each presses its button when it can be
        /// pressed.
        /// </summary>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            ToolStripItem button = null;
            switch (keyData)
            {
                // Keys are matched as whole combinations, so Control+Shift+S falls only to the
                // save-all case and not to Control+S.
                case Keys.Control | Keys.R: button = m_menu.tsbRepeat; break;
                case Keys.Control | Keys.N: button = m_menu.tsbSingle; break;
                case Keys.Control | Keys.S: button = m_menu.tsbSaveSingleTrace; break;
                case Keys.Control | Keys.Shift | Keys.S: button = m_menu.tsbSaveAll; break;
                case Keys.Control | Keys.O: button = m_menu.tsbLoad; break;
                case Keys.Control | Keys.P: button = m_menu.tsbPrint; break;
                case Keys.Control | Keys.Z: button = m_menu.tsbUndo; break;
                case Keys.Control | Keys.Y: button = m_menu.tsbRedo; break;
                case Keys.Control | Keys.D1: button = m_menu.tsbMarker1; break;
                case Keys.Control | Keys.D2: button = m_menu.tsbMarker2; break;
                case Keys.Control | Keys.D3: button = m_menu.tsbMarker3; break;
                case Keys.Control | Keys.D4: button = m_menu.tsbMarker4; break;
            }
            // A mapped key returns true even when its button is disabled, so the key is consumed
            // and not passed on to the focused control.
            if (button != null && m_menu != null)
            {
                // The strips refresh their enabled state only while shown.
                m_mainView.GetMainMenuController().UpdateSubMenu(MainMenuView.SubMenus.SUB_MENU_SWEEP);
                m_mainView.GetMainMenuController().UpdateSubMenu(MainMenuView.SubMenus.SUB_MENU_MARKER);
                m_mainView.GetMainMenuController().UpdateSubMenu(MainMenuView.SubMenus.SUB_MENU_MATH);
                m_mainView.GetMainMenuController().UpdateSubMenu(MainMenuView.SubMenus.SUB_MENU_FILE);
                if (button.Enabled) button.PerformClick();
                return true;
            }
            return base.ProcessCmdKey(ref msg, keyData);
        }

        void tsbSingle_Click(object sender, EventArgs e)
        {
            // The same button starts a single acquisition or cancels one already running; the
            // buttons are refreshed afterwards.
            IAcquisitionDevice device = GlobalData.DeviceManager().GetActiveIAcquisitionDevice();
            if (device.IsRunningSingleAcquisition())
                device.CancelAcquisition();
            else
                device.StartSingleAcquisition();
            m_mainView.UpdateAcquisitionControls();
        }

        void tsbRepeat_Click(object sender, EventArgs e)
        {
            // The repeat button starts or cancels continuous acquisition in the same way; the
            // long-term test also calls it to start its sweep.
            IAcquisitionDevice device = GlobalData.DeviceManager().GetActiveIAcquisitionDevice();
            if (device.IsRunningContinuousAcquisition())
                device.CancelAcquisition();
            else
                device.StartContinuousAcquisition();
            m_mainView.UpdateAcquisitionControls();
        }

        void tsbCollectBackground_Click(object sender, EventArgs e)
        {
            // Toggles background correction for the active spectrum device only.
            ISpectrumDevice device = GlobalData.DeviceManager().GetActiveISpectrumDevice();
            m_data.EnableBackgroundCorrectionForDevice(device, !m_data.IsEnabledBackgroundCorrection(device));
            m_mainView.UpdateAcquisitionControls();
        }

        /// <summary>
        /// Lists the saved acquisition settings under the load button; a click applies one to the
        /// settings and the instruments. Rename and Delete list them once more.
        /// </summary>
        void FillAcquisitionSettingsList()
        {
            // The library is read from disk before listing, so presets saved since the last
            // opening appear.
            AcquisitionSettingsLibrary library = GlobalData.AcquisitionSettingsLibrary();
            library.LoadFromDisk();
            m_menu.tsbLoadAcquisitionSettings.DropDownItems.Clear();
            // The quick-set array is replaced with one item per preset; an empty library gives an
            // empty array and no Rename or Delete entries.
            m_menu.tsbLoadAcquisitionSettings_QuickSetItem = new ToolStripMenuItem[library.Count()];
            ToolStripMenuItem rename = new ToolStripMenuItem("Rename"), delete = new ToolStripMenuItem("Delete");
            for (uint i = 0; i < library.Count(); i++)
            {
                // A copy of i for the closures; the for loop's variable is shared across
                // iterations, so capturing it would give every item the final count.
                uint index = i;
                string description = library.GetItem(i).Description();
                ToolStripMenuItem item = new ToolStripMenuItem(description);
                item.Click += delegate
                {   // the traces change to the preset's units first, as from the settings row
                    // The preset's units go through the same main-view handlers as the settings
                    // row, so existing traces are converted before the rest of the preset is
                    // copied into the global settings and the plug-ins.
                    UserSettings preset = library.GetUserSettings(index);
                    m_mainView.OnUserChangeXAxisUnit(preset.xAxisUnit.ToInt());
                    m_mainView.OnUserChangeYAxisScaling(preset.yAxisScaling);
                    m_mainView.OnUserChangePowerMode(preset.spectrumDisplay.yAxisPowerMode);
                    library.ApplyElement(index, GlobalData.UserSettings());
                    GlobalData.DeviceManager().UpdatePluginConfigurations(GlobalData.UserSettings().pluginsSettings);
                    m_mainView.OnUserSettingsChange();
                };
                m_menu.tsbLoadAcquisitionSettings_QuickSetItem[i] = item;
                rename.DropDownItems.Add(description, null, delegate
                {
                    QuerySelectionDialog query = new QuerySelectionDialog();
                    query.Query = "New name of " + description;
                    query.Mode = 3;
                    // Renaming or deleting changes the library only; the menu shows it at its next
                    // opening.
                    if (query.ShowDialog(this) == DialogResult.OK) library.RenameElement(index, query.SelectedString);
                });
                delete.DropDownItems.Add(description, null, delegate
                {
                    if (MessageBox.Show("Delete the settings " + description + "?", "Delete", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                        library.DeleteElement(index);
                });
            }
            m_menu.tsbLoadAcquisitionSettings.DropDownItems.AddRange(m_menu.tsbLoadAcquisitionSettings_QuickSetItem);
            if (library.Count() > 0)
                m_menu.tsbLoadAcquisitionSettings.DropDownItems.AddRange(new ToolStripItem[] { new ToolStripSeparator(), rename, delete });
        }

        // One search for the line-marker buttons, so that each press goes on to the next peak or valley.
        MovableMarkerSearch m_markerSearch;

        /// <summary>
        /// The cached search is created once and given the current units on each use, so a unit
        /// change does not restart it.
        /// </summary>
        MovableMarkerSearch MarkerSearch()
        {
            if (m_markerSearch == null) m_markerSearch = NewMarkerSearch();
            m_markerSearch.SetXAxisUnit(GlobalData.UserSettings().xAxisUnit);
            // The y unit is taken from axis 0.
            m_markerSearch.SetYAxisUnit(GlobalData.UserSettings().get_yAxisUnit(0));
            return m_markerSearch;
        }

        /// <summary>
        /// Used both to create the cache and for the one-off searches of AddFixedMarkersAtAll.
        /// </summary>
        MovableMarkerSearch NewMarkerSearch()
        {
            MovableMarkerSearch search = new MovableMarkerSearch(m_analysisModels, GlobalData.UserSettings());
            search.SetXAxisUnit(GlobalData.UserSettings().xAxisUnit);
            search.SetYAxisUnit(GlobalData.UserSettings().get_yAxisUnit(0));
            return search;
        }

        /// <summary>
        /// Markers 1 and 2 are line markers, 3 and 4 level markers; a hidden one appears in the
        /// displayed region, a shown one is hidden.
        /// </summary>
        void tsbMarker_Click(object sender, EventArgs e)
        {
            MainMenuSystem m = m_menu;
            // Zoom area 0 gives the x range and the first axis's y range; area 1, read below,
            // gives the second axis's y range.
            RectangleF zoom = m_display.get_ZoomArea(0);
            if (sender == m.tsbMarker1 || sender == m.tsbMarker2)
            {
                // Marker 1 appears at one third of the shown x range and marker 2 at two thirds.
                // Example: a range from 1500 to 1600 puts marker 1 at 1533.3 and marker 2 at
                // 1566.7.
                int i = (sender == m.tsbMarker1) ? 0 : 1;
                LineMarker marker = m_display.m_lineMarker[i];
                if (marker.Show) marker.Show = false;
                else marker.EnableAt(zoom.Left + zoom.Width * (i + 1) / 3.0);
                m_analysisControllers.RegisterLineMarkers(m_display.m_lineMarker);
            }
            else
            {
                int i = (sender == m.tsbMarker3) ? 0 : 1;
                LevelMarker marker = m_display.m_levelMarker[i];
                // Level markers 3 and 4 appear at one and two thirds of the height, on each of the
                // two y axes.
                RectangleF zoom2 = m_display.get_ZoomArea(1);
                if (marker.Show) marker.Show = false;
                else marker.EnableAt(zoom.Top + zoom.Height * (i + 1) / 3.0, zoom2.Top + zoom2.Height * (i + 1) / 3.0);
                m_analysisControllers.RegisterLevelMarkers(m_display.m_levelMarker);
            }
            // Redraw, cursor readouts and menu follow each marker change.
            m_display.ForceUpdate();
            m_mainView.OnUpdateCursors();
            m_mainView.UpdateMenu();
        }

        // The searches throw when there is no peak/valley to go to; that is reported in the status bar.
        void MoveLineMarker(Func<double> search)
        {
            // Exceptions from the search and from moving the marker are shown as status text and
            // do not leave the click handler.
            try { MoveLineMarker(search()); }
            catch (Exception e) { ShowStatusMessage(e.Message); }
        }

        /// <summary>
        /// Only line marker 0 moves; EnableAt is the same call tsbMarker_Click uses to show a
        /// hidden marker.
        /// </summary>
        void MoveLineMarker(double position)
        {
            m_display.m_lineMarker[0].EnableAt(position);
            m_analysisControllers.RegisterLineMarkers(m_display.m_lineMarker);
            m_display.ForceUpdate();
            m_mainView.OnUpdateCursors();
            m_mainView.UpdateMenu();
        }

        // The search steps through every peak (valley) and comes back to the first one.
        void AddFixedMarkersAtAll(Func<MovableMarkerSearch, double> next)
        {
            // The loop stops when the search returns the first position again; if the search
            // throws, the markers added so far stay and the message is shown.
            try
            {
                MovableMarkerSearch search = NewMarkerSearch();
                double first = next(search);
                AddFixedMarker(first);
                // Example: peaks at 10, 20 and 30 give markers at 10, 20 and 30, and the fourth
                // call, returning 10, ends the loop.
                for (double p = next(search); p != first; p = next(search)) AddFixedMarker(p);
            }
            catch (Exception e) { ShowStatusMessage(e.Message); }
        }

        void AddFixedMarker(double position)
        {
            // Enabling first makes sure the fixed-marker analysis is on; when it already is,
            // EnableAnalysis returns at once.
            EnableAnalysis(typeof(FixedMarkerAnalysis), true);
            // The marker belongs to the active trace, with its position narrowed to float.
            m_analysisControllers.GetFixedMarkerController().AddMarker(ShownTraces().ActiveTraceIdx, (float)position);
            m_mainView.OnUpdateGraph();
            m_mainView.UpdateMenu();
        }

        void tsbRemoveFixedMarker_Click(object sender, EventArgs e)
        {
            FixedMarker markers = m_analysisControllers.GetFixedMarkerController().GetMarkerData();
            // Removes the stored marker nearest to line marker 0; with no markers only the redraw
            // happens.
            if (markers != null && markers.position != null && markers.position.Count > 0)
                m_analysisControllers.GetFixedMarkerController().RemoveMarker(markers.GetNearestMarker(m_display.m_lineMarker[0].Position));
            m_mainView.OnUpdateGraph();
            m_mainView.UpdateMenu();
        }

        void MathButton_Click(object sender, EventArgs e)
        {
            RunTraceOperation(Module1.GetController(m_menu, sender));
        }

        /// <summary>
        /// Runs one trace operation on the shown traces; the region operations also get the
        /// markers and the displayed range.
        /// </summary>
        void RunTraceOperation(ManualTraceManipulationController operation)
        {
            operation.RegisterTraces(ShownTraces());
            operation.RegisterGUIInterface(this);
            operation.RegisterSettings(GlobalData.UserSettings());
            ManualTraceMathManipulationController_XAxisRegion region = operation as ManualTraceMathManipulationController_XAxisRegion;
            if (region != null)
            {
                region.RegisterLineMarkers(m_display.m_lineMarker);
                region.RegisterDisplaySettings(m_display.m_displaySettings);
                region.RegisterFixedMarkers(m_analysisControllers.GetFixedMarkerController().GetMarkerData());
            }
            // The redraw follows only when Run returns true.
            if (operation.Run())
            {
                m_mainView.OnTraceChange();
                m_analysisControllers.OnTraceChange();
                m_mainView.OnUpdateGraph();
            }
        }

        /// <summary>
        /// Int->Spec: the active interferogram becomes, with the active instrument's spectrum
        /// calculation settings, the spectrum trace of the same letter.
        /// </summary>
        void CalculateSpectrum()
        {
            // The active interferogram's index is also the index of the destination spectrum
            // trace.
            ushort idx = m_data.m_inteferogramTraces.ActiveTraceIdx;
            try
            {
                // The transform is disposed after the calculation, whether it finishes or throws.
                using (InterferogramToSpectrum transform = new InterferogramToSpectrum())
                {
                    transform.SetSpectrometerIndex(GlobalData.DeviceManager().GetActiveOSA().SpecIndex);
                    transform.SetData((TraceData_Interferogram)m_data.m_inteferogramTraces.GetTraceData(idx));
                    transform.Calculate();
                    // The spectrum trace is pushed onto the undo stack before it is overwritten,
                    // so Undo can bring it back.
                    m_data.m_spectrumTraces.PushUndo(idx);
                    m_data.m_spectrumTraces.SetData(idx, transform.GetCalculateSpectrum());
                }
                // The calculated spectrum is converted to the spectrum view's units after it is
                // stored.
                ConvertToSpectrumView(m_data.m_spectrumTraces.GetTraceData(idx));
                ShowStatusMessage("Spectrum calculated into spectrum trace " + Trace.GetLetterStringFromIndex(idx));
            }
            catch (Exception e)
            {
                // Any exception from the lookups, the cast or the transform ends here as a status
                // message.
                ShowStatusMessage(e.Message);
            }
        }

        void AfterUndoRedo(int traceIdx)
        {
            if (traceIdx >= 0) OnRawTraceLoaded((ushort)traceIdx, false);
            m_mainView.UpdateMenu();
        }

        void AnalysisButton_Click(object sender, EventArgs e)
        {
            // The button's Tag holds the analysis Type; a click flips that analysis's state.
            Type analysisType = (Type)((ToolStripItem)sender).Tag;
            EnableAnalysis(analysisType, !m_analysisModels.IsEnabled(analysisType));
        }

        void tsbTimeSeries_Click(object sender, EventArgs e)
        {
            // One test at a time: a click while one runs is ignored.
            if (m_timeSeries != null && m_timeSeries.IsRunning) return;
            FTSTimeSeries.LongTermTest experiment = new FTSTimeSeries.LongTermTest();
            TimeSeriesSetupController setup = new TimeSeriesSetupController(m_analysisModels, GlobalData.DeviceManager());
            setup.RegisterLongTermTest(experiment);
            // The dialog starts from the configuration saved last time and stores the new one only
            // on OK.
            setup.Configuration = GlobalData.UserSettings().GetDialogConfiguration(typeof(TimeSeriesSetupController));
            TimeSeriesSetupWindow window = new TimeSeriesSetupWindow();
            window.AddController(setup);
            if (window.ShowDialog(this) != DialogResult.OK) return;
            GlobalData.UserSettings().StoreDialogConfiguration(typeof(TimeSeriesSetupController), setup.Configuration);
            // A new controller is made for each test and registered with the menu controller.
            m_timeSeries = new TimeSeriesController(experiment, m_analysisModels);
            // The test records from the active device's repeat sweep, started with it and on Continue.
            m_timeSeries.OnStartLongTermTest = delegate { if (!GlobalData.DeviceManager().GetActiveIAcquisitionDevice().IsRunningContinuousAcquisition()) tsbRepeat_Click(null, null); };
            // The exit callback may come from another thread, so the menu refresh goes through
            // RunOnUIThread.
            m_timeSeries.OnExitLongTermTest = delegate { RunOnUIThread(m_mainView.UpdateMenu); };
            m_mainView.GetMainMenuController().RegisterLongTermController(m_timeSeries);
            m_timeSeries.StartLongTermExperiment(this);
            m_mainView.UpdateMenu();
        }

        /// <summary>
        /// Each non-empty shown trace is saved through the same controller; empty ones are skipped.
        /// </summary>
        void SaveAllTraces()
        {
            SaveTraceController saver = new SaveTraceController(this, ShownTraces());
            for (ushort i = 0; i < ShownTraces().Count(); i++)
            {
                if (!ShownTraces().IsEmpty(i)) saver.Save(i);
            }
        }

        void ClearAllTraces()
        {
            if (MessageBox.Show("Clear all traces?", "Clear All", MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes) return;
            // Every slot of the shown collection is cleared, then the graph is redrawn with all
            // three flags set.
            for (ushort i = 0; i < ShownTraces().Count(); i++)
            {
                ShownTraces().Clear(i);
            }
            m_mainView.OnTraceChange();
            m_analysisControllers.OnTraceChange();
            m_mainView.OnUpdateGraph(true, true, true);
        }

        void LoadTrace()
        {
            OpenFileDialog dialog = new OpenFileDialog();
            dialog.Filter = "Spectrum files|*.spf2|All files|*.*";
            if (dialog.ShowDialog(this) != DialogResult.OK) return;
            LoadTraceFromFileController loader = new LoadTraceFromFileController();
            loader.RegisterTraces(ShownTraces());
            loader.RegisterGUIInterface(this);
            loader.RegisterSettings(GlobalData.UserSettings());
            loader.RegisterFileName(dialog.FileName);
            // The file goes into the active trace, with multi-trace mode switched on.
            loader.SetDestinationTrace(ShownTraces().ActiveTraceIdx);
            loader.EnableMultiTraceMode(true);
            loader.Run();
        }

        void ShowReplayDialog()
        {
            ReplayDialog dialog = new ReplayDialog();
            // The dialog reports each loaded trace index; OnRawTraceLoaded makes that trace active
            // and redraws with the flags set.
            dialog.m_traces = ShownTraces();
            dialog.m_gui = this;
            dialog.TraceLoaded += delegate(uint trace) { OnRawTraceLoaded((ushort)trace, true); };
            dialog.Show(this);
        }

        void ShowSetupDialog()
        {
            SetupWindow dialog = new SetupWindow();
            dialog.m_userSettings = GlobalData.UserSettings();
            dialog.m_spectrumTraces = m_data.m_spectrumTraces;
            dialog.m_interferogramTraces = m_data.m_inteferogramTraces;
            dialog.m_analysis = m_analysisModels;
            // The setup dialog is read-only while any device is acquiring.
            dialog.m_isReadOnly = GlobalData.DeviceManager().AnyExistingDeviceIsRunningAcquisition();
            dialog.ChangeUserSettings += delegate(UserSettings oldSettings)
            {
                // SetTraceNum runs only when the trace count changed, so the collections are
                // resized only then.
                if (oldSettings.trace.Number != GlobalData.UserSettings().trace.Number) SetTraceNum(GlobalData.UserSettings().trace.Number);
                m_mainView.OnUserSettingsChange();
                m_mainView.OnUpdateGraph();
            };
            dialog.RestoreDefaultSettings += m_mainView.RestoreDefaultSettings;
            // Disposing it detaches its device panel from the instrument's events.
            using (dialog) dialog.ShowDialog(this);
        }
        #endregion
    }
}
