/*
 * Prepares an analyzer before it runs. It picks the trace to analyze, copies threshold, strength
 * and x-range values from the user settings into the analyzer's setup, and hands in the result
 * object stored from an earlier run. The abstract base keeps the user settings and an optional
 * shared result set. The trace-data subclass drives the steps in a fixed order from Run and writes
 * the new result back into that set, so the next analysis can start from it.
 */
using System;
using System.Linq;

namespace FTSCommon
{
    public abstract class AnalysisEnvironment
    {
        /// <summary>
        /// Optional. When it is null, analyzers run without stored results and nothing is written
        /// back.
        /// </summary>
        protected AnalysisResultDataSet m_previousResults;
        protected UserSettings m_settings;

        public AnalysisEnvironment( UserSettings settings )
        {
            m_settings = settings;
        }

        public void RegisterAnalysisResults( AnalysisResultDataSet previousResults )
        {
            m_previousResults = previousResults;
        }
    }

    //---------------------------------------------------------------------
    // Helper class to initialize TraceData analysis
    //---------------------------------------------------------------------
    public class AnalysisEnvironment_TraceData : AnalysisEnvironment
    {
        //-----------------------------------------------------------------
        // Constructor
        //-----------------------------------------------------------------
        public AnalysisEnvironment_TraceData( UserSettings settings ) : base( settings ) {}

        //-----------------------------------------------------------------
        // Run analysis
        //-----------------------------------------------------------------
        public bool Run( AnalysisOnArrayData analyzer, TraceCollection traces )
        {
            // The order matters. Validation comes first so that later steps can dereference
            // analyzer and Setup. The stored result replaces analyzer.Result before the settings
            // are applied, and the result set is updated only after RunAnalysis.
            try
            {
                ValidateInput( analyzer, traces );
                RegisterPreviousResults( analyzer );
                RegisterSettings( analyzer, traces );
                analyzer.RunAnalysis();
                if( null != m_previousResults )
                {
                    m_previousResults.Update( analyzer.Result );
                }
                return true;
            }
            catch( Exception )
            {
                // Even when a step throws, the analyzer's current result is still written to the
                // result set, so the next analysis receives the partly filled result of the failed
                // run.
                if( null != m_previousResults && null != analyzer )
                {
                    m_previousResults.Update( analyzer.Result );
                }
                return false;
            }
        }

        //-----------------------------------------------------------------
        // Helpers
        //-----------------------------------------------------------------
        protected void ValidateInput( AnalysisOnArrayData analyzer, TraceCollection traces )
        {
            if( null == analyzer )
            {
                throw new ArgumentNullException( "AnalysisOnArrayData passed to AnalysisEnvironment_TraceData was null, " +
                                                 "cannot perform analysis." );
            }
            if( null == analyzer.Setup )
            {
                throw new ArgumentNullException( "TraceAnalysisSettings passed to AnalysisEnvironment_TraceData was null, " +
                                                 "cannot perform analysis." );
            }
            if( null == traces )
            {
                throw new ArgumentNullException( "TraceCollection passed to AnalysisEnvironment_TraceData was null, " +
                                                 "cannot perform analysis." );
            }
        }

        protected TraceData GetTraceToAnalyze( FTSCommon.TraceAnalysisSettings settings, 
                                               TraceCollection traces )
        {
            // Example: with 3 traces, TraceIndex 1 picks trace 1, while TraceIndex 5 or a negative
            // index falls back to the active trace.
            if( 0 <= settings.TraceIndex )
            {
                int idx = (int)settings.TraceIndex;
                int N = traces.Count();
                if( idx < N )
                {
                    return traces.GetTraceData((UInt16)idx);
                }
            }
            return traces.GetTraceData( traces.ActiveTraceIdx );
        }

        protected void RegisterPreviousResults( AnalysisOnArrayData analyzer )
        {
            if( null != m_previousResults )
            {
                // The analyzer's own result object only serves to find the key. It is replaced by
                // the stored result of exactly that type, or by null when none is stored yet.
                Type typeOfResultNeeded = analyzer.Result.GetType();
                analyzer.Result = m_previousResults.GetResult( typeOfResultNeeded );
            }
        }

