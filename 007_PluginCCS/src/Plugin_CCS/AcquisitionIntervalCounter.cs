/*
 * Times one acquisition with a stopwatch and reports the elapsed time as a percentage of the
 * integration time. The stopwatch is restarted when an acquisition starts and again whenever a
 * spectrum arrives.
 */
using System;
using System.Linq;

namespace Plugin_CCS
{
    class AcquisitionIntervalCounter
    {
        private System.Diagnostics.Stopwatch m_watch;

        public AcquisitionIntervalCounter()
        {
            this.m_watch = new System.Diagnostics.Stopwatch();
        }

        public void StartAcquisition()
        {
            this.m_watch.Reset();
            this.m_watch.Start();
        }

        public void StopAcquisition()
        {
            this.m_watch.Stop();
        }

        public void OnAcquiredSpectrum()
        {
            this.m_watch.Stop();
            this.m_watch.Reset();
            this.m_watch.Start();
        }

        public double GetProgress(double IntegrationTime_ms)
        {
            // 10 ms is added before scaling. Example: 40 ms elapsed with a 100 ms integration time
            // gives 50 percent; the result is clamped to the range 0 to 100.
            long ms = this.m_watch.ElapsedMilliseconds + 10;

            if (ms <= 0)
            {
                return 0;
            }

            return Math.Max(0, Math.Min(100, (ms / IntegrationTime_ms) * 100));
        }

        private void Reset()
        {
        }
    }
}
