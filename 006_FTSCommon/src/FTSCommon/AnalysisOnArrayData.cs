/*
 * Provides a base for analyses that run on one spectrum taken from a trace. SetupData reads the
 * input trace from the settings and checks its runtime type. It then stores a spectrum together
 * with an offset and scale factor. Derived classes implement RunAnalysis and read the stored data
 * through GetYAtIndex, GetXArrayOfAnalyzedData, GetXAxisRange and SetTimeStamp, so the settings
 * must hold inputData and SetupData must run before those helpers are used.
 */
using System;
using System.Runtime.InteropServices;

namespace FTSCommon
{
    public abstract class AnalysisOnArrayData : IAnalysisOnTraceData
    {
        #region Internal Functions

        /// <summary>
        /// Starts with identity scaling (offset 0, factor 1), so GetYAtIndex returns raw values
        /// until scaling is set. It also starts with a fresh settings object whose inputData
        /// SetupData later reads.
        /// </summary>
        public AnalysisOnArrayData()
        {
            // setup the default values for the scale factors
            dataOffset = 0.0;
            dataScaling = 1.0;

            m_analysisSetup = new TraceAnalysisSettings();
        }

        #endregion

        #region Public Interface

        public abstract string Name { get; }
        public abstract System.Drawing.Image Icon { get; }
        public abstract string Description { get; }

        /// <summary>
        /// Null data is ignored, and the previous spectrum and scaling stay in place.
        /// </summary>
        public virtual void SetArrayData(TraceData_ArrayData data)
        {
            if (null != data)
            {
                // SetData resets offset and scale to 0 and 1, so the trace's own values have to be
                // assigned after this call or they would be overwritten.
                SetData(data.GetDisplayedSpectrum());

                double scale = data.ScaleFactor;
                dataOffset = data.Offset;
                dataScaling = scale;
            }
        }

        /// <summary>
        /// Stores whatever Clone returns and returns to identity scaling; a null spectrum leaves
        /// the spectrum and scaling unchanged.
        /// </summary>
        public virtual void SetData(ISpectrum spectrum)
        {
            if (null != spectrum)
            {
                m_analyzedData = spectrum.Clone();
                dataOffset = 0.0;
                dataScaling = 1.0;
            }
        }

        /// <summary>
        /// Call this after SetData or SetArrayData, because both of those overwrite these two
        /// values.
        /// </summary>
        public void SetScalingFactors(double offset, double scaleFactor)
        {
            dataOffset = offset;
            dataScaling = scaleFactor;
        }

        public abstract void RunAnalysis();

        public abstract AnalysisResult Result { get; set; }

        [return: MarshalAs(UnmanagedType.U1)]
        public abstract bool IsValidInputTrace( TraceData data );
        
        /// <summary>
        /// Orders analysis modes by Name. Throws ArgumentException when o is null or is not an
        /// IAnalysisMode.
        /// </summary>
        public virtual int CompareTo(object o)
        {
            IAnalysisMode mode = o as IAnalysisMode;
            if( null == mode )
            {
                throw new ArgumentException("AnalysisOnArrayData compared to an object which is not an IAnalysisMode.");
            }
            return Name.CompareTo(mode.Name);
        }

        public virtual TraceAnalysisSettings Setup 
        {
            get 
            {
                return m_analysisSetup;
            }
            set
            {
                m_analysisSetup = value;
            }
        }
	
        #endregion

        #region Protected Interface Members
        /// <summary>
        /// Array traces bring their own offset and scale through SetArrayData. Functional traces
        /// are sampled through GenerateSpectrum and keep identity scaling. Any other type, or a
        /// null inputData, throws ArgumentNullException.
        /// </summary>
        protected void SetupData()
        {
            TraceData data = m_analysisSetup.inputData;

            if( null == data )
            {
                throw new ArgumentNullException("Error in input to AnalysisOnArrayData, no data provided.");
            }

            TraceData_ArrayData advdata = data as TraceData_ArrayData;

            if (null != advdata)
            {
                SetArrayData(advdata);
            }
            else
            {
                TraceData_FunctionalData dfdata = data as TraceData_FunctionalData;
                if (null != dfdata)
                {
                    SetData(dfdata.GenerateSpectrum(16384));
                    // assume functional data to be correctly scaled
                    dataOffset = 0.0;
                    dataScaling = 1.0;
                }
                else
                    throw new ArgumentNullException("Error in input to AnalysisOnArrayData, unknown type of data provided.");
            }
        }

