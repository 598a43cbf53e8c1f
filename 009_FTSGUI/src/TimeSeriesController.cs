/*
 * Connects a long-term test, its analysis and a TimeSeriesWindow to the program's controller
 * callbacks. The constructor subscribes to the test's finished event, and StartLongTermExperiment
 * then creates and shows the window and raises OnStartLongTermTest. While the test runs, each new
 * spectrum refreshes the analysis, is passed to the test and redraws the graphs. Closing the
 * window runs DeleteTimeSeries, which saves the window layout, drops the test, analysis and
 * window, and raises OnExitLongTermTest. Most other controller callbacks are left empty.
 */
using System;
using FTSCommon;
using FTSTimeSeries;
using DataPlot;
using FTSGUI;
using System.Windows.Forms;
using System.Runtime.InteropServices;

namespace FTSGUI
{
	public class TimeSeriesController : ControllerCollection
	{
		/// <summary>
		/// Raised when a test starts or restarts and when it ends or its window closes. Each
		/// delegate is checked for null before it is invoked.
		/// </summary>
		public SettingsChangedCallback OnStartLongTermTest;
		public SettingsChangedCallback OnExitLongTermTest;
		
		FTSCommon.AnalysisManager	m_analysis;
		FTSTimeSeries.LongTermTest	m_experiment;
		TimeSeriesWindow			m_window;


		public TimeSeriesController( FTSTimeSeries.LongTermTest experiment, FTSCommon.AnalysisManager analysis ) {
			this.m_experiment			= experiment;
			this.m_analysis				= analysis;
			this.m_experiment.OnLongTermTestFinished	+= new LongTermTestTermination( this.OnLongTermTestFinished );
		}


		public virtual bool IsRunning {
			// The bool is marshalled as a single byte for unmanaged callers.
			[return: MarshalAs(UnmanagedType.U1)]
			get {
				// Once DeleteTimeSeries has cleared the test, this reports false.
				if ((null != m_experiment) && m_experiment.Running ) {
					return true;
				}
				return false;
			}
		}


		public virtual void OnNewSpectrumArrived( ISpectrumDevice device ) {
			// Spectra are ignored unless the test is running. Each one goes first to the analysis,
			// then to the test, and then the graphs are redrawn.
			if (m_experiment.Running) {
				this.m_analysis.UpdateAnalysis();
				this.m_experiment.OnNewSpectrumArrived( device );
				this.m_window.UpdateGraphs();
			}
		}


		public virtual void OnTraceChange() {
			if ( m_experiment.Running ) {
				this.m_window.UpdateGraphs();
			}
		}

		public virtual void OnPlotAxisChange() {
			
		}


		public virtual void RegisterLevelMarkers( LevelMarkerCollection markers ) {
		}


		public virtual void RegisterLineMarkers( LineMarkerCollection markers ) {
		}


		public virtual void OnXAxisUnitChange( Unit newUnit ) {
		}



		public virtual void OnPrimaryYAxisUnitChange( Unit newUnit ) {
		}



		public virtual void OnSecondaryYAxisUnitChange( Unit newUnit ) {
		}



		public virtual void OnAcquisitionSettingsChange() {
		}


		public virtual void OnUserSettingsChange() {
		}


		public virtual void OnActiveInstrumentChange( ISpectrumDevice device ) {
			this.m_analysis.UpdateAnalysis();
			this.m_window.UpdateGraphs();
		}



		public virtual void RestoreDefaultSettings() {
		}


		/// <summary>
		/// Starts the long term measurement.
		/// </summary>
		public void StartLongTermExperiment(Form parent) {
			this.m_window					= new TimeSeriesWindow();
			this.m_window.m_longTermTest	= this.m_experiment;
			this.m_window.m_longTermController	= this;
			this.m_window.Owner			= parent;
			// Restores the layout that DeleteTimeSeries stored under the same window type, so the
			// window reopens as it was last closed.
			this.m_window.Configuration	= GlobalData.UserSettings().GetDialogConfiguration( typeof(TimeSeriesWindow));
			// Closing the window is what releases the test and the analysis through
			// DeleteTimeSeries.
			this.m_window.CloseCallback += new WindowClosingCallback( DeleteTimeSeries );
			this.m_window.Show();

			if (null != this.OnStartLongTermTest) {
				this.OnStartLongTermTest();
			}
		}



