/*
 * Owns one lazily created controller per analysis panel and fans out trace, axis-unit, settings
 * and device events to them. Each controller is built on first request by its Get method. That
 * method casts the view collection to AnalysisPanelCollection, takes the matching panel, passes
 * the shared AnalysisManager model and assigns the global user settings. The event methods call
 * through these getters, so an event creates every controller it touches, while marker
 * registration reads the fields directly and skips controllers not yet created. The peak track,
 * valley track and OSNR controllers report settings changes back into OnUserSettingsChange, which
 * re-runs those three analyses.
 */
using FTSCommon;
using DataPlot;

namespace FTSGUI
{
    // Controller collection for all analysis views. This class is
    // intended to be a strict controller in the MVC design pattern.
    internal class AnalysisControllerCollection : ControllerCollection
    {
        // controllers
        private AnalysisController_Color               m_colorController;
        private AnalysisController_Signal              m_signalController;
        private AnalysisController_Power               m_powerController;
        private AnalysisController_Statistics          m_statisticsController;
        private AnalysisController_WavelengthMeter     m_wavelengthMeterController;
        private AnalysisController_Coherence           m_coherenceController;
        private AnalysisController_FixedMarker         m_fixedMarkerController;
        private AnalysisController_OSNR                m_osnrController;
		private AnalysisController_PeakTrack           m_peakTrackController;
		private AnalysisController_ValleyTrack         m_valleyTrackController;
        
        /// <summary>
        /// Stored as the general collection type; every getter casts it to AnalysisPanelCollection,
        /// so any other collection makes the first getter call throw.
        /// </summary>
        private ViewCollection                  m_views;
        /// <summary>
        /// The single model shared by every controller created here.
        /// </summary>
        private AnalysisManager                 m_models;

        // constructor
        public AnalysisControllerCollection( ViewCollection views, AnalysisManager models )
        {
            // No controllers are built here; each getter creates its own on first use, so the
            // panels only need to exist by then.
            m_models                    = models;
            m_views                     = views;
            m_colorController	        = null;
            m_signalController          = null;
            m_statisticsController      = null;
            m_peakTrackController		= null;
			m_valleyTrackController		= null;
            m_osnrController            = null;
            m_wavelengthMeterController = null;
            m_coherenceController       = null;
            m_fixedMarkerController     = null;
        }

        /// <summary>
        /// Covers the interferogram-based analyses only: signal, wavelength meter and coherence
        /// length. The device argument is not used.
        /// </summary>
        public virtual void OnNewInterferogramArrived( ISpectrumDevice device )
        {
            GetSignalController().OnTraceChange();
            GetWavelengthMeterController().OnTraceChange();
            GetCoherenceLengthController().OnTraceChange();
        }

        /// <summary>
        /// Covers the spectrum-based analyses only; together with OnNewInterferogramArrived this
        /// reaches the same ten controllers as OnTraceChange.
        /// </summary>
        public virtual void OnNewSpectrumArrived( ISpectrumDevice device )
        {
            GetColorController().OnTraceChange();
            GetStatisticsController().OnTraceChange();
            GetPowerController().OnTraceChange();
            GetPeakTrackController().OnTraceChange();
			GetValleyTrackController().OnTraceChange();
            GetOSNRController().OnTraceChange();
            GetFixedMarkerController().OnTraceChange();
        }

        // Tell the controller the acquired trace has changed. This update needs
        // to be propagated to all owned analysis views, otherwise GUI and
        // model will be out of sync.
        public virtual void OnTraceChange()
        {
            // Each getter creates its controller if it is missing, so after this call all ten
            // controllers exist.
            GetColorController().OnTraceChange();
            GetStatisticsController().OnTraceChange();
            GetPowerController().OnTraceChange();
            GetPeakTrackController().OnTraceChange();
			GetValleyTrackController().OnTraceChange();
            GetOSNRController().OnTraceChange();
            GetFixedMarkerController().OnTraceChange();
            GetSignalController().OnTraceChange();
            GetWavelengthMeterController().OnTraceChange();
            GetCoherenceLengthController().OnTraceChange();
        }
		
