using System;
using System.Linq;
using DataPlot;
using FTSCommon;

namespace FTSGUI
{
    /// <summary>
    /// Interface describes a collection of controllers
    /// </summary>
    public interface ControllerCollection
    {
        //Action when a new spectrum is acquired and ready to display
        void OnNewSpectrumArrived(ISpectrumDevice device);
        
        //Action when need to change the loaded trace ( new trace number)
        void OnTraceChange();

        //Action when there's any change on plot axes
        void OnPlotAxisChange();

        //Action to register the plot level markers
        void RegisterLevelMarkers(LevelMarkerCollection xLevelMarker);

        //Action to register the plot line markers
        void RegisterLineMarkers(LineMarkerCollection xLineMarker);

        //Action to update the unit of horizontal axis
        void OnXAxisUnitChange( Unit newUnit);
        
        //Action to update the unit of primary vertical axis
        void OnPrimaryYAxisUnitChange(Unit newUnit);

        //Action to update the unit of secondary vertical axis
        void OnSecondaryYAxisUnitChange(Unit newUnit);

        //Performance Action Change
        void OnAcquisitionSettingsChange();

        //User Settings Change
        void OnUserSettingsChange();

        //Active Instruement Changed
        void OnActiveInstrumentChange( ISpectrumDevice device );

        //Restore the default settings from instrument
        void RestoreDefaultSettings();
    }
}