        /// <summary>
        /// The x values of the analysed data as an array (the native searches and integrals need
        /// one).
        /// </summary>
        protected unsafe float* GetXArrayOfAnalyzedData()
        {
            // When the x values are not held as an array, the spectrum is reallocated at its
            // current length so that GetXArray has an array to return.
            if (ValueFormat.VALUE_FORMAT_ARRAY != m_analyzedData.xValueFormat)
            {
                m_analyzedData.Allocate(m_analyzedData.Length, true, false);
            }
            return m_analyzedData.GetXArray();
        }

        /// <summary>
        /// Example: a raw value of 5 with offset 1 and scale 2 gives (5 - 1) * 2 = 8. The index is
        /// cast to uint, so a negative index turns into a large one.
        /// </summary>
        protected double GetYAtIndex(int index)
        {
            return (m_analyzedData.get_Value((uint)index) - dataOffset) * dataScaling;
        }

        protected XAxisRange GetXAxisRange()
        {
            // first get the spectrum we want to calculate the limits for!
            ISpectrum spectrum = m_analyzedData;

            if(null == spectrum)
                throw new Exception("PowerAnalysis::GetXAxisRange() called before any spectrum to analyze was set. Cannot calculate the limits wihtout a spectrum!");

            // first setup a default range (in case it's not user-set), which will simply
            // cover the full range of the spectrum:
            XAxisRange range = default(XAxisRange);

            TraceAnalysisSettings analysisSetup = m_analysisSetup;

            // Starts from the user-set range in the settings instead of the spectrum's own extent.
            range.Low = analysisSetup.xAxisRange.Low;
            range.High = analysisSetup.xAxisRange.High;
            range.Unit = analysisSetup.xAxisRange.Unit;

            AtmosphericEnvironment env = new AtmosphericEnvironment(spectrum);

            // When the range unit differs from the spectrum's x-axis unit, both ends are converted
            // into the spectrum's unit using atmospheric values built from the spectrum. Ordering
            // happens after this conversion, so Low < High holds in the spectrum's unit even if
            // the conversion swaps the ends.
            if (range.Unit.ToInt() != (int)m_analyzedData.xAxisUnit)
            {
                Unit convert_unit = Unit.Create((int)m_analyzedData.xAxisUnit);
                range.Low = convert_unit.ConvertValueTo(range.Low, range.Unit, env);
                range.High = convert_unit.ConvertValueTo(range.High, range.Unit, env);
            }

            // make sure Low < High
            MinMax.Order<double>(ref range.Low, ref range.High);

            return range;
        }

        #region Time and Date
        /// <summary>
        /// Reads m_analyzedData directly, so a spectrum must have been set before this is called.
        /// </summary>
        protected void SetTimeStamp(AnalysisResult result)
        {
            // time and date are stored in the spectrum as 32-bit integers, convert _that_ to a real time:
            DateTime t = DateTime_SpectrumFormat.ConvertToDateTime(m_analyzedData.Date, m_analyzedData.Time);

            result.TimeStamp = t;
        }
        #endregion
	
        #endregion

        #region Protected Data Members
        protected TraceAnalysisSettings m_analysisSetup;
        protected ISpectrum m_analyzedData = null;
        /// <summary>
        /// Applied to every value read through GetYAtIndex; SetData resets them to 0 and 1.
        /// </summary>
        protected double dataOffset, dataScaling;
        protected FTSAnalysis m_ftsAnalysis;
        #endregion
    }
}
