/*
 * Starts a Windows Forms program for an instrument library and holds the native entry points and
 * small helpers it uses. Main installs exception handlers, runs the window that CreateMainWindow
 * builds, and cleans up every device once that window closes. CreateMainWindow calls
 * SetupUserSettings first, which reads or resets the shared settings held by GlobalData. It then
 * registers the device plug-ins and wires the analysis models, controllers, panels, plot views and
 * menu into Form1 before calling Form1.Setup. The remaining helpers handle screen size, dBm
 * conversion, combo-box selection and mapping a menu button to a trace-manipulation controller.
 */
using System;
using System.Runtime.InteropServices;
using System.Security;
using System.Threading;
using System.Windows.Forms;
using FTSCommon;
using FTSGUI;
using LinePlot;

internal class Module1
{
    [DllImport("User32.dll")]
    public static extern void SetWindowPos(IntPtr hwnd, IntPtr hwndInsertAfter, int X, int Y, int width, int height, uint flags);

    /// <summary>
    /// With the standard Win32 indices, 0 returns the primary screen width in pixels and 1 returns
    /// its height; the two helpers below rely on that.
    /// </summary>
    [DllImport("User32.dll")]
    public static extern int GetSystemMetrics(int which);

    /// <summary>
    /// SetLastError lets a caller read the Win32 error through Marshal.GetLastWin32Error right
    /// after a failed call.
    /// </summary>
    [DllImport("user32.dll", EntryPoint = "SendMessageA", ExactSpelling = true, CharSet = CharSet.Ansi, SetLastError = true)]
    public static extern int SendMessage(IntPtr hwnd, int wMsg, int wParam, int lParam);

