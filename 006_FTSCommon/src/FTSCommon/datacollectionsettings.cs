/*
 * Holds several groups of user settings: graph appearance, spectrum and interferogram display,
 * ambient environment values, and basic data collection choices. Each concrete class follows the
 * same pattern. The constructor sets defaults. SetTo copies fields from another instance, and both
 * Clone (on a fresh instance) and op_Assign (on this) rely on it. Serialize builds an XElement
 * named by SerializedName with one child per setting, and DeSerialize reads those children back by
 * name through XElementParser. DisplaySettings holds the axis units and zoom area shared by the
 * two display classes, whose DeSerialize runs the base version first and then reads their own
 * fields.
 */
using System;
using System.Linq;
using System.Xml.Linq;
using System.Drawing;

using System.Windows.Forms;


namespace FTSCommon
{
    ///////////////////////////////////////////////////////////////////////////////
    /// Settings to be used in combination with the GraphCore 3.0 library
    /// (primarily governing user settings that cannot be directly encapsulated
    ///  in the library itself)                               
    /// 
    public class GraphSettings : FTSCommon.UserSettingsElement
    {
        /// <summary>
        /// Serialize writes each color as the signed integer from ToArgb, so opaque white
        /// (0xFFFFFFFF) is stored as -1.
        /// </summary>
        public Color BackgroundColor;
        public Color GridColor;
        public Color VBarColor;
        public Color HBarColor;
        public Color FixedMarkerColor;
        
        public uint LineWidth;           /// In pixels
        
        public int gridDensityX;         /// On an x-axis, this is the spacing between vertical gridlines in units of the x-axis.
                                         /// On a frequency axis, it is a spacing in MHz
        public int gridDensityY;         /// On an x-axis, this is the spacing between horizontal gridlines in units of the y-axis.
                                         /// On a frequency axis it is a spacing in dB
        public bool tickMarksX;          /// True for showing the small ticks in the graph border
        public bool tickMarksY;
        /// <summary>
        /// Written as the enum's integer value and read back through an unsigned parse and a cast,
        /// so any parsed number becomes a LegendShowOptions without a range check.
        /// </summary>
        public LegendShowOptions LegendOption;	// The user-specified preference for displyaing legend of our trace data
        public bool ShowDataCrosses;            // Whether to display a cross where each sample in the data is.
                                                //  for now, it IS functional in as much as the graph API allows; it works
                                                //  only when the data has ~100 points or fewer

        public bool EnableDisplayPersistence;	    // Whether to enable spectrum display persistence
        public uint DisplayPersistenceSpeedPercent; // The percent in 1..100 of how quickly we want persistence speed to be, for faster spectra collection
		
       

        /// <summary>
        /// Every field here is a value type (Color is a struct), so after this copy the two
        /// instances share no state.
        /// </summary>
        private void SetTo(GraphSettings other)
        {
            this.BackgroundColor          = other.BackgroundColor;
            this.GridColor                = other.GridColor;
            this.VBarColor                = other.VBarColor;
            this.HBarColor                = other.HBarColor;
            this.FixedMarkerColor         = other.FixedMarkerColor;       
            
            this.LineWidth                = other.LineWidth;

            this.gridDensityX             = other.gridDensityX;
            this.gridDensityY             = other.gridDensityY;

            this.tickMarksX               = other.tickMarksX;
            this.tickMarksY               = other.tickMarksY;

            this.EnableDisplayPersistence = other.EnableDisplayPersistence;
            this.DisplayPersistenceSpeedPercent = other.DisplayPersistenceSpeedPercent;

            this.ShowDataCrosses          = other.ShowDataCrosses;
            this.LegendOption             = other.LegendOption;
        }
        
        /// <summary>
        /// Construct our own default settings options.
        /// </summary>
        public GraphSettings() : base()
        {
            // These defaults stay in place for any element DeSerialize does not find, and Clone
            // starts from them before SetTo overwrites every field.
            BackgroundColor         = Color.White;
            GridColor               = Color.Gray;
            VBarColor               = Color.DarkOliveGreen;
            HBarColor               = Color.Brown;
            FixedMarkerColor        = Color.Red;
            
            LineWidth               = 1;
            
            gridDensityX            = 50;
            gridDensityY            = 10;
            
            tickMarksX              = true;
            tickMarksY              = true;
            LegendOption            = LegendShowOptions.LEGEND_OFF;
            ShowDataCrosses         = false;
            
            EnableDisplayPersistence= false;
            DisplayPersistenceSpeedPercent = 50;
        }
		