		public void OnRestartLongTermExperiment() {
			if (null != this.OnStartLongTermTest) {
				this.OnStartLongTermTest();
			}
		}




		public string FormatMeasurementTime() {
			string measurementTimeString;
			int hours, minutes, seconds;
			double timeLimit_min;
			int timeLimitHours_max, timeLimitMinutes_max;
			
			ILongTermTestTiming timing = m_experiment.GetMeasurementTiming();
			TimeSpan duration = timing.GetMeasurementDuration();
			timeLimit_min = timing.DurationLimit_minutes;
			// Trace for 1 h 5 min 30 s: TotalHours 1.09 floors to 1; TotalMinutes 65.5 floors to
			// 65, minus 60 gives 5; TotalSeconds 3930 minus 300 minus 3600 gives 30. Abs makes a
			// negative span print like a positive one.
			hours	= (int)Math.Floor(Math.Abs(duration.TotalHours));
			minutes	= (int)(Math.Floor(Math.Abs(duration.TotalMinutes)) - (hours * 60));
			seconds	= (int)(Math.Round(Math.Abs(duration.TotalSeconds)) - (minutes * 60) - (hours * 3600));
			// Only the two largest units are shown, so the 30 s in the trace above drop out,
			// giving "1 hours 5 minutes.".
			if ( hours > 0 ) {
				measurementTimeString = String.Format( "{0:D} hours {1:D} minutes.", hours, minutes );
			} else
				if ( minutes > 0 ) {
					measurementTimeString = String.Format( "{0:D} minutes {1:D} seconds.", minutes, seconds );
				} else {
					measurementTimeString = String.Format( "{0:D} seconds.", seconds );
				}
			
			if ( timeLimit_min > 0 ) {
				// A 90.7-minute limit gives 1 hour and, after truncation, 30 minutes. The suffix
				// follows the first sentence's period, as in "1 hours 5 minutes. out of 1 hours 30
				// minutes.", and a limit of zero or less adds nothing.
				timeLimitHours_max	= (int)(timeLimit_min / 60);
				timeLimitMinutes_max = (int)(timeLimit_min - (timeLimitHours_max * 60));
				if ( timeLimitHours_max > 0 ) {
					measurementTimeString += String.Format( " out of {0:D} hours {1:D} minutes.", timeLimitHours_max, timeLimitMinutes_max );
				} else {
					measurementTimeString += String.Format( " out of {0:D} minutes.", timeLimitMinutes_max, seconds );
				}
			}
			return measurementTimeString;
		}
		


		public string FormatUpdateInterval() {
			ILongTermTestTiming timing = m_experiment.GetMeasurementTiming();
			if (timing.UpdateInterval_ms > 0) {
				// The interval is cast to int because the D format specifier accepts only integral
				// types. A zero or negative interval returns null, which callers have to handle.
				return String.Format( "Update Interval: {0:D} ms", (int)timing.UpdateInterval_ms);
			}
			return null;
		}
	
	
	
		public string GetStreamDirectory() {
			LongTermTest test = this.m_experiment;
			// Returns null once DeleteTimeSeries has released the test.
			if ( null != test ) {
				return test.GetStreamDirectory();
			}
			return null;
		}



		/// <summary>
		/// Deletes this time series from memory.
		/// </summary>
		void DeleteTimeSeries() {
			this.m_experiment	= null;
			this.m_analysis		= null;
			TimeSeriesWindow window = this.m_window;
			if ( null != window ) {
				// The layout is stored before the window reference is dropped;
				// StartLongTermExperiment reads it back for the next window.
				GlobalData.UserSettings().StoreDialogConfiguration( typeof(TimeSeriesWindow), window.Configuration );
				this.m_window			= null;	// It is a temporary object.
			}

			if (null != this.OnExitLongTermTest) {
				this.OnExitLongTermTest();
			}
		}



		void OnLongTermTestFinished( LongTermTest test ) {
			TimeSeriesWindow window = this.m_window;
			if ( null != window ) {
				window.OnLongTermTestFinished();
			}
			// The exit callback is raised here and again when the window is later closed through
			// DeleteTimeSeries, so subscribers may receive it twice for one test.
			if (null != this.OnExitLongTermTest) {
				this.OnExitLongTermTest();
			}
		}
	}
}
