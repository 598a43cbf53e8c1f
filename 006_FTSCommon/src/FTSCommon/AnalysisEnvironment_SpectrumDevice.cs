/*
 * Prepares and runs an analysis of a spectrum device. The stored result of the same type is handed
 * to the analyzer, the active OSA from the device manager goes into its setup together with the
 * user settings, and the new result is written back after RunAnalysis.
 */
using System;

namespace FTSCommon
{
    //---------------------------------------------------------------------
    // Helper class to initialize analysis running on spectrum devices
    //---------------------------------------------------------------------
    public class AnalysisEnvironment_SpectrumDevice : AnalysisEnvironment
    {
        private DeviceManager m_deviceManager;

        //-----------------------------------------------------------------
        // Constructor
        //-----------------------------------------------------------------
        public AnalysisEnvironment_SpectrumDevice( DeviceManager mgr, UserSettings settings ) : base( settings ) 
        {
            m_deviceManager = mgr;
        }

        /// <summary>
        /// Run a spectrum-device analysis with user settings and previous results.
        /// </summary>
        public bool Run( SpectrumDeviceAnalysis analyzer )
        {
            try
            {
                RegisterPreviousResults( analyzer );
                RegisterSettings( analyzer );
                analyzer.RunAnalysis();
                if( null != m_previousResults )
                {
                    m_previousResults.Update( analyzer.Result );
                }
                return true;
            }
            catch( Exception e )
            {
                // Unlike the trace-data run, a failure here only prints the message and returns
                // false; nothing is written to the result set.
                System.Console.WriteLine( "Exception happened when performing SpectrumDeviceAnalysis:  " + e.Message );
                return false;
            }
        }

        private void RegisterPreviousResults( SpectrumDeviceAnalysis analyzer )
        {
            if( null != m_previousResults )
            {
                Type typeOfResultNeeded = analyzer.Result.GetType();
                // A stored result that is not an AnalysisResultFromSpectrumDevice, or no stored
                // result at all, yields null here.
                analyzer.Result = m_previousResults.GetResult( typeOfResultNeeded ) as AnalysisResultFromSpectrumDevice;
            }
        }

        private void RegisterSettings( SpectrumDeviceAnalysis analyzer )
        {
            SpectrumDeviceAnalysisSettings setup = analyzer.Setup;

            // The setup is read, changed and assigned back; the base Setup setter ignores null.
            setup.Device = m_deviceManager.GetActiveOSA();

            analyzer.Setup = setup;
            analyzer.RegisterUserSettings( m_settings );
        }
    }
}
