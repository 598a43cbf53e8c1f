using FTSCommon;
using DataPlot;

namespace FTSGUI
{
    /// <summary>
    /// An instance of this class handles pushing changes down through object which make use of the FTS_lib library
    /// </summary>
    class FTSLibController : ControllerCollection
    {
        /// <summary>
        /// Every handler this controller exposes is empty, so pushing a change through it currently
        /// has no effect on the library.
        /// </summary>
        public FTSLibController()
        {
        }

        // from ControllerCollection
        public virtual void OnNewSpectrumArrived(FTSCommon.ISpectrumDevice A_0)
        {
        }

        // from ControllerCollection
        public virtual void OnTraceChange()
        {
        }

        // from ControllerCollection
        public virtual void OnPlotAxisChange()
        {
        }

        // from ControllerCollection
        public virtual void RegisterLevelMarkers(LevelMarkerCollection A_0)
        {
        }

        // from ControllerCollection
        public virtual void RegisterLineMarkers(LineMarkerCollection A_0)
        {
        }

        // from ControllerCollection
        public virtual void OnXAxisUnitChange(FTSCommon.Unit newUnit)
        {
        }

        // from ControllerCollection
        public virtual void OnPrimaryYAxisUnitChange(FTSCommon.Unit newUnit)
        {
        }

        // from ControllerCollection
        public virtual void OnSecondaryYAxisUnitChange(FTSCommon.Unit newUnit)
        {
        }

        // from ControllerCollection
        public virtual void OnAcquisitionSettingsChange()
        {
        }

        // from ControllerCollection
        public virtual void OnUserSettingsChange()
        {
        }

        // from ControllerCollection
        public virtual void OnActiveInstrumentChange(FTSCommon.ISpectrumDevice A_0)
        {
        }

        // from ControllerCollection
        public virtual void RestoreDefaultSettings()
        {
        }
    }
}
