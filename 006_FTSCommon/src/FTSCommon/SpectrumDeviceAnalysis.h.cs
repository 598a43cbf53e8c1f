using System;
using System.Linq;
using System.Drawing;

namespace FTSCommon
{
    /// <summary>
    /// Provide the interface contract for analyses of spectrum-devices.
    /// This is a refactoring of class/interface DetectorSignalAnalysis, although
    /// changes have been made so that it can reasonably accomodate both
    /// absolute-measurments such as the OSA and relative measurements (quantum
    /// efficiency.)
    /// </summary>
    public abstract class SpectrumDeviceAnalysis : IAnalysisOnSpectrumDevice 
    {
        /// <summary>
        /// The settings and setup are set through RegisterUserSettings and Setup before RunAnalysis
        /// is called.
        /// </summary>
        protected UserSettings                    m_settings;
        protected SpectrumDeviceAnalysisSettings  m_analysisSetup = new SpectrumDeviceAnalysisSettings();
        protected OSADevice                       m_deviceUnderTest;       // would be generic, if changed the type of m_analysisSetup
        protected DeviceInterface                 m_deviceInterface;       // would not be needed, if changed the type of m_analysisSetup
        
        // IAnalysisOn*, IOutputFromAnalysis "core" ...
        public abstract string Name { get; }
        public abstract Image Icon { get; }
        public abstract string Description { get; }
        public abstract AnalysisResult Result { get; set; }

        // * helpers *
        // Check if we have valid inputs 
        protected abstract void CheckInputToAnalysis();

        //-----------------------------------------------------
        // Register user settings
        //-----------------------------------------------------
        public void RegisterUserSettings( UserSettings uSettings )
        {
            m_settings = uSettings;
        }



        #region IAnalysisMode Members

        /// <summary>
        /// Sorting function based on alphanumeric order of analysis-mode
        /// Name, so that the "Advanced OSA Analysis (OSA_Adv)" and
        /// other such (eventual) children would fall after the basic
        /// analysis.
        /// </summary>
        public virtual int CompareTo(object obj) 
        {
            // Ordering is by Name, ordinal to the current culture's string compare;
            // non-IAnalysisMode objects throw.
            IAnalysisMode asAnalysis = obj as IAnalysisMode;
            if( null == asAnalysis )
            {
                throw new ArgumentException( "DetectorSignalAnalysis compared to an object which is not an IAnalysisMode." );
            }
            return this.Name.CompareTo( asAnalysis.Name );
        }

        public abstract void RunAnalysis();

        #endregion


        #region IAnalysisOnSpectrumDevice Members

        public virtual bool IsValidInputDevice( ISpectrumDevice dev )
        {
            // Only OSADevice instances are accepted by default.
            return ( null == dev as OSADevice ) ? false : true;
        }

        public virtual SpectrumDeviceAnalysisSettings Setup 
        {
            get 
            {
                return m_analysisSetup;
            }
            set 
            {
                // Null is ignored, so the previous setup stays in place.
                if( null != value ) m_analysisSetup = value;
            }
        }

        #endregion


        //-------------------------------------------
        //helper functions
        //-------------------------------------------
        protected virtual string GetDescriptionOfAnalyzedDevice()
        {
            // m_deviceUnderTest must be set, through GetDeviceToTest, before this is called.
            return m_deviceUnderTest.GetDeviceModel() + "(" + m_deviceUnderTest.GetSerial() + ")";
        }

        protected virtual void GetDeviceToTest()
        {
            // A non-OSA device yields null for both the device and its interface.
            OSADevice dev = m_analysisSetup.Device as OSADevice;

            m_deviceUnderTest = dev;

            if( null != dev ) 
                m_deviceInterface = dev.GetDeviceInterface();
            else
                m_deviceInterface = null;
        }

        /// <summary>
        /// bookkeeping helper function for algos that track some quantity (ie, average) while moving from one measurement to the next...
        /// </summary>
        /// <param name="oldValue">The value of the running sum as of the iteration previous to the one currently being performed</param>
        /// <param name="newValue">The value from the current iteration, to be added into the overall sum as an average.</param>
        /// <param name="weight">The number of measurements into which we are integrating; number of the current iteration.</param>
        protected double WeighInNewValue( double oldValue, double newValue, double weight )
        {
            // Running mean: old 4.0, new 10.0, weight 3 gives (2*4 + 10) / 3 = 6.0; weight must be
            // at least 1.
            return ( ( weight - 1.0 ) * oldValue + newValue ) / weight; 
        }
    }
}
