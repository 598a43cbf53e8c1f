/*
 * Learns how long one spectrum takes for each pair of sensitivity mode (0 to 3) and resolution
 * mode (0 or 1), and turns that into a progress percentage. A single stopwatch is shared by all
 * the methods. StartAcquisition restarts it, OnAcquiredSpectrum reads it and restarts it after
 * every spectrum, and GetProgress compares its running time against the learned mean. The means
 * start from the seed table in Reset and are refined as running averages, so the first interval is
 * timed from StartAcquisition.
 */
using System;
using System.Linq;
using System.Diagnostics;

namespace FTSCommon
{
    class AcquisitionIntervalCounter
    {
        /// <summary>
        /// Mean time in ms for one single spectrum, indexed [sensitivity mode, resolution mode],
        /// with the acquisition interval and the averaging taken out.
        /// </summary>
        private double[,] m_OSAintervals_ms;
        /// <summary>
        /// How many values each mean already holds; it is stored as double and used directly as the
        /// weight of the old mean.
        /// </summary>
        private double[,] m_OSAintervalUpdates;
        private Stopwatch m_watch;

        public AcquisitionIntervalCounter()
        {
            m_watch = new Stopwatch();
            Reset();
        }

        public void StartAcquisition()
        {
            m_watch.Reset();
            m_watch.Start();
        }

        public void StopAcquisition()
        {
            m_watch.Stop();
        }

        public void OnAcquiredSpectrum( UInt16 specIndex )
        {
            m_watch.Stop();

            int resMode, sensMode;
            // The stopwatch is read and restarted at once, so the next interval starts at this
            // spectrum. A zero interval, from two spectra in the same millisecond, is not learned.
            long interval = m_watch.ElapsedMilliseconds;
            m_watch.Reset();
            m_watch.Start();

            if( 0L < interval )
            {
                sensMode = Module1.FTS_GetAcquisitionOption_SensitivityMode( specIndex );
                resMode  = Module1.FTS_GetAcquisitionOption_ResolutionMode(specIndex);
                // Modes outside the 4 by 2 table are not learned.
                if( 4 > sensMode && 2 > resMode )
                {
                    interval = interval - Module1.FTS_GetAcquisitionOption_AcquisitionInterval( specIndex );

                    double numAvg = 1.0;
                    // With a rolling average, each spectrum costs one measurement. Otherwise the
                    // interval covers AverageSpectrum measurements (at least 1), so it is divided
                    // down to one.
                    if( !Module1.FTS_GetAcquisitionOption_RollingAverage( specIndex ) )
                    {
                        numAvg = Math.Max( 1, Module1.FTS_GetAcquisitionOption_AverageSpectrum( specIndex ) );
                    }
                    // The running mean is (n * old + x) / (n + 1). Example: mode [0,0] starts at
                    // 800 ms with count 1. A 2100 ms interval with acquisition interval 100 and 2
                    // averaged spectra gives x = 1000, a total of 1800, count 2 and a new mean of
                    // 900 ms.
                    double newAvgTotal = m_OSAintervalUpdates[sensMode, resMode]
                                        * m_OSAintervals_ms[sensMode, resMode] + (double)interval / numAvg;
                    ++m_OSAintervalUpdates[sensMode, resMode];
                    try
                    {
                        m_OSAintervals_ms[sensMode, resMode] = newAvgTotal / m_OSAintervalUpdates[sensMode, resMode];
                    }
                    catch( Exception )
                    {}
                }
            }
        }

        /// <summary>
        /// Progress in percent (0 to 100) of the running acquisition: the time since it started
        /// (or since the last spectrum) against the mean interval of the current sensitivity and
        /// resolution mode, times the number of averaged spectra.
        /// </summary>
        public double GetProgress( UInt16 specIndex )
        {
            int sensMode = Module1.FTS_GetAcquisitionOption_SensitivityMode( specIndex );
            int resMode = Module1.FTS_GetAcquisitionOption_ResolutionMode( specIndex );
            // A negative or out-of-table mode gives 0 instead of an index error.
            if( 4 <= sensMode || 2 <= resMode || 0 > sensMode || 0 > resMode )
            {
                return 0.0;
            }
            double numAvg = 1.0;
            if( !Module1.FTS_GetAcquisitionOption_RollingAverage( specIndex ) )
            {
                numAvg = Math.Max( 1, Module1.FTS_GetAcquisitionOption_AverageSpectrum( specIndex ) );
            }
            // Example: a mean of 900 ms, 2 averaged spectra and an interval of 100 give 1900 ms
            // expected. An elapsed 950 ms reads 50, and anything past 1900 ms is held at 100.
            double expected_ms = m_OSAintervals_ms[sensMode, resMode] * numAvg + Module1.FTS_GetAcquisitionOption_AcquisitionInterval( specIndex );
            return Math.Min( 100.0, 100.0 * m_watch.ElapsedMilliseconds / expected_ms );
        }

        private void Reset()
        {
            // Each mode gets a seed mean with weight 1, so the first measured interval counts
            // equally with the seed.
            m_OSAintervals_ms = new double[4, 2];
            m_OSAintervalUpdates = new double[4, 2];

            // 1-avg day-time averages for the various modes.
            m_OSAintervals_ms[0, 0] = 800.0;   m_OSAintervalUpdates[0, 0] = 1;
            m_OSAintervals_ms[1, 0] = 500.0;   m_OSAintervalUpdates[1, 0] = 1;
            m_OSAintervals_ms[2, 0] = 1500.0;  m_OSAintervalUpdates[2, 0] = 1;
            m_OSAintervals_ms[3, 0] = 2700.0;  m_OSAintervalUpdates[3, 0] = 1;

            m_OSAintervals_ms[0, 1] = 2900.0;  m_OSAintervalUpdates[0, 1] = 1;
            m_OSAintervals_ms[1, 1] = 1800.0;  m_OSAintervalUpdates[1, 1] = 1;
            m_OSAintervals_ms[2, 1] = 5200.0;  m_OSAintervalUpdates[2, 1] = 1;
            m_OSAintervals_ms[3, 1] = 9500.0;  m_OSAintervalUpdates[3, 1] = 1;
        }
    }
}
