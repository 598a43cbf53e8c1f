/*
 * Computes the expected interferogram point count for a resolution and sensitivity mode: a base
 * count, times 4 for high resolution, times a sensitivity factor of 1, 2, 4 or 8.
 */
using System;

namespace FTSCommon
{
    public abstract class OSA20X_Properties
    {
        public static uint GetExpectedNumberOfPointsInInterferogram( ushort resolutionMode, ushort sensitivityMode )
        {
            // Values above the highest mode constants are rejected here; a lower value that
            // matches no sensitivity case still throws in the switch default.
            if( resolutionMode > Spectrum.OSA2_HIGHRESOLUTION )
            {
                throw new ArgumentException( "Illegal resolution mode" );
            }
            if( sensitivityMode > Spectrum.OSA2_HIGH_SENSITIVITY )
            {
                throw new ArgumentException( "Illegal sensitivity mode" );
            }

            uint baseNumPoints = 516096;

            uint resolutionAdjustedNum;
            if( resolutionMode == Spectrum.OSA2_HIGHRESOLUTION )
            {
                // 2064384 is four times the base of 516096.
                resolutionAdjustedNum = 2064384;
            }
            else
            {
                resolutionAdjustedNum = baseNumPoints;
            }

            switch( sensitivityMode )
            {
                case Spectrum.OSA2_MEDIUM_LOW_SENSITIVITY:
                    return ( resolutionAdjustedNum * 2 );
                case Spectrum.OSA2_LOW_SENSITIVITY:
                    return ( resolutionAdjustedNum );
                case Spectrum.OSA2_MEDIUM_HIGH_SENSITIVITY:
                    return ( resolutionAdjustedNum * 4 );
                case Spectrum.OSA2_HIGH_SENSITIVITY:
                    // The largest case, high resolution with high sensitivity, gives 16515072
                    // points, well within uint.
                    return ( resolutionAdjustedNum * 8 );
                default:
                    throw new ArgumentException( "Illegal sensitivity mode" );
            }
        }
    }
}