    /// <summary>
    /// FTSLib.dll uses the cdecl convention. SuppressUnmanagedCodeSecurity skips the security stack
    /// walk that would otherwise run on each call. Functions returning struct pointers hand back
    /// native memory that managed code reads in place.
    /// </summary>
    [SuppressUnmanagedCodeSecurity]
    [DllImport("FTSLib.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    internal static extern unsafe fts_instrument_t* FTS_GetInstrumentData(ushort p0);

    [SuppressUnmanagedCodeSecurity]
    [DllImport("FTSLib.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    internal static extern unsafe acquisition_option_t* FTS_GetAcquisitionOptions(ushort p0);

    [DllImport("FTSLib.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe FTSData* FTS_GetFTSData();

    [DllImport("FTSLib.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int FTS_GetTraceLog(sbyte* p0, uint p1);

    [SuppressUnmanagedCodeSecurity]
    [DllImport("FTSLib.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    internal static extern float FTS_GetInstrumentProperty_MaxWavenumber(ushort p0);

    [SuppressUnmanagedCodeSecurity]
    [DllImport("FTSLib.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    internal static extern float FTS_GetInstrumentProperty_MinWavenumber(ushort p0);

    [SuppressUnmanagedCodeSecurity]
    [DllImport("FTSLib.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    internal static extern float FTS_GetInstrumentProperty_MotorTravel(ushort p0, uint p1);

    [DllImport("FTSLib.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern int FTS_GetAcquisitionOption_ResolutionMode(ushort p0);

    [DllImport("FTSLib.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern int FTS_GetAcquisitionOption_AirMeasureOption(ushort p0);

    [SuppressUnmanagedCodeSecurity]
    [DllImport("FTSLib.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    internal static extern int FTS_SetAcquisitionOption_ApodisationType(ushort p0, byte p1);

    [SuppressUnmanagedCodeSecurity]
    [DllImport("FTSLib.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    internal static extern int FTS_ClearLastSpectrum(ushort p0);

    [SuppressUnmanagedCodeSecurity]
    [DllImport("FTSLib.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    internal static extern int FTS_ClearLastInterferogram(ushort p0);

    /// <summary>
    /// These array routines take raw float pointers, so callers must pin managed arrays, for
    /// example with fixed, for the whole call.
    /// </summary>
    [DllImport("FTSLib.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int FTS_Derivative_Array(float* p0, float* p1, uint p2, uint p3, byte p4, byte p5);

    [DllImport("FTSLib.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int FTS_Apodisation_Array(float* p0, uint p1, int p2);

    [SuppressUnmanagedCodeSecurity]
    [DllImport("FTSLib.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    internal static extern unsafe int FTS_Smooth_Array(float* p0, int p1, int p2, int p3, uint p4, uint p5);

    [SuppressUnmanagedCodeSecurity]
    [DllImport("FTSLib.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    internal static extern unsafe int FTS_ReadSpectra_Traces(uint p0, sbyte* p1, int p2, uint* p3);

    [DllImport("FTSLib.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int FTS_CountSpectraInFile(sbyte* p0);

    internal static int GetScreenWidth()
    {
        return GetSystemMetrics(0);
    }

    internal static int GetScreenHeight()
    {
        return GetSystemMetrics(1);
    }

    internal static void SetFullScreen(IntPtr hwnd)
    {
        int height = GetSystemMetrics(1);
        int width = GetSystemMetrics(0);
        // Places the window at the top-left corner with the full primary-screen size; the flags
        // value is passed as it stands.
        SetWindowPos(hwnd, IntPtr.Zero, 0, 0, width, height, 0x0040);
    }

    /// <summary>
    /// Ends the process with the given exit code, as kernel32's ExitProcess did.
    /// </summary>
    internal static void ExitProcess(int exitCode)
    {
        // Environment.Exit ends the process even while other foreground threads still run, and
        // reports exitCode to the operating system.
        Environment.Exit(exitCode);
    }

    /// <summary>
    /// Windows Forms needs a single-threaded COM apartment on the UI thread for features such as
    /// the clipboard and common dialogs.
    /// </summary>
    [STAThread]
    internal static int Main(string[] args)
    {
        var errorCheck = new CustomExceptionHandler();
        // ThreadException receives exceptions raised inside the UI message loop, and
        // UnhandledException receives those on other threads. Both are attached before any form
        // exists, so errors during startup reach them too.
        Application.ThreadException += errorCheck.OnThreadException;
        AppDomain.CurrentDomain.UnhandledException += errorCheck.OnUnhandledException;
        Thread.CurrentThread.Name = "MainGUI";
        Application.EnableVisualStyles();
        // This must run before the first window is created, or it throws; CreateMainWindow is only
        // evaluated afterwards, as Run's argument.
        Application.SetCompatibleTextRenderingDefault(false);
        Application.Run(CreateMainWindow());
        // Reached only after the main form closes and Run returns, so devices stay live for the
        // whole session.
        GlobalData.DeviceManager().CleanupAllDevices();
        return 0;
    }

    /// <summary>
    /// Loads the settings and the device plug-ins, builds the models, controllers and views and
    /// hands them to the main window, which Main then runs.
    /// </summary>
    internal static Form1 CreateMainWindow()
    {
        // Runs first because trace.Number, IsShowingSpectrum and the axis units read further down
        // depend on the loaded or default settings.
        SetupUserSettings();
        // Device plug-ins come from the Plugins folder beside the program; Form1.Setup builds the
        // device list once the views that show it listen to its changes.
        GlobalData.DeviceManager().RegisterSpectrumDevicePlugins(new PluginLoader<ISpectrumDevicePlugin>().LoadPlugins());
        GlobalData.DeviceManager().RegisterSingleValueDevicePlugins(new PluginLoader<ISingleValueDevicePlugin>().LoadPlugins());
        var analysisManager = new AnalysisManager();
        var analysisPanelCollection = new AnalysisPanelCollection();
        var analysisControllerCollection = new AnalysisControllerCollection(analysisPanelCollection, analysisManager);
        var uiControllerCollection = new UIControllerCollection(analysisControllerCollection, GlobalData.UserSettings(), GlobalData.DeviceManager());
        var mainViewController = new MainViewController(uiControllerCollection);
        var form1 = new Form1(mainViewController);
        // The DPI comes from the form, so it can only be stored into the shared settings once
        // form1 exists.
        GlobalData.UserSettings().screenResolution_DPI = form1.GetScreenResolution_DPI();
        analysisManager.RegisterUserSettings(GlobalData.UserSettings());
        analysisManager.RegisterDeviceManager(GlobalData.DeviceManager());
        // Each analysis panel gets the controller of the same kind from the collection.
        analysisPanelCollection.color.AddController(analysisControllerCollection.GetColorController());
        analysisPanelCollection.signal.AddController(analysisControllerCollection.GetSignalController());
        analysisPanelCollection.power.AddController(analysisControllerCollection.GetPowerController());
        analysisPanelCollection.statistics.AddController(analysisControllerCollection.GetStatisticsController());
        analysisPanelCollection.wavemeter.AddController(analysisControllerCollection.GetWavelengthMeterController());
        analysisPanelCollection.coherence.AddController(analysisControllerCollection.GetCoherenceLengthController());
        analysisPanelCollection.fixedMarker.AddController(analysisControllerCollection.GetFixedMarkerController());
        analysisPanelCollection.peakTrack.AddController(analysisControllerCollection.GetPeakTrackController());
        analysisPanelCollection.valleyTrack.AddController(analysisControllerCollection.GetValleyTrackController());
        analysisPanelCollection.OSNR.AddController(analysisControllerCollection.GetOSNRController());
        // The trace count has already been limited by SetupUserSettings, so the collection is not
        // built with more channels than MAX_CHANNELS.
        var dataCollection = new DataCollection((ushort)GlobalData.UserSettings().trace.Number);
        dataCollection.RegisterUserSettings(GlobalData.UserSettings());
        TraceCollection traceCollection;
        // Only the trace set that matches the current display mode is handed to the plot at
        // construction.
        if (GlobalData.UserSettings().IsShowingSpectrum)
        {
            traceCollection = dataCollection.m_spectrumTraces;
        }
        else
        {
            traceCollection = dataCollection.m_inteferogramTraces;
        }
        var dataPlotControl = new global::DataPlot.DataPlotControl(GlobalData.UserSettings(), traceCollection);
        var linePlotControl = new LinePlotControl();
        var cursorPanel = new CursorPanel();
        var settingsRow = new SettingsRow();
        var mainMenuSystem = new MainMenuSystem();
        uiControllerCollection.RegisterDisplays(dataPlotControl, linePlotControl);
        uiControllerCollection.RegisterCursors(cursorPanel, dataPlotControl);
        uiControllerCollection.RegisterSettingsDisplay(settingsRow);
        uiControllerCollection.RegisterMainMenu(mainMenuSystem);
        // Multicast delegates fire in subscription order, so the main view reacts to an instrument
        // change before the analysis controllers do.
        GlobalData.DeviceManager().OnActiveInstrumentChanged += mainViewController.OnUserChangeActiveInstrument;
        GlobalData.DeviceManager().OnActiveInstrumentChanged += analysisControllerCollection.OnActiveInstrumentChange;
        form1.SetDisplay(dataPlotControl);
        form1.SetSecondaryDisplay(linePlotControl);
        form1.SetCursorPanel(cursorPanel);
        form1.SetSettingsView(settingsRow);
        form1.SetDataCollection(dataCollection);
        form1.SetAnalysisControllers(analysisControllerCollection);
        form1.SetAnalysisViews(analysisPanelCollection);
        form1.SetAnalysisModels(analysisManager);
        form1.SetMainMenuSystem(mainMenuSystem);
        // Setup is called only after every part has been handed to the form through the setters
        // above.
        form1.Setup();
        return form1;
    }

    internal static void SetupUserSettings()
    {
        UserSettingsFileHandler userSettingsFileHandler = null;
        // Any exception while building the handler or reading the file resets all settings to
        // defaults. This also discards values that a partial read had already applied.
        try
        {
            userSettingsFileHandler = new UserSettingsFileHandler(GlobalData.UserSettings());
            userSettingsFileHandler.ReadSettings();
        }
        catch (Exception)
        {
            GlobalData.UserSettings().SetToDefault();
        }
        // A stored count above MAX_CHANNELS is replaced by the default count rather than clamped
        // to the maximum.
        if (GlobalData.UserSettings().trace.Number > (uint)TraceCollection.MAX_CHANNELS)
        {
            GlobalData.UserSettings().trace.Number = UserSettings.DEFAULT_TRACE_NUM;
        }
        // Interferogram mode forces both y axes to counts and the x axis to cm. Spectrum mode
        // copies only y axis 0 from the saved spectrum display, and takes its x unit only if that
        // unit is legal for spectra, otherwise nm in air.
        if (GlobalData.UserSettings().IsShowingInterferogram)
        {
            GlobalData.UserSettings().set_yAxisUnit(0, new Unit_Y_Counts());
            GlobalData.UserSettings().set_yAxisUnit(1, new Unit_Y_Counts());
            GlobalData.UserSettings().xAxisUnit = new Unit_X_cm();
        }
        else
        {
            GlobalData.UserSettings().set_yAxisUnit(0, ((DisplaySettings)GlobalData.UserSettings().spectrumDisplay).m_yAxisUnit);
            if (UnitProperties.IsLegalSpectrumXaxisUnit(((DisplaySettings)GlobalData.UserSettings().spectrumDisplay).m_xAxisUnit))
            {
                GlobalData.UserSettings().xAxisUnit = ((DisplaySettings)GlobalData.UserSettings().spectrumDisplay).m_xAxisUnit;
            }
            else
            {
                GlobalData.UserSettings().xAxisUnit = new Unit_X_nm_air();
            }
        }
        // These loads sit outside the try block, so their exceptions propagate out of
        // CreateMainWindow.
        GlobalData.AcquisitionSettingsLibrary().LoadFromDisk();
        GlobalData.InstrumentLibrary().LoadFromDisk();
    }

    /// <summary>
    /// Computes 10^(dBm/10), where the literal is the double nearest 0.1: 10 dBm gives 10 mW, 0 dBm
    /// gives 1 mW and -30 dBm gives 0.001 mW.
    /// </summary>
    internal static double dBmTomW(double value)
    {
        return Math.Pow(10.0, value * 0.10000000000000001);
    }

    /// <summary>
    /// Matches the sender by object reference against the menu items and returns a new controller
    /// on each call. Only the first synthetic-spectrum quick-set item is matched; other items of
    /// that set reach the exception.
    /// </summary>
    internal static ManualTraceManipulationController GetController(MainMenuSystem menu, object buttonPressed)
    {
        if (buttonPressed == menu.tsbAddNoise)
        {
            return new NoiseGenerationController();
        }
        else if (buttonPressed == menu.tsbSyntheticSpectrum_QuickSetItem[0])
        {
            return new BlackBodySpectrumGenerationController();
        }
        else if (buttonPressed == menu.tsbApodise)
        {
            return new ApodizationController();
        }
        else if (buttonPressed == menu.tsbCurveFit)
        {
            return new CurveFitController();
        }
        else if (buttonPressed == menu.tsbCutSpectrum)
        {
            return new TraceCropController();
        }
        else if (buttonPressed == menu.tsbDerivative)
        {
            return new DerivativeGenerationController();
        }
        else if (buttonPressed == menu.tsbInvert)
        {
            return new InvertTraceController();
        }
        else if (buttonPressed == menu.tsbResample)
        {
            return new SpectrumResamplingController();
        }
        else if (buttonPressed == menu.tsbStitch)
        {
            return new StitchTracesController();
        }
        else if (buttonPressed == menu.tsbSmooth)
        {
            return new SmoothTraceController();
        }
        else if (buttonPressed == menu.tsbZeroOut)
        {
            return new ZeroOutSpectrumController();
        }
        else
        {
            // Phase correction is the last case checked; any unmatched sender, null included,
            // throws ArgumentException.
            if (buttonPressed != menu.tsbPhaseCorrectInterferogram)
            {
                throw new ArgumentException("Unknown button pressed.");
            }
            return new InterferogramPhaseCorrectionController();
        }
    }

    /// <summary>
    /// Computes 10·log10(mW) with a floor of -500: 1 mW gives 0 and 0.001 mW gives -30. Zero gives
    /// negative infinity and is raised to -500, while a negative input gives NaN, which Math.Max
    /// passes through.
    /// </summary>
    internal static double mWtoDBm(double value)
    {
        return Math.Max(-500.0, Math.Log10(value) * 10.0);
    }

    /// <summary>
    /// Selects val clamped to the last valid index. For example, with 3 items and val 7, min(7, 2)
    /// selects index 2. An empty list returns without touching the selection, which also keeps
    /// Count - 1 from wrapping in the unchecked cast.
    /// </summary>
    internal static void UpdateCombo(ComboBox selector, ref ushort val)
    {
        if (selector.Items.Count <= 0)
        {
            return;
        }
        selector.SelectedIndex = Math.Max((ushort)0, Math.Min(val, unchecked((ushort)(selector.Items.Count - 1))));
    }
}