        /// <summary>
        /// The default instance is fully overwritten by SetTo, so the clone matches this one field
        /// for field.
        /// </summary>
        public virtual object Clone()
        {
            GraphSettings graphSettings = new GraphSettings();
            graphSettings.SetTo(this);
            
            return graphSettings;
        }
        
        public virtual string SerializedName()
        {
            return "GraphSettings";
        }
        
        /// <summary>
        /// Element names must match the keys in DeSerialize; note that EnableDisplayPersistence is
        /// written under "Persistence", and the booleans come out as "True" or "False".
        /// </summary>
        public virtual XElement Serialize()
        {
            return new XElement(this.SerializedName(),
                new XElement("BackgroundColor", BackgroundColor.ToArgb()),
                new XElement("GridColor",       GridColor.ToArgb()),
                new XElement("VBarColor",       VBarColor.ToArgb()),
                new XElement("HBarColor",       HBarColor.ToArgb()),
                new XElement("FixedMarkerColor",FixedMarkerColor.ToArgb()),
                new XElement("LineWidth",       LineWidth.ToString("D", System.Globalization.CultureInfo.InvariantCulture)),
                new XElement("GridDensityX",    gridDensityX.ToString("D", System.Globalization.CultureInfo.InvariantCulture)),
                new XElement("GridDensityY",    gridDensityY.ToString("D", System.Globalization.CultureInfo.InvariantCulture)),
                new XElement("TickMarksX",      tickMarksX.ToString()),
                new XElement("TickMarksY",      tickMarksY.ToString()),
                new XElement("Persistence",     EnableDisplayPersistence.ToString()),
                new XElement("DisplayPersistenceSpeedPercent", DisplayPersistenceSpeedPercent.ToString("D", System.Globalization.CultureInfo.InvariantCulture)),
                new XElement("ShowDataCrosses", ShowDataCrosses.ToString()),
                new XElement("LegendOption",    ((int)LegendOption).ToString())
            );
        }
        
        public virtual void DeSerialize(XElement serialization)
        {
            // Each setting is looked up by its element name under serialization, with the current
            // field passed by ref so the parser works on it in place.
            XElementParser parser = new XElementParser(serialization);

            parser.TryGetColor("BackgroundColor",  ref this.BackgroundColor);
            parser.TryGetColor("GridColor",        ref this.GridColor);
            parser.TryGetColor("VBarColor",        ref this.VBarColor);
            parser.TryGetColor("HBarColor",        ref this.HBarColor);
            parser.TryGetColor("FixedMarkerColor", ref this.FixedMarkerColor );

            parser.TryGetUInt32Element("LineWidth", ref this.LineWidth);

            parser.TryGetInt32Element("GridDensityX", ref this.      gridDensityX );
            parser.TryGetInt32Element("GridDensityY", ref this.      gridDensityY );
            parser.TryGetBooleanElement("TickMarksX", ref this.      tickMarksX );
            parser.TryGetBooleanElement("TickMarksY", ref this.        tickMarksY ); 
            parser.TryGetBooleanElement("Persistence", ref this.EnableDisplayPersistence);

            parser.TryGetUInt32Element("DisplayPersistenceSpeedPercent", ref this.DisplayPersistenceSpeedPercent);

            parser.TryGetBooleanElement("ShowDataCrosses", ref this.ShowDataCrosses);
            // An enum field cannot be passed as ref uint, so the value goes through this local and
            // is stored only when the parse reports success.
            uint legendOption = 0;
            if(parser.TryGetUInt32Element("LegendOption", ref legendOption))
            {
                this.LegendOption = (LegendShowOptions)legendOption;
            }
        }

        /// <summary>
        /// Copies A_0 into this and returns this so calls can be chained; A_0 must not be null
        /// because SetTo reads its fields directly.
        /// </summary>
        public GraphSettings op_Assign(GraphSettings A_0)
        {
            this.SetTo(A_0);
            return this;
        }
    }