        /// <summary>
        /// Only the four marker-drawing analyses are told about axis range changes.
        /// </summary>
        public virtual void OnPlotAxisChange()
        {
            GetFixedMarkerController().OnPlotAxisChange();
            GetOSNRController().OnPlotAxisChange();
            GetPeakTrackController().OnPlotAxisChange();
			GetValleyTrackController().OnPlotAxisChange();
        }

        // Registers the level markers
        public virtual void RegisterLevelMarkers( LevelMarkerCollection markers )
        {
            // Reads the fields rather than the getters, so a controller that has not been created
            // yet registers no markers, and this method never creates one.
            AnalysisController_Color       colorController       = m_colorController;
            AnalysisController_PeakTrack   peakTrackController   = m_peakTrackController;
            AnalysisController_ValleyTrack valleyTrackController = m_valleyTrackController;
            AnalysisController_OSNR        osnrController        = m_osnrController;

            if ( colorController != null )
            {
                colorController.RegisterMarkers( markers );
            }

            if ( peakTrackController != null )
            {
                peakTrackController.RegisterMarkers( markers );
            }

            if ( valleyTrackController != null )
            {
                valleyTrackController.RegisterMarkers( markers );
            }

            if ( osnrController != null )
            {
                osnrController.RegisterMarkers( markers );
            }
        }

        // Registers the line markers
        public virtual void RegisterLineMarkers( LineMarkerCollection markers )
        {
            // Same rule as for level markers: only controllers already created register. Peak
            // track, valley track and OSNR register in both the level and the line marker
            // collections.
            AnalysisController_Power       powerController       = m_powerController;
            AnalysisController_Statistics  statisticsController  = m_statisticsController;
            AnalysisController_PeakTrack   peakTrackController   = m_peakTrackController;
            AnalysisController_ValleyTrack valleyTrackController = m_valleyTrackController;
            AnalysisController_OSNR        osnrController        = m_osnrController;

            if ( powerController != null )
            {
                powerController.RegisterMarkers( markers );
            }

            if ( statisticsController != null )
            {
                statisticsController.RegisterMarkers( markers );
            }

            if ( peakTrackController != null )
            {
                peakTrackController.RegisterMarkers( markers );
            }

            if ( valleyTrackController != null )
            {
                valleyTrackController.RegisterMarkers( markers );
            }

            if ( osnrController != null )
            {
                osnrController.RegisterMarkers( markers );
            }
        }

        // Tell the controller the X axis unit changed. The controllers will need
        // to correspondingly update their views.
        public virtual void OnXAxisUnitChange( Unit newUnit )
        {
            // Signal and coherence length are not notified of X unit changes.
            GetPowerController().OnXAxisUnitChange( newUnit );
            GetColorController().OnXAxisUnitChange( newUnit );
            GetStatisticsController().OnXAxisUnitChange( newUnit );
            GetWavelengthMeterController().OnXAxisUnitChange( newUnit );  // for wavelength meter if user choose WaveNumber

            GetPeakTrackController().OnXAxisUnitChange( newUnit );
			GetValleyTrackController().OnXAxisUnitChange( newUnit );
            GetOSNRController().OnXAxisUnitChange( newUnit );
            GetFixedMarkerController().OnXAxisUnitChange( newUnit );
        }

        // Tell the controller an ordinate (i.e. primary y-axis) unit changed. The controllers will need
        // to correspondingly update their views.
        public virtual void OnPrimaryYAxisUnitChange( Unit newUnit )
        {
            // Signal, wavelength meter and coherence length are not notified of Y unit changes.
            GetPowerController().OnYAxisUnitChange( newUnit );
            GetColorController().OnYAxisUnitChange( newUnit );
            GetStatisticsController().OnYAxisUnitChange( newUnit );

            GetPeakTrackController().OnYAxisUnitChange( newUnit );
			GetValleyTrackController().OnYAxisUnitChange( newUnit );
            GetOSNRController().OnYAxisUnitChange( newUnit );
            GetFixedMarkerController().OnYAxisUnitChange( newUnit );
        }

        // Tell the controller an ordinate (i.e. secondary y-axis) unit changed. The controllers will need
        // to correspondingly update their views.
        public virtual void OnSecondaryYAxisUnitChange( Unit newUnit )
        {
        }

