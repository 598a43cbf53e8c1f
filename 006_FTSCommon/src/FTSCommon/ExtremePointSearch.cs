using System;

namespace FTSCommon
{
    public abstract partial class ExtremePointAnalysis
    {
        /// <summary>
        /// Sets the index range of the search from the x range of the setup; a range whose limits
        /// are equal (not set) covers the whole spectrum.
        /// </summary>
        protected void CalculateIndexRange()
        {
            m_startIndex = 0;
            m_stopIndex = (m_analyzedData.Length > 0) ? m_analyzedData.Length - 1 : 0;
            if (m_analysisSetup.xAxisRange.Low == m_analysisSetup.xAxisRange.High)
            {
                return;
            }
            XAxisRange range = GetXAxisRange();
            double start = m_analyzedData.GetIndexAtX(range.Low);
            double stop = m_analyzedData.GetIndexAtX(range.High);
            MinMax.Order(ref start, ref stop);
            m_startIndex = (uint)Math.Ceiling(start);
            m_stopIndex = (uint)Math.Floor(stop);
        }
    }

    public partial class PeakTrackAnalysis
    {
        /// <summary>
        /// Finds the peaks between the indices with the library and stores them in peakData.
        /// </summary>
        protected override unsafe void CallFTSLibSearch(uint startIdx, uint stopIdx)
        {
            PeakTrackData result = peakData;
            peak_t[] peaks = new peak_t[result.Position.Length];
            int found;
            fixed (peak_t* p = peaks)
            {
                found = Module1.FTS_FindPeaks_ext(GetXArrayOfAnalyzedData(), m_analyzedData.GetSpectralData(), m_analyzedData.Length,
                    (int)m_analyzedData.yAxisUnit, startIdx, stopIdx, sortOption, (float)GetThreshold(), GetMinStrength(),
                    (uint)ValueFormat.VALUE_FORMAT_ARRAY, p, (uint)peaks.Length);
            }
            if (found < 0)
            {
                throw new Exception(String.Format("Failed to search for peaks. Error returned was: {0:D}", found));
            }
            result.Number = found;
            for (int i = 0; i < found; i++)
            {
                result.Position[i] = peaks[i].position;
                result.Power[i] = peaks[i].value;
                result.FWHM[i] = result.Width[i] = peaks[i].fwhm;
                result.LeftPt_3dB[i] = result.LeftPt[i] = peaks[i].leftPt_3dB;
                result.RightPt_3dB[i] = result.RightPt[i] = peaks[i].rightPt_3dB;
            }
        }
    }
}