    ///////////////////////////////////////////////////////////////////////////////
    /// <summary>                                                       
    /// Class to persist user settings related to data display - for graphs.
    /// </summary>                                                                
    public abstract class DisplaySettings :  FTSCommon.UserSettingsElement
    {
        /// <summary>
        /// Units are rebuilt from integers by Unit.Create in DeSerialize and written back with
        /// ToInt by the subclasses' Serialize.
        /// </summary>
        public Unit m_xAxisUnit;
        public Unit m_yAxisUnit;
        public Unit m_y2AxisUnit;
        /// <summary>
        /// fullDisplayArea is copied by SetTo and Clone, but neither subclass's Serialize writes
        /// it.
        /// </summary>
        public RectangleF fullDisplayArea;
        public RectangleF zoomArea;
        /// <summary>
        /// Decides whether zoomArea is written. It starts false in the constructor and becomes true
        /// when DeSerialize finds a spec_ZoomArea element.
        /// </summary>
        public bool serializeZoomArea;

        public abstract object Clone();
        
        public abstract string SerializedName();
        public abstract XElement Serialize();

        /// <summary>
        /// A null unit in other leaves this instance's unit as it was instead of clearing it.
        /// Non-null units are duplicated through Copy, and the rectangles, being structs, are
        /// copied by assignment.
        /// </summary>
        protected void SetTo(DisplaySettings other)
        {
            if (other.m_xAxisUnit != null) this.m_xAxisUnit = other.m_xAxisUnit.Copy();
            if (other.m_yAxisUnit != null) this.m_yAxisUnit = other.m_yAxisUnit.Copy();
            if (other.m_y2AxisUnit != null) this.m_y2AxisUnit = other.m_y2AxisUnit.Copy();

            this.fullDisplayArea = other.fullDisplayArea;
            this.zoomArea        = other.zoomArea;
            this.serializeZoomArea = other.serializeZoomArea;
        }

        /// <summary>
        /// Tags a child element with Category="DisplaySetting"; SetAttributeValue replaces any
        /// Category attribute the element already has.
        /// </summary>
        protected void LabelAsDisplaySetting(XElement A_0)
        {
            A_0.SetAttributeValue("Category", "DisplaySetting");
        }

        public DisplaySettings()
        {
            this.serializeZoomArea = false;
        }

        /// <summary>
        /// A null serialization changes nothing. A single unitsInt is reused for the three unit
        /// lookups, but each unit is replaced only when its own lookup returns true.
        /// </summary>
        public virtual void DeSerialize(XElement serialization)
        {
            if (null != serialization)
            {
                XElementParser parser = new XElementParser(serialization);

                int unitsInt = 0;

                RectangleF field = new RectangleF();

                if (parser.TryGetInt32Element("xAxisUnit", ref unitsInt))
                {
                    this.m_xAxisUnit = Unit.Create(unitsInt);
                }

                if (parser.TryGetInt32Element("yAxisUnit", ref unitsInt))
                {
                    this.m_yAxisUnit = Unit.Create(unitsInt);
                }

                if (parser.TryGetInt32Element("y2AxisUnit", ref unitsInt))
                {
                    this.m_y2AxisUnit = Unit.Create(unitsInt);
                }

                // Uses the element name written by SpectrumDisplaySettings.Serialize. Because this
                // runs in the base class, an interferogram serialization that contains this
                // element also picks up a zoom area.
                if (parser.TryGetRectangle("spec_ZoomArea", ref field))
                {
                    this.zoomArea = field;
                    this.serializeZoomArea = true;
                }
            }
        }
    }

    
    ///////////////////////////////////////////////////////////////////////////////
    /// <summary>                                                       
    /// Class to persist user settings related to data display - functional
    /// graphs in the result and acquisition and display controls.
    /// </summary>                                                                
    public class SpectrumDisplaySettings : FTSCommon.DisplaySettings
    {
        /// <summary>
        /// yAxisScaling is stored as the text "Linear" or "Log", and yAxisPowerMode as its integer
        /// enum value.
        /// </summary>
        public AXIS_SCALING yAxisScaling;
        public AXIS_POWER_MODE yAxisPowerMode;

        /// <summary>
        /// SetTo only knows the DisplaySettings fields, so the two spectrum-specific fields have to
        /// be copied here as well.
        /// </summary>
        public override object Clone()
        {
            SpectrumDisplaySettings clone = new SpectrumDisplaySettings();
            clone.SetTo(this);

            clone.yAxisPowerMode = this.yAxisPowerMode;
            clone.yAxisScaling = this.yAxisScaling;

            return clone;
        }
        
        public override string SerializedName()
        {
            return "spec_DisplaySettings";
        }
        
