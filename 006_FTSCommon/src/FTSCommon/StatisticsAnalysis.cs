/*
 * Computes summary statistics of a trace's y values over an x range. RunAnalysis prepares the
 * data, resets the output, validates the input, and then turns the x limits into fractional sample
 * indices. A single pass over the samples then builds a running mean, mean square, sum of squared
 * deviations, |y|-weighted x centroid, minimum and maximum, skipping NaN and infinite samples. The
 * results, the sample counts and the x range are written into statData, which is reused on every
 * call.
 */
using System;
using System.Runtime.InteropServices;
using System.Drawing;

namespace FTSCommon
{
    public class StatisticsAnalysis : AnalysisOnArrayData, IAnalysisWithXLimits
    {
        /// <summary>
        /// Result object that is reset and refilled on every RunAnalysis call.
        /// </summary>
        public StatisticsData statData;
        /// <summary>
        /// These are fractional indices: the loop runs from Ceiling(start) to Floor(stop), both included.
        /// </summary>
        protected float m_startIdx;
        /// <summary>
        /// Both indices are set by CalculateStartAndStopIndex, which keeps start no greater than
        /// stop.
        /// </summary>
        protected float m_stopIdx;

        public StatisticsAnalysis()
        {
            statData = new StatisticsData();
        }

        public virtual XAxisRange Range { get { return this.m_analysisSetup.xAxisRange; } set { this.m_analysisSetup.xAxisRange = value; } }

        override public System.String Name { get { return "Statistics Analysis"; } }
        override public System.Drawing.Image Icon { get { return null; } }
        override public System.String Description { get { return "Calculates Standard Statistics Metrics on a Trace."; } }
        override public AnalysisResult Result
        {
            get
            {
                StatisticsData result = statData;
                if (null == result)
                {
                    return new StatisticsData();
                }
                else
                {
                    return result;
                }
            }
            set
            {
                StatisticsData result = value as StatisticsData;
                if (null == result)
                {
                    throw new System.ArgumentException("Illegal type of data passed to StatisticsAnalysis::Result::set. Parameter type was: " + value.GetType().ToString());
                }
                else
                {
                    statData = result;
                }
            }
        }

        override public void RunAnalysis()
        {
            // SetupData runs first because ResetStatisticsData reads the y-axis unit of the
            // analyzed data.
            SetupData();
            ResetStatisticsData();
            CheckInputData();

            XAxisRange range = GetXAxisRange();
            double upperLimit = range.High;
            double lowerLimit = range.Low;

            // Turns the x limits into fractional indices in m_startIdx and m_stopIdx.
            CalculateStartAndStopIndex(lowerLimit, upperLimit);

            double mean = 0;
            double sqMean = 0;
            double deltaMean;
            double deltaMeanNew;
            double sumOfSquaredDeviations = 0.0;
            double weighedValue_times_Intg1 = 0.0;
            double weighedValue_times_Intg2 = 0.0;
            double integralValueAbs;
            double Y;
            double minValue;
            double maxValue;
            double numberOfValues = 0;
            double statVarianceNewTerm;
            int startVal;
            bool nanPresent = false;
            bool infPresent = false;

            // Minimum and maximum are seeded from the sample at the truncated start index. With
            // start 2.3 that is index 2, while the loop begins at index 3.
            minValue = GetYAtIndex((int)m_startIdx);
            maxValue = GetYAtIndex((int)m_startIdx);
            // Closed range: every sample whose index lies within the start and stop indices is included.
            for (startVal = (int)Math.Ceiling(m_startIdx); startVal <= (int)Math.Floor(m_stopIdx); ++startVal)
            {
                Y = GetYAtIndex(startVal);

                // A double beyond float range turns into float infinity here, so such a value is
                // counted as Inf and skipped like a true infinity.
                float valF = (float)Y; // increase speed, when checking for NaN and Inf.
                if (float.IsNaN(valF))
                {
                    nanPresent = true;
                    continue;
                }
                else if (float.IsInfinity(valF))
                {
                    infPresent = true;
                    continue;
                }

                double x = m_analyzedData.GetXAtIndex(startVal);

                // Skipped NaN and Inf samples do not count, so numberOfValues is the number of
                // finite samples.
                numberOfValues++;

                // Welford update: the mean moves by the deviation from the old mean divided by the
                // new count.
                deltaMeanNew = Y - mean;
                mean    +=     deltaMeanNew / numberOfValues;

                // sqMean is the running mean of Y squared and later gives the RMS.
                statVarianceNewTerm =         Y * Y - sqMean;
                sqMean  +=    (statVarianceNewTerm) / numberOfValues;

                deltaMean = Y - mean; // The one with the new mean

                // Adds (Y - new mean) times (Y - old mean). For the samples 2 and 4: the first
                // gives mean 2 and sum 0, the second gives mean 3 and sum 1 * 2 = 2, so the
                // variance is 2 / (2 - 1) = 2.
                sumOfSquaredDeviations = (deltaMean) * (deltaMeanNew) + sumOfSquaredDeviations;

                integralValueAbs = Math.Abs(Y);
                // These two sums form a centroid: the sum of |Y| * x divided by the sum of |Y|
                // gives the x position weighted by absolute amplitude.
                weighedValue_times_Intg2 = integralValueAbs + weighedValue_times_Intg2;
                weighedValue_times_Intg1 = integralValueAbs * x + weighedValue_times_Intg1;

                minValue = (Y < minValue) ? Y : minValue;
                maxValue = (Y > maxValue) ? Y : maxValue;
            }

            // If there is almost no total |Y| weight, the weighted average is set to 0 rather than
            // divided out.
            if (weighedValue_times_Intg2 > double.Epsilon)
            {
                weighedValue_times_Intg1 = weighedValue_times_Intg1 / weighedValue_times_Intg2;
            }
            else
            {
                weighedValue_times_Intg1 = 0;
            }

            uint locNumValues = (uint)numberOfValues;

            statData.numberOfValues     = locNumValues;
            statData.mean               = mean;

            statData.RMS                = Math.Sqrt(sqMean);
            // Sample variance with n - 1 in the denominator; the standard deviation is its square
            // root.
            statData.variance           = sumOfSquaredDeviations / (numberOfValues - 1);
            statData.standardDeviation  = Math.Sqrt(statData.variance);
            statData.weightedAverage    = weighedValue_times_Intg1;
            statData.minValue           = minValue;
            statData.maxValue           = maxValue;
            statData.containsInf        = infPresent;
            statData.containsNaN        = nanPresent;

            statData.validValueNum      = locNumValues;
            // fullSpectrumLength is the whole trace length, while validValueNum counts only the
            // finite samples inside the range.
            statData.fullSpectrumLength = m_analyzedData.Length;

            // set Units in output trace
            statData.SetXAxisUnit(Unit.Create((int)m_analyzedData.xAxisUnit)); // The x values is well defined

            // Stores the requested limits, ordered low to high, as the output's x range.
            SetXAxisRangeInOutputData((float)lowerLimit, (float)upperLimit);
            SetTimeStamp(statData);
        }

