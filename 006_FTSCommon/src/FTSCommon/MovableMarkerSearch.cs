/*
 * Steps a movable marker across the peaks and valleys that the analysis manager finds in the
 * current trace. Each search first makes the peak-find threshold unit compatible with the current
 * y unit, reruns the peak or valley analysis, reads the typed result and converts positions into
 * the current x unit. curMode and m_lastReturnedItemNo carry state between calls, so repeated
 * FindNextPeak or FindNextValley calls walk through the list, while the Left and Right searches
 * depend only on the position passed in.
 */
using System;

namespace FTSCommon
{
    public class MovableMarkerSearch
    {
        #region Data

        /// <summary>
        /// 0 before any stepping, 1 while stepping peaks, 2 while stepping valleys; switching kind
        /// restarts the walk.
        /// </summary>
        short curMode;

        /// <summary>
        /// Index into the last fetched position list; peaks and valleys share it, which is why
        /// curMode decides whether it still applies.
        /// </summary>
        int m_lastReturnedItemNo;
        double m_lastReturnedXPosition;

        AnalysisManager m_analyzer;
        UserSettings m_settings;

        Unit m_curXaxisUnit;
        Unit m_curYaxisUnit;

        #endregion

        #region Construction/Destruction
        public MovableMarkerSearch( AnalysisManager analyzer, UserSettings userSettings )
        {
            curMode = 0;
            m_analyzer = analyzer;
            m_settings = userSettings;

            // Defaults used until SetXAxisUnit and SetYAxisUnit are called.
            m_curXaxisUnit = new Unit_X_nm_air(  );
            m_curYaxisUnit = new Unit_Y_mW(  );
        }
        #endregion

        #region Properties

        public void SetXAxisUnit( Unit curXaxisUnit )
        {
            m_curXaxisUnit = curXaxisUnit;
        }

        public void SetYAxisUnit( Unit curYAxisUnit )
        {
            m_curYaxisUnit = curYAxisUnit;
        }

        #endregion

        #region Methods

        public double FindNextPeak(  )
        {
            int numPeaks;

            PeakTrackData _peakTrackResult = UpdatePeakTrack();

            numPeaks = _peakTrackResult.Number;

            if( 0 == numPeaks )
            {
                throw new Exception( "No Peaks found in the data set." );
            }

            // Peaks are walked from the last index down to 0 and then wrap: with 3 peaks the calls
            // return indices 2, 1, 0, 2 and so on.
            if( 1 != curMode )
            {
                m_lastReturnedItemNo = numPeaks - 1;
                curMode = 1;
            }
            else
            {
                int lastReturnedItemNo = m_lastReturnedItemNo;
                // The upper bound also catches a list that shrank since the last call, restarting
                // at the top instead of indexing past the end.
                if( 0 < lastReturnedItemNo && lastReturnedItemNo < numPeaks )
                {
                    m_lastReturnedItemNo = lastReturnedItemNo - 1;
                }
                else
                {
                    m_lastReturnedItemNo = numPeaks - 1;
                }
            }

            // Position is in the result's own x unit; the raw value is remembered before
            // conversion.
            double p = _peakTrackResult.Position[ m_lastReturnedItemNo ];
            m_lastReturnedXPosition = p;

            return m_curXaxisUnit.ConvertValueTo( p, _peakTrackResult.xAxisUnit, _peakTrackResult.SpectrumEnvironment );
        }

        public double FindNextPeakLeft( double currentPosition )
        {
            PeakTrackData peakData = UpdatePeakTrack();

            return GetNearestExtreme_Left( peakData, currentPosition );
        }

        public double FindNextPeakRight( double currentPosition )
        {
            PeakTrackData peakData = UpdatePeakTrack();

            return GetNearestExtreme_Right( peakData, currentPosition );
        }

        /// <summary>
        /// Steps through valleys from the first towards the last, wrapping to 0. The result is
        /// converted into the current x-axis unit.
        /// </summary>
        public double FindNextValley(  )
        {
            double x;

            ValleyTrackData _valleyTrackResult = UpdateValleyTrack();

            if( 2 != curMode )
            {
                // The index is reset here, so the next valley call continues from the first valley.
                m_lastReturnedItemNo = 0;
                x = _valleyTrackResult.Position[ 0 ];
                curMode = 2;
            }
            else
            {
                var index = m_lastReturnedItemNo;
                // With 3 valleys the calls return 0, 1, 2, 0 and so on; an index at or past the
                // last entry, including after the list shrank, wraps to 0.
                if( index >= _valleyTrackResult.Number - 1 )
                {
                    m_lastReturnedItemNo = 0;
                }
                else
                {
                    m_lastReturnedItemNo = index + 1;
                }
                x = _valleyTrackResult.Position[ m_lastReturnedItemNo ];
            }

            m_lastReturnedXPosition = x;

            return m_curXaxisUnit.ConvertValueTo( x, _valleyTrackResult.xAxisUnit, _valleyTrackResult.SpectrumEnvironment );
        }