        /// <summary>
        /// Children are written in a fixed order: the three units, then scaling, then power mode,
        /// then the zoom area if enabled. Each child carries the DisplaySetting category.
        /// </summary>
        public override XElement Serialize()
        {
            XElement xAxisElement = new XElement("xAxisUnit", this.m_xAxisUnit.ToInt());
            this.LabelAsDisplaySetting(xAxisElement);
            XElement yAxisElement = new XElement("yAxisUnit", this.m_yAxisUnit.ToInt());
            this.LabelAsDisplaySetting(yAxisElement);
            XElement y2AxisElement = new XElement("y2AxisUnit", this.m_y2AxisUnit.ToInt());
            this.LabelAsDisplaySetting(y2AxisElement);
            XElement yAxisPowerModeElement = new XElement("yAxisPowerMode", ((int)this.      yAxisPowerMode ).ToString(System.Globalization.CultureInfo.InvariantCulture));
            this.LabelAsDisplaySetting(yAxisPowerModeElement);
            XElement yAxisScalingElement;
            // Any scaling other than LINEAR is written as "Log".
            if(this.yAxisScaling == AXIS_SCALING.LINEAR)
            {
                yAxisScalingElement = new XElement("yAxisScaling", "Linear");
            }
            else
            {
                yAxisScalingElement = new XElement("yAxisScaling", "Log");
            }
            this.LabelAsDisplaySetting(yAxisScalingElement);
            if(this.serializeZoomArea)
            {
                // The rectangle's edges are mapped as XMin=Left, XMax=Right, YMin=Top and
                // YMax=Bottom. For example, RectangleF(0, 10, 100, 50) gives XMin 0, XMax 100,
                // YMin 10 and YMax 60.
                XElement zoomAreaElement = new XElement("spec_ZoomArea",
                    new XElement( "XMin", zoomArea.Left.ToString(System.Globalization.CultureInfo.InvariantCulture) ),
                    new XElement( "XMax", zoomArea.Right.ToString( System.Globalization.CultureInfo.InvariantCulture) ),
                    new XElement( "YMin", zoomArea.Top.ToString(System.Globalization.CultureInfo.InvariantCulture) ),
                    new XElement( "YMax", zoomArea.Bottom.ToString(System.Globalization.CultureInfo.InvariantCulture) )
                );
                this.LabelAsDisplaySetting(zoomAreaElement);

                return new XElement(this.SerializedName(),
                    xAxisElement,
                    yAxisElement,
                    y2AxisElement,
                    yAxisScalingElement,
                    yAxisPowerModeElement,
                    zoomAreaElement
                );
            }
            else
            {
                return new XElement(this.SerializedName(),
                    xAxisElement,
                    yAxisElement,
                    y2AxisElement,
                    yAxisScalingElement,
                    yAxisPowerModeElement
                );
            }
        }
        
        /// <summary>
        /// base.DeSerialize reads the units and the zoom area from the same element before the
        /// spectrum-only fields are read.
        /// </summary>
        public override void DeSerialize(XElement serialization)
        {
            if (null != serialization)
            {
                base.DeSerialize(serialization);

                XElementParser parser = new XElementParser(serialization);

                // The initial LINEAR value only satisfies definite assignment for the ref call;
                // yAxisScaling changes only when the parse succeeds.
                AXIS_SCALING axisScale;
                axisScale = AXIS_SCALING.LINEAR;

                int axisPowerSelection = 0;

                if (parser.TryGetInt32Element("yAxisPowerMode", ref axisPowerSelection))
                {
                    // The integer is cast without checking that it names a defined
                    // AXIS_POWER_MODE.
                    yAxisPowerMode = (AXIS_POWER_MODE)axisPowerSelection;
                }

                if (parser.TryGetAxisScalingElement("yAxisScaling", ref axisScale))
                {
                    this.yAxisScaling = axisScale;
                }
            }
        }


        /// <summary>
        /// The base SetTo covers only the shared display fields, so the spectrum fields are copied
        /// explicitly before this is returned for chaining.
        /// </summary>
        public SpectrumDisplaySettings op_Assign(SpectrumDisplaySettings A_0)
        {
            this.SetTo(A_0);
            this.yAxisPowerMode = A_0.yAxisPowerMode;
            this.yAxisScaling = A_0.yAxisScaling;

            return this;
        }
    }

