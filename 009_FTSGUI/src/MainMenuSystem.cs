/*
 * Builds a touch-screen menu: a top row of category buttons over a set of secondary tool strips,
 * of which one at a time is shown. Pressing a category button hides the current strip, shows the
 * strip mapped to that button, moves the checked state to it and asks the controller to refresh
 * its sub-menu, so AddController must be called before the first press. Clicks for setup, full
 * screen, menu collapse and the file actions are passed on as parameterless events, while help,
 * about, update checks and unit conversion are handled here. The view also writes the displayed X
 * and Y ranges into its numeric boxes, unless the user has edited one of them or a box has focus.
 */
using System;
using System.Runtime.InteropServices;
using System.Runtime.ExceptionServices;
using System.Drawing;
using System.IO;

using FTSCommon;

namespace FTSGUI {
    /// <summary>
    /// Builds its child controls in the constructor. It overrides the range-update hooks of
    /// MainMenuView to keep the Display and Level strips in step with the graph.
    /// </summary>
    class MainMenuSystem : MainMenuView {
        /// <summary>
        /// Secondary strips are all placed at the same location under tb_MainMenu. Only tb_Sweep
        /// starts visible, and SetMainMenuToolbar keeps exactly one of them visible after that.
        /// </summary>
        public System.Windows.Forms.ToolStrip tb_MainMenu;
        public System.Windows.Forms.ToolStrip tb_Sweep;
        public System.Windows.Forms.ToolStrip tb_Marker;
        public System.Windows.Forms.ToolStrip tb_Math;
        public System.Windows.Forms.ToolStrip tb_Analysis;
        public System.Windows.Forms.ToolStrip tb_File;
        public System.Windows.Forms.ToolStrip tb_Help;
        public System.Windows.Forms.ToolStrip tb_Display;
        public System.Windows.Forms.ToolStrip tb_Level;

        /// <summary>
        /// Top-row category buttons. Eight of them select a secondary strip through
        /// GetAssociatedToolStrip. Setup, collapse, full screen and the logo instead run their own
        /// click handlers.
        /// </summary>
        public System.Windows.Forms.ToolStripButton tsbSweep;
        public System.Windows.Forms.ToolStripButton tsbDisplay;
        public System.Windows.Forms.ToolStripButton tsbLevel;
        public System.Windows.Forms.ToolStripButton tsbMarker;
        public System.Windows.Forms.ToolStripButton tsbFile;
        public System.Windows.Forms.ToolStripButton tsbAnalysis;
        public System.Windows.Forms.ToolStripButton tsbMath;
        public System.Windows.Forms.ToolStripButton tsbSetup;
        public System.Windows.Forms.ToolStripButton tsbHelp;
        public System.Windows.Forms.ToolStripButton tsbCollapseMenu;
        public System.Windows.Forms.ToolStripButton tsbFullScreen;
        public System.Windows.Forms.ToolStripButton tsbThorlabsLogo;

        private System.ComponentModel.IContainer components = null;
        /// <summary>
        /// Set only by AddController. SetMainMenuToolbar calls it on every strip change, so it must
        /// be non-null before a category button is pressed.
        /// </summary>
        private MainMenuController m_controller;
        /// <summary>
        /// Filled in InitializeComponent in the order File, Sweep, Level, Display, Marker, Math,
        /// Analysis, Help, which differs from the order of the buttons in the top row.
        /// </summary>
        public System.Windows.Forms.ToolStrip[] m_secondaryMenu;

        public TouchScreenMenuButton tsbRepeat;
        public TouchScreenMenuButton tsbSingle;
        public TouchScreenMenuButton tsbPulsedAcquisition;
        public TouchScreenMenuButton tsbSearchForSpectrometers;
        public TouchScreenMenuButton tsbCollectBackground;
        public TouchScreenMenuButton tsbViewDeviceDialog;
        public TouchScreenMenuButton tsbViewSingleValueDeviceDialog;
        public TouchScreenMenuButton tsbSaveAcquisitionSettings;
        /// <summary>
        /// Split button for loading acquisition settings. It is placed on the Sweep strip between
        /// two separators.
        /// </summary>
        public System.Windows.Forms.ToolStripSplitButton tsbLoadAcquisitionSettings;
        public System.Windows.Forms.ToolStripMenuItem[] tsbLoadAcquisitionSettings_QuickSetItem; 

        public TouchScreenMenuButton tsbMarker1;
        public TouchScreenMenuButton tsbMarker2;
        public TouchScreenMenuButton tsbMarker3;
        public TouchScreenMenuButton tsbMarker4;

        public TouchScreenMenuButton tsbPeakFindMovableMarker;
        public TouchScreenMenuButton tsbValleyFindMovableMarker;
        public TouchScreenMenuButton tsbMovableMarkerSearchRight;
        public TouchScreenMenuButton tsbMovableMarkerSearchLeft;

        public TouchScreenMenuButton tsbAddFixedMarker;
        public TouchScreenMenuButton tsbRemoveFixedMarker;
        public TouchScreenMenuButton tsbClearFixedMarkers;
        public TouchScreenMenuButton tsbPeakFindMarker;
        public TouchScreenMenuButton tsbValleyFindMarker;

        public TouchScreenMenuButton tsbSpectrumMath;
        public TouchScreenMenuButton tsbCutSpectrum;
        public TouchScreenMenuButton tsbApodise;
        public TouchScreenMenuButton tsbSmooth;
        public TouchScreenMenuButton tsbFourierTransform;
        public TouchScreenMenuButton tsbCurveFit;
        public TouchScreenMenuButton tsbInvert;
        public TouchScreenMenuButton tsbZeroOut;
        public TouchScreenMenuButton tsbDerivative;
        public TouchScreenMenuButton tsbAddNoise;
        public TouchScreenMenuButton tsbReferenceFit;
        public TouchScreenMenuButton tsbUnitConversion;
        public TouchScreenMenuButton tsbResample;
        public TouchScreenMenuButton tsbStitch;
        public TouchScreenMenuButton tsbCalculateSpectrum;
        public TouchScreenMenuButton tsbCalculateInterferogram;
        public TouchScreenMenuButton tsbPhaseCorrectInterferogram;
        public System.Windows.Forms.ToolStripDropDownButton tsbSyntheticSpectrum;
        /// <summary>
        /// Created in InitializeComponent with a single entry. SetupIcons sets the image of index
        /// 0, so the array must exist before SetupIcons runs.
        /// </summary>
        public System.Windows.Forms.ToolStripMenuItem[] tsbSyntheticSpectrum_QuickSetItem;
        public TouchScreenMenuButton tsbUndo;
        public TouchScreenMenuButton tsbRedo;

        public TouchScreenMenuButton tsbWavemeter;
        public TouchScreenMenuButton tsbCoherence;
        public TouchScreenMenuButton tsbIntensity;
        public TouchScreenMenuButton tsbOSNR;
        public TouchScreenMenuButton tsbTimeSeries;
        public TouchScreenMenuButton tsbPeakTracking;
        public TouchScreenMenuButton tsbValleyTracking;
        public TouchScreenMenuButton tsbColor;
        public TouchScreenMenuButton tsbPower;
        public TouchScreenMenuButton tsbStatistics;

        public TouchScreenMenuButton tsbSaveSingleTrace;
        public TouchScreenMenuButton tsbExportSingleTrace;
        public TouchScreenMenuButton tsbSaveImage;
        public TouchScreenMenuButton tsbPrint;
        public TouchScreenMenuButton tsbLoad;
        public TouchScreenMenuButton tsbClearAll;
        public TouchScreenMenuButton tsbSaveAll;
        public TouchScreenMenuButton tsbReplay;

        public TouchScreenMenuButton tsbAbout;
        public TouchScreenMenuButton tsbShowHelp;
        public TouchScreenMenuButton tsbCheckForUpdates;

        public System.Windows.Forms.ToolStripLabel toolStripLabel1;
        public System.Windows.Forms.ToolStripLabel toolStripLabel2;
        public System.Windows.Forms.ToolStripLabel tslXRange;
        public System.Windows.Forms.ToolStripLabel tslXUnit;
        /// <summary>
        /// Numeric boxes for the X range on the Display strip. Their HasUserChangedValue flag makes
        /// UpdateCurrentlyDisplayedRegion leave them alone while the user is editing.
        /// </summary>
        public ToolStripNumericInputBox tsbXMin;
        public ToolStripNumericInputBox tsbXMax;
        public System.Windows.Forms.ToolStripButton tsbGetFullXRange;
        public System.Windows.Forms.ToolStripButton tsbGetXRangeFromMarkers;
        public System.Windows.Forms.ToolStripButton tsbTogglePersistence;

        /// <summary>
        /// Index 0 makes tsbYMax show the upper value. Index 1 makes it show the value per grid
        /// division instead. InitializeComponent sets index 0.
        /// </summary>
        public System.Windows.Forms.ToolStripComboBox cbYRangeOption;
        public ToolStripNumericInputBox tsbYMax;
        public ToolStripNumericInputBox tsbYMin;
        public System.Windows.Forms.ToolStripLabel refLevelUnitLabel;

        public System.Windows.Forms.ToolStripButton tsbGetYRangeFromMarkers;
        /// <summary>
        /// Three view modes (normal, split, interferogram). No index is selected here.
        /// </summary>
        public System.Windows.Forms.ToolStripComboBox cbSplitView;

        /// <summary>
        /// Holds the strip that is currently visible and the top button that is checked with it.
        /// Both start as the Sweep pair in SetupConnections and only change together in
        /// SetMainMenuToolbar.
        /// </summary>
        public System.Windows.Forms.ToolStrip m_curToolStrip;
        public System.Windows.Forms.ToolStripButton m_curToolStripButton;

        /// <summary>
        /// If building the controls throws, the partly built control is disposed before the
        /// exception is rethrown, so no half-created strips are left behind.
        /// </summary>
        public MainMenuSystem() {
            try {
                InitializeComponent();
            } catch {
                Dispose();
                throw;
            }
        }

        /// <summary>
        /// Stores the controller that SetMainMenuToolbar notifies. A second call replaces the first
        /// controller.
        /// </summary>
        public void AddController(MainMenuController newController) {
            m_controller = newController;
        }

        //! Event is raised when the setup toolbutton is pressed
        public event ButtonPressedNotification OnShowSetupDialog;

        //! Event is raised when the expand collapse toolbutton is pressed
        public event ButtonPressedNotification OnCollapseExpandMenus;

        //! Event is raised when the expand collapse button is pressed and the menu is collapsed
        public event ButtonPressedNotification OnExpandMenus;

        //! Event is raised when the full screen toobutton is chosen
        public event ButtonPressedNotification OnToggleFullScreen;

