using System;

namespace Plugin_CCS
{
    /// <summary>
    /// Nice-number step picker for the 1-2-5-10 sequence.
    /// </summary>
    public class IntervalCalculator
    {
        public IntervalCalculator()
        {
        }

        private const double EXPONENT_SHIFTER = 500.0;

        private const double INTERVAL_1 = 1.0;

        private const double INTERVAL_2 = 2.0;

        private const double INTERVAL_5 = 5.0;

        private const double INTERVAL_10 = 10.0;

        /// <summary>
        /// Each threshold is the geometric mean of the two neighbouring steps: sqrt(1*2) ≈ 1.414,
        /// sqrt(2*5) ≈ 3.162 and sqrt(5*10) ≈ 7.07.
        /// </summary>
        private static double INTERVAL_1_2_THRESHOLD = Math.Sqrt(2.0);

        private static double INTERVAL_2_5_THRESHOLD = Math.Sqrt(2.5) * 2.0;

        private static double INTERVAL_5_10_THRESHOLD = Math.Sqrt(2.0) * 5.0;
    }
}