        public double FindNextValleyLeft( double currentPosition )
        {
            ValleyTrackData valleyData = UpdateValleyTrack();

            return GetNearestExtreme_Left( valleyData, currentPosition );
        }

        public double FindNextValleyRight( double currentPosition )
        {
            ValleyTrackData valleyData = UpdateValleyTrack();

            return GetNearestExtreme_Right( valleyData, currentPosition );
        }

        #endregion

        #region Internal Methods

        private double GetNearestExtreme_Left( ExtremePointAnalysisResult data, double currentPosition )
        {
            int i;
            double x;
            double posDifference;
            bool positionFound = false;
            // 1.0E+09 is the starting best distance, so only extremes closer than that can be
            // chosen.
            double newExtremePosition = 1.0E+09;
            double offsetMin = 1.0E+09;
            for( i = 0; i < data.Number; i++ )
            {
                x = m_curXaxisUnit.ConvertValueTo( data.Position[ i ], data.xAxisUnit, data.SpectrumEnvironment );
                posDifference = Math.Abs( x - currentPosition );
                // Candidates must lie strictly to the left and farther away than 0.01 percent of
                // the current position, so the marker does not pick the extreme it already sits
                // on: at 1550 anything within 0.155 is skipped.
                if( x < currentPosition
                    && posDifference > currentPosition * 0.0001d
                    && posDifference < offsetMin )
                {
                    offsetMin = posDifference;
                    newExtremePosition = x;
                    positionFound = true;
                }
            }

            if( !positionFound )
            {
                // The same message is used for peak and valley searches.
                throw new Exception( "No peaks found" );
            }

            return newExtremePosition;
        }

        private double GetNearestExtreme_Right( ExtremePointAnalysisResult data, double currentPosition )
        {
            int i;
            double x;
            double posDifference;
            bool positionFound = false;
            double newExtremePosition = 1.0E+09;
            double offsetMin = 1.0E+09;
            for( i = 0; i < data.Number; i++ )
            {
                x = m_curXaxisUnit.ConvertValueTo( data.Position[ i ], data.xAxisUnit, data.SpectrumEnvironment );
                posDifference = Math.Abs( x - currentPosition );
                // Mirror of the left search with the side test reversed.
                if( x > currentPosition
                    && posDifference > currentPosition * 0.0001d
                    && posDifference < offsetMin )
                {
                    offsetMin = posDifference;
                    newExtremePosition = x;
                    positionFound = true;
                }
            }

            if( !positionFound )
            {
                throw new Exception( "No peaks found" );
            }

            return newExtremePosition;
        }

        private PeakTrackData UpdatePeakTrack()
        {
            UpdateThresholdUnit();

            m_analyzer.Update_PeakTrack();

            // The result is looked up by type; as yields null when no result of that type is
            // stored.
            PeakTrackData peakData = m_analyzer.m_result.GetResult( typeof( PeakTrackData ) ) as PeakTrackData;

            return peakData;
        }
        private ValleyTrackData UpdateValleyTrack()
        {
            UpdateThresholdUnit();

            m_analyzer.Update_ValleyTrack();

            ValleyTrackData valleyData = m_analyzer.m_result.GetResult( typeof( ValleyTrackData ) ) as ValleyTrackData;

            return valleyData;
        }
        private void UpdateThresholdUnit()
        {
            // Valley searches use this same PeakTrackAnalysis settings entry.
            PeakFindSettings peakParams = m_settings.m_analysisSettings[ typeof( PeakTrackAnalysis ) ] as PeakFindSettings;
            // Convert current analysis threshold to current y-axis unit if needed
            try
            {
                // The converted value is discarded; the call only tests whether conversion between
                // the two units is possible.
                m_curYaxisUnit.ConvertValueTo( peakParams.threshold, peakParams.thresholdUnit, new AtmosphericEnvironment() );
            }
            catch( ConversionException )
            {
                // Only the unit is replaced; the numeric threshold stays as it was.
                peakParams.thresholdUnit = m_curYaxisUnit;
            }
        }
        #endregion
    }
}