        //! Event is raised when the save trace toolbutton is chosen
        public event ButtonPressedNotification OnSaveActiveTrace;

        //! Event is raised when the export toolbutton is chosen
        public event ButtonPressedNotification OnExportActiveTrace;

        //! Event is raised when the save All toolbutton is chosen
        public event ButtonPressedNotification OnSaveAllTraces;

        //! Event is raised when the clear all toolbutton is chosen
        public event ButtonPressedNotification OnClearAllTraces;

        //! Event is raised when the load toolbutton is chosen
        public event ButtonPressedNotification OnLoadTrace;

        //! Event is raised when the print toolbutton is chosen
        public event ButtonPressedNotification OnPrintScreen;

        //! Event is raised when the screenshot toolbutton is chosen
        public event ButtonPressedNotification SaveScreenShot;

        //! Event is raised when the replay toolbutton is chosen
        public event ButtonPressedNotification OnShowReplayDialog;

        //! Raises the notification if anyone is listening
        private static void Raise(ButtonPressedNotification notification) {
            // Each event is invoked only when at least one handler is attached, because invoking
            // an empty event delegate would throw a NullReferenceException.
            if(notification != null) {
                notification();
            }
        }

        /// <summary>
        /// Static, so every instance shares the last X range that was written into the boxes. Both
        /// start at 0, so a first call with the range 0 to 0 is skipped as unchanged.
        /// </summary>
        static float updateXMin_lastMinValue;
        static float updateXMin_lastMaxValue;
        /// <summary>
        /// Writes the visible X range into tsbXMin and tsbXMax, but only while the Display strip is
        /// the current one. Example: if the range is 1500 to 1600 and the precision helper returns
        /// 1, the format is "F1" and the boxes show "1500.0" and "1600.0".
        /// </summary>
        public override void UpdateCurrentlyDisplayedRegion(RectangleF currentViewBounds) {
            // If the user has typed into either box, the graph must not overwrite that pending
            // input.
            if(tsbXMin.HasUserChangedValue || tsbXMax.HasUserChangedValue) {
                return;
            }
            if(m_curToolStrip == tb_Display) {
                float oldXMin = currentViewBounds.Left;
                float oldXMax = currentViewBounds.Right;

                // Comparing against Single.Epsilon amounts to an exact-equality test. It stops the
                // boxes from being rewritten when the visible range has not moved.
                if((Math.Abs(oldXMin - updateXMin_lastMinValue) < Single.Epsilon)
                    && (Math.Abs(oldXMax - updateXMin_lastMaxValue) < Single.Epsilon)) {
                    //Only update if the range has changed since the last call
                    return;
                }
                // The cache is updated before the focus checks below. A range that arrives while a
                // box is focused is therefore not written again by a later identical call.
                updateXMin_lastMinValue = oldXMin;
                updateXMin_lastMaxValue = oldXMax;

                //Determine appropriate precision to show
                int precision = (int)NumberFormat.GetDecimalsToDisplay_Range(oldXMax - oldXMin);

                // Fixed-point format uses as many decimals as the visible span calls for.
                string formatForScaleFactor = "F" + (precision).ToString();
                // If either end is larger than one million in size, scientific notation is used
                // with two extra digits. For example, with precision 1, "E3" shows 2500000 as
                // 2.500E+006.
                if((System.Math.Abs(oldXMax) > 1000000) || (System.Math.Abs(oldXMin) > 1000000)) {
                    formatForScaleFactor = "E" + (precision + 2).ToString();
                }

                // Invariant culture is used so the decimal separator is always a dot, whatever the
                // system locale. A focused box is skipped so that text the user is typing in it is
                // not replaced.
                if(!tsbXMin.Focused) tsbXMin.Text = (oldXMin).ToString(formatForScaleFactor, System.Globalization.CultureInfo.InvariantCulture.NumberFormat);
                if(!tsbXMax.Focused) tsbXMax.Text = (oldXMax).ToString(formatForScaleFactor, System.Globalization.CultureInfo.InvariantCulture.NumberFormat);
            }
        }

        /// <summary>
        /// Fills the Level strip from the vertical view bounds. Bottom (which is Y plus Height)
        /// goes into min and is shown in tsbYMax, and Top goes into max and is shown in tsbYMin.
        /// </summary>
        public override void UpdateCurrentlyDisplayedVerticalScale(RectangleF currentViewBounds) {
            // As on the X axis, a value the user has typed in is never overwritten.
            if(tsbYMin.HasUserChangedValue || tsbYMax.HasUserChangedValue) {
                return;
            }
            float max = currentViewBounds.Top;
            float min = currentViewBounds.Bottom;

            int newPrefixOrder;
            // When the Y unit allows SI prefixes, both values are rescaled into the prefix order
            // that suits min. Example: if the unit's prefix order is 0 and the suitable order is
            // -3, both values are multiplied by 10^3, so 0.002 becomes 2, and the unit label takes
            // the new prefix.
            if(GlobalData.UserSettings().get_yAxisUnit(0).CanUseSIPrefix()) {
                newPrefixOrder = UserSettings.GetSuitablePrefixOrder(min, GlobalData.UserSettings().get_yAxisUnit(0).PrefixOrder());
                max = (float)(Math.Pow(10, GlobalData.UserSettings().get_yAxisUnit(0).PrefixOrder() - newPrefixOrder) * max);
                min = (float)(Math.Pow(10, GlobalData.UserSettings().get_yAxisUnit(0).PrefixOrder() - newPrefixOrder) * min);
                refLevelUnitLabel.Text = FTSCommon.Unit.GetSIPrefix(newPrefixOrder) + GlobalData.UserSettings().get_yAxisUnit(0).ToString_NoPrefix();
            } else {
                refLevelUnitLabel.Text = GlobalData.UserSettings().get_yAxisUnit(0).ToString();
            }


            int precision, numberOfDigits;
            // The span is computed in double as min minus max, which equals Height for these
            // bounds. The span decides how many decimals are shown.
            double valueRange = (double)min - max;
            precision = (int)NumberFormat.GetDecimalsToDisplay_Range((float)valueRange);
            if(!tsbYMax.Focused) {
                if(cbYRangeOption.SelectedIndex == 0) {
                    // Digit count is the number of integer digits (clamped to at least 0 for
                    // values below 1) plus the decimals plus one. Example: with 2.5 and precision
                    // 2, floor(log10 2.5) is 0, so 0+2+1 = 3 digits.
                    numberOfDigits = Math.Max(0,(int)Math.Floor(Math.Log10(Math.Abs(min)))) + precision + 1;
                    tsbYMax.Text = NumberFormat.FormatValue_WithoutUnit(min, (uint)numberOfDigits);
                } else {
                    int divisionPrecision;
                    // In Division mode tsbYMax shows the span per grid line instead. Example: a
                    // span of 2.0 with gridDensityY 10 gives div = 0.2.
                    float div = (float)(valueRange / (float)GlobalData.UserSettings().graph.gridDensityY);
                    if(Math.Abs(div) > 100.0f) {
                        divisionPrecision = 0;//Round to integer
                    } else {
                        // Keeps about three significant digits for small divisions. For 0.2,
                        // floor(log10 0.2) is -1, so 2-(-1) = 3 decimals. Any division above 100
                        // is rounded to an integer instead.
                        divisionPrecision = Math.Max(0, 2 - (int)Math.Floor(Math.Log10(Math.Abs(div))));
                    }
                    tsbYMax.Text = NumberFormat.FormatValue_WithoutUnit(div, (uint)divisionPrecision);
                }
            }
            if(!tsbYMin.Focused) {
                // tsbYMin always shows the other end of the range in both modes, with the same
                // digit rule as above.
                numberOfDigits = Math.Max(0, (int)Math.Floor(Math.Log10(Math.Abs(max)))) + precision + 1;
                tsbYMin.Text = NumberFormat.FormatValue_WithoutUnit(max, (uint)numberOfDigits);
            }
            return;
        }

        public override void ShowSubMenu(SubMenus newSubMenu) {
            return;
        }

