using System;
using System.Linq;
using FTSCommon;

namespace FTSGUI
{
    /// <summary>
    /// Interface defines user operation on the main GUI
    /// </summary>
    public interface FTSGUIMainUserInterface
    {
        //Actions after acquiring one spectrum via ISpectrumDevice
        void OnAcquiredSpectrum(ISpectrumDevice device);

        //Actions after acquiring one interferogram via ISpectrumDevice
        void OnAcquiredInterferogram(ISpectrumDevice device);

        //Actions after changing the device's sensitivity range
        void OnSensitivityModeChanged(ISpectrumDevice device);

        //Actions after changing the device's resolution
        void OnResolutionModeChanged(ISpectrumDevice device);

        //Action when there's a new trace is loaded from file
        //First parameter shows the trace number
        //Second parameter shows whether graph is rescaled
        void OnRawTraceLoaded(UInt16 traceIndex,
                                        bool rescaleGraph);

        //Show Status Message on status bar
        void ShowStatusMessage(string status);

        //Set the traces to show on plot graph
        //Return true if indeed set it's traces
        bool SetTraceNum(UInt32 newTraceNum);

        //Enable the online analysis mode
        void EnableAnalysisMode(IAnalysisMode mode, bool enable);
    }
}