    /// <summary>
    /// Adds a flag for showing the interferogram in percent. Its Serialize never writes a zoom
    /// area.
    /// </summary>
    public class InterferogramDisplaySettings : DisplaySettings, UserSettingsElement
    {
        public bool scaleInterferogramToPercent;
        
        public override object Clone()
        {
            InterferogramDisplaySettings clone = new InterferogramDisplaySettings();
            clone.SetTo(this);
            clone.scaleInterferogramToPercent = this.scaleInterferogramToPercent;

            return clone;
        }
        
        public override string SerializedName()
        {
            return "int_DisplaySettings";
        }
        
        public override XElement Serialize()
        {
            XElement xAxisElement = new XElement("xAxisUnit", this.m_xAxisUnit.ToInt());
            this.LabelAsDisplaySetting(xAxisElement);
            XElement yAxisElement = new XElement("yAxisUnit", this.m_yAxisUnit.ToInt() );
            this.LabelAsDisplaySetting(yAxisElement);
            XElement y2AxisElement = new XElement("y2AxisUnit", this.m_y2AxisUnit.ToInt());
            this.LabelAsDisplaySetting(y2AxisElement);
            // The flag is written as "True" or "False", which is the form TryGetBooleanElement
            // reads back in DeSerialize.
            XElement interferogramAsPercentElement = new XElement("InterferogramInPercent",
                this.scaleInterferogramToPercent.ToString(System.Globalization.CultureInfo.InvariantCulture));
            this.LabelAsDisplaySetting(interferogramAsPercentElement);

            return new XElement(this.SerializedName(), xAxisElement, yAxisElement, y2AxisElement, interferogramAsPercentElement);
        }
        
        public override void DeSerialize(XElement serialization)
        {
            if (null != serialization)
            {
                base.DeSerialize(serialization);

                XElementParser parser = new XElementParser(serialization);
                parser.TryGetBooleanElement("InterferogramInPercent", ref this.scaleInterferogramToPercent);
            }
        }

        public InterferogramDisplaySettings op_Assign(InterferogramDisplaySettings A_0)
        {
            this.SetTo(A_0);
            this.scaleInterferogramToPercent = A_0.scaleInterferogramToPercent;

            return this;
        }
    }

    ///////////////////////////////////////////////////////////////////////////////
    /// <summary>                                                       
    /// Class to persist user settings related to the environment. (Currently only
    /// the anticipated ambient air temperature, humidity and barometric pressure)
    /// </summary>                                                                
    public class EnvironmentSettings : FTSCommon.UserSettingsElement
    {
        /// <summary>
        /// The suffixes give the units used throughout: degrees Celsius, hectopascals and percent
        /// relative humidity.
        /// </summary>
        public float manuallySetTemperature_degC;
        public float manuallySetPressure_hPa;
        public float manuallySetHumidity_percent;
        
	    /// <summary>
	    /// A null other resets the values to the defaults instead of throwing.
	    /// </summary>
	    protected void SetTo( EnvironmentSettings other )
	    {
		    if( null != other )
		    {
			    this.manuallySetTemperature_degC = other.manuallySetTemperature_degC;
			    this.manuallySetPressure_hPa = other.manuallySetPressure_hPa;
			    this.manuallySetHumidity_percent = other.manuallySetHumidity_percent;
		    }
		    else
		    {
			    this.SetToDefault();
		    }
	    }
	    
	    public EnvironmentSettings()
	    {
		    this.SetToDefault();
	    }
	    
	    public virtual object Clone()
	    {
		    EnvironmentSettings environmentSettings = new EnvironmentSettings();
		    environmentSettings.SetTo(this);
		    
		    return environmentSettings;
	    }
	    
	    public virtual string SerializedName()
	    {
		    return "Environment";
	    }
	    
	    public virtual XElement Serialize()
	    {
		    // The "F" format with the invariant culture gives two decimals with a period, so the
		    // default 1013 is written as "1013.00".
		    return new XElement(this.SerializedName(),
			    new XElement("AirTemperature", this.manuallySetTemperature_degC.ToString("F", System.Globalization.CultureInfo.InvariantCulture)),
                new XElement("AirPressure",    this.manuallySetPressure_hPa.ToString("F", System.Globalization.CultureInfo.InvariantCulture)),
                new XElement("AirHumidity",    this.manuallySetHumidity_percent.ToString("F", System.Globalization.CultureInfo.InvariantCulture))
			    );
	    }
	    
