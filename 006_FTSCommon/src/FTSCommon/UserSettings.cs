/*
 * Holds the application's display, unit, color and analysis settings. The current x unit and two y
 * units live in m_xAxisUnit and m_yAxisUnit, and every change through SetXAxisUnit or SetYAxisUnit
 * is mirrored into spectrumDisplay or interferogramDisplay according to spectrumToShow, so each
 * display mode remembers its own units. ShowSpectrum and ShowInterferogram save the current units
 * into the mode being left and load the units of the mode being entered. Per-analysis settings are
 * kept in a dictionary keyed by analysis type, and Serialize builds one nested XML tree from the
 * sub-settings objects.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Xml.Linq;

namespace FTSCommon
{
	public partial class UserSettings
	{
        public UserSettings(UserSettings old)
        {
            SetTo(old);
        }

        public UserSettings()
        {
            m_yAxisUnit = new Unit[2];
            SetToDefault();
        }

		/// <summary>
		/// Replaces every sub-settings object, so references to the old objects held elsewhere no
		/// longer affect these settings. It starts in spectrum mode and fills the analysis
		/// dictionary with six entries. Serialize looks up four of them by key, so removing one of
		/// those four makes Serialize throw KeyNotFoundException.
		/// </summary>
		public void SetToDefault()
		{
            screenResolution_DPI = 96f;
            spectrumToShow = DisplayMode.SHOW_SPECTRUM;
            m_xAxisUnit = new Unit_X_nm_air();
            m_yAxisUnit = new Unit[2];
            m_yAxisUnit[0] = new Unit_Y_Counts();
            m_yAxisUnit[1] = new Unit_Y_Counts();
            zoomOutGraphMode = 0;
            basicSettings = new BasicDataCollectionSettings();
            spectrumDisplay = new SpectrumDisplaySettings();
            interferogramDisplay = new InterferogramDisplaySettings();
            // Both display modes start with units, which Serialize needs: the spectrum ones as
            // above, the interferogram ones on the OPD axis (cm) in counts.
            spectrumDisplay.m_xAxisUnit = new Unit_X_nm_air();
            spectrumDisplay.m_yAxisUnit = new Unit_Y_Counts();
            spectrumDisplay.m_y2AxisUnit = new Unit_Y_Counts();
            interferogramDisplay.m_xAxisUnit = Unit.Create(1);
            interferogramDisplay.m_yAxisUnit = new Unit_Y_Counts();
            interferogramDisplay.m_y2AxisUnit = new Unit_Y_Counts();
            trace = new TraceSettings();
            pluginsSettings = new PluginsSettings();
            graph = new GraphSettings();
            dataTableBackgroundColor = Color.White;
            dataTableAlternatingColor = Color.FromArgb(240, 240, 240);
            analysisForegroundColor = Color.Black;
            analysisBackgroundColor = Color.White;
            m_analysisSettings = new Dictionary <Type, UserSettingsElement>();
            m_analysisSettings.Add(typeof(PeakTrackAnalysis), new PeakFindSettings());
            m_analysisSettings.Add(typeof(ColorAnalysis), new ColorAnalysisSettings());
            m_analysisSettings.Add(typeof(WavemeterAnalysis), new WavemeterAnalysisSettings());
            m_analysisSettings.Add(typeof(CoherenceAnalysis), new CoherenceAnalysisSettings());
            m_analysisSettings.Add(typeof(PowerAnalysis), new PowerAnalysisSettings());
            m_analysisSettings.Add(typeof(StatisticsAnalysis), new StatisticsAnalysisSettings());
            environment = new EnvironmentSettings();
		}

		/// <summary>
		/// The root is FTSSettings, with children in this order: basic settings, environment,
		/// Display (interferogram, spectrum, graph), trace, Analysis (wavemeter, coherence, peak
		/// find, color), and plugins. The power and statistics settings are not written.
		/// </summary>
		public XElement Serialize()
		{
			XElement basicData = basicSettings.Serialize();
			XElement envData = environment.Serialize();
			XElement wavemeterSettings = m_analysisSettings[typeof(WavemeterAnalysis)].Serialize();
			XElement coherenceSettings = m_analysisSettings[typeof(CoherenceAnalysis)].Serialize();
			XElement peakFindSettings = m_analysisSettings[typeof(PeakTrackAnalysis)].Serialize();
			XElement colorAnalysisSettings = m_analysisSettings[typeof(ColorAnalysis)].Serialize();
			XElement analysis = new XElement("Analysis", wavemeterSettings, coherenceSettings, peakFindSettings, colorAnalysisSettings);
            XElement interferoDisplaySettings = interferogramDisplay.Serialize();
            XElement spectraDisplaySettings = spectrumDisplay.Serialize();      
            XElement graphSettings = graph.Serialize();
			XElement display = new XElement("Display", interferoDisplaySettings, spectraDisplaySettings, graphSettings);
			XElement serializedTraceSettings = trace.Serialize();
            XElement serializedPluginSettings = pluginsSettings.Serialize();
            XElement ret = new XElement("FTSSettings", basicData, envData, display, serializedTraceSettings, analysis, serializedPluginSettings);
			return ret;
		}
		
		/// <summary>
		/// This and IsShowingSpectrum are both false only when spectrumToShow holds some other
		/// DisplayMode value.
		/// </summary>
		public bool IsShowingInterferogram {
			[return: MarshalAs(UnmanagedType.U1)]
			get { return this.spectrumToShow == DisplayMode.SHOW_INTERFEROGRAM; }
		}
		
		public bool IsShowingSpectrum {
			[return: MarshalAs(UnmanagedType.U1)]
			get { return this.spectrumToShow == DisplayMode.SHOW_SPECTRUM; }		
		}
				
		public void ShowSpectrum()
		{
			// if state not changed, don't do anything
			if (DisplayMode.SHOW_SPECTRUM == this.spectrumToShow) {
				return;
			}
			// The mode changes before the setters below run, so they write into spectrumDisplay
			// and not into the interferogram settings just saved.
			this.spectrumToShow = DisplayMode.SHOW_SPECTRUM;
			// This stores the same Unit objects that are current, not copies.
			this.interferogramDisplay.m_xAxisUnit = this.m_xAxisUnit;
			this.interferogramDisplay.m_yAxisUnit = this[0];
			this.interferogramDisplay.m_y2AxisUnit = this[1];
			// A stored spectrum x unit that is not legal for spectra falls back to nm in air.
			if (UnitProperties.IsLegalSpectrumXaxisUnit (this.spectrumDisplay.m_xAxisUnit)) {
				this.SetXAxisUnit(this.spectrumDisplay.m_xAxisUnit);
			}
			else {
                var linearSpectrumDisplayUnit = new Unit_X_nm_air();
                this.SetXAxisUnit(linearSpectrumDisplayUnit);
			}
			this.SetYAxisUnit(0, this.spectrumDisplay.m_yAxisUnit);
			Unit tempY = this.spectrumDisplay.m_y2AxisUnit;
			// With no stored second y unit, axis 1 keeps the unit it had in interferogram mode.
			if ( null != tempY ) {
				this.SetYAxisUnit(1, tempY);
			}
		}
		
		public void ShowInterferogram()
		{
			// if state not changed, don't do anything
			if (DisplayMode.SHOW_INTERFEROGRAM == this.spectrumToShow) {
				return;
			}
			// The mode changes first for the same reason as in ShowSpectrum: the setters then
			// write into interferogramDisplay.
			this.spectrumToShow = DisplayMode.SHOW_INTERFEROGRAM;
			this.spectrumDisplay.m_xAxisUnit = this.m_xAxisUnit;
			this.spectrumDisplay.m_yAxisUnit = this[0];
			this.spectrumDisplay.m_y2AxisUnit = this[1];
			
			InterferogramDisplaySettings interfSettings = this.interferogramDisplay;
			Unit tempY = interfSettings.m_y2AxisUnit;
			// The x axis always becomes Unit.Create(1), whatever x unit interferogramDisplay had
			// stored.
			Unit tempX = Unit.Create(1);
			Unit tempY1 = interfSettings.m_yAxisUnit;
			this.SetXAxisUnit(tempX);
			this.SetYAxisUnit(0, tempY1);
			if( null != tempY ) {
				this.SetYAxisUnit(1, tempY);
			}
		}

		/// <summary>
		/// zoomOutGraphMode is 0 for none, 1 for spectrum and 2 for interferogram. Setting either
		/// property to false resets it to 0, so ShowingZoomOutSpectrum = false also ends an
		/// interferogram zoom.
		/// </summary>
		public bool ShowingZoomOutSpectrum {
            [param: MarshalAs(UnmanagedType.U1)]
			set {
				bool bValue = true;
				if(value == bValue)
					this.zoomOutGraphMode = 1;
				else
					this.zoomOutGraphMode = 0;
			}
			[return: MarshalAs(UnmanagedType.U1)]
			get { return this.zoomOutGraphMode == 1; }
		}

		public bool ShowingZoomOutInterferogram {
            [param: MarshalAs(UnmanagedType.U1)]
            set {
				bool bValue = true;
				if(value == bValue)
					this.zoomOutGraphMode = 2;
				else
					this.zoomOutGraphMode = 0;
			}
			[return: MarshalAs(UnmanagedType.U1)]
			get { return this.zoomOutGraphMode == 2; }
		}
				
		/// <summary>
		/// In spectrum mode this is the live unit; otherwise it is the unit saved for spectrum
		/// mode.
		/// </summary>
		public Unit SpectrumXAxisUnit {
			get {
				if (this.spectrumToShow == DisplayMode.SHOW_SPECTRUM) {
					return this.m_xAxisUnit;
				}
				return this.spectrumDisplay.m_xAxisUnit;
			}
		}
		
		public Unit SpectrumYAxisUnit {
			get {
				if (this.spectrumToShow == DisplayMode.SHOW_SPECTRUM) {
					return this.m_yAxisUnit[0];
				}
				return this.spectrumDisplay.m_yAxisUnit;
			}
		}
		
		public Unit xAxisUnit {
			get {
				return this.m_xAxisUnit;
			}
			// A null value is ignored by SetXAxisUnit.
			set {
				this.SetXAxisUnit(value);
			}
		}

        /// <summary>
        /// The getter accepts axes 0 and 1 and throws otherwise. The setter treats every non-zero
        /// axis as axis 1, so this[5] = u sets the second y unit.
        /// </summary>
        public Unit this[byte axis]
        {
            get
            {
                if (axis < 2)
                {
                    return this.m_yAxisUnit[axis];
                }
                throw new ArgumentException("Illegal axis passed to UserSettings::yAxisUnit::get. ");
            }
            set
            {
                this.SetYAxisUnit(axis, value);
            }
        }
		
		/// <summary>
		/// The getter always reads spectrumDisplay, even in interferogram mode. The setter records
		/// the scaling in spectrumDisplay and replaces both y units with their linear or
		/// logarithmic equivalents. In interferogram mode those converted units go into
		/// interferogramDisplay, while the scaling is still recorded in spectrumDisplay.
		/// </summary>
		public AXIS_SCALING yAxisScaling {
			get {
				return this.spectrumDisplay.yAxisScaling;
			}
			set {
				if (value == AXIS_SCALING.LINEAR) {
					this.spectrumDisplay.yAxisScaling = AXIS_SCALING.LINEAR;
					this.SetYAxisUnit(0, new UnitConversions().GetLinearEquivalent(m_yAxisUnit[0]));
					this.SetYAxisUnit(1, new UnitConversions().GetLinearEquivalent(m_yAxisUnit[1]));
				}
				else if (value == AXIS_SCALING.LOG) {
					this.spectrumDisplay.yAxisScaling = AXIS_SCALING.LOG;
					this.SetYAxisUnit(0, new UnitConversions().GetLogarithmicEquivalent(m_yAxisUnit[0]));
					this.SetYAxisUnit(1, new UnitConversions().GetLogarithmicEquivalent(m_yAxisUnit[1]));
				}
				else {
					throw new ArgumentException ("Illegal scaling type given to UserSettings::yAxisScaling::set");
				}
			}
		}
		
		public static Color GetDefaultTraceColor(uint index)
		{
			
			// Indexes 0 to 10 have fixed colors and any other index gets Blue. Indexes 3 and 6 are
			// both Black, and 1 and 8 are both DarkGreen.
			switch(index)
			{
				case 0: return Color.Navy;
				case 1: return Color.DarkGreen;
				case 2: return Color.DeepSkyBlue;
				case 3: return Color.Black;
				case 4: return Color.MediumOrchid;
				case 5: return Color.SaddleBrown;
				case 6: return Color.Black;
				case 7: return Color.DarkMagenta;
                case 8: return Color.DarkGreen;
                case 9: return Color.CadetBlue;
                case 10: return Color.Crimson;
				default: return Color.Blue;
			}
		}
		
		public void SetDisplayRegion(RectangleF FullDisplayArea1, RectangleF ZoomArea1)
		{
			// Any mode other than the interferogram mode stores into the spectrum settings.
			if( this.spectrumToShow == DisplayMode.SHOW_INTERFEROGRAM) {
				RectangleF temp1 = FullDisplayArea1;
				this.interferogramDisplay.fullDisplayArea = temp1;
				RectangleF temp2 = ZoomArea1;
				this.interferogramDisplay.zoomArea = temp2;
			}
			else {
				RectangleF temp3 = FullDisplayArea1;
				this.spectrumDisplay.fullDisplayArea = temp3;
				RectangleF temp4 = ZoomArea1;
				this.spectrumDisplay.zoomArea = temp4;
			}
		}

		/// <summary>
		/// Takes floor(log10(|value|/2)) plus inputOrderOfMagnitude and lowers it to a multiple of
		/// 3. For example, 4700 gives log10(2350) = 3.37, so 3; 1999 gives log10(999.5) = 2.99, so
		/// 2 and then 0; 0.05 gives log10(0.025) = -1.6, so -2 and then -3. C# % keeps the sign, so
		/// negative orders also step down. Values closer to zero than double.Epsilon return the
		/// input order, truncated.
		/// </summary>
		public static int GetSuitablePrefixOrder(double value, double inputOrderOfMagnitude)
		{
			if (Math.Abs(value) < double.Epsilon) {
				return (int)inputOrderOfMagnitude;
			}
			int unitMagnitude = (int)Math.Floor (Math.Log10(Math.Abs(value*0.5))+inputOrderOfMagnitude);
			if (unitMagnitude % 3 != 0) {
				do {
					unitMagnitude--;
				} while (unitMagnitude % 3 != 0);
			}
			return unitMagnitude;
		}

        /// <summary>
        /// Returns null when nothing was ever stored or no entry exists for the type. It can also
        /// return a null that was stored.
        /// </summary>
        public XElement GetDialogConfiguration(Type dialogIdentifier)
        {
            var c = this.m_dialogConfigurations;
            if( null == c ) {
                return null;
            }
            if (!c.ContainsKey (dialogIdentifier)) {
				return null;
			}
            XElement ret = null;
            if (this.m_dialogConfigurations.TryGetValue (dialogIdentifier, out ret)) {
				return ret;
			}
            else {
				return null;
			}
        }
        
        /// <summary>
        /// The dictionary is created on first use, and a later store for the same type overwrites
        /// the earlier one.
        /// </summary>
        public void StoreDialogConfiguration(Type dialogIdentifier, XElement conf)
        {
            if (null == this.m_dialogConfigurations) {
				this.m_dialogConfigurations = new Dictionary<Type, XElement>();
			}
            this.m_dialogConfigurations[dialogIdentifier] = conf;
        }

        /// <summary>
        /// A null unit is ignored. Axis 0 sets the first y unit and any other value sets the
        /// second. The same object is stored both here and in the active mode's display settings.
        /// </summary>
        private void SetYAxisUnit(byte axis, Unit newUnit)
        {
            if (null != newUnit) {
				if (axis == 0) {
					this.m_yAxisUnit[0] = newUnit;
					if (this.IsShowingInterferogram) {
                        this.interferogramDisplay.m_yAxisUnit = newUnit;
                    }
                    else {
                        this.spectrumDisplay.m_yAxisUnit = newUnit;
                    }
                }
                else {
                    this.m_yAxisUnit[1] = newUnit;
                    if (this.IsShowingInterferogram) {
                        this.interferogramDisplay.m_y2AxisUnit = newUnit;
                    }
                    else {
                        this.spectrumDisplay.m_y2AxisUnit = newUnit;
                    }
                }
            }
        }
		
		/// <summary>
		/// A null unit is ignored. The display settings get a new Unit created from the same ToInt
		/// code, while m_xAxisUnit keeps the caller's object.
		/// </summary>
		private void SetXAxisUnit(Unit newUnit)
		{
			if (null != newUnit) {
				this.m_xAxisUnit = newUnit;
				if (this.IsShowingInterferogram) {
                    this.interferogramDisplay.m_xAxisUnit = Unit.Create(newUnit.ToInt());
                }
                else {
                    this.spectrumDisplay.m_xAxisUnit = Unit.Create(newUnit.ToInt());
                }
            }
		}
				
		private Unit[] m_yAxisUnit;
		private Unit m_xAxisUnit;
		/// <summary>
		/// See ShowingZoomOutSpectrum for the codes 0, 1 and 2.
		/// </summary>
		private int zoomOutGraphMode;
        public static uint DEFAULT_TRACE_NUM = 4;
        public SettingChangeNotification OnSpectrumXAxisUnitChange;
        public float screenResolution_DPI;
        public GraphSettings graph;
        public SpectrumDisplaySettings spectrumDisplay;
        public InterferogramDisplaySettings interferogramDisplay;
        public DisplayMode spectrumToShow;
        public PluginsSettings pluginsSettings;
        public TraceSettings trace;
        public Dictionary<Type, UserSettingsElement> m_analysisSettings;
        public BasicDataCollectionSettings basicSettings;
        public EnvironmentSettings environment;
        public Color dataTableBackgroundColor;
        public Color dataTableAlternatingColor;
        public Color analysisForegroundColor;
        public Color analysisBackgroundColor;
        /// <summary>
        /// Stays null until the first StoreDialogConfiguration.
        /// </summary>
        private Dictionary <Type, XElement> m_dialogConfigurations;
    }
}
