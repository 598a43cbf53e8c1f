/*
 * Declares the delegate signatures used as callbacks and notifications across the GUI: trace
 * changes, file operation outcomes, fixed marker panels, axis scaling, units, thresholds and
 * settings. The file holds no logic, so each signature only fixes what a raiser passes and what a
 * handler receives. Most trace-related signatures carry a ushort sender or trace number, so one
 * handler can serve several senders.
 */
using System;

public delegate void ActiveTraceChangeHandler();
/// <summary>
/// Adding and removing share one signature, and the bool selects which one happened.
/// </summary>
public delegate void AddRemoveTraceHandler(ushort numberOfSender, bool add);
public delegate void ButtonPressedNotification();
public delegate void ChangeInstrumentSettingsHandler(ushort numberOfSender);
public delegate void FileOperation_Cancel();
public delegate void FileOperation_Fail();
public delegate void FileOperation_Success();
public delegate void FixedMarkerPanelCallback(int markerIdx);
public delegate void FixedMarkerPanelCallback_AllChange();
public delegate void FixedMarkerPanelSortOrderChange(FTSCommon.FixedMarkerSortOrder sortOrder);
public delegate void IntegrationRegionChangeCallback(int markerIdx, float newValue);
public delegate void LoadSaveTraceHandler(ushort numberOfSender, int load);
public delegate void MessageNotification(string message);
/// <summary>
/// The analysis is identified by its runtime Type rather than by an instance.
/// </summary>
public delegate void OnAnalysisQuit(Type analysisType);
public delegate void OnLoadedTrace(uint traceIdx);
public delegate void OnUpdatedSpectrumCallback();
public delegate void PeakTrackInfoNotification(uint peakTrackIndex);
public delegate void PowerModeChangedCallback(FTSCommon.AXIS_POWER_MODE newScaling);
public delegate void PropertyChangedCallback(int newUnit);
public delegate void ScalingChangedCallback(FTSCommon.AXIS_SCALING newScaling);
public delegate void SettingsChangedCallback();
public delegate void ShowCursorDialogHandler(int barNum);
public delegate void ThresholdChangedNotification(float newValue);
public delegate void TraceCalculationHandler(ushort traceChanged, bool undoPossible);
/// <summary>
/// The second argument tells the handler whether the change needs a redraw.
/// </summary>
public delegate void TraceChangeHandler(ushort numberOfSender, bool redrawRequired);
public delegate void TracePropertyChangeHandle(ushort indexOfTrace);
public delegate void TraceUpdateOptionChangeHandler(ushort numberOfSender);
public delegate void UnitChangedNotification(FTSCommon.Unit newUnit);
public delegate void UserInteractionNotification();
/// <summary>
/// Handlers receive the settings from before the change, so they can compare them with the current
/// ones.
/// </summary>
public delegate void UserSettingsChangeHandler(FTSCommon.UserSettings oldSettings);
public delegate void ValueChangedNotification(float newValue);
public delegate void WindowClosingCallback();
