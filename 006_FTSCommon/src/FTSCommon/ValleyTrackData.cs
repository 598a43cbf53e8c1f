/*
 * Holds the per-valley results of a valley track analysis in arrays of equal length, one entry per
 * valley, beside the positions held by the base class. When the x unit changes, SetXAxisUnit
 * converts the -3 dB edge positions, keeps each left edge below its right edge and recomputes the
 * FWHM from them. The accessors read single entries through GetArrayValue.
 */
using System;
using TLSUtils = FTSCommon;

namespace FTSCommon
{
	[AnalysisOutputClass("Valley Track Analysis")]
	public class ValleyTrackData : ExtremePointAnalysisResult
	{
        public double[] lowestPoint;       ///< Stores the depth of the Valleys found
        public double[] FWHM;              ///< Stores the FWHM of the Valleys found
        public double[] LeftPt_3dB;        ///< Stores the positions of one side of the Valleys found
        public double[] RightPt_3dB;       ///< Stores the positions the other side of the Valleys found

        /// <summary>
        /// Sizes all four arrays to length, one slot per valley.
        /// </summary>
        public ValleyTrackData(int length)
            : base(length)
        {
			Description = "ValleyTrackData_Track_Results";

            lowestPoint = new double[length];
            FWHM = new double[length];
            LeftPt_3dB = new double[length];
            RightPt_3dB = new double[length];
        }

        /// <summary>
        /// Leaves the four valley arrays unallocated.
        /// </summary>
        public ValleyTrackData()
        {
			Description = "ValleyTrackData_Track_Results";
        }

        public override void Clear()
        {
            ClearArray(lowestPoint);
            ClearArray(FWHM);
            ClearArray(LeftPt_3dB);
            ClearArray(RightPt_3dB);
            base.Clear();
        }

        public override void SetXAxisUnit(Unit newUnit, TLSUtils.AtmosphericEnvironment env)
        {
            if (CanChangeToThisXAxisUnit(newUnit))
            {
                // The old unit is copied first so the stored edges can be converted from the unit
                // they are in.
                Unit oldUnit = m_xAxisUnit.Copy();
                base.SetXAxisUnit(newUnit, env);
                for (int i = 0; i < this.Number; ++i)
                {
                    double value1 = newUnit.ConvertValueTo(LeftPt_3dB[i], oldUnit, SpectrumEnvironment);
                    double value2 = newUnit.ConvertValueTo(RightPt_3dB[i], oldUnit, SpectrumEnvironment);

                    // Ordering after conversion matters because a conversion that reverses order,
                    // such as one to a reciprocal unit, would otherwise put the left edge above
                    // the right edge.
                    LeftPt_3dB[i] = System.Math.Min(value1, value2);
                    RightPt_3dB[i] = System.Math.Max(value1, value2);

                    // FWHM is recomputed in the new unit from the converted edges, not converted
                    // itself.
                    FWHM[i] = RightPt_3dB[i] - LeftPt_3dB[i];
                }
                m_xAxisUnit = newUnit;
            }
        }

        public override void SetYAxisUnit(TLSUtils.Unit newUnit)
        {
            // Only the valley depths carry y values, so they are the only array passed on for
            // conversion.
            base.SetYAxisUnit(lowestPoint, newUnit);
        }

        public double get_ValleyDepth(int idx)
        {
            return GetArrayValue(lowestPoint, idx);
        }

        public double get_ValleyPosition(int idx)
        {
            return GetArrayValue(Position, idx);
        }

        [System.Runtime.CompilerServices.IndexerName("ValleyWidth")]
        [AnalysisResultArray("Valley Width", (uint)(0xFFFE))]
        public double this[int idx]
        {
            // Returns the entry from the inherited Width array, not from the FWHM array.
            get
            {
                return GetArrayValue(Width, idx);
            }
        }

        /// <summary>
        /// Reports the inherited Number as the count of valleys found.
        /// </summary>
        [AnalysisResultArrayLength("Number of Valleys Found")]
        public int ValleyNum
        {
            get
            {
                return Number;
            }
        }
	}
}