        /// <summary>
        /// Rejects only null input and array traces whose spectrum is empty; any other trace type
        /// is accepted.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        override public bool IsValidInputTrace(TraceData input)
        {
            if (null == input)
            {
                return false;
            }

            TraceData_ArrayData analyzedDataArray = input as TraceData_ArrayData;

            if (analyzedDataArray != null)
            {
                if (analyzedDataArray.GetSpectrum().Length == 0)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// With an explicit x array, the index is looked up from that array. Otherwise the axis is
        /// treated as spanning XMin to XMax over Length samples.
        /// </summary>
        unsafe protected void CalculateStartAndStopIndex(double lowerLimit, double upperLimit)
        {
            if (m_analyzedData.xValueFormat == ValueFormat.VALUE_FORMAT_ARRAY)
            {
                m_startIdx = (float)SpectrumManagement.GetIndexAtX(m_analyzedData.GetXArray(), m_analyzedData.Length, lowerLimit);
                m_stopIdx = (float)SpectrumManagement.GetIndexAtX(m_analyzedData.GetXArray(), m_analyzedData.Length, upperLimit);
            }
            else
            {
                m_startIdx = (float)SpectrumManagement.GetIndexAtX(m_analyzedData.XMin, m_analyzedData.XMax, this.m_analyzedData.Length, lowerLimit);
                m_stopIdx = (float)SpectrumManagement.GetIndexAtX(m_analyzedData.XMin, m_analyzedData.XMax, this.m_analyzedData.Length, upperLimit);
            }

            // A descending x axis gives start above stop, and the swap restores the order the
            // summing loop needs.
            if (m_startIdx > m_stopIdx)
            {
                Swap.Values(ref m_startIdx, ref m_stopIdx);
            }
        }

        /// <summary>
        /// Throws for missing y data, for a missing x array when the format requires one, for zero
        /// length, and for any x format other than array or new axis.
        /// </summary>
        unsafe protected void CheckInputData()
        {
            if (m_analyzedData.GetSpectralData() == null)
            {
                throw new System.ArgumentNullException("Spectrum passed to StatisticsAnalysis::RunAnalysis is empty.");
            }
            else if (m_analyzedData.GetXArray() == null &&
                m_analyzedData.xValueFormat == ValueFormat.VALUE_FORMAT_ARRAY)
            {
                throw new System.ArgumentNullException("Spectrum passed to StatisticsAnalysis::RunAnalysis is empty.");
            }
            else if (m_analyzedData.Length == 0)
            {
                throw new System.ArgumentNullException("Spectrum passed to StatisticsAnalysis::RunAnalysis is empty.");
            }
            else if (m_analyzedData.xValueFormat != ValueFormat.VALUE_FORMAT_ARRAY)
            {
                if (m_analyzedData.xValueFormat != ValueFormat.VALUE_FORMAT_NEW_AXIS)
                {
                    throw new System.ArgumentNullException("StatisticsAnalysis not initialized with data before calling RunAnalysis");
                }
            }
        }

        /// <summary>
        /// Clears the result and sets its default units before the new values are written.
        /// </summary>
        protected void ResetStatisticsData()
        {
            statData.Clear();
            statData.mean = 1;
            statData.SetXAxisUnit(Unit.Create(2));
            statData.SetYAxisUnit(Unit.Create((int)m_analyzedData.yAxisUnit));
            statData.containsNaN = false;
            statData.containsInf = false;
        }

        /// <summary>
        /// Stores the limits in ascending order whatever order they are given in.
        /// </summary>
        protected void SetXAxisRangeInOutputData(float lowerLimit, float upperLimit)
        {
            statData.xMin = Math.Min(lowerLimit, upperLimit);
            statData.xMax = Math.Max(lowerLimit, upperLimit);
        }
    }
}
