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

        /// <summary>
        /// Sets the axis interval to a 1-2-5-10 step that splits the visible range into about
        /// numberOfIntervals parts, e.g. a view of 0..3647 and 6 parts gives 500.
        /// </summary>
        public static void CalculateInterval(System.Windows.Forms.DataVisualization.Charting.Axis axis, uint numberOfIntervals)
        {
            double rawInterval = (axis.ScaleView.ViewMaximum - axis.ScaleView.ViewMinimum) / numberOfIntervals;
            // The shift makes the integer cast round down for intervals below 1 as well.
            double magnitude = Math.Pow(10.0, (int)(Math.Log10(rawInterval) + EXPONENT_SHIFTER) - EXPONENT_SHIFTER);
            double mantissa = rawInterval / magnitude;
            double step = INTERVAL_10;
            if (mantissa < INTERVAL_1_2_THRESHOLD)
                step = INTERVAL_1;
            else if (mantissa < INTERVAL_2_5_THRESHOLD)
                step = INTERVAL_2;
            else if (mantissa < INTERVAL_5_10_THRESHOLD)
                step = INTERVAL_5;
            axis.Interval = step * magnitude;
        }
    }
}
