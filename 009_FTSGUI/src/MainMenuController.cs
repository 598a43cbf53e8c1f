/*
 * Keeps the main menu's tool strips in step with the active device, the active trace and the plot,
 * and turns edits in the axis-range boxes into zoom changes on the data plot. The constructor
 * stores the view, registers the settings, adds itself to the view and wires the control events.
 * Notifications either refresh the displayed region or call UpdateCurrentSubMenu, which picks the
 * Update method for the tool strip now shown. Register* calls must come before any menu event
 * fires, because the handlers and most Update methods read m_dataDisplay and m_analysis without a
 * null check. The static fields cache the last reference level shown, so the Y boxes are rewritten
 * only when the plot or the range option changes.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Globalization;
using FTSCommon;
using LinePlot;
using DataPlot;

namespace FTSGUI
{
	/// <summary>
	/// Controlls the behaviour of the main menu system.
	/// </summary>
	internal class MainMenuController : DataDependentUIController, ControllerCollection
	{
		/////////////////////////////////////////////////////////////////////
		//State variables
		public bool IsMainMenuCollapsed = false;

		/////////////////////////////////////////////////////////////////////
		//Internal state variables

		/// <summary>
		/// The controled Main Menu System.
		/// </summary>
		protected MainMenuSystem m_view;

		/// <summary>
		/// Order of the reference level.
		/// </summary>
		protected Int32 m_refLevelOrder = 0;

		/// <summary>
		/// Last bottom and top of the reference level, and the range option they were shown with.
		/// </summary>
		private static float m_refLevelTopYMin = 0f;
		/// <summary>
		/// Static, so the cache is shared by every instance. The option starts at -1, so the first
		/// refresh rewrites the boxes unless the combo has no selection and both levels are still
		/// zero.
		/// </summary>
		private static float m_refLevelTopYMax = 0f;
		private static Int32 m_refLevelActiveOption = -1;

		/////////////////////////////////////////////////////////////////////
		//Other Modules

		/// <summary>
		/// The control that displays the data
		/// </summary>
		protected DataPlotControl m_dataDisplay;

		/// <summary>
		/// The controller that controls the analysis controllers.
		/// </summary>
		protected AnalysisControllerCollection m_analysis;

		/// <summary>
		/// The controller that controls the long term trending display.
		/// </summary>
		protected TimeSeriesController m_longTerm;

		/// <summary>
		/// RegisterMenuConnections reads m_view, so it must run after the assignment. The data plot
		/// is not set here: RegisterDisplays must be called before any wired event fires.
		/// </summary>
		public MainMenuController(MainMenuSystem view, UserSettings settings)
		{
			m_view = view;
			RegisterUserSettings(settings);
			view.AddController(this);
			RegisterMenuConnections();
		}

		/////////////////////////////////////////////////////////////////////
		//Functions

		/// <summary>
		/// Action to be taken when a new spectrum came in
		/// </summary>
		/// <param name="sender">The device that sent the data</param>
		public virtual void OnNewSpectrumArrived(ISpectrumDevice sender)
		{
			//Update the graph display region
			UpdateDisplayRegion();
		}

		/// <summary>
		/// Action to be taken when the trace has changed
		/// </summary>
		public virtual void OnTraceChange()
		{
			// A trace change refreshes only the shown X/Y region, not the enabled state of the sub
			// menu buttons.
			UpdateDisplayRegion();
		}

		/// <summary>
		/// Action to be taken when the plot axes changes
		/// </summary>
		public virtual void OnPlotAxisChange()
		{
		}

		/// <summary>
		/// Register the level markers
		/// </summary>
		/// <param name="LevelMarkers">The level markers</param>
		//Marker registration
		public virtual void RegisterLevelMarkers(LevelMarkerCollection LevelMarkers)
		{
		}

		/// <summary>
		/// Register the line markers
		/// </summary>
		/// <param name="LineMarkers">The line markers</param>
		public virtual void RegisterLineMarkers(LineMarkerCollection LineMarkers)
		{
		}

		/// <summary>
		/// Register the controled objests
		/// </summary>
		/// <param name="dataDisplay">Data display</param>
		//Other module registration
		public void RegisterDisplays(DataPlotControl dataDisplay, LinePlotControl linePlot)
		{
			// m_dataDisplay supplies the marker states, zoom ranges and axis setters used by the
			// marker, math, level and display menus and by every text box handler.
			m_dataDisplay = dataDisplay;
		}

		public void RegisterAnalysis(AnalysisControllerCollection analysisCollection)
		{
			// Read only by EnableFixedMarkerMenu, which counts the existing fixed markers.
			m_analysis = analysisCollection;
		}

		public void RegisterLongTermController(TimeSeriesController longTerm)
		{
			// May stay null. UpdateMarkerMenu treats null as "long-term trending not running".
			m_longTerm = longTerm;
		}

		public void RegisterData(DataCollection data)
		{
			// UpdateSweepMenu reads the collected-spectra count and the background-correction
			// state from this collection.
			m_data = data;
		}

		public virtual void OnXAxisUnitChange(Unit newUnit)
		{
			// The label is taken from m_settings.xAxisUnit, so the settings must hold the new unit
			// before this notification.
			UpdateXAxisUnitDisplayed();
		}

		public virtual void OnPrimaryYAxisUnitChange(Unit newUnit)
		{
			// The Level menu shows the Y unit in refLevelUnitLabel, so a unit change re-runs the
			// current sub menu update.
			UpdateCurrentSubMenu();
		}
		public virtual void OnSecondaryYAxisUnitChange(Unit newUnit)
		{
			UpdateCurrentSubMenu();
		}

		public virtual void OnAcquisitionSettingsChange()
		{
		}

		public virtual void OnUserSettingsChange()
		{
		}

		public virtual void OnActiveInstrumentChange(ISpectrumDevice dev)
		{
			// Button states depend on whether the active device is an OSA and on whether it is
			// acquiring.
			UpdateCurrentSubMenu();
		}

		public virtual void RestoreDefaultSettings()
		{
		}

		public void OnHorizontalScaleChange()
		{
			// Same routing as OnTraceChange: the region comes from the interferogram or spectrum
			// zoom area, depending on the current view.
			UpdateDisplayRegion();
		}

		public void OnVerticalScaleChange(byte axis)
		{
			// The axis argument is not read. The shown zoom area is picked only by the view mode.
			if (m_settings.IsShowingInterferogram)
			{
				m_view.UpdateCurrentlyDisplayedVerticalScale(m_settings.interferogramDisplay.zoomArea);
			}
			else
			{
				m_view.UpdateCurrentlyDisplayedVerticalScale(m_settings.spectrumDisplay.zoomArea);
			}
		}

		/// <summary>
		/// Update the left sub menu displayed if it is the Sweep menu.
		/// </summary>
		public void UpdateSweepMenu()
		{
			// The device dialog button is always enabled. The single-value dialog button is shown
			// only when such a device is attached.
			m_view.tsbViewDeviceDialog.Enabled = true;
			m_view.tsbViewSingleValueDeviceDialog.Visible = ExistsAttachedSingleValueDevices();

			//Active Acquisition Device
			IAcquisitionDevice activeAcqDevice = m_deviceMgr.GetActiveIAcquisitionDevice();

			// With no active acquisition device, every acquisition button is disabled and
			// background collection is unchecked. Searching for spectrometers stays possible.
			if (null == activeAcqDevice)
			{
				m_view.tsbSingle.Enabled = false;
				m_view.tsbRepeat.Enabled = false;
				m_view.tsbPulsedAcquisition.Enabled = false;
				m_view.tsbCollectBackground.Enabled = false;
				m_view.tsbCollectBackground.Checked = false;
				m_view.tsbSearchForSpectrometers.Enabled = true;
			}
			else
			{
				bool IsRunningSingle = activeAcqDevice.IsRunningSingleAcquisition();
				bool IsRunningRepeat = activeAcqDevice.IsRunningContinuousAcquisition();

				//Active Spectrum Device
				ISpectrumDevice activeSpectrumDevice = m_deviceMgr.GetActiveISpectrumDevice();

				// A running script disables Single, Repeat and Pulsed. The running-acquisition
				// checks below can re-enable the button that cancels or stops.
				bool IsScriptRunning = GlobalData.ScriptEngine().IsBusy;

				// Background collection needs an active spectrum device that has at least one
				// collected spectrum.
				bool HasCollectedSpectra = (null != activeSpectrumDevice && m_data.NumberOfCollectedSpectra(activeSpectrumDevice) > 0);
				m_view.tsbCollectBackground.Enabled = HasCollectedSpectra;
				m_view.tsbCollectBackground.Checked = m_data.IsEnabledBackgroundCorrection(activeSpectrumDevice);
				m_view.tsbSingle.Enabled = (!IsScriptRunning);
				m_view.tsbRepeat.Enabled = (!IsScriptRunning);

				bool isOSA = IsActiveDevice_OSADevice();

				// Pulsed acquisition is shown only for an OSA device but is enabled whenever no
				// script runs.
				m_view.tsbPulsedAcquisition.Visible = isOSA;
				m_view.tsbPulsedAcquisition.Enabled = (!IsScriptRunning);

				// Searching is blocked while any device, not only the active one, is acquiring.
				bool CanSearch = (!m_deviceMgr.AnyExistingDeviceIsRunningAcquisition());

				m_view.tsbSearchForSpectrometers.Enabled = CanSearch;

				//Single Button
				if (activeAcqDevice.IsRunningSingleAcquisition())
				{
					// While a single acquisition runs, Single becomes a cancel button and is
					// enabled even during a script, and Repeat is disabled. The Repeat block below
					// is applied after this one.
					m_view.SetTSBSingleToCancelButton();
					m_view.tsbSingle.Enabled = true;
					m_view.tsbRepeat.Enabled = false;
				}
				else
				{
					m_view.SetTSBSingleToStartButton();
				}

				//Repeat Button
				if (activeAcqDevice.IsRunningContinuousAcquisition())
				{
					// While continuous acquisition runs, Repeat becomes a stop button and Single
					// is disabled. This overrides the Single block above.
					m_view.SetTSBRepeatToStopButton();
					m_view.tsbRepeat.Enabled = true;
					m_view.tsbSingle.Enabled = false;
				}
				else
				{
					m_view.SetTSBRepeatToStartButton();
				}
			}
		}

		/// <summary>
		/// Update the sub menu displayed.
		/// </summary>
		/// <param name="subMenu">The sub menu to be updated</param>
		public void UpdateSubMenu(MainMenuView.SubMenus subMenu)
		{
			// Unlike UpdateCurrentSubMenu, this picks the method by enum. The marker, math,
			// analysis, level and display updates still return early unless their strip is
			// current, so only the Sweep and File updates act on a menu that is not shown.
			if (MainMenuView.SubMenus.SUB_MENU_SWEEP == subMenu)
			{
				UpdateSweepMenu();
			}
			else if (MainMenuView.SubMenus.SUB_MENU_MARKER == subMenu)
			{
				UpdateMarkerMenu();
			}
			else if (MainMenuView.SubMenus.SUB_MENU_MATH == subMenu)
			{
				UpdateMathMenu();
			}
			else if (MainMenuView.SubMenus.SUB_MENU_ANALYSIS == subMenu)
			{
				UpdateAnalysisMenu();
			}
			else if (MainMenuView.SubMenus.SUB_MENU_LEVEL == subMenu)
			{
				UpdateLevelMenu();
			}
			else if (MainMenuView.SubMenus.SUB_MENU_FILE == subMenu)
			{
				UpdateFileMenu();
			}
			else if (MainMenuView.SubMenus.SUB_MENU_DISPLAY == subMenu)
			{
				UpdateDisplayMenu();
			}
		}

		/// <summary>
		/// Update the current sub menu displayed by the view system.
		/// </summary>
		public void UpdateCurrentSubMenu()
		{
			MainMenuSystem mms = m_view;

			// Matches the shown strip by reference. If it matches none of the seven strips,
			// nothing is updated.
			if (mms.m_curToolStrip == mms.tb_Sweep)
			{
				UpdateSweepMenu();
			}
			else if (mms.m_curToolStrip == mms.tb_Marker)
			{
				UpdateMarkerMenu();
			}
			else if (mms.m_curToolStrip == mms.tb_Math)
			{
				UpdateMathMenu();
			}
			else if (mms.m_curToolStrip == mms.tb_Analysis)
			{
				UpdateAnalysisMenu();
			}
			else if (mms.m_curToolStrip == mms.tb_Level)
			{
				UpdateLevelMenu();
			}
			else if (mms.m_curToolStrip == mms.tb_File)
			{
				UpdateFileMenu();
			}
			else if (mms.m_curToolStrip == mms.tb_Display)
			{
				UpdateDisplayMenu();
			}
		}


		protected void RegisterMenuConnections()
		{
			// The TextChanged handlers apply each parsable value as it is typed. The Leave
			// handlers reformat the boxes from the plot once editing ends.
			m_view.tsbYMin.TextChanged += new EventHandler(tbYMin_TextChanged);
			m_view.tsbYMax.TextChanged += new EventHandler(tbYMax_TextChanged);

			m_view.tsbYMin.Leave += new EventHandler(tbYMin_LostFocus);
			m_view.tsbYMax.Leave += new EventHandler(tbYMax_LostFocus);

			m_view.tsbGetFullXRange.Click += new EventHandler(tsbGetFullXRange_Click);
			m_view.tsbGetXRangeFromMarkers.Click += new EventHandler(tsbGetXRangeFromMarkers_Click);
			m_view.tsbGetYRangeFromMarkers.Click += new EventHandler(tsbGetYRangeFromMarkers_Click);

			m_view.cbYRangeOption.SelectedIndexChanged += new EventHandler(cbYRangeOption_SelectedIndexChanged);

			m_view.tsbXMin.TextChanged += new EventHandler(tbXMin_TextChanged);
			m_view.tsbXMax.TextChanged += new EventHandler(tbXMax_TextChanged);

			m_view.tsbTogglePersistence.Click += new EventHandler(tsbTogglePersistence_Click);
		}

		/// <summary>
		/// Updates the X-Axis unit label displayed to the user
		/// </summary>
		protected void UpdateXAxisUnitDisplayed()
		{
			// The label is written only when the text differs, so a repeated notification does not
			// rewrite it.
			if (m_settings.xAxisUnit.ToString() != m_view.tslXUnit.Text)
			{
				m_view.tslXUnit.Text = m_settings.xAxisUnit.ToString();
			}
		}

		/// <summary>
		/// Updates the display region
		/// </summary>
		protected void UpdateDisplayRegion()
		{
			// Shared with OnTraceChange, OnNewSpectrumArrived and OnHorizontalScaleChange. The
			// zoom area comes from settings, whereas UpdateTSBMinMax reads it from the plot.
			if (m_settings.IsShowingInterferogram)
			{
				m_view.UpdateCurrentlyDisplayedRegion(m_settings.interferogramDisplay.zoomArea);
			}
			else
			{
				m_view.UpdateCurrentlyDisplayedRegion(m_settings.spectrumDisplay.zoomArea);
			}
		}

		/// <summary>
		/// Update the marker sub menu TS.
		/// </summary>
		protected void UpdateMarkerMenu()
		{
			MainMenuSystem mms = m_view;

			if (mms.m_curToolStrip == mms.tb_Marker)
			{
				// The check state is a byte flag: zero means the fixed-marker menu is disabled,
				// any other value enables it.
				byte bCheckState = 0;   //0 - FALSE, <>0 TRUE

				// Any displayed array or curve counts as data, even if the active trace itself is
				// empty.
				bool bHaveData = (m_dataDisplay.DisplayedArrayNum > 0 ||
					m_dataDisplay.DisplayedCurveNum > 0);

				bool emptyTrace = IsActiveTrace_Empty();

				bool longTermRunning = (m_longTerm != null && m_longTerm.IsRunning);

				// This must run before EnableFixedMarkerMenu, which reads tsbMarker1.Checked as
				// set here.
				EnableMovableMarkerMenu(bHaveData);

				// Fixed markers need data, a non-empty active trace and no running long-term
				// trending.
				if (bHaveData && !longTermRunning && !emptyTrace)
				{
					bCheckState = 1;
				}

				EnableFixedMarkerMenu(bCheckState != 0);
			}
		}

		protected void UpdateMathMenu()
		{
			MainMenuSystem mms = m_view;
			if (mms.m_curToolStrip == mms.tb_Math)
			{
				bool WooTraceIsEmpty = IsActiveTrace_Empty();

				// Function traces are excluded from most math operations. They are checked only
				// when the trace is not empty.
				bool wooTraceIsFunction = (!WooTraceIsEmpty && m_spectrumTraces.IsFunction(m_spectrumTraces.ActiveTraceIdx));

				bool traceIsOSARead = (!WooTraceIsEmpty && this.IsTraceFromOSA(m_spectrumTraces, m_spectrumTraces.ActiveTraceIdx));

				bool showingInt = m_settings.IsShowingInterferogram;

				IAcquisitionDevice activeAcqDevice = m_deviceMgr.GetActiveIAcquisitionDevice();

				bool bIsRunning = (activeAcqDevice != null && activeAcqDevice.IsRunningAcquisition());

				// While the active device acquires into a trace that is not fixed, every math tool
				// is disabled and Apodise is hidden, so the trace being filled cannot be altered.
				if (bIsRunning && !m_spectrumTraces.IsFix(m_spectrumTraces.ActiveTraceIdx))
				{
					m_view.tsbSpectrumMath.Enabled = false;
					m_view.tsbCutSpectrum.Enabled = false;
					m_view.tsbApodise.Visible = false;
					m_view.tsbResample.Enabled = false;
					m_view.tsbStitch.Enabled = false;
					m_view.tsbSmooth.Enabled = false;
					m_view.tsbFourierTransform.Enabled = false;
					m_view.tsbCurveFit.Enabled = false;
					m_view.tsbInvert.Enabled = false;
					m_view.tsbZeroOut.Enabled = false;
					m_view.tsbDerivative.Enabled = false;
					m_view.tsbReferenceFit.Enabled = false;
					m_view.tsbAddNoise.Enabled = false;
					m_view.tsbUndo.Enabled = false;
					m_view.tsbRedo.Enabled = false;
				}
				else
				{
					// enableWooStuff holds only for a non-empty measured trace. It gates the tools
					// that need real sample data.
					bool enableWooStuff = true;
					if (WooTraceIsEmpty || wooTraceIsFunction)
					{
						enableWooStuff = false;
					}

					// Invert is the one tool allowed on a function trace, as long as the trace is
					// not empty.
					m_view.tsbInvert.Enabled = (!WooTraceIsEmpty);
					m_view.tsbApodise.Visible = enableWooStuff;
					m_view.tsbResample.Enabled = enableWooStuff;
					m_view.tsbSmooth.Enabled = enableWooStuff;
					m_view.tsbFourierTransform.Enabled = enableWooStuff;
					m_view.tsbCurveFit.Enabled = enableWooStuff;
					m_view.tsbZeroOut.Enabled = enableWooStuff;
					m_view.tsbDerivative.Enabled = enableWooStuff;
					m_view.tsbReferenceFit.Enabled = enableWooStuff;
					m_view.tsbAddNoise.Enabled = enableWooStuff;

					// Undo and Redo follow the trace history only when the active trace accepts
					// the gated tools.
					if (!enableWooStuff)
					{
						m_view.tsbUndo.Enabled = false;
						m_view.tsbRedo.Enabled = false;
					}
					else
					{
						m_view.tsbUndo.Enabled = m_spectrumTraces.UndoAvailable();
						m_view.tsbRedo.Enabled = m_spectrumTraces.RedoAvailable();
					}

					// nNum counts non-empty traces, and dwNonFixedNum counts those that are not
					// functions. Example: one empty, one function and one measured trace give nNum
					// 2 and dwNonFixedNum 1, so Stitch is disabled and Spectrum Math is enabled.
					UInt32 dwNonFixedNum = 0;
					UInt32 nNum = 0;
					ushort idx = 0;
					while ((UInt32)idx < (UInt32)m_spectrumTraces.Count())
					{
						if (!m_spectrumTraces.IsEmpty(idx))
						{
							nNum = (UInt32)(nNum + 1);
							if (!m_spectrumTraces.IsFunction(idx))
							{
								dwNonFixedNum = (UInt32)(dwNonFixedNum + 1);
							}
						}
						idx += 1;
					}
					m_view.tsbStitch.Enabled = (dwNonFixedNum >= 2);

					byte by;
					if (nNum < 1)
					{
						by = 0;
					}
					else
					{
						by = 1;
					}
					m_view.tsbSpectrumMath.Enabled = (by != 0);

					// Cutting needs both line markers shown, to bound the cut, and a non-empty
					// active trace.
					if (m_dataDisplay.m_lineMarker[0].Show && m_dataDisplay.m_lineMarker[1].Show)
					{
						byte by2;
						if (WooTraceIsEmpty)
						{
							by2 = 0;
						}
						else
						{
							by2 = 1;
						}
						m_view.tsbCutSpectrum.Enabled = (by2 != 0);
					}
					else
					{
						m_view.tsbCutSpectrum.Enabled = false;
					}

					// Overrides the Apodise visibility set above: it is shown only in
					// interferogram view.
					if (m_settings.IsShowingInterferogram)
					{
						m_view.tsbApodise.Visible = enableWooStuff;
					}
					else
					{
						m_view.tsbApodise.Visible = false;
					}
				}

				// Computing a spectrum is offered only for a non-empty interferogram trace read
				// from an OSA while no acquisition runs. The interferogram and synthetic-spectrum
				// actions are offered only in spectrum view, the interferogram phase correction only in
				// interferogram view.
				if (showingInt)
				{
					if (WooTraceIsEmpty)
					{
						m_view.tsbCalculateSpectrum.Visible = false;
					}
					else
					{
						byte bTransformEnabled;
						if (!bIsRunning && traceIsOSARead)
						{
							bTransformEnabled = 1;
						}
						else
						{
							bTransformEnabled = 0;
						}
						m_view.tsbCalculateSpectrum.Visible = (bTransformEnabled != 0);
					}
					m_view.tsbCalculateInterferogram.Visible = false;
					m_view.tsbSyntheticSpectrum.Visible = false;
					m_view.tsbPhaseCorrectInterferogram.Visible = true;
				}
				else
				{
					m_view.tsbCalculateSpectrum.Visible = false;
					m_view.tsbCalculateInterferogram.Visible = true;
					// In spectrum view the interferogram action is always visible but enabled only
					// for an OSA trace. Unlike Calculate Spectrum, it does not check for a running
					// acquisition.
					m_view.tsbCalculateInterferogram.Enabled = traceIsOSARead;
					m_view.tsbSyntheticSpectrum.Visible = true;
					m_view.tsbPhaseCorrectInterferogram.Visible = false;
				}
			}
		}

		/// <summary>
		/// Update the DataAnalysis sub menu TS.
		/// </summary>
		protected void UpdateAnalysisMenu()
		{
			MainMenuSystem mms = m_view;

			if (mms.m_curToolStrip == mms.tb_Analysis)
			{
				bool emptyTrace = IsActiveTrace_Empty();

				bool showingSpectrumNotInterferogram = (!m_settings.IsShowingInterferogram);

				// The wavemeter, coherence and intensity tools are shown only when an
				// interferometer device exists. They are enabled only when the active device is an
				// OSA, and their enabled state is left as it is while hidden.
				bool deviceWithInterferometerAttached = ExistsInterferogramDevice();

				m_view.tsbWavemeter.Visible = deviceWithInterferometerAttached;
				m_view.tsbCoherence.Visible = deviceWithInterferometerAttached;
				m_view.tsbIntensity.Visible = deviceWithInterferometerAttached;

				if (deviceWithInterferometerAttached)
				{
					bool Enable = IsActiveDevice_OSADevice();
					m_view.tsbWavemeter.Enabled = Enable;
					m_view.tsbCoherence.Enabled = Enable;
					m_view.tsbIntensity.Enabled = Enable;
				}

				byte Enabled;
				// Power analysis needs a non-empty trace with power calibration.
				if (!emptyTrace && IsActiveTrace_PowerCalibrated())
				{
					Enabled = 1;
				}
				else
				{
					Enabled = 0;
				}
				m_view.tsbPower.Enabled = (Enabled != 0);

				m_view.tsbStatistics.Enabled = (!emptyTrace);

				// Peak and valley tracking need spectrum view and a non-empty trace. Colour also
				// needs a spectrum trace that is calibrated and in the visible range, and OSNR
				// needs a power-calibrated spectrum trace.
				if (showingSpectrumNotInterferogram && !emptyTrace)
				{
					m_view.tsbPeakTracking.Enabled = true;
					m_view.tsbValleyTracking.Enabled = true;
					if (IsActiveTrace_Spectrum())
					{
						if (IsActiveTrace_VisibleRange() && IsActiveTrace_Calibrated())
						{
							m_view.tsbColor.Visible = true;
						}
						else
						{
							m_view.tsbColor.Visible = false;
						}
						bool powerCalibratedTrace = IsActiveTrace_PowerCalibrated();
						m_view.tsbOSNR.Visible = powerCalibratedTrace;
					}
					else
					{
						m_view.tsbColor.Visible = false;
						m_view.tsbOSNR.Visible = false;
					}
				}
				else
				{
					m_view.tsbColor.Visible = false;
					m_view.tsbPeakTracking.Enabled = false;
					m_view.tsbValleyTracking.Enabled = false;
					m_view.tsbOSNR.Visible = false;
				}

				// Time series works with either spectrum devices or single-value devices attached.
				bool timeSeriesDevAttached = (ExistsAttachedSpectrumDevices() || ExistsAttachedSingleValueDevices());

				byte Enabled2;
				if (timeSeriesDevAttached)
				{
					Enabled2 = 1;
				}
				else
				{
					Enabled2 = 0;
				}
				m_view.tsbTimeSeries.Enabled = (Enabled2 != 0);
			}
		}

		/// <summary>
		/// Update the Level sub menu
		/// </summary>
		protected void UpdateLevelMenu()
		{
			MainMenuSystem mms = m_view;

			if (mms.m_curToolStrip == mms.tb_Level)
			{
				// The Y boxes are refreshed first. The Y-from-markers button then needs both level
				// markers shown, because they give the bottom and top of the range.
				UpdateRefLevelTextBox();

				bool usableLevelMarkers = (m_dataDisplay.m_levelMarker[0].Show && m_dataDisplay.m_levelMarker[1].Show);

				byte Enabling;
				if (usableLevelMarkers)
				{
					Enabling = 1;
				}
				else
				{
					Enabling = 0;
				}
				m_view.tsbGetYRangeFromMarkers.Enabled = (Enabling != 0);
			}
		}

		/// <summary>
		/// Update the File sub menu TS
		/// </summary>
		protected void UpdateFileMenu()
		{
			// Saving is disabled for an empty active trace and while the active device acquires.
			// With no acquisition device, a non-empty trace can always be saved.
			if (IsActiveTrace_Empty())
			{
				m_view.EnableFileSaving(false);
			}
			else
			{
				IAcquisitionDevice AcqDev = m_deviceMgr.GetActiveIAcquisitionDevice();

				if (null == AcqDev)
				{
					m_view.EnableFileSaving(true);
				}
				else
				{
					byte doesNotHavePendingAcquisitions;
					if (AcqDev.IsRunningAcquisition())
					{
						doesNotHavePendingAcquisitions = 0;
					}
					else
					{
						doesNotHavePendingAcquisitions = 1;
					}

					m_view.EnableFileSaving(doesNotHavePendingAcquisitions != 0);
				}

			}
		}

		/// <summary>
		/// Update the Display sub menu TS.
		/// </summary>
		protected void UpdateDisplayMenu()
		{
			MainMenuSystem mms = m_view;

			if (mms.m_curToolStrip == mms.tb_Display)
			{
				// The X label, min/max boxes and split-view combo are refreshed together. The X
				// range from markers needs every line marker enabled.
				UpdateXRangeLabel_DisplayMenu();
				UpdateTSBMinMax();
				UpdateSplitViewCombo();
				m_view.tsbGetXRangeFromMarkers.Enabled = m_dataDisplay.m_lineMarker.AreAllEnabled();

				m_view.tsbTogglePersistence.Checked = m_settings.graph.EnableDisplayPersistence;
			}
		}

		/// <summary>
		/// Updates the refrence level text box
		/// </summary>
		protected void UpdateRefLevelTextBox()
		{
			// Skipped once the user has edited either box, so a partly typed value is not
			// overwritten by the plot's current limits.
			if (!m_view.tsbYMin.HasUserChangedValue && !m_view.tsbYMax.HasUserChangedValue)
			{
				float newReferenceLevel = m_dataDisplay.MinY(0);
				float newReferenceLevelTop = m_dataDisplay.MaxY(0);

				// Compared with Single.Epsilon, this is in effect an exact match, so the boxes are
				// rewritten only when a limit or the range option has changed.
				if (Math.Abs(m_refLevelTopYMin - newReferenceLevel) >= Single.Epsilon ||
					Math.Abs(m_refLevelTopYMax - newReferenceLevelTop) >= Single.Epsilon ||
					m_refLevelActiveOption != m_view.cbYRangeOption.SelectedIndex)
				{
					m_refLevelTopYMax = newReferenceLevelTop;
					m_refLevelTopYMin = newReferenceLevel;
					m_refLevelActiveOption = m_view.cbYRangeOption.SelectedIndex;
					Int32 YMaxDecimals;

					// For linear power the values are rescaled by 10^(-3-order) and the label gets
					// the matching prefix. The Y TextChanged handlers multiply by 10^(order+3) to
					// undo this. Example: order -6 gives factor 1000 here and 0.001 there.
					if (m_settings.get_yAxisUnit(0).IsLinearPower())
					{
						Double maxAbsYVal = Math.Max(Math.Abs(newReferenceLevelTop), Math.Abs(newReferenceLevel));
						Int32 refLevelOrder = UserSettings.GetSuitablePrefixOrder(maxAbsYVal, -3.0);
						m_refLevelOrder = refLevelOrder;
						newReferenceLevelTop = (Single)((Single)Math.Pow(10, -3 - refLevelOrder) * newReferenceLevelTop);
						newReferenceLevel = (Single)((Single)Math.Pow(10, -3 - m_refLevelOrder) * newReferenceLevel);
						m_view.refLevelUnitLabel.Text = Unit.GetSIPrefix(m_refLevelOrder) + "W";
					}
					else
					{
						m_view.refLevelUnitLabel.Text = m_settings.get_yAxisUnit(0).ToString();
					}

					// Values above 100 get no decimals; otherwise 2 - floor(log10|v|) decimals,
					// with a minimum of 0. Example: 12.3 gives 1 decimal, 0.05 gives 4, and 100
					// gives 0.
					if (Math.Abs(newReferenceLevel) > 100)
						YMaxDecimals = 0;
					else
						YMaxDecimals = Math.Max(0,
							2 - (Int32)Math.Floor(Math.Log10(Math.Abs(newReferenceLevel))));

					// A focused box is left alone so the text the user is typing is kept.
					if (!m_view.tsbYMax.Focused)
					{
						// Option 0 shows the absolute top. Any other option shows the size of one
						// grid division, (top - bottom) / GridDensityY. Example: top 0, bottom -80
						// and density 10 show 8.
						if (m_view.cbYRangeOption.SelectedIndex == 0)
						{
							Int32 YMaxTopDecimals;
							if (Math.Abs(newReferenceLevelTop) > 100)
								YMaxTopDecimals = 0;
							else
								YMaxTopDecimals = Math.Max(0,
									2 - (Int32)Math.Floor(Math.Log10(Math.Abs(newReferenceLevelTop))));

							float localRefLevelTop;
							Int32 localYMaxTopDecimals;

							localRefLevelTop = newReferenceLevelTop;
							localYMaxTopDecimals = YMaxTopDecimals;
							m_view.tsbYMax.Text = localRefLevelTop.ToString("F" + localYMaxTopDecimals.ToString(), CultureInfo.InvariantCulture.NumberFormat);
						}
						else
						{
							Single scale = (Single)((newReferenceLevelTop - newReferenceLevel) /
								m_dataDisplay.GridDensityY);

							Int32 YMaxDecimalsScale;
							if (Math.Abs(scale) > 100)
								YMaxDecimalsScale = 0;
							else
								YMaxDecimalsScale = Math.Max(0,
									2 - (Int32)Math.Floor(Math.Log10(Math.Abs(scale))));

							float localScale;
							Int32 localYMaxDecimalsScale;

							localScale = scale;
							localYMaxDecimalsScale = YMaxDecimalsScale;
							m_view.tsbYMax.Text = localScale.ToString("F" + localYMaxDecimalsScale.ToString(), CultureInfo.InvariantCulture.NumberFormat);
						}
					}
					// The bottom box always shows the absolute bottom, whatever the range option,
					// using the decimals chosen above.
					if (!m_view.tsbYMin.Focused)
					{
						float localNewReferenceLevel;
						Int32 localYMaxDecimals;

						localNewReferenceLevel = newReferenceLevel;
						localYMaxDecimals = YMaxDecimals;
						m_view.tsbYMin.Text = localNewReferenceLevel.ToString("F" + localYMaxDecimals.ToString(), CultureInfo.InvariantCulture.NumberFormat);
					}
				}
			}
		}

		/// <summary>
		/// Updates the min and max in the TS based off the display
		/// </summary>
		protected void UpdateTSBMinMax()
		{
			// Reads the left-axis zoom area from the plot itself, not from settings, so the boxes
			// match what is drawn.
			m_view.UpdateCurrentlyDisplayedRegion(m_dataDisplay.get_ZoomArea((uint)GeneralDataPlot.AXIS_LEFT));
			UpdateXAxisUnitDisplayed();
		}

		/// <summary>
		/// Buttons 1 and 2 mirror the two line markers, and 3 and 4 the two level markers. The
		/// check marks are cleared when there is no data.
		/// </summary>
		protected void EnableMovableMarkerMenu(bool enable)
		{
			m_view.tsbMarker1.Enabled = enable;
			m_view.tsbMarker2.Enabled = enable;
			m_view.tsbMarker3.Enabled = enable;
			m_view.tsbMarker4.Enabled = enable;

			byte AdaBool1, AdaBool2, AdaBool3, AdaBool4;

			if (enable && m_dataDisplay.m_lineMarker[0].Show)
			{
				AdaBool1 = 1;
			}
			else
			{
				AdaBool1 = 0;
			}
			m_view.tsbMarker1.Checked = (AdaBool1 != 0);

			if (enable && m_dataDisplay.m_lineMarker[1].Show)
			{
				AdaBool2 = 1;
			}
			else
			{
				AdaBool2 = 0;
			}
			m_view.tsbMarker2.Checked = (AdaBool2 != 0);

			if (enable && m_dataDisplay.m_levelMarker[0].Show)
			{
				AdaBool3 = 1;
			}
			else
			{
				AdaBool3 = 0;
			}
			m_view.tsbMarker3.Checked = (AdaBool3 != 0);

			if (enable && m_dataDisplay.m_levelMarker[1].Show)
			{
				AdaBool4 = 1;
			}
			else
			{
				AdaBool4 = 0;
			}
			m_view.tsbMarker4.Checked = (AdaBool4 != 0);

			bool emptyTrace = IsActiveTrace_Empty();

			bool enablingMovableMarkerOptions = (enable && !emptyTrace);

			byte Enabling1;
			if (enablingMovableMarkerOptions)
			{
				Enabling1 = 1;
			}
			else
			{
				Enabling1 = 0;
			}
			m_view.tsbPeakFindMovableMarker.Enabled = (Enabling1 != 0);

			if (enablingMovableMarkerOptions)
			{
				Enabling1 = 1;
			}
			else
			{
				Enabling1 = 0;
			}
			m_view.tsbValleyFindMovableMarker.Enabled = (Enabling1 != 0);

			// Searching left or right moves the first line marker, so both searches need it shown
			// as well as a non-empty trace.
			if (enablingMovableMarkerOptions && m_dataDisplay.m_lineMarker[0].Show)
			{
				Enabling1 = 1;
			}
			else
			{
				Enabling1 = 0;
			}
			m_view.tsbMovableMarkerSearchRight.Enabled = (Enabling1 != 0);

			if (enablingMovableMarkerOptions && m_dataDisplay.m_lineMarker[0].Show)
			{
				Enabling1 = 1;
			}
			else
			{
				Enabling1 = 0;
			}
			m_view.tsbMovableMarkerSearchLeft.Enabled = (Enabling1 != 0);

			m_view.tsbValleyFindMovableMarker.Visible = false;
		}

		/// <summary>
		/// Enables the fixed marker menu.
		/// </summary>
		protected void EnableFixedMarkerMenu(bool enable)
		{
			// The "main marker" is read from the Marker 1 button state set by
			// EnableMovableMarkerMenu. Adding a fixed marker needs it on, and removing one also
			// needs an existing fixed marker.
			bool isExistingFixedMarkers = (m_analysis.GetFixedMarkerController().GetMarkerData().Count > 0);
			bool isMainMarkerOn = m_view.tsbMarker1.Checked;

			byte Enabled;
			if (enable && isMainMarkerOn)
			{
				Enabled = 1;
			}
			else
			{
				Enabled = 0;
			}
			m_view.tsbAddFixedMarker.Enabled = (Enabled != 0);

			m_view.tsbPeakFindMarker.Enabled = (enable);
			m_view.tsbValleyFindMarker.Enabled = (enable);

			if (enable && isMainMarkerOn && isExistingFixedMarkers)
			{
				Enabled = 1;
			}
			else
			{
				Enabled = 0;
			}
			m_view.tsbRemoveFixedMarker.Enabled = (Enabled != 0);

			if (enable && isExistingFixedMarkers)
			{
				Enabled = 1;
			}
			else
			{
				Enabled = 0;
			}
			m_view.tsbClearFixedMarkers.Enabled = (Enabled != 0);

			m_view.tsbValleyFindMarker.Visible = false;
		}

		/////////////////////////////////////////////////////////////////////
		//Events

		//Y Axis
		protected void tbYMax_TextChanged(object sender, EventArgs e)
		{
			try
			{
				Double noRoundingNeeded = 0;
				// The typed value is applied only if it parses. Exceptions from the conversion or
				// the plot calls are caught and ignored.
				if (m_view.tsbYMax.TryGetValue(ref noRoundingNeeded))
				{
					if (m_settings.get_yAxisUnit(0).IsLinearPower())
					{
						// Converts a prefixed linear-power entry back to the plot's units, using
						// the order saved by UpdateRefLevelTextBox.
						noRoundingNeeded = (Single)Math.Pow(10, m_refLevelOrder + 3) * noRoundingNeeded;
					}
					// In option 1 the entry is a per-division scale, so the top becomes
					// GridDensityY * scale + current bottom. Example: density 10, scale 8 and
					// bottom -80 give top 0. The new top is used only if it is above the current
					// bottom.
					if ((m_view.cbYRangeOption.SelectedIndex == 1 ? m_dataDisplay.GridDensityY * noRoundingNeeded + m_dataDisplay.m_displaySettings.zoomRangeY[0].min : noRoundingNeeded) > m_dataDisplay.m_displaySettings.zoomRangeY[0].min)
					{
						if (m_view.cbYRangeOption.SelectedIndex == 1)
						{
							m_dataDisplay.m_displaySettings.autoZoomY[0] = false;
							DisplayRange displayRange = m_dataDisplay.m_displaySettings.zoomRangeY[0];
							noRoundingNeeded = m_dataDisplay.GridDensityY * noRoundingNeeded + displayRange.min;
						}
						else
						{
							m_dataDisplay.m_displaySettings.autoZoomY[0] = false;
						}
						// Auto zoom is turned off so the typed top stays. The axis is then set and
						// the resulting zoom and full areas are stored in settings.
						m_dataDisplay.m_displaySettings.zoomRangeY[0].max = (float)noRoundingNeeded;
						m_dataDisplay.SetLeftAxis(m_dataDisplay.MinY(0), noRoundingNeeded, true);
						RectangleF localPlotArea = m_dataDisplay.get_ZoomArea((uint)GeneralDataPlot.AXIS_LEFT);
						RectangleF localAcqArea = m_dataDisplay.get_FullDisplayArea((uint)GeneralDataPlot.AXIS_LEFT);
						m_settings.SetDisplayRegion(localAcqArea, localPlotArea);
					}
				}
			}
			catch (Exception)
			{
			}
		}

		protected void tbYMin_TextChanged(object sender, EventArgs e)
		{
			try
			{
				Double noRoundingNeeded = 0;
				// The same parse and unit conversion as the top box. A new bottom is applied only
				// if it is below the current top.
				if (m_view.tsbYMin.TryGetValue(ref noRoundingNeeded))
				{
					if (m_settings.get_yAxisUnit(0).IsLinearPower())
					{
						noRoundingNeeded = Math.Pow(10, m_refLevelOrder + 3) * noRoundingNeeded;
					}
					if (noRoundingNeeded < m_dataDisplay.m_displaySettings.zoomRangeY[0].max)
					{
						// In option 1 the shift of the bottom is applied to displayRange.max, and
						// the left axis is set from the new bottom and zoomRangeY[0].max.
						if (m_view.cbYRangeOption.SelectedIndex == 1)
						{
							m_dataDisplay.m_displaySettings.autoZoomY[0] = false;
							DisplayRange displayRange = m_dataDisplay.m_displaySettings.zoomRangeY[0];
							displayRange.max = displayRange.max - (displayRange.min - noRoundingNeeded);
							m_dataDisplay.SetLeftAxis(noRoundingNeeded,
								m_dataDisplay.m_displaySettings.zoomRangeY[0].max, true);
							RectangleF localPlotArea = m_dataDisplay.get_ZoomArea((uint)GeneralDataPlot.AXIS_LEFT);
							RectangleF localAcqArea = m_dataDisplay.get_FullDisplayArea((uint)GeneralDataPlot.AXIS_LEFT);
							m_settings.SetDisplayRegion(localAcqArea, localPlotArea);
						}
						else
						{
							// In option 0 only the bottom changes. Auto zoom is turned off and the
							// new zoom area is stored in settings.
							m_dataDisplay.m_displaySettings.autoZoomY[0] = false;
							m_dataDisplay.m_displaySettings.zoomRangeY[0].min = (float)noRoundingNeeded;
							m_dataDisplay.SetLeftAxis(noRoundingNeeded,
								m_dataDisplay.m_displaySettings.zoomRangeY[0].max, true);
							RectangleF localPlotArea = m_dataDisplay.get_ZoomArea((uint)GeneralDataPlot.AXIS_LEFT);
							RectangleF localAcqArea = m_dataDisplay.get_FullDisplayArea((uint)GeneralDataPlot.AXIS_LEFT);
							m_settings.SetDisplayRegion(localAcqArea, localPlotArea);
						}
					}
				}
			}
			catch (Exception)
			{
			}
		}

		protected void tsbGetFullXRange_Click(object sender, EventArgs e)
		{
			// Both areas come from the full left-axis display area, so the bottom axis is reset to
			// the full X width. The stored region and the display menu boxes are refreshed
			// afterwards.
			RectangleF noWorryZoomArea = m_dataDisplay.get_FullDisplayArea((uint)GeneralDataPlot.AXIS_LEFT);
			RectangleF fullDispArea = m_dataDisplay.get_FullDisplayArea((uint)GeneralDataPlot.AXIS_LEFT);
			m_dataDisplay.SetBottomAxis(fullDispArea.Left, noWorryZoomArea.Right, true);
			RectangleF localPlotArea = m_dataDisplay.get_ZoomArea((uint)GeneralDataPlot.AXIS_LEFT);
			RectangleF localAcqArea = m_dataDisplay.get_FullDisplayArea((uint)GeneralDataPlot.AXIS_LEFT);
			m_settings.SetDisplayRegion(localAcqArea, localPlotArea);
			UpdateDisplayMenu();
		}

		protected void tsbGetXRangeFromMarkers_Click(object sender, EventArgs e)
		{
			// This zooms X to the line markers without refreshing the menu or the stored settings.
			m_dataDisplay.SetZoomArea_LineMarkers();
		}

		protected void tsbGetYRangeFromMarkers_Click(object sender, EventArgs e)
		{
			// The level menu is refreshed only when the plot reports that the zoom from the level
			// markers was applied.
			if (m_dataDisplay.SetZoomArea_LevelMarkers())
			{
				UpdateLevelMenu();
			}
		}

		protected void cbYRangeOption_SelectedIndexChanged(Object sender, EventArgs e)
		{
			// A new option no longer matches the cached one, so the Y boxes are rewritten in the
			// new form. Focus then returns to the graph.
			UpdateLevelMenu();
			m_dataDisplay.SetFocusOnGraph();
		}

		//X Axis
		protected void tbXMin_TextChanged(object sender, EventArgs e)
		{
			try
			{
				double newValue = 0;
				// X min is applied only if it parses and is below the current zoom max. It is
				// clamped to the full range, and nothing happens if it equals the current min.
				// Example: full 1000..2000, zoom 1200..1800, typing 900 sets 1000.
				if (m_view.tsbXMin.TryGetValue(ref newValue))
				{
					DataPlot.DisplaySettings displaySettings = m_dataDisplay.m_displaySettings;
					if (newValue < displaySettings.zoomRangeX.max)
					{
						newValue = Math.Max(newValue, displaySettings.fullRangeX.min);
						DataPlot.DisplayRange zoomRangeX = m_dataDisplay.m_displaySettings.zoomRangeX;
						if (newValue != zoomRangeX.min)
						{
							zoomRangeX.min = newValue;
							DataPlot.DataPlotControl dataDisplay = m_dataDisplay;
							DataPlot.DisplayRange displayRange = dataDisplay.m_displaySettings.zoomRangeX;
							dataDisplay.SetBottomAxis(displayRange.min, displayRange.max, true);
							RectangleF localPlotArea = m_dataDisplay.get_ZoomArea((uint)GeneralDataPlot.AXIS_LEFT);
							RectangleF localAcqArea = m_dataDisplay.get_FullDisplayArea((uint)GeneralDataPlot.AXIS_LEFT);
							m_settings.SetDisplayRegion(localAcqArea, localPlotArea);
						}
					}
				}
			}
			catch (Exception)
			{
			}
		}

		protected void tbXMax_TextChanged(object sender, EventArgs e)
		{
			try
			{
				double newValue = 0;
				// This mirrors tbXMin_TextChanged: the value must exceed the zoom min and is
				// clamped to the full range max.
				if (m_view.tsbXMax.TryGetValue(ref newValue))
				{
					DataPlot.DisplaySettings displaySettings = m_dataDisplay.m_displaySettings;
					if (newValue > displaySettings.zoomRangeX.min)
					{
						newValue = Math.Min(newValue, displaySettings.fullRangeX.max);
						DataPlot.DisplayRange zoomRangeX = m_dataDisplay.m_displaySettings.zoomRangeX;
						if (newValue != zoomRangeX.max)
						{
							zoomRangeX.max = newValue;
							DataPlot.DataPlotControl dataDisplay = m_dataDisplay;
							DataPlot.DisplayRange displayRange = dataDisplay.m_displaySettings.zoomRangeX;
							dataDisplay.SetBottomAxis(displayRange.min, displayRange.max, true);
							RectangleF localPlotArea = m_dataDisplay.get_ZoomArea((uint)GeneralDataPlot.AXIS_LEFT);
							RectangleF localAcqArea = m_dataDisplay.get_FullDisplayArea((uint)GeneralDataPlot.AXIS_LEFT);
							m_settings.SetDisplayRegion(localAcqArea, localPlotArea);
						}
					}
				}
			}
			catch (Exception)
			{
			}
		}

		//Y Axis
		protected void tbYMin_LostFocus(object sender, EventArgs e)
		{
			// The boxes are reformatted only when focus has not moved to the other Y box, since
			// that box's edit would otherwise be overwritten.
			if (!m_view.tsbYMax.Focused)
			{
				UpdateRefLevelTextBox();
			}
		}

		protected void tbYMax_LostFocus(object sender, EventArgs e)
		{
			if (!m_view.tsbYMin.Focused)
			{
				UpdateRefLevelTextBox();
			}
		}

		protected void tsbTogglePersistence_Click(object sender, EventArgs e)
		{
			// Flips display persistence in settings, syncs the button, sets the plot's fade-out to
			// match and redraws.
			GraphSettings graph = m_settings.graph;
			int EnableDisplayPersistence;
			if (graph.EnableDisplayPersistence)
			{
				EnableDisplayPersistence = 0;
			}
			else
			{
				EnableDisplayPersistence = 1;
			}

			graph.EnableDisplayPersistence = (EnableDisplayPersistence != 0);
			m_view.tsbTogglePersistence.Checked = m_settings.graph.EnableDisplayPersistence;
			m_dataDisplay.EnableFadeOut = (m_settings.graph.EnableDisplayPersistence);
			m_dataDisplay.UpdateDisplay(false, false, false);
		}

		protected void UpdateSplitViewCombo()
		{
			// The interferogram view entry is offered only when ShouldEnable_InterferogramView
			// holds. The list is rebuilt only when its count is wrong, so the selection survives
			// repeated refreshes.
			if (ShouldEnable_InterferogramView())
			{
				if (m_view.cbSplitView.Items.Count != 3)
				{
					m_view.cbSplitView.Items.Clear();
					object[] items = { "Normal View", "Split View", "Interferogram View" };
					m_view.cbSplitView.Items.AddRange(items);
				}
			}
			else
			{
				if (m_view.cbSplitView.Items.Count != 2)
				{
					m_view.cbSplitView.Items.Clear();
					object[] items = { "Normal View", "Split View" };
					m_view.cbSplitView.Items.AddRange(items);
					// When the list shrinks while the interferogram zoom-out is shown, Normal View
					// is selected.
					if (m_settings.ShowingZoomOutInterferogram)
					{
						m_view.cbSplitView.SelectedIndex = 0;
					}
				}
			}

			// With no selection, the index is chosen from settings: 1 for spectrum zoom-out, 2 for
			// interferogram zoom-out, otherwise 0.
			if (m_view.cbSplitView.SelectedIndex == -1)
			{
				if (m_settings.ShowingZoomOutSpectrum)
				{
					m_view.cbSplitView.SelectedIndex = 1;
				}
				else if (m_settings.ShowingZoomOutInterferogram)
				{
					m_view.cbSplitView.SelectedIndex = 2;
				}
				else
				{
					m_view.cbSplitView.SelectedIndex = 0;
				}
			}
		}

		protected void UpdateXRangeLabel_DisplayMenu()
		{
			// The interferogram view uses the fixed OPD label, while the spectrum view names the
			// current X unit. The label is written only when it changes.
			String Xrangedes = "Zoom OPD range";
			if (!m_settings.IsShowingInterferogram)
			{
				Xrangedes = "Zoom " + m_settings.xAxisUnit.ToString_Description() + " range";
			}
			if (Xrangedes != m_view.tslXRange.Text)
			{
				m_view.tslXRange.Text = Xrangedes;
			}
		}
	}
}