	    public virtual void DeSerialize(XElement serialization)
	    {
		    if (null != serialization)
		    {
			    XElementParser parser = new XElementParser( serialization );
			    
			    parser.TryGetFloatElement("AirTemperature", ref this.manuallySetTemperature_degC);
                parser.TryGetFloatElement("AirPressure",    ref this.manuallySetPressure_hPa);
                parser.TryGetFloatElement("AirHumidity",    ref this.manuallySetHumidity_percent);
		    }
	    }

        /// <summary>
        /// Assignment operator
        /// </summary>
        /// <param name="A_0"></param>
        /// <returns></returns>
        public EnvironmentSettings op_Assign(EnvironmentSettings A_0)
        {
            this.SetTo(A_0);
            return this;
        }
	
        /// <summary>
        /// The defaults are 20 °C, 1013 hPa and 50 % humidity. Both the constructor and SetTo(null)
        /// use them.
        /// </summary>
        private void SetToDefault()
        {
            this.manuallySetTemperature_degC = 20;
            this.manuallySetPressure_hPa = 1013;
            this.manuallySetHumidity_percent = 50;
        }
    }

    ///////////////////////////////////////////////////////////////////////////////
    /// <summary>                                                       
    /// Class to persist user settings related to data acquisition from the basic
    /// spectrometer panel
    /// </summary>                                                                
    public class BasicDataCollectionSettings : FTSCommon.UserSettingsElement
    {
        /// <summary>
        /// userXPMode is stored as its integer value, and basicModeSourceType as a decimal byte.
        /// </summary>
        public USER_XP_LEVEL userXPMode;
        public byte basicModeSourceType;
        
	    /// <summary>
	    /// A null other gives the same values as the constructor: basic mode and source type 0.
	    /// </summary>
	    protected void SetTo( BasicDataCollectionSettings other )
	    {
		    if( null != other )
		    {
			    this.userXPMode = other.userXPMode;
			    this.basicModeSourceType = other.basicModeSourceType;
		    }
		    else
		    {
			    this.userXPMode = USER_XP_LEVEL.USER_XP_BASIC;
			    this.basicModeSourceType = 0;
		    }
	    }
	    
	    public BasicDataCollectionSettings()
	    {
            this.userXPMode = USER_XP_LEVEL.USER_XP_BASIC;
                basicModeSourceType = 0;
	    }
	    
	    public virtual object Clone()
	    {
		    BasicDataCollectionSettings clone = new BasicDataCollectionSettings();
		    clone.SetTo(this);
		    
		    return clone;
	    }
	    
	    public virtual string SerializedName()
	    {
		    return "DataCollection";
	    }
	    
	    public virtual XElement Serialize()
	    {
		    return new XElement(this.SerializedName(),
			    new XElement("XPMode", ((int)this.userXPMode).ToString("D", System.Globalization.CultureInfo.InvariantCulture)),
			    new XElement("BasicSourceType", this.basicModeSourceType.ToString("D", System.Globalization.CultureInfo.InvariantCulture))
			    );
	    }
	    
	    public virtual void DeSerialize(XElement serialization)
	    {
		    if (null != serialization)
		    {
			    XElementParser parser = new XElementParser( serialization );
			    // intValue is reused for both lookups. After XPMode it still holds that value, but
			    // basicModeSourceType is assigned only when BasicSourceType itself parses.
			    int intValue;
			
			    intValue = 0;
			    if(parser.TryGetInt32Element("XPMode", ref intValue))
			    {
				    this.userXPMode = (USER_XP_LEVEL)intValue;
			    }

			    if(parser.TryGetInt32Element("BasicSourceType", ref intValue))
			    {
				    // The cast keeps only the low 8 bits in the default unchecked context, so 300
				    // would become 44.
				    this.basicModeSourceType = (byte)intValue;
			    }
		    }
	    }

    
        /// <summary>
        /// Assignment operator
        /// </summary>
        /// <param name="A_0"></param>
        /// <returns></returns>
        public BasicDataCollectionSettings op_Assign(BasicDataCollectionSettings A_0)
        {
            this.SetTo(A_0);
            return this;
        }
	
	
	    /// <summary>
	    /// Sets the same values as the constructor and the null branch of SetTo.
	    /// </summary>
	    private void SetToDefault()
	    {
		    this.userXPMode = USER_XP_LEVEL.USER_XP_BASIC;
		    this.basicModeSourceType = 0;
	    }
    }
}
