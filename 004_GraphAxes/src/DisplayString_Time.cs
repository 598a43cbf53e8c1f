/*
 * Formats an axis whose values are seconds, choosing the style from the span max − min. A span
 * under 60 gives seconds with one decimal, from 60 to below 3600 it gives minutes:seconds, and
 * 3600 or more gives hours:minutes. The unit string names the matching unit using the same
 * thresholds, and the division string is always null, so renderers draw no division text.
 */
using System;
using System.Globalization;
using System.Text;

namespace GraphAxes
{
    /// <summary>
   /// Class DisplayString_Time - Display Time on the axes
    /// </summary>
   class DisplayString_Time :

      // Derived Classes
      // ---------------

      DisplayString
    {
        public DisplayString_Time()
        {
            m_usePrefix = false;
        }

        /// <summary>
        /// Get Min String on Axis
        /// </summary>
        /// <returns></returns>
        public override string GetMinString()
        {
            return FormatValue((float)m_graphMin);
        }

        /// <summary>
        /// Get Max String on Axis
        /// </summary>
        /// <returns></returns>
        public override string GetMaxString()
        {
            return FormatValue((float)m_graphMax);
        }

        /// <summary>
        /// Get Division String - Unused in Time Representation
        /// </summary>
        /// <returns></returns>
        public override string GetDivString()
        {
            return null;
        }

        /// <summary>
        /// Get Unit String - Adds Time Unit to Description
        /// </summary>
        /// <returns></returns>
        public override string GetUnitString()
        {
            StringBuilder unitString = new StringBuilder(20);

            if (m_axesDescription != null && m_axesDescription.Length > 0)
            {
                unitString.Append(m_axesDescription + " [");
            }

            double offset = m_graphMax - m_graphMin;
            // These thresholds mirror FormatValue, so a span of 90 labels the unit Min while
            // values print as m:ss.
            if (offset >= (3600))
            {
                unitString.Append("H");
            }
            else if (offset >= (60))
            {
                // Minutes
                unitString.Append("Min");
            }
            else
            {
                // Seconds
                unitString.Append("Sec");
            }

            if (m_axesDescription != null && m_axesDescription.Length > 0)
            {
                unitString.Append("]");
            }

            return unitString.ToString();
        }

        public override string GetValueString(double value)
        {
            return FormatValue((float)value);
        }

      // Private

      private string FormatValue(float value)
        {
            CultureInfo ci = CultureInfo.InvariantCulture;
            double offset = m_graphMax - m_graphMin;
            if (offset < 60)
            {
                // Seconds Format
                return value.ToString("F1", ci);
            }
            else if (offset >= 3600)
            {
                // Hours:Minutes Format
                double intPart = Math.Floor(value / 3600);
                // Ties round to even: value 5430 gives 1 hour and 30.5 minutes, which rounds to 30
                // and prints "1:30".
                int minutes = (int)Math.Round((value - intPart * 3600) / 60);
                // Rounding can reach 60: value 7190 gives 1 hour and 59.83 minutes, which would
                // print "1:60", so it rolls over to "2:00".
                if (minutes == 60)
                {
                    intPart += 1;
                    minutes = 0;
                }
                int hours = (int)intPart;
                return hours.ToString(ci) + ":" + minutes.ToString("D2", ci);
            }
            else if (offset >= 60)
            {
                // Minutes:Seconds Format
                double intPart = Math.Floor(value / 60);
                // Seconds roll over the same way: 119.6 gives 1 minute and 59.6 seconds, which
                // rounds to 60 and is carried to "2:00".
                int seconds = (int)Math.Round(value - intPart * 60);
                if (seconds == 60)
                {
                    intPart += 1;
                    seconds = 0;
                }
                int minutes = (int)intPart;
                return minutes.ToString(ci) + ":" + seconds.ToString("D2", ci);
            }
            else
            {
                // This branch is reached only when none of the span comparisons hold, as with a
                // NaN span; the value is rounded to a whole number shown with at least two digits.
                int v = (int)Math.Round(value);
                return v.ToString("D2", ci);
            }
        }
   }
}