        public virtual void OnAcquisitionSettingsChange()
        {
        }

        public virtual void OnUserSettingsChange()
        {
            // This is also the handler that the peak track, valley track and OSNR controllers fire
            // on their settings changes, so a change in any one of them re-runs all three.
            GetPeakTrackController().OnTraceChange(); // trigger the update, this time it will take the new values
			GetValleyTrackController().OnTraceChange();
            GetOSNRController().OnTraceChange();    // uses the settings of PeakTrackController
        }

        // update and show all data models for the newly selected spectrum device
        public virtual void OnActiveInstrumentChange( ISpectrumDevice device )
        {
            // A null device skips only the signal controller; wavelength meter and coherence
            // length are still refreshed, as they take no device argument.
            if ( null != device )
            {
                // note only the signal group uses active device
                GetSignalController().OnActiveDeviceChange( device );
            }
            
            // update the following analysis results based on current trace reading and user settings
            GetWavelengthMeterController().OnActiveDeviceChange();
            GetCoherenceLengthController().OnActiveDeviceChange();
        }

        // restoring factory default settings in all analysis views
        public virtual void RestoreDefaultSettings()
        {
        }

        // returns a renderer for all the analysis elements which need rendering as part of data plot routines.
        public virtual AnalysisRenderer GetAnalysisRenderer( TraceCollection traces )
        {
            // Returns null when none of OSNR, peak track or valley track is enabled, so callers
            // must handle a null renderer.
            if ( ( m_models.IsEnabled_OSNR() == false )
                && ( m_models.IsEnabled_PeakTrack() == false )
				&& ( m_models.IsEnabled_ValleyTrack() == false ) )
            {
                return null; // no trace renderer currently required
            }

            // Each enabled analysis adds its own data; e.g. with only peak track enabled the
            // renderer carries peak track data and no OSNR data.
            AnalysisRenderer analysisRenderer = new AnalysisRenderer( traces );

            if ( m_models.IsEnabled_OSNR() == true )
            {
                // OSNR is rendered in the first Y axis unit read from the global user settings.
                analysisRenderer.UpdateOSNR( m_models.m_osnrData, GlobalData.UserSettings().get_yAxisUnit( 0 ) );
            }

            if ( m_models.IsEnabled_PeakTrack() == true )
            {
                // The "as" cast yields null when the stored result is not PeakTrackData, and that
                // null is passed to the renderer.
                analysisRenderer.UpdatePeakTrackData( m_models.m_result.GetResult( typeof( PeakTrackData ) ) as PeakTrackData );
            }

            if ( m_models.IsEnabled_ValleyTrack() == true )
            {
                analysisRenderer.UpdateValleyTrackData( m_models.m_result.GetResult( typeof( ValleyTrackData ) ) as ValleyTrackData );
            }

            return analysisRenderer;
        }
		
        public AnalysisController_Color GetColorController()
        {
            if ( m_colorController == null )
            {
                // The explicit cast throws if m_views is not an AnalysisPanelCollection.
                AnalysisPanelCollection analysisPanelCollection = (AnalysisPanelCollection) m_views; // cast afterwards

                m_colorController           = new AnalysisController_Color( analysisPanelCollection.color, m_models );
                // Settings are taken from the global instance once, at creation; this class does
                // not reassign them later.
                m_colorController.uSettings = GlobalData.UserSettings();
            }

            return m_colorController;
        }

        public AnalysisController_Signal GetSignalController()
        {
            if ( m_signalController == null )
            {
                AnalysisPanelCollection analysisPanelCollection = (AnalysisPanelCollection) m_views; // cast afterwards

                // Built against the signal panel; only this controller receives the active device
                // in OnActiveInstrumentChange.
                m_signalController           = new AnalysisController_Signal( analysisPanelCollection.signal, m_models );
                m_signalController.uSettings = GlobalData.UserSettings();
            }
            
            return m_signalController;
        }

        public AnalysisController_Power GetPowerController()
        {
            if ( m_powerController == null )
            {
                AnalysisPanelCollection analysisPanelCollection = (AnalysisPanelCollection) m_views; // cast afterwards

                m_powerController           = new AnalysisController_Power( analysisPanelCollection.power, m_models );
                m_powerController.uSettings = GlobalData.UserSettings();
            }
            
            return m_powerController;
        }

