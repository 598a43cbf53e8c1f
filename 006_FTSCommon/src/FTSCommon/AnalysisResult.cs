/*
 * Defines the hierarchy of analysis results. A base level holds the description and time stamp, a
 * data level carries the x and y units, and two range levels convert xMin and xMax whenever the x
 * unit changes. The two range classes differ in which units they accept and in how a failed
 * conversion is handled. Results from spectrum devices ignore unit changes entirely.
 */
using System;

namespace FTSCommon
{
    // ------------------------------------
    // Analysis results
    // ------------------------------------
    public abstract class AnalysisResult
    {
        /// The status codes a wavelength-meter or coherence reading comes with (0 = valid).
        public enum ERRORS
        {
            INTERFEROGRAM_SATURATED = 275,
            INTERFEROGRAM_INTENSITY_TOO_LOW = 276,
            IRREGULAR_INTERFEROGRAM_STRUCTURE = 277,
            ERROR_TOO_LARGE = 278,
        }

        public string   Description;
        public DateTime TimeStamp;

        //---------------------------------
        // Default constructor
        //---------------------------------
        public AnalysisResult() 
        {
            // Description starts empty, and TimeStamp stays at the default DateTime.
            Description = "";
        }
    }

    // -------------------------------------------------
    // Analysis results with data in a Trace
    // -------------------------------------------------
    public abstract class AnalysisData : AnalysisResult
    {
        protected Unit m_xAxisUnit;
        protected Unit m_yAxisUnit;

        // A new result has no units yet; the first SetXAxisUnit / SetYAxisUnit gives them.
        public AnalysisData()
        {
            m_xAxisUnit = new Unit_No_Unit();
            m_yAxisUnit = new Unit_No_Unit();
        }

        // Data array functions
        public abstract void Clear();

        // Unit converters
        public abstract void SetXAxisUnit( Unit newUnit, AtmosphericEnvironment env );
        public abstract void SetXAxisUnit( Unit newUnit );
        public abstract void SetYAxisUnit( Unit newUnit );

        //--------------
        // Accessors
        //--------------
        public Unit xAxisUnit { get { return m_xAxisUnit; } }

        public Unit yAxisUnit { get { return m_yAxisUnit; } }

        // Usefull functions
        public bool IsXAxisUnit( Unit unit )
        {
            // Besides the legal spectrum x-axis units, only unit codes 7 and 1 are accepted; every
            // other code returns false.
            if( UnitProperties.IsLegalSpectrumXaxisUnit( unit ) ) return true;
            if( unit.ToInt() == 7 ) return true;
            else if( unit.ToInt() == 1 ) return true;
            else return false;
        }
    }

    //-------------------------------------------------------------------
    // Analysis results with data in an Array
    //-------------------------------------------------------------------
    public abstract class AnalysisData_ArrayDataRange : AnalysisData
    {
        //----------------
        // Public members
        //----------------
        public float xMin;
        public float xMax;

        //----------------
        // Public methods
        //----------------
        public override void SetXAxisUnit( Unit newUnit, AtmosphericEnvironment env )
        {
            // Units are compared by their integer codes, so setting a unit with an equal code
            // leaves the bounds untouched.
            if( m_xAxisUnit.ToInt() != newUnit.ToInt() )
            {
                try
                {
                    xMin = (float)newUnit.ConvertValueTo( xMin, m_xAxisUnit, env );
                    float xMax_tmp = (float)newUnit.ConvertValueTo( xMax, m_xAxisUnit, env);
                    xMax = xMax_tmp;

                    // Conversion can reverse the order. Example: bounds that convert to 20 and 10
                    // end up as xMin 10 and xMax 20, which keeps xMin <= xMax.
                    if( xMin > xMax_tmp )
                    {
                        float scratch = xMin;
                        xMin = xMax_tmp;
                        xMax = scratch;
                    }
                    m_xAxisUnit = newUnit;
                }
                catch( ConversionException )
                {
                    // The unit still changes, even though the conversion did not complete and no
                    // swap is done.
                    m_xAxisUnit = newUnit;
                }
            }
        }

        public override void SetXAxisUnit( Unit newUnit )
        {
            // The conversion uses a default AtmosphericEnvironment.
            SetXAxisUnit( newUnit, new AtmosphericEnvironment() );
        }
    }

    //-------------------------------------------------------------------
    // Analysis results with data in an Array
    //-------------------------------------------------------------------
    public abstract class AnalysisData_SpectrumXAxisRange : AnalysisData
    {
        //----------------
        // Public members
        //----------------
        public float xMin;
        public float xMax;

        //----------------
        // Public methods
        //----------------
        public override void SetXAxisUnit( Unit newUnit, AtmosphericEnvironment env )
        {
            // Units that are not legal spectrum x-axis units are ignored without an error.
            if( UnitProperties.IsLegalSpectrumXaxisUnit( newUnit ) &&
                m_xAxisUnit.ToInt() != newUnit.ToInt() )
            {
                // A result without a unit yet (or one that cannot be converted) only takes the new unit.
                if( UnitProperties.IsLegalSpectrumXaxisUnit( m_xAxisUnit ) )
                {
                // No ConversionException is caught here, so a failed conversion leaves the unit as
                // it was and the exception reaches the caller.
                xMin = (float)newUnit.ConvertValueTo( xMin, m_xAxisUnit, env );
                float xMax_tmp = (float)newUnit.ConvertValueTo( xMax, m_xAxisUnit, env );
                xMax = xMax_tmp;

                if( xMin > xMax_tmp )
                {
                    float scratch = xMin;
                    xMin = xMax_tmp;
                    xMax = scratch;
                }
                }
                m_xAxisUnit = newUnit;
            }
        }

        public override void SetXAxisUnit( Unit newUnit )
        {
            SetXAxisUnit( newUnit, new AtmosphericEnvironment() );
        }
    }


    // -------------------------------------------------
    // Analysis results based on a spectmm-device
    // -------------------------------------------------
    public abstract class AnalysisResultFromSpectrumDevice : AnalysisData
    {
        public string AnalyzedDevice;				// description of the analyzed device

        // override virtuals
        public override void SetXAxisUnit( Unit newUnit, AtmosphericEnvironment env ) { return; }
        /// <summary>
        /// Results from a spectrum device keep the No_Unit units set by the AnalysisData
        /// constructor, because every unit setter here returns at once.
        /// </summary>
        public override void SetXAxisUnit( Unit newUnit ) { return; }
        public override void SetYAxisUnit( Unit newUnit ) { return; }
    }

}