        //! Set the Start/Repeated Measurement Button
        public void SetTSBRepeatToStartButton() {
            // The button text doubles as a state marker. The image is reloaded from resources only
            // when the state really changes, so repeated calls cost nothing.
            if(!tsbRepeat.Text.Equals("Repeat")) {
                tsbRepeat.Text = "Repeat";
                tsbRepeat.ToolTipText = "Start repeated measurements (Ctrl+R)";
                // The images come from Form1's resource set, not from this control's resources.
                System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Form1));
                tsbRepeat.Image = (System.Drawing.Image)(resources.GetObject("M_OCT_Start"));
            }
        }

        //! Set the Start/Repeated Measurement Button
        public void SetTSBRepeatToStopButton() {
            // "Sto&p" here must match the text assigned below, or the guard will reload the image
            // on every call.
            if(!tsbRepeat.Text.Equals("Sto&p")) {
                tsbRepeat.Text = "Sto&p";
                tsbRepeat.ToolTipText = "Stop repeated measurements";
                System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Form1));
                tsbRepeat.Image = (System.Drawing.Image)(resources.GetObject("M_OCT_Stop"));
            }
        }

        //! Set the Single Measurement Button
        public void SetTSBSingleToStartButton() {
            // Also resets the Name. Its text check uses "&Single", which is the text assigned
            // below.
            if(!tsbSingle.Text.Equals("&Single")) {
                this.tsbSingle.Name = "tsbSingle";
                this.tsbSingle.Text = "&Single";
                this.tsbSingle.ToolTipText = "Acquire a single spectrum (Ctrl+N)";

                System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Form1));
                this.tsbSingle.Image = (System.Drawing.Image)(resources.GetObject("tsbSingle.Image"));
            }
        }

        //! Set the Cancel Single Measurement Button
        public void SetTSBSingleToCancelButton() {
            // Reuses the stop image from Form1's resources for the cancel state.
            if(!tsbSingle.Text.Equals("&Cancel")) {
                this.tsbSingle.Text = "&Cancel";
                this.tsbSingle.ToolTipText = "Cancel single measurement";
                System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Form1));
                this.tsbSingle.Image = (System.Drawing.Image)(resources.GetObject("M_OCT_Stop"));
            }
        }

        /// <summary>
        /// Save Trace, Export Trace and Save All all start disabled in InitializeComponent. This
        /// switches all three together.
        /// </summary>
        public void EnableFileSaving(bool enable) {
            tsbSaveSingleTrace.Enabled = enable;
            tsbExportSingleTrace.Enabled = enable;
            tsbSaveAll.Enabled = enable;
        }

        /// <summary>
        /// Initializes the Component
        /// </summary>
        private void InitializeComponent() {
            this.SuspendLayout();

            tb_MainMenu = new System.Windows.Forms.ToolStrip();
            tsbSweep = new System.Windows.Forms.ToolStripButton();
            tsbDisplay = new System.Windows.Forms.ToolStripButton();
            tsbLevel = new System.Windows.Forms.ToolStripButton();
            tsbMarker = new System.Windows.Forms.ToolStripButton();
            tsbAnalysis = new System.Windows.Forms.ToolStripButton();
            tsbMath = new System.Windows.Forms.ToolStripButton();
            tsbSetup = new System.Windows.Forms.ToolStripButton();
            tsbCollapseMenu = new System.Windows.Forms.ToolStripButton();
            tsbFullScreen = new System.Windows.Forms.ToolStripButton();
            tsbThorlabsLogo = new System.Windows.Forms.ToolStripButton();
            tsbFile = new System.Windows.Forms.ToolStripButton();

            tb_Sweep = new System.Windows.Forms.ToolStrip();
            tsbRepeat = new TouchScreenMenuButton();
            tsbSingle = new TouchScreenMenuButton();
            tsbCollectBackground = new TouchScreenMenuButton();
            tsbPulsedAcquisition = new TouchScreenMenuButton();
            tsbSearchForSpectrometers = new TouchScreenMenuButton();
            tsbViewDeviceDialog = new TouchScreenMenuButton();
            tsbViewSingleValueDeviceDialog = new TouchScreenMenuButton();

            tb_Display = new System.Windows.Forms.ToolStrip();
            tb_Level = new System.Windows.Forms.ToolStrip();
            toolStripLabel1 = new System.Windows.Forms.ToolStripLabel();
            toolStripLabel2 = new System.Windows.Forms.ToolStripLabel();
            tslXRange = new System.Windows.Forms.ToolStripLabel();
            tslXUnit = new System.Windows.Forms.ToolStripLabel();
            cbYRangeOption = new System.Windows.Forms.ToolStripComboBox();
            tsbYMax = new ToolStripNumericInputBox();
            tsbYMin = new ToolStripNumericInputBox();
            refLevelUnitLabel = new System.Windows.Forms.ToolStripLabel();
            tsbXMin = new ToolStripNumericInputBox();
            tsbXMax = new ToolStripNumericInputBox();
            tsbGetXRangeFromMarkers = new System.Windows.Forms.ToolStripButton();
            tsbGetFullXRange = new System.Windows.Forms.ToolStripButton();
            tsbTogglePersistence = new System.Windows.Forms.ToolStripButton();
            tsbGetYRangeFromMarkers = new System.Windows.Forms.ToolStripButton();

            tb_Marker = new System.Windows.Forms.ToolStrip();
            tsbMarker1 = new TouchScreenMenuButton();
            tsbMarker2 = new TouchScreenMenuButton();
            tsbMarker3 = new TouchScreenMenuButton();
            tsbMarker4 = new TouchScreenMenuButton();
            tsbPeakFindMovableMarker = new TouchScreenMenuButton();
            tsbValleyFindMovableMarker = new TouchScreenMenuButton();
            tsbMovableMarkerSearchRight = new TouchScreenMenuButton();
            tsbMovableMarkerSearchLeft = new TouchScreenMenuButton();
            tsbAddFixedMarker = new TouchScreenMenuButton();
            tsbRemoveFixedMarker = new TouchScreenMenuButton();
            tsbClearFixedMarkers = new TouchScreenMenuButton();
            tsbPeakFindMarker = new TouchScreenMenuButton();
            tsbValleyFindMarker = new TouchScreenMenuButton();

            tb_Analysis = new System.Windows.Forms.ToolStrip();
            tsbWavemeter = new TouchScreenMenuButton();
            tsbCoherence = new TouchScreenMenuButton();
            tsbIntensity = new TouchScreenMenuButton();
            tsbOSNR = new TouchScreenMenuButton();
            tsbTimeSeries = new TouchScreenMenuButton();
            tsbCalculateSpectrum = new TouchScreenMenuButton();
            tsbCalculateInterferogram = new TouchScreenMenuButton();
            tsbPhaseCorrectInterferogram = new TouchScreenMenuButton();
            tsbPower = new TouchScreenMenuButton();
            tsbStatistics = new TouchScreenMenuButton();
            tsbPeakTracking = new TouchScreenMenuButton();
            tsbValleyTracking = new TouchScreenMenuButton();
            tsbColor = new TouchScreenMenuButton();

            tb_Math = new System.Windows.Forms.ToolStrip();
            tsbSpectrumMath = new TouchScreenMenuButton();
            tsbCutSpectrum = new TouchScreenMenuButton();
            tsbApodise = new TouchScreenMenuButton();
            tsbSmooth = new TouchScreenMenuButton();
            tsbFourierTransform = new TouchScreenMenuButton();
            tsbCurveFit = new TouchScreenMenuButton();
            tsbInvert = new TouchScreenMenuButton();
            tsbZeroOut = new TouchScreenMenuButton();
            tsbDerivative = new TouchScreenMenuButton();
            tsbAddNoise = new TouchScreenMenuButton();
            tsbReferenceFit = new TouchScreenMenuButton();
            tsbUnitConversion = new TouchScreenMenuButton();
            tsbResample = new TouchScreenMenuButton();
            tsbStitch = new TouchScreenMenuButton();
            tsbSyntheticSpectrum = new System.Windows.Forms.ToolStripDropDownButton();
            tsbUndo = new TouchScreenMenuButton();
            tsbRedo = new TouchScreenMenuButton();

            tb_Help = new System.Windows.Forms.ToolStrip();
            tsbHelp = new System.Windows.Forms.ToolStripButton();
            tsbAbout = new TouchScreenMenuButton();
            tsbShowHelp = new TouchScreenMenuButton();
            tsbCheckForUpdates = new TouchScreenMenuButton();

            tb_File = new System.Windows.Forms.ToolStrip();
            tsbSaveSingleTrace = new TouchScreenMenuButton();
            tsbExportSingleTrace = new TouchScreenMenuButton();
            tsbSaveImage = new TouchScreenMenuButton();
            tsbPrint = new TouchScreenMenuButton();
            tsbLoad = new TouchScreenMenuButton();
            tsbClearAll = new TouchScreenMenuButton();
            tsbSaveAll = new TouchScreenMenuButton();
            tsbReplay = new TouchScreenMenuButton();

            tsbSaveAcquisitionSettings = new TouchScreenMenuButton();
            tsbLoadAcquisitionSettings = new System.Windows.Forms.ToolStripSplitButton();

            cbSplitView = new System.Windows.Forms.ToolStripComboBox();

            m_secondaryMenu = new System.Windows.Forms.ToolStrip[] { tb_File, tb_Sweep, tb_Level, tb_Display, tb_Marker, tb_Math, tb_Analysis, tb_Help };
            tb_MainMenu.SuspendLayout();
            tb_Sweep.SuspendLayout();
            tb_Display.SuspendLayout();
            tb_Level.SuspendLayout();
            tb_Marker.SuspendLayout();
            tb_Analysis.SuspendLayout();
            tb_Math.SuspendLayout();
            tb_File.SuspendLayout();
            tb_Help.SuspendLayout();

            // 
            // tb_MainMenu 
            // 
            tb_MainMenu.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            tb_MainMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsbFile,
            this.tsbSweep,
            this.tsbDisplay, 
            this.tsbLevel,
            this.tsbMarker,
            this.tsbAnalysis,
            this.tsbMath, 
            this.tsbSetup,
            this.tsbHelp,
            this.tsbThorlabsLogo,
            this.tsbCollapseMenu,
            this.tsbFullScreen});
            tb_MainMenu.Location = new System.Drawing.Point(0, 0);
            tb_MainMenu.Name = "tb_MainMenu";
            tb_MainMenu.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
            tb_MainMenu.Size = new System.Drawing.Size(1059, 63);
            tb_MainMenu.TabIndex = 3;
            tb_MainMenu.Text = "toolStrip1";

            // 
            // tsbSweep 
            // 
            this.tsbSweep.AutoSize = false;
            this.tsbSweep.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;

            this.tsbSweep.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbSweep.Name = "tsbSweep";
            this.tsbSweep.Size = TouchScreenMenuButton.DefaultSize();
            this.tsbSweep.Text = "Sweep";
            this.tsbSweep.ToolTipText = "Handle the Instrument";

            // 
            // tsbDisplay 
            // 
            this.tsbDisplay.AutoSize = false;
            this.tsbDisplay.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;

            this.tsbDisplay.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbDisplay.Name = "tsbDisplay";
            this.tsbDisplay.Size = TouchScreenMenuButton.DefaultSize();
            this.tsbDisplay.Text = "Display";
            this.tsbDisplay.ToolTipText = "Change the settings for the display";

            // 
            // tsbLevel 
            // 
            this.tsbLevel.AutoSize = false;
            this.tsbLevel.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;

            this.tsbLevel.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbLevel.Name = "tsbLevel";
            this.tsbLevel.Size = TouchScreenMenuButton.DefaultSize();
            this.tsbLevel.Text = "Level";
            this.tsbLevel.ToolTipText = "Set the Y-Axis Properties";

            // 
            // tsbMarker 
            // 
            this.tsbMarker.AutoSize = false;
            this.tsbMarker.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;

            this.tsbMarker.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbMarker.Name = "tsbMarker";
            this.tsbMarker.Size = TouchScreenMenuButton.DefaultSize();
            this.tsbMarker.Text = "Marker";
            this.tsbMarker.ToolTipText = "View/Hide the markers";

            // 
            // tsbAnalysis 
            // 
            this.tsbAnalysis.AutoSize = false;
            this.tsbAnalysis.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;

            this.tsbAnalysis.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbAnalysis.Name = "tsbAnalysis";
            this.tsbAnalysis.Size = TouchScreenMenuButton.DefaultSize();
            this.tsbAnalysis.Text = "Analysis";
            this.tsbAnalysis.ToolTipText = "Analyis modes";

            // 
            // tsbMath 
            // 
            this.tsbMath.AutoSize = false;
            this.tsbMath.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;

            this.tsbMath.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbMath.Name = "tsbMath";
            this.tsbMath.Size = TouchScreenMenuButton.DefaultSize();
            this.tsbMath.Text = "Math";
            this.tsbMath.ToolTipText = "Do Math Operations on Currently Active Trace";

            // 
            // tsbSetup 
            // 
            this.tsbSetup.AutoSize = false;
            this.tsbSetup.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;

            this.tsbSetup.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbSetup.Name = "tsbSetup";
            this.tsbSetup.Size = TouchScreenMenuButton.DefaultSize();
            this.tsbSetup.Text = "Setup";
            this.tsbSetup.ToolTipText = "Adjust Operation Settings";

            // 
            // tsbFile 
            // 
            this.tsbFile.AutoSize = false;
            this.tsbFile.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;

            this.tsbFile.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbFile.Name = "tsbFile";
            this.tsbFile.Size = TouchScreenMenuButton.DefaultSize();
            this.tsbFile.Text = "File";
            this.tsbFile.ToolTipText = "Load or Save Traces to Disk";

            // 
            // tb_Help 
            // 
            tb_Help.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            tb_Help.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
                this.tsbCheckForUpdates,
                this.tsbShowHelp,
                this.tsbAbout});
            tb_Help.Location = new System.Drawing.Point(0, 63);
            tb_Help.Name = "tb_Help";
            tb_Help.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
            tb_Help.Size = new System.Drawing.Size(1059, 63);
            tb_Help.TabIndex = 8;
            tb_Help.Text = "toolStrip1";
            tb_Help.Visible = false;

            // 
            // tsbHelp 
            // 
            this.tsbHelp.AutoSize = false;
            this.tsbHelp.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;

            this.tsbHelp.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbHelp.Name = "tsbHelp";
            this.tsbHelp.Size = TouchScreenMenuButton.DefaultSize();
            this.tsbHelp.Text = "Help";
            this.tsbHelp.ToolTipText = "Help on using this Software";

            // 
            // tsbAbout
            // 
            this.tsbAbout.Name = "tsbAbout";
            this.tsbAbout.Text = "About";
            this.tsbAbout.ToolTipText = "About this Software";
            //
            // tsbShowHelp
            //
            this.tsbShowHelp.Name = "tsbShowHelp";
            this.tsbShowHelp.Text = "Help";
            this.tsbShowHelp.ToolTipText = "Help on Using this Software";
            //
            // tsbCheckForUpdates
            //
            this.tsbCheckForUpdates.Name = "tsbCheckForUpdates";
            this.tsbCheckForUpdates.Text = "Check for\r\nUpdates";
            this.tsbCheckForUpdates.ToolTipText = "Check for Updates on Thorlabs.example";

            // 
            // tsbThorlabsLogo 
            // 
            this.tsbThorlabsLogo.AutoSize = false;
            this.tsbThorlabsLogo.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;

            this.tsbThorlabsLogo.ImageTransparentColor = System.Drawing.Color.White;
            this.tsbThorlabsLogo.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.tsbThorlabsLogo.Name = "tsbThorlabsLogo";
            this.tsbThorlabsLogo.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.tsbThorlabsLogo.Size = new System.Drawing.Size(148, 24);
            this.tsbThorlabsLogo.Text = "Thorlabs";
            this.tsbThorlabsLogo.ToolTipText = "Visit Thorlabs Website for more Information";

            // 
            // tsbCollapseMenu 
            // 
            this.tsbCollapseMenu.AutoSize = false;
            this.tsbCollapseMenu.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;

            this.tsbCollapseMenu.ImageTransparentColor = System.Drawing.Color.White;
            this.tsbCollapseMenu.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.tsbCollapseMenu.Name = "tsbCollapseMenu";
            this.tsbCollapseMenu.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.tsbCollapseMenu.Size = new System.Drawing.Size(24, 24);
            this.tsbCollapseMenu.Text = "Minimize Menu";
            this.tsbCollapseMenu.ToolTipText = "Minimize the Menu";

            // 
            // tsbFullScreen 
            // 
            this.tsbFullScreen.AutoSize = false;
            this.tsbFullScreen.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;

            this.tsbFullScreen.ImageTransparentColor = System.Drawing.Color.White;
            this.tsbFullScreen.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.tsbFullScreen.Name = "tsbFullScreen";
            this.tsbFullScreen.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.tsbFullScreen.Size = new System.Drawing.Size(24, 24);
            this.tsbFullScreen.Text = "Toggle Full Screen Mode";
            this.tsbFullScreen.ToolTipText = "Toggle Full Screen Mode";

            // 
            // tb_Sweep 
            // 
            tb_Sweep.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            tb_Sweep.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsbRepeat,
            this.tsbSingle,
            this.tsbSearchForSpectrometers,
            this.tsbViewDeviceDialog,
            this.tsbViewSingleValueDeviceDialog,
            new System.Windows.Forms.ToolStripSeparator(),
            this.tsbLoadAcquisitionSettings,
            this.tsbSaveAcquisitionSettings,
            new System.Windows.Forms.ToolStripSeparator(),
            this.tsbPulsedAcquisition,
            this.tsbCollectBackground});
            tb_Sweep.Location = new System.Drawing.Point(0, 63);
            tb_Sweep.Name = "tb_Sweep";
            tb_Sweep.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
            tb_Sweep.Size = new System.Drawing.Size(1059, 63);
            tb_Sweep.TabIndex = 4;
            tb_Sweep.Visible = true;

            SetTSBRepeatToStartButton();
            SetTSBSingleToStartButton();

            // 
            // tsbCollectBackground 
            // 
            this.tsbCollectBackground.Name = "tsbCollectBackground";
            this.tsbCollectBackground.Text = "&Background\r\nCorrect";
            this.tsbCollectBackground.ToolTipText = "Collect a background spectrum. Subsequent spectra collected will be the difference between the new data and the background.";
            this.tsbCollectBackground.Size = TouchScreenMenuButton.WideSize();

            this.tsbPulsedAcquisition.Name = "tsbPulsedAcquisition";
            this.tsbPulsedAcquisition.Text = "&Pulsed";
            this.tsbPulsedAcquisition.ToolTipText = "Run a Pulsed Measurement";

            this.tsbSearchForSpectrometers.Name = "tsbSearchForSpectrometers";
            this.tsbSearchForSpectrometers.Text = "Scan USB";
            this.tsbSearchForSpectrometers.ToolTipText = "Scan USB Bus for Connected Devices";

            this.tsbViewDeviceDialog.Name = "tsbViewDeviceDialog";
            this.tsbViewDeviceDialog.Text = "Devices";
            this.tsbViewDeviceDialog.ToolTipText = "View Connected Devices";

            this.tsbViewSingleValueDeviceDialog.Name = "tsbViewSingleValueDeviceDialog";
            this.tsbViewSingleValueDeviceDialog.Text = "Additional\r\nDevices";
            this.tsbViewSingleValueDeviceDialog.ToolTipText = "View Additional Devices";
            this.tsbViewSingleValueDeviceDialog.Visible = false;
            // 
            // tb_Display 
            // 
            tb_Display.AutoSize = false;
            tb_Display.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            tb_Display.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
                this.cbSplitView,
                new System.Windows.Forms.ToolStripSeparator(),
            this.tslXRange,
            this.tsbXMin,
            this.tsbXMax,
            this.tslXUnit,
            this.tsbGetXRangeFromMarkers,
            this.tsbGetFullXRange,
            this.tsbTogglePersistence});
            tb_Display.Location = new System.Drawing.Point(0, 63);
            tb_Display.Name = "tb_Display";
            tb_Display.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
            tb_Display.Size = new System.Drawing.Size(1059, 63);
            tb_Display.TabIndex = 5;
            tb_Display.Text = "toolStrip_Display";
            tb_Display.Visible = false;

            tb_Level.AutoSize = false;
            tb_Level.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            tb_Level.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
                this.cbYRangeOption,
                this.tsbYMin,
                this.tsbYMax,
                this.refLevelUnitLabel,
                this.tsbGetYRangeFromMarkers});
            tb_Level.Location = new System.Drawing.Point(0, 63);
            tb_Level.Name = "tb_Level";
            tb_Level.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
            tb_Level.Size = new System.Drawing.Size(1059, 63);
            tb_Level.TabIndex = 5;
            tb_Level.Text = "toolStrip_Level";
            tb_Level.Visible = false;

            // 
            // toolStripLabel1 
            // 
            toolStripLabel1.Name = "toolStripLabel1";
            toolStripLabel1.Size = new System.Drawing.Size(40, 60);
            toolStripLabel1.Text = "X-Axis unit";

            // 
            // toolStripLabel2 
            // 
            toolStripLabel2.Name = "toolStripLabel2";
            toolStripLabel2.Size = new System.Drawing.Size(40, 60);
            toolStripLabel2.Text = "Y-Axis";

            // 
            // tslXRange 
            // 
            tslXRange.Name = "tslXRange";
            tslXRange.Size = new System.Drawing.Size(39, 60);
            tslXRange.Text = "Zoom wavelength range";

            // 
            // tslXUnit
            // 
            this.tslXUnit.Name = "tslXUnit";
            this.tslXUnit.Size = new System.Drawing.Size(39, 60);
            this.tslXUnit.Text = "nm";

            // 
            // cbYRangeOption
            // 
            this.cbYRangeOption.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbYRangeOption.Items.AddRange(new object[] {"Intensity Min & Max","Intensity Min & Division"});
            this.cbYRangeOption.Name = "cbYRangeOption";
            this.cbYRangeOption.Size = new System.Drawing.Size(150, 63);
            this.cbYRangeOption.ToolTipText = "Select how to manually set the zoomed signal range";
            this.cbYRangeOption.SelectedIndex = 0;

            // 
            // tsbYMin
            // 
            this.tsbYMin.Name = "tsbYMin";
            this.tsbYMin.Size = new System.Drawing.Size(70, 60);

            // 
            // tsbYMax
            // 
            this.tsbYMax.Name = "tsbYMax";
            this.tsbYMax.Size = new System.Drawing.Size(70, 60);

            // 
            // refLevelUnitLabel
            // 
            this.refLevelUnitLabel.Name = "refLevelUnitLabel";
            this.refLevelUnitLabel.Size = new System.Drawing.Size(39, 60);
            this.refLevelUnitLabel.Text = "-";

            // 
            // tsbXMin
            // 
            this.tsbXMin.Name = "tsbXMin";
            this.tsbXMin.Size = new System.Drawing.Size(70, 60);
            this.tsbXMin.ToolTipText = "The minimum value to show on the X-Axis";
            
            // 
            // tsbXMax
            // 
            this.tsbXMax.Name = "tsbXMax";
            this.tsbXMax.Size = new System.Drawing.Size(70, 60);
            this.tsbXMax.ToolTipText = "The maximum value to show on the X-Axis";

            // 
            // tsbGetXRangeFromMarkers
            // 
            this.tsbGetXRangeFromMarkers.AutoSize = false;
            this.tsbGetXRangeFromMarkers.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.ImageAndText;

            this.tsbGetXRangeFromMarkers.ImageTransparentColor = System.Drawing.Color.Silver;
            this.tsbGetXRangeFromMarkers.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.tsbGetXRangeFromMarkers.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.tsbGetXRangeFromMarkers.Name = "tsbGetXRangeFromMarkers";
            this.tsbGetXRangeFromMarkers.Size = TouchScreenMenuButton.WideSize();
            this.tsbGetXRangeFromMarkers.Text = "Get From\r\nLine Markers";

            // 
            // tsbGetFullXRange
            // 
            this.tsbGetFullXRange.AutoSize = false;
            this.tsbGetFullXRange.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.ImageAndText;

            this.tsbGetFullXRange.ImageTransparentColor = System.Drawing.Color.Silver;
            this.tsbGetFullXRange.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.tsbGetFullXRange.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.tsbGetFullXRange.Name = "tsbGetFullXRange";
            this.tsbGetFullXRange.Size = TouchScreenMenuButton.DefaultSize();
            this.tsbGetFullXRange.Text = "Zoom out";

            // 
            // tsbTogglePersistence
            // 
            this.tsbTogglePersistence.AutoSize = false;
            this.tsbTogglePersistence.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.ImageAndText;

            this.tsbTogglePersistence.ImageTransparentColor = System.Drawing.Color.Silver;
            this.tsbTogglePersistence.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.tsbTogglePersistence.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.tsbTogglePersistence.Name = "tsbTogglePersistence";
            this.tsbTogglePersistence.Size = TouchScreenMenuButton.DefaultSize();
            this.tsbTogglePersistence.Text = "Persistence";

            // 
            // tsbGetYRangeFromMarkers
            // 
            this.tsbGetYRangeFromMarkers.AutoSize = false;
            this.tsbGetYRangeFromMarkers.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;

            this.tsbGetYRangeFromMarkers.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbGetYRangeFromMarkers.Name = "tsbGetYRangeFromMarkers";
            this.tsbGetYRangeFromMarkers.Size = TouchScreenMenuButton.WideSize();
            this.tsbGetYRangeFromMarkers.Text = "Get From\r\nLevel Markers";

            // 
            // tb_Marker 
            // 
            tb_Marker.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            tb_Marker.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
                this.tsbMarker1,
                this.tsbMarker2,
                this.tsbMarker3,
                this.tsbMarker4,
                new System.Windows.Forms.ToolStripSeparator(),
                this.tsbPeakFindMovableMarker,
                this.tsbValleyFindMovableMarker,
                this.tsbMovableMarkerSearchLeft,
                this.tsbMovableMarkerSearchRight,
                new System.Windows.Forms.ToolStripSeparator(),
                this.tsbAddFixedMarker,
                this.tsbRemoveFixedMarker,
                this.tsbClearFixedMarkers,
                this.tsbPeakFindMarker,
                this.tsbValleyFindMarker});
            tb_Marker.Location = new System.Drawing.Point(0, 63);
            tb_Marker.Name = "tb_Marker";
            tb_Marker.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
            tb_Marker.Size = new System.Drawing.Size(1059, 63);
            tb_Marker.TabIndex = 6;
            tb_Marker.Text = "toolStrip1";
            tb_Marker.Visible = false;
                       
            // 
            // tsbMarker1 
            // 
            this.tsbMarker1.Name = "tsbMarker1";
            this.tsbMarker1.Text = "Marker 1";
            this.tsbMarker1.ToolTipText = "Show/hide movable marker 1 (Line Marker, Ctrl+1)";

            // 
            // tsbMarker2
            // 
            this.tsbMarker2.Name = "tsbMarker2";
            this.tsbMarker2.Text = "Marker 2";
            this.tsbMarker2.ToolTipText = "Show/hide movable marker 2 (Line Marker, Ctrl+2)";
                        
            // 
            // tsbMarker3
            // 
            this.tsbMarker3.Name = "tsbMarker3";
            this.tsbMarker3.Text = "Marker 3";
            this.tsbMarker3.ToolTipText = "Show/hide movable marker 3 (Level Marker, Ctrl+3)";
                        
            // 
            // tsbMarker4 
            // 
            this.tsbMarker4.Name = "tsbMarker4";
            this.tsbMarker4.Text = "Marker 4";
            this.tsbMarker4.ToolTipText = "Show/hide movable marker 4 (Level Marker, Ctrl+4)";

            //
            // tsbPeakFindMovableMarker
            //
            this.tsbPeakFindMovableMarker.Name = "tsbPeakFindMovableMarker";
            this.tsbPeakFindMovableMarker.Text = "Peak\r\nSearch";
            this.tsbPeakFindMovableMarker.ToolTipText = "First press puts Line Marker 1 on the highest peak. Second press moves the marker to the second highest peak, etc.";

            //
            //tsbValleyFindMovableMarker
            //
            this.tsbValleyFindMovableMarker.Name = "tsbValleyFindMovableMarker";
            this.tsbValleyFindMovableMarker.Text = "Valley\r\nSearch";
            this.tsbValleyFindMovableMarker.ToolTipText = "First press puts Line Marker 1 on the deepest valley. Second press moves the marker to the second deepest valley, etc.";

            //
            //tsbMovableMarkerSearchRight
            //
            this.tsbMovableMarkerSearchRight.Name = "tsbMovableMarkerSearchRight";
            this.tsbMovableMarkerSearchRight.Text = "Search\r\nRight";
            this.tsbMovableMarkerSearchRight.Enabled = false;
            this.tsbMovableMarkerSearchRight.ToolTipText = "Puts Line Marker 1 on next peak/valley to the right of its current position";

            //
            //tsbMovableMarkerSearchLeft
            //
            this.tsbMovableMarkerSearchLeft.AutoSize = false;
            this.tsbMovableMarkerSearchLeft.Name = "tsbMovableMarkerSearchLeft";
            this.tsbMovableMarkerSearchLeft.Text = "Search\r\nLeft";
            this.tsbMovableMarkerSearchLeft.Enabled = false;
            this.tsbMovableMarkerSearchLeft.ToolTipText = "Puts Line Marker 1 on next peak/valley to the left of its current position";

            //
            //tsbAddFixedMarker
            //
            this.tsbAddFixedMarker.AutoSize = false;
            this.tsbAddFixedMarker.Name = "tsbAddFixedMarker";
            this.tsbAddFixedMarker.Text = "Add\r\nFixed";
            this.tsbAddFixedMarker.ToolTipText = "Add a Fixed Marker at the location of Line Marker 1";
                                    
            //
            //tsbRemoveFixedMarker
            //
            this.tsbRemoveFixedMarker.Name = "tsbRemoveFixedMarker";
            this.tsbRemoveFixedMarker.Text = "Remove\r\nFixed";
            this.tsbRemoveFixedMarker.ToolTipText = "Remove the Fixed Marker at the location of Line Marker 1";
                        
            //
            //tsbClearFixedMarkers
            //
            this.tsbClearFixedMarkers.Name = "tsbClearFixedMarkers";
            this.tsbClearFixedMarkers.Text = "Clear\r\nFixed";
            this.tsbClearFixedMarkers.ToolTipText = "Remove All Fixed Markers";
                        
            //
            //tsbPeakFindMarker
            //
            this.tsbPeakFindMarker.Name = "tsbPeakFindMarker";
            this.tsbPeakFindMarker.Text = "Mark\r\nPeaks";
            this.tsbPeakFindMarker.ToolTipText = "Place Fixed Markers at All Peaks";
                        
            //
            //tsbValleyFindMarker
            //
            this.tsbValleyFindMarker.Name = "tsbValleyFindMarker";
            this.tsbValleyFindMarker.Text = "Mark\r\nValleys";
            this.tsbValleyFindMarker.ToolTipText = "Place Fixed Markers at All Valleys";
                        
            // 
            // tb_Math 
            // 
            tb_Math.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            tb_Math.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {                
                this.tsbSpectrumMath,
                this.tsbCutSpectrum,
                this.tsbApodise,
                this.tsbInvert,
                this.tsbZeroOut,
                this.tsbSmooth,
                this.tsbFourierTransform, 
                this.tsbCurveFit,
                this.tsbDerivative,
                this.tsbAddNoise,                
                this.tsbUnitConversion,
                this.tsbResample,
                this.tsbStitch,
                this.tsbCalculateSpectrum,
                this.tsbPhaseCorrectInterferogram,
                this.tsbSyntheticSpectrum,
                this.tsbUndo,
                this.tsbRedo});
            tb_Math.Location = new System.Drawing.Point(0, 63);
            tb_Math.Name = "tb_Math";
            tb_Math.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
            tb_Math.Size = new System.Drawing.Size(1059, 63);
            tb_Math.TabIndex = 7;
            tb_Math.Text = "toolStrip1";
            tb_Math.Visible = false;

            // 
            // tsbSpectrumMath 
            // 
            this.tsbSpectrumMath.Name = "tsbSpectrumMath";
            this.tsbSpectrumMath.Text = "Spectrum\r\nMath";
            this.tsbSpectrumMath.ToolTipText = "Math between spectra";

            // 
            // tsbCutSpectrum
            // 
            this.tsbCutSpectrum.Name = "tsbCutSpectrum";
            this.tsbCutSpectrum.Text = "Cut\r\nSpectrum";
            this.tsbCutSpectrum.ToolTipText = "Cuts out the part of the active trace between line marker 1 and line marker 2";

            // 
            // tsbApodise 
            // 
            this.tsbApodise.Name = "tsbApodise";
            this.tsbApodise.Text = "Apodise";
            this.tsbApodise.ToolTipText = "Performs an apodization on the specified part of the active trace";

            // 
            // tsbSmooth 
            // 
            this.tsbSmooth.Name = "tsbSmooth";
            this.tsbSmooth.Text = "Smooth";
            this.tsbSmooth.ToolTipText = "Smooths the specified part of the active trace";

            // 
            // tsbFourierTransform 
            // 
            this.tsbFourierTransform.Name = "tsbFourierTransform";
            this.tsbFourierTransform.Text = "Fourier";
            this.tsbFourierTransform.Visible = false;
            this.tsbFourierTransform.ToolTipText = "Calculates the fourier transform of the specified part of the active trace";

            // 
            // tsbCurveFit 
            // 
            this.tsbCurveFit.Name = "tsbCurveFit";
            this.tsbCurveFit.Text = "Curve Fit";
            this.tsbCurveFit.ToolTipText = "Fits a curve to the specified part of the active trace";

            // 
            // tsbInvert 
            // 
            this.tsbInvert.Name = "tsbInvert";
            this.tsbInvert.Text = "Invert";
            this.tsbInvert.ToolTipText = "Inverts the active trace";

            // 
            // tsbZeroOut 
            // 
            this.tsbZeroOut.Name = "tsbZeroOut";
            this.tsbZeroOut.Text = "Zero Out";
            this.tsbZeroOut.ToolTipText = "Zeros out a specified part of the active trace";

            // 
            // tsbDerivative 
            // 
            this.tsbDerivative.Name = "tsbDerivative";
            this.tsbDerivative.Text = "Derivative";
            this.tsbDerivative.ToolTipText = "Calculates the derivative of the active trace";

            // 
            // tsbAddNoise 
            // 
            this.tsbAddNoise.Name = "tsbAddNoise";
            this.tsbAddNoise.Text = "Add Noise";
            this.tsbAddNoise.ToolTipText = "Adds noise to the active trace";

            //
            //tsbReferenceFit 
            //
            this.tsbReferenceFit.Name = "tsbReferenceFit";
            this.tsbReferenceFit.Text = "Fit";
            this.tsbReferenceFit.ToolTipText = "Fits a number of references to the active trace";

            // 
            // tsbUnitConversion 
            // 
            this.tsbUnitConversion.Name = "tsbUnitConversion";
            this.tsbUnitConversion.Text = "Convert\r\nUnit";
            this.tsbUnitConversion.ToolTipText = "Converts values between units";

            // 
            // tsbResample 
            // 
            this.tsbResample.Name = "tsbResample";
            this.tsbResample.Text = "Resample\r\nData";
            this.tsbResample.ToolTipText = "Resamples a spectrum/interferogram";

            //
            // tsbStitch
            //
            this.tsbStitch.Name = "tsbStitch";
            this.tsbStitch.Text = "Stitch\r\nTraces";
            this.tsbStitch.ToolTipText = "Stitches Together two Traces ";

            // 
            // tsbSyntheticSpectrum 
            // 
            this.tsbSyntheticSpectrum.Name = "tsbSyntheticSpectrum";
            this.tsbSyntheticSpectrum.Text = "Synthetic\r\nSpectrum";
            this.tsbSyntheticSpectrum.ToolTipText = "Creates a synthetic spectrum";

            this.tsbSyntheticSpectrum_QuickSetItem = new System.Windows.Forms.ToolStripMenuItem[]{ new System.Windows.Forms.ToolStripMenuItem() };
            {
                System.Windows.Forms.ToolStripMenuItem quickSettingsForType =tsbSyntheticSpectrum_QuickSetItem[0];
                quickSettingsForType.Name = "tsb_BlackBody";
                quickSettingsForType.Text = "Black Body\r\nEmission";
                quickSettingsForType.AutoSize = true;
                quickSettingsForType.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.ImageAndText;

                quickSettingsForType.ImageTransparentColor = System.Drawing.Color.Silver;
                quickSettingsForType.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
                quickSettingsForType.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
                quickSettingsForType.Size = new System.Drawing.Size(60, 60);
            }
            this.tsbSyntheticSpectrum.DropDownItems.AddRange(tsbSyntheticSpectrum_QuickSetItem);

            this.tsbUndo.Name = "tsbUndo";
            this.tsbUndo.Text = "Undo";
            this.tsbUndo.ToolTipText = "Undo the last operation (Ctrl+Z)";

            this.tsbRedo.Name = "tsbRedo";
            this.tsbRedo.Text = "Redo";
            this.tsbRedo.ToolTipText = "Redo the last operation (Ctrl+Y)";



            // 
            // tb_Analysis 
            // 
            tb_Analysis.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            tb_Analysis.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
                this.tsbWavemeter,
                this.tsbCoherence,
                this.tsbIntensity,
                new System.Windows.Forms.ToolStripSeparator(),
                this.tsbOSNR,
                this.tsbPeakTracking,
                this.tsbValleyTracking,
                this.tsbColor,
                this.tsbStatistics,
                this.tsbPower,
                new System.Windows.Forms.ToolStripSeparator(),
                this.tsbTimeSeries});
            tb_Analysis.Location = new System.Drawing.Point(0, 63);
            tb_Analysis.Name = "tb_Analysis";
            tb_Analysis.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
            tb_Analysis.Size = new System.Drawing.Size(1059, 63);
            tb_Analysis.TabIndex = 7;
            tb_Analysis.Text = "toolStrip1";
            tb_Analysis.Visible = false;

            // 
            // tsbWavemeter 
            // 
            this.tsbWavemeter.Name = "tsbWavemeter";
            this.tsbWavemeter.Text = "Wavelength\r\nMeter";
            this.tsbWavemeter.ToolTipText = "Turns on/off the Wavelength Meter Mode";
            this.tsbWavemeter.Size = new System.Drawing.Size(70, 63);
            this.tsbWavemeter.Tag = typeof(WavemeterAnalysis);

            // 
            // tsbCoherence 
            // 
            this.tsbCoherence.Name = "tsbCoherence";
            this.tsbCoherence.Text = "Coherence";
            this.tsbCoherence.ToolTipText = "Turns on/off the Coherence Analysis Mode";
            this.tsbCoherence.Tag = typeof(CoherenceAnalysis);

            // 
            // tsbIntensity 
            // 
            this.tsbIntensity.Name = "tsbIntensity";
            this.tsbIntensity.Text = "Signal";
            this.tsbIntensity.ToolTipText = "Views the interferogram signal";
            this.tsbIntensity.Tag = typeof(FTSCommon.DetectorSignalAnalysis);

            // 
            // tsbOSNR 
            // 
            this.tsbOSNR.Name = "tsbOSNR";
            this.tsbOSNR.Text = "OSNR";
            this.tsbOSNR.ToolTipText = "Turns on/off OSNR analysis mode";
            this.tsbOSNR.Tag = typeof(FTSCommon.OSNRAnalysis);

            // 
            // tsbTimeSeries
            // 
            this.tsbTimeSeries.Name = "tsbTimeSeries";
            this.tsbTimeSeries.Text = "Long\r\nTerm";
            this.tsbTimeSeries.ToolTipText = "Turns on long term measurement";

            // 
            // tsbCalculateSpectrum 
            // 
            this.tsbCalculateSpectrum.Name = "tsbCalculateSpectrum";
            this.tsbCalculateSpectrum.Text = "Int->Spec";
            this.tsbCalculateSpectrum.ToolTipText = "Converts the current interferogram to a spectrum";

            // 
            // tsbCalculateInterferogram 
            // 
            this.tsbCalculateInterferogram.Name = "tsbCalculateInterferogram";
            this.tsbCalculateInterferogram.Text = "Spec->Int";
            this.tsbCalculateInterferogram.ToolTipText = "Converts the current spectrum back to an interferogram";

            // 
            // tsbPhaseCorrectInterferogram 
            // 
            this.tsbPhaseCorrectInterferogram.Name = "tsbPhaseCorrectInterferogram";
            this.tsbPhaseCorrectInterferogram.Text = "Phase I";
            this.tsbPhaseCorrectInterferogram.ToolTipText = "Performs a phase correction on the current interferogram";

            // 
            // tsbPower 
            // 
            this.tsbPower.Name = "tsbPower";
            this.tsbPower.Text = "Power";
            this.tsbPower.ToolTipText = "Calculates the power of the spectrum in the active region";
            this.tsbPower.Tag = typeof(FTSCommon.PowerAnalysis);
            
            // 
            // tsbStatistics 
            // 
            this.tsbStatistics.Name = "tsbStatistics";
            this.tsbStatistics.Text = "Statistics";
            this.tsbStatistics.ToolTipText = "Calculates statistics on the currently active trace";
            this.tsbStatistics.Tag = typeof(FTSCommon.StatisticsAnalysis);
            
            // 
            // tsbPeakTracking
            // 
            this.tsbPeakTracking.Name = "tsbPeakTracking";
            this.tsbPeakTracking.Text = "Peak Track";
            this.tsbPeakTracking.Tag = typeof(FTSCommon.PeakTrackAnalysis);

            //
            //tsbValleyTracking
            //
            this.tsbValleyTracking.Name = "tsbPeakTracking";
            this.tsbValleyTracking.Text = "Valley Track";
            this.tsbValleyTracking.Tag = typeof(FTSCommon.ValleyTrackAnalysis);
            
            // 
            // tsbColor 
            // 
            this.tsbColor.Name = "tsbColor";
            this.tsbColor.Text = "Color";
            this.tsbColor.ToolTipText = "Turns on/off color analysis mode";
            this.tsbColor.Tag = typeof(FTSCommon.ColorAnalysis);

            // 
            // tb_File 
            // 
            tb_File.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            tb_File.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
                this.tsbClearAll,
                new System.Windows.Forms.ToolStripSeparator(),
                this.tsbSaveSingleTrace,
                this.tsbSaveAll,
                this.tsbExportSingleTrace,
                new System.Windows.Forms.ToolStripSeparator(),
                this.tsbLoad,
                new System.Windows.Forms.ToolStripSeparator(),
                this.tsbSaveImage,
                this.tsbPrint,
                this.tsbReplay});
            tb_File.Location = new System.Drawing.Point(0, 63);
            tb_File.Name = "tb_File";
            tb_File.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
            tb_File.Size = new System.Drawing.Size(1059, 63);
            tb_File.TabIndex = 8;
            tb_File.Text = "toolStrip1";
            tb_File.Visible = false;

            // 
            // tsbSaveSingleTrace 
            // 
            this.tsbSaveSingleTrace.Name = "tsbSaveSingleTrace";
            this.tsbSaveSingleTrace.Text = "Save\r\nTrace";
            this.tsbSaveSingleTrace.Enabled = false;
            this.tsbSaveSingleTrace.ToolTipText = "Save a single Trace (Ctrl+S)";
        
            // 
            // tsbExportSingleTrace 
            // 
            this.tsbExportSingleTrace.Name = "tsbExportSingleTrace";
            this.tsbExportSingleTrace.Text = "Export\r\nTrace";
            this.tsbExportSingleTrace.Enabled = false;
            this.tsbExportSingleTrace.ToolTipText = "Export a single Trace";
        

            // 
            // tsbLoad 
            // 
            this.tsbLoad.Name = "tsbLoad";
            this.tsbLoad.Text = "Load";
            this.tsbLoad.ToolTipText = "Load a spectrum into trace (Ctrl+O)";
        

            // 
            // tsbClearAll 
            // 
            this.tsbClearAll.Name = "tsbClearAll";
            this.tsbClearAll.Text = "Clear\r\nAll";
            this.tsbClearAll.ToolTipText = "Clear all traces";
        

            // 
            // tsbSaveAll 
            // 
            this.tsbSaveAll.Name = "tsbSaveAll";
            this.tsbSaveAll.Text = "Save\r\nAll";
            this.tsbSaveAll.Enabled = false;
            this.tsbSaveAll.ToolTipText = "Save all traces (Ctrl+Shift+S)";
        

            this.tsbReplay.Name = "tsbReplay";
            this.tsbReplay.Text = "Replay";
            this.tsbReplay.ToolTipText = "Replays a measurement series";

            //
            //tsbSaveAcquisitionSettings
            //
            this.tsbSaveAcquisitionSettings.Name = "tsbSaveAcquisitionSettings";
            this.tsbSaveAcquisitionSettings.Text = "Save\r\nSettings";
            this.tsbSaveAcquisitionSettings.ToolTipText = "Saves the Currently Used Acquisition Settings";
        

            this.tsbLoadAcquisitionSettings.AutoSize = false;
            this.tsbLoadAcquisitionSettings.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.ImageAndText;

            this.tsbLoadAcquisitionSettings.ImageTransparentColor = System.Drawing.Color.Silver;
            this.tsbLoadAcquisitionSettings.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.tsbLoadAcquisitionSettings.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.tsbLoadAcquisitionSettings.Name = "tsbLoadAcquisitionSettings";
            this.tsbLoadAcquisitionSettings.Size = TouchScreenMenuButton.DefaultSize();
            this.tsbLoadAcquisitionSettings.Text = "Load\r\nSettings";
            this.tsbLoadAcquisitionSettings.ToolTipText = "Loads a Set of Acquisition Settings";
        

            // 
            // cbSplitView
            // 
            this.cbSplitView.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbSplitView.Items.AddRange(new object[] {"Normal View","Split View","Interferogram View"});
            this.cbSplitView.Name = "cbSplitView";
            this.cbSplitView.Size = new System.Drawing.Size(121, 63);

            // 
            // tsbSaveImage 
            // 
            this.tsbSaveImage.Name = "tsbSaveImage";
            this.tsbSaveImage.Text = "Save\r\nImage";
            this.tsbSaveImage.ToolTipText = "Save the current view as an image";
        
            // 
            // tsbPrint 
            // 
            this.tsbPrint.Name = "tsbPrint";
            this.tsbPrint.Text = "Print";
            this.tsbPrint.ToolTipText = "Print the current view (Ctrl+P)";
        
         

            // 
            // MenuStrip 
            // 
            this.Controls.Add(this.tb_Display);
            this.Controls.Add(this.tb_Level);
            this.Controls.Add(this.tb_Analysis);
            this.Controls.Add(this.tb_Math);
            this.Controls.Add(this.tb_File);
            this.Controls.Add(this.tb_Sweep);
            this.Controls.Add(this.tb_Marker);
            this.Controls.Add(this.tb_Help);
            this.Controls.Add(this.tb_MainMenu);

            tb_MainMenu.ResumeLayout(false);
            tb_MainMenu.PerformLayout();
            tb_Sweep.ResumeLayout(false);
            tb_Sweep.PerformLayout();
            tb_Display.ResumeLayout(false);
            tb_Display.PerformLayout();
            tb_Level.ResumeLayout(false);
            tb_Level.PerformLayout();
            tb_Marker.ResumeLayout(false);
            tb_Marker.PerformLayout();
            tb_Analysis.ResumeLayout(false);
            tb_Analysis.PerformLayout();
            tb_Math.ResumeLayout(false);
            tb_Math.PerformLayout();
            tb_File.ResumeLayout(false);
            tb_File.PerformLayout();
            tb_Help.ResumeLayout(false);
            tb_Help.PerformLayout();

            //
            //Setup icons
            //
            SetupIcons();

            //
            //Setup notification connections
            //
            SetupConnections();

            //
            // MainMenuSystem
            //
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Name = "MainMenuSystem";
            this.Size = new System.Drawing.Size(1080, 152);

            this.ResumeLayout(false);
        }

        //!Load the icons from the resources
        private void SetupIcons() {
            // Reads images from this control's own resource set. SetupIcons runs at the end of
            // InitializeComponent, after every item, including the synthetic-spectrum drop-down
            // entry, has been created.
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainMenuSystem));

            tsbDisplay.Image = ((System.Drawing.Image)(resources.GetObject("tsbDisplay.Image")));
            tsbLevel.Image = ((System.Drawing.Image)(resources.GetObject("tsbLevel.Image")));
            tsbSweep.Image = ((System.Drawing.Image)(resources.GetObject("tsbSweep.Image")));
            tsbMarker.Image = ((System.Drawing.Image)(resources.GetObject("tsbMarker.Image")));
            tsbMath.Image = ((System.Drawing.Image)(resources.GetObject("tsbMath.Image")));
            tsbSetup.Image = ((System.Drawing.Image)(resources.GetObject("tsbSetup.Image")));
            tsbFile.Image = ((System.Drawing.Image)(resources.GetObject("tsbFile.Image")));
            tsbHelp.Image = ((System.Drawing.Image)(resources.GetObject("tsbHelp.Image")));
            // The resource keys for this item and for the collapse, full-screen,
            // additional-devices, persistence and black-body images do not follow the "name.Image"
            // pattern.
            tsbCheckForUpdates.Image = ((System.Drawing.Image)(resources.GetObject("SoftwareUpdate.Image")));
            tsbAbout.Image = ((System.Drawing.Image)(resources.GetObject("tsbAbout.Image")));
            tsbShowHelp.Image = ((System.Drawing.Image)(resources.GetObject("tsbShowHelp.Image")));
            tsbThorlabsLogo.Image = ((System.Drawing.Image)(resources.GetObject("tsbThorlabsLogo.Image")));
            tsbCollapseMenu.Image = ((System.Drawing.Image)(resources.GetObject("icon_collapse")));
            tsbFullScreen.Image = ((System.Drawing.Image)(resources.GetObject("FullScreen")));

            //Sweep
            tsbPulsedAcquisition.Image = ((System.Drawing.Image)(resources.GetObject("tsbPulsedAcquisition.Image")));
            tsbCollectBackground.Image = ((System.Drawing.Image)(resources.GetObject("tsbCollectBackground.Image")));
            tsbSearchForSpectrometers.Image = ((System.Drawing.Image)(resources.GetObject("tsbSearchForSpectrometers.Image")));
            tsbViewDeviceDialog.Image = ((System.Drawing.Image)(resources.GetObject("tsbViewDeviceDialog.Image")));
            tsbViewSingleValueDeviceDialog.Image = ((System.Drawing.Image)(resources.GetObject("Generic_Device")));
            //Display
            this.tsbGetXRangeFromMarkers.Image = ((System.Drawing.Image)(resources.GetObject("tsbGetXRangeFromMarkers.Image")));
            this.tsbGetFullXRange.Image = ((System.Drawing.Image)(resources.GetObject("tsbGetFullXRange.Image")));
            this.tsbTogglePersistence.Image = ((System.Drawing.Image)(resources.GetObject("Persistence.Image")));
            //Level           
            this.tsbGetYRangeFromMarkers.Image = ((System.Drawing.Image)(resources.GetObject("tsbGetYRangeFromMarkers.Image")));
            //Marker
            this.tsbMarker1.Image = ((System.Drawing.Image)(resources.GetObject("tsbMarker1.Image")));
            // Markers 1 and 2 share one image, and markers 3 and 4 share another, matching the
            // line-marker and level-marker pairs named in their tooltips.
            this.tsbMarker2.Image = ((System.Drawing.Image)(resources.GetObject("tsbMarker1.Image")));
            this.tsbMarker3.Image = ((System.Drawing.Image)(resources.GetObject("tsbMarker3.Image")));
            this.tsbMarker4.Image = ((System.Drawing.Image)(resources.GetObject("tsbMarker3.Image")));
            this.tsbPeakFindMovableMarker.Image = ((System.Drawing.Image)(resources.GetObject("tsbPeakFindMovableMarker.Image")));
            this.tsbValleyFindMovableMarker.Image = ((System.Drawing.Image)(resources.GetObject("tsbValleyFindMovableMarker.Image")));
            this.tsbMovableMarkerSearchRight.Image = ((System.Drawing.Image)(resources.GetObject("tsbMovableMarkerSearchRight.Image")));
            this.tsbMovableMarkerSearchLeft.Image = ((System.Drawing.Image)(resources.GetObject("tsbMovableMarkerSearchLeft.Image")));
            this.tsbAddFixedMarker.Image = ((System.Drawing.Image)(resources.GetObject("tsbAddFixedMarker.Image")));
            this.tsbRemoveFixedMarker.Image = ((System.Drawing.Image)(resources.GetObject("tsbRemoveFixedMarker.Image")));
            this.tsbClearFixedMarkers.Image = ((System.Drawing.Image)(resources.GetObject("tsbClearFixedMarkers.Image")));
            this.tsbPeakFindMarker.Image = ((System.Drawing.Image)(resources.GetObject("tsbPeakFindMarker.Image")));
            this.tsbValleyFindMarker.Image = ((System.Drawing.Image)(resources.GetObject("tsbValleyFindMarker.Image")));
            //Math
            tsbSyntheticSpectrum_QuickSetItem[0].Image = ((System.Drawing.Image)(resources.GetObject("blackBody.Image")));
            this.tsbSpectrumMath.Image = ((System.Drawing.Image)(resources.GetObject("tsbSpectrumMath.Image")));
            this.tsbCutSpectrum.Image = ((System.Drawing.Image)(resources.GetObject("tsbCutSpectrum.Image")));
            this.tsbApodise.Image = ((System.Drawing.Image)(resources.GetObject("tsbApodise.Image")));
            this.tsbSmooth.Image = ((System.Drawing.Image)(resources.GetObject("tsbSmooth.Image")));
            this.tsbFourierTransform.Image = ((System.Drawing.Image)(resources.GetObject("tsbFourierTransform.Image")));
            this.tsbCurveFit.Image = ((System.Drawing.Image)(resources.GetObject("tsbCurveFit.Image")));
            this.tsbInvert.Image = ((System.Drawing.Image)(resources.GetObject("tsbInvert.Image")));
            this.tsbZeroOut.Image = ((System.Drawing.Image)(resources.GetObject("tsbZeroOut.Image")));
            this.tsbDerivative.Image = ((System.Drawing.Image)(resources.GetObject("tsbDerivative.Image")));
            this.tsbAddNoise.Image = ((System.Drawing.Image)(resources.GetObject("tsbAddNoise.Image")));
            this.tsbUnitConversion.Image = ((System.Drawing.Image)(resources.GetObject("tsbUnitConversion.Image")));
            this.tsbResample.Image = ((System.Drawing.Image)(resources.GetObject("tsbResample.Image")));
            this.tsbStitch.Image = ((System.Drawing.Image)(resources.GetObject("tsbStitch.Image")));
            this.tsbUndo.Image = ((System.Drawing.Image)(resources.GetObject("tsbUndo.Image")));
            this.tsbRedo.Image = ((System.Drawing.Image)(resources.GetObject("tsbRedo.Image")));
            //Analysis
            this.tsbWavemeter.Image = ((System.Drawing.Image)(resources.GetObject("tsbWavemeter.Image")));
            this.tsbCoherence.Image = ((System.Drawing.Image)(resources.GetObject("tsbCoherence.Image")));
            this.tsbIntensity.Image = ((System.Drawing.Image)(resources.GetObject("tsbIntensity.Image")));
            this.tsbOSNR.Image = ((System.Drawing.Image)(resources.GetObject("tsbOSNR.Image")));
            this.tsbTimeSeries.Image = ((System.Drawing.Image)(resources.GetObject("tsbTimeSeries.Image")));
            this.tsbCalculateSpectrum.Image = ((System.Drawing.Image)(resources.GetObject("tsbCalculateSpectrum.Image")));
            this.tsbCalculateInterferogram.Image = ((System.Drawing.Image)(resources.GetObject("tsbCalculateInterferogram.Image")));
            this.tsbPhaseCorrectInterferogram.Image = ((System.Drawing.Image)(resources.GetObject("tsbPhaseCorrectInterferogram.Image")));
            this.tsbPower.Image = ((System.Drawing.Image)(resources.GetObject("tsbPower.Image")));
            this.tsbStatistics.Image = ((System.Drawing.Image)(resources.GetObject("tsbStatistics.Image")));
            this.tsbPeakTracking.Image = ((System.Drawing.Image)(resources.GetObject("tsbPeakTracking.Image")));
            this.tsbValleyTracking.Image = ((System.Drawing.Image)(resources.GetObject("tsbValleyTracking.Image")));
            this.tsbColor.Image = ((System.Drawing.Image)(resources.GetObject("tsbColor.Image")));
            this.tsbAnalysis.Image = ((System.Drawing.Image)(resources.GetObject("tsbAnalysis.Image")));
            //File
            this.tsbSaveSingleTrace.Image = ((System.Drawing.Image)(resources.GetObject("tsbSaveSingleTrace.Image")));
            this.tsbExportSingleTrace.Image = ((System.Drawing.Image)(resources.GetObject("tsbExportSingleTrace.Image")));
            this.tsbLoad.Image = ((System.Drawing.Image)(resources.GetObject("tsbLoad.Image")));
            this.tsbClearAll.Image = ((System.Drawing.Image)(resources.GetObject("tsbClearAll.Image")));
            this.tsbSaveAll.Image = ((System.Drawing.Image)(resources.GetObject("tsbSaveAll.Image")));
            this.tsbReplay.Image = ((System.Drawing.Image)(resources.GetObject("tsbReplay.Image")));
            this.tsbSaveAcquisitionSettings.Image = ((System.Drawing.Image)(resources.GetObject("tsbSaveAcquisitionSettings.Image")));
            this.tsbLoadAcquisitionSettings.Image = ((System.Drawing.Image)(resources.GetObject("tsbLoadAcquisitionSettings.Image")));
            this.tsbSaveImage.Image = ((System.Drawing.Image)(resources.GetObject("tsbSaveImage.Image")));
            this.tsbPrint.Image = ((System.Drawing.Image)(resources.GetObject("tsbPrint.Image")));
        }

        //!Setup the local connections between the buttons and methods
        private void SetupConnections() {
            // Each direct click handler is attached once here, and InitializeComponent calls this
            // method only once per instance.
            tsbSetup.Click += new EventHandler(tsbSetup_Click);
            tsbUnitConversion.Click += new EventHandler(tsbUnitConversion_Click);
            tsbSaveSingleTrace.Click += new EventHandler(tsbSaveSingleTrace_Click);
            tsbExportSingleTrace.Click += new EventHandler(tsbExportSingleTrace_Click);
            tsbLoad.Click += new EventHandler(tsbLoad_Click);
            tsbClearAll.Click += new EventHandler(tsbClearAll_Click);
            tsbSaveAll.Click += new EventHandler(tsbSaveAllTraces_Click);
            tsbAbout.Click += new EventHandler(tsbAbout_Click);
            tsbShowHelp.Click += new EventHandler(tsbShowHelp_Click);
            tsbCheckForUpdates.Click += new EventHandler(tsbCheckForUpdates_Click);
            tsbThorlabsLogo.Click += new EventHandler(tsbThorlabsLogo_Click);
            tsbCollapseMenu.Click += new EventHandler(tsbCollapseMenu_Click);
            tsbFullScreen.Click += new EventHandler(tsbFullScreen_Click);
            // All eight category buttons share one handler. GetAssociatedToolStrip then uses the
            // sender to tell them apart.
            foreach(System.Windows.Forms.ToolStripButton top in new[] { tsbSweep, tsbFile, tsbDisplay, tsbLevel, tsbMarker, tsbMath, tsbAnalysis, tsbHelp }) {
                top.Click += new EventHandler(SetMainMenuToolbar);
            }
            // The starting state must match InitializeComponent, where tb_Sweep is the only
            // secondary strip created visible.
            m_curToolStrip = tb_Sweep;
            m_curToolStripButton = tsbSweep;
            tsbSweep.Checked = true;
     }

        /// <summary>
        /// The sender is cast straight to ToolStripButton. This holds only because the handler is
        /// attached to ToolStripButtons alone.
        /// </summary>
        private void SetMainMenuToolbar(object sender, EventArgs e) {
            System.Windows.Forms.ToolStripButton pressedButton = (System.Windows.Forms.ToolStripButton)sender;
            System.Windows.Forms.ToolStrip newToolStrip = GetAssociatedToolStrip(pressedButton);
            // A null strip means the button has no strip mapped to it, and nothing changes.
            if(newToolStrip != null) {
                System.Windows.Forms.ToolStrip curToolStrip = m_curToolStrip;
                // Pressing the button of the strip already shown does nothing. The button stays
                // checked and the controller is not notified.
                if(curToolStrip != newToolStrip) {
                    if(curToolStrip != null) {
                        curToolStrip.Visible = false;
                        // The old strip is hidden and its button unchecked before the new pair is
                        // stored, so at no point are two strips or two buttons active together.
                        m_curToolStripButton.Checked = false;
                    }
                    m_curToolStrip = newToolStrip;
                    newToolStrip.Visible = true;
                    m_curToolStripButton = pressedButton;
                    pressedButton.Checked = true;
                    // Called after both current fields have been updated, so the controller sees
                    // the new strip.
                    m_controller.UpdateCurrentSubMenu();
                }
            }
          }

        //!Gets the tool strip controlled by the specified button
        private System.Windows.Forms.ToolStrip GetAssociatedToolStrip(System.Windows.Forms.ToolStripButton btn) {
            // A fixed mapping by reference equality. Any button not listed returns null.
            if(btn == tsbSweep) return tb_Sweep;
            if(btn == tsbFile) return tb_File;
            if(btn == tsbDisplay) return tb_Display;
            if(btn == tsbLevel) return tb_Level;
            if(btn == tsbMarker) return tb_Marker;
            if(btn == tsbMath) return tb_Math;            
            if(btn == tsbAnalysis) return tb_Analysis;
            if(btn == tsbHelp) return tb_Help;
            return null;
        }


        #region Top Menu Buttons
        private void tsbSetup_Click(object sender, EventArgs e) {
            Raise(OnShowSetupDialog);
        }

        private void tsbAbout_Click(object sender, EventArgs e)
        {
            // Modal: the click does not return until the About dialog closes.
            AboutDialog dlgAbout = new AboutDialog();
            dlgAbout.ShowDialog();
        }

        private void tsbShowHelp_Click(object sender, EventArgs e)
        {
            try
            {
                // The shell opens the manual with whatever program is associated with it. The file
                // name is relative, so it resolves against the process's working directory.
                System.Diagnostics.Process.Start("Thorlabs OSA Manual.pdf");
            }
            catch (Exception ex)
            {
                // Any failure, such as a missing file or no associated viewer, is reported in a
                // message box instead of being thrown out of the click handler.
                System.Windows.Forms.MessageBox.Show(String.Format(
                    "Failed to open open the Thorlabs OSA Manual.pdf. Error Message retrieved was {0:S}", ex.Message),
                    "Sorry!", System.Windows.Forms.MessageBoxButtons.OK);
            }
        }

        private void tsbCheckForUpdates_Click(object sender, EventArgs e)
        {
            // A new checker is built on every click, using fresh HTTP and version readers.
            SoftwareUpdateChecker updateChecker = new SoftwareUpdateChecker(new HTTPWebServiceReader(), new HttpFileReader(), new VersionInfo());
            updateChecker.RunCheck(false);
        }

        private void tsbFullScreen_Click(object sender, EventArgs e)
        {
            Raise(OnToggleFullScreen);
        }

        private void tsbCollapseMenu_Click(object sender, EventArgs e)
        {
            Raise(OnCollapseExpandMenus);
        }

        private void tsbThorlabsLogo_Click(object sender, EventArgs e)
        {
            try
            {
                // Opens the address in the default browser through the shell. Any failure is
                // reported in a message box instead of being thrown.
                System.Diagnostics.Process.Start("http://www.thorlabs.example/");
            }
            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show(String.Format(
                    "Failed to open web browser, please open a web browser and visit http://www.thorlabs.example. Error Message retrieved was {0:S}", ex.Message),
                    "Sorry!", System.Windows.Forms.MessageBoxButtons.OK);
            }
        }
        #endregion
        #region Math button dropdown menus
        private void tsbUnitConversion_Click(object sender, EventArgs e)
        {
            // Non-modal, so each click opens a further independent dialog.
            new UnitConversionDialog().Show();
        }
        #endregion
        #region File Menu
        private void tsbSaveSingleTrace_Click(object sender, EventArgs e)
        {
            Raise(OnSaveActiveTrace);
        }
        private void tsbExportSingleTrace_Click(object sender, EventArgs e)
        {
            Raise(OnExportActiveTrace);
        }
        private void tsbSaveAllTraces_Click(object sender, EventArgs e)
        {
            Raise(OnSaveAllTraces);
        }
        private void tsbClearAll_Click(object sender, EventArgs e)
        {
            Raise(OnClearAllTraces);
        }
        private void tsbLoad_Click(object sender, EventArgs e)
        {
            Raise(OnLoadTrace);
        }
        #endregion


        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        [HandleProcessCorruptedStateExceptions]
        protected override void Dispose(bool disposing) {
            // Runs base.Dispose in a finally block, so it still runs if disposing the component
            // container throws. When called from a finalizer, only the base class cleans up.
            if(disposing) {
                try {
                    if(components != null) {
                        components.Dispose();
                    }
                } finally {
                    base.Dispose(disposing);
                }
            } else {
                base.Dispose(false);
            }
        }
    }
}