        //---------------------------------------------------
        // Register user settings
        //---------------------------------------------------
        protected void RegisterSettings( AnalysisOnArrayData analyzer, TraceCollection traces )
        {
            TraceAnalysisSettings setup = analyzer.Setup;

            // The input trace is set first because RegisterResolutionSettings reads
            // setup.inputData to find the resolution.
            analyzer.Setup.inputData = GetTraceToAnalyze( setup, traces ); 
            RegisterResolutionSettings( analyzer );
            RegisterThresholdSettings( analyzer );
            RegisterStrengthSettings( analyzer );
            RegisterXLimitsSettings( analyzer );
        }

        protected void RegisterResolutionSettings( AnalysisOnArrayData analyzer )
        {
            TraceAnalysisSettings setup = analyzer.Setup;

            // Only analyzers that implement IResolutionDependentAnalysis get a resolution, and a
            // trace that is not a spectrum gets 1.0.
            IResolutionDependentAnalysis resDep = analyzer as IResolutionDependentAnalysis;
            if( null != resDep )
            {
                TraceData_Spectrum spec = setup.inputData as TraceData_Spectrum;
                if( null != spec )
                {
                    resDep.SetSpectralResolution( spec.GetResolution() );
                }
                else
                {
                    resDep.SetSpectralResolution( 1.0 );
                }
            }

            analyzer.Setup = setup;
        }

        protected void RegisterThresholdSettings( AnalysisOnArrayData analyzer )
        {
            TraceAnalysisSettings setup = analyzer.Setup;

            // Settings that do not implement ISettingsWithThreshold leave the setup's threshold
            // unchanged.
            if( null != analyzer as IAnalysisWithThreshold )
            {
                // Peak and valley search share the PeakTrackAnalysis settings.
                ISettingsWithThreshold thisSetting = m_settings.m_analysisSettings[analyzer is ExtremePointAnalysis ? typeof( PeakTrackAnalysis ) : analyzer.GetType()] as ISettingsWithThreshold;
                if( null != thisSetting )
                {
                    setup.yThreshold.Value = thisSetting.threshold;
                    setup.yThreshold.Unit  = thisSetting.thresholdUnit;
                }
            }

            analyzer.Setup = setup;
        }

        protected void RegisterStrengthSettings( AnalysisOnArrayData analyzer )
        {
            TraceAnalysisSettings setup = analyzer.Setup;

            if( null != analyzer as IAnalysisWithStrengthLimit )
            {
                // The minimum peak height always comes from the PeakTrackAnalysis settings, in dB.
                // If that entry is not PeakFindSettings, the cast yields null, the field access
                // throws, and Run returns false.
                PeakFindSettings thisSetting = m_settings.m_analysisSettings[typeof( PeakTrackAnalysis )] as PeakFindSettings;
                setup.strengthLimit.Value = thisSetting.minPeakHeight_dB;
                setup.strengthLimit.Unit  = new Unit_Y_dB();
            }

            analyzer.Setup = setup;
        }
        
        protected void RegisterXLimitsSettings( AnalysisOnArrayData analyzer ) 
        {
            TraceAnalysisSettings setup = analyzer.Setup;

            if( null != analyzer as IAnalysisWithXLimits )
            {
                // Peak and valley track take their range from the peak-find limits in wavenumbers;
                // other analyzers take the user range as is, with its own unit.
                if( analyzer is ExtremePointAnalysis )
                {
                    // The existing range object is changed in place, so only Low, High and Unit
                    // are set from the peak-find bounds.
                    PeakFindSettings thisSetting = m_settings.m_analysisSettings[typeof( PeakTrackAnalysis )] as PeakFindSettings;
                    setup.xAxisRange.Low  = thisSetting.minWavenumber;
                    setup.xAxisRange.High = thisSetting.maxWavenumber;
                    setup.xAxisRange.Unit = new Unit_X_wavenumbers();
                }
                else
                {
                    FTSCommon.ISettingsWithXAxisLimits thisSetting = m_settings.m_analysisSettings[analyzer.GetType()] 
                                                                        as ISettingsWithXAxisLimits;
                    if( null != thisSetting )
                    {
                        XAxisRange userXrange = thisSetting.xRange;
                        // The whole user range object replaces the setup's range, unit included,
                        // so no conversion happens here. Without matching settings, the setup's
                        // range stays as it was.
                        setup.xAxisRange = userXrange;
                    }
                }
            }

            analyzer.Setup = setup;
        }
    }
}