        public AnalysisController_Statistics GetStatisticsController()
        {
            if ( m_statisticsController == null )
            {
                AnalysisPanelCollection analysisPanelCollection = (AnalysisPanelCollection) m_views; // cast afterwards

                m_statisticsController           = new AnalysisController_Statistics( analysisPanelCollection.statistics, m_models );
                m_statisticsController.uSettings = GlobalData.UserSettings();
            }

            return m_statisticsController;
        }

        public AnalysisController_WavelengthMeter GetWavelengthMeterController()
        {
            if ( m_wavelengthMeterController == null )
            {
                AnalysisPanelCollection analysisPanelCollection = (AnalysisPanelCollection) m_views; // cast afterwards

                // The wavelength meter controller is created from the wavemeter panel and is
                // updated on X unit changes, but not on Y unit changes.
                m_wavelengthMeterController           = new AnalysisController_WavelengthMeter( analysisPanelCollection.wavemeter, m_models );
                m_wavelengthMeterController.uSettings = GlobalData.UserSettings();
            }

            return m_wavelengthMeterController;
        }

        public AnalysisController_Coherence GetCoherenceLengthController()
        {
            if ( m_coherenceController == null )
            {
                AnalysisPanelCollection analysisPanelCollection = (AnalysisPanelCollection) m_views; // cast afterwards

                m_coherenceController           = new AnalysisController_Coherence( analysisPanelCollection.coherence, m_models );
                m_coherenceController.uSettings = GlobalData.UserSettings();
            }

            return m_coherenceController;
        }

        public AnalysisController_FixedMarker GetFixedMarkerController()
        {
            if ( m_fixedMarkerController == null )
            {
                AnalysisPanelCollection analysisPanelCollection = (AnalysisPanelCollection) m_views; // cast afterwards

                m_fixedMarkerController           = new AnalysisController_FixedMarker( analysisPanelCollection.fixedMarker, m_models );
                m_fixedMarkerController.uSettings = GlobalData.UserSettings();
            }

            return m_fixedMarkerController;
        }

        public AnalysisController_OSNR GetOSNRController()
        {
            if ( m_osnrController == null )
            {
                AnalysisPanelCollection analysisPanelCollection = (AnalysisPanelCollection) m_views; // cast afterwards

                m_osnrController           = new AnalysisController_OSNR( analysisPanelCollection.OSNR, m_models );
                m_osnrController.uSettings = GlobalData.UserSettings();
                // Subscribed once, when the controller is created, so the handler is never
                // attached twice.
                m_osnrController.OnPeakTrackSettingsChanged += OnUserSettingsChange; // forward that to whoever is listening
            }
 
            return m_osnrController;
        }

        public AnalysisController_PeakTrack GetPeakTrackController()
        {
            if ( m_peakTrackController == null )
            {
                AnalysisPanelCollection analysisPanelCollection = (AnalysisPanelCollection) m_views; // cast afterwards

                m_peakTrackController           = new AnalysisController_PeakTrack( analysisPanelCollection.peakTrack, m_models );
                m_peakTrackController.uSettings = GlobalData.UserSettings();
                // Same forwarding as for OSNR: a peak track settings change re-runs peak track,
                // valley track and OSNR.
                m_peakTrackController.OnPeakTrackSettingsChanged += OnUserSettingsChange; // forward that to whoever is listening
            }

            return m_peakTrackController;
        }

		public AnalysisController_ValleyTrack GetValleyTrackController()
        {
            if ( m_valleyTrackController == null )
            {
                AnalysisPanelCollection analysisPanelCollection = (AnalysisPanelCollection) m_views; // cast afterwards

                m_valleyTrackController           = new AnalysisController_ValleyTrack( analysisPanelCollection.valleyTrack, m_models );
                m_valleyTrackController.uSettings = GlobalData.UserSettings();
                // The valley track controller is subscribed through the same event name and
                // handler as the peak track controller.
                m_valleyTrackController.OnPeakTrackSettingsChanged += OnUserSettingsChange; // forward that to whoever is listening
            }
			
            return m_valleyTrackController;
        }
    }
}
