using System;

namespace GraphAxes
{
   /// <summary>
   /// Class DisplayString - Abstract Class for Generating Strings to Display on Axis
   /// </summary>
   abstract class DisplayString
   {
      /// <summary>
      /// Gets the String for Minimum value of the Axis
      /// </summary>
      /// <returns></returns>
      abstract public string GetMinString();

      /// <summary>
      /// Gets the String for Maximum value of the Axis
      /// </summary>
      /// <returns></returns>
      abstract public string GetMaxString();

      /// <summary>
      /// Gets the String for Division value of the Axis
      /// </summary>
      /// <returns></returns>
      abstract public string GetDivString();

      /// <summary>
      /// Gets the String for Unit of the Axis
      /// </summary>
      /// <returns></returns>
      abstract public string GetUnitString();

      /// <summary>
      /// Gets the String Representing the Value
      /// </summary>
      /// <returns></returns>
      abstract public string GetValueString(double value);

      // Implemented Virtual Functions

      /// <summary>
      /// Gets the Application of SI Prefix on Axis
      /// </summary>
      /// <returns></returns>
      public bool DoesUsePrefix()
      {
         return m_usePrefix;
      }

      /// <summary>
      /// Returns the current prefix order of the axis
      /// </summary>
      /// <returns></returns>
      public int GetPrefixOrder()
      {
         return m_prefixOrder;
      }

      /// <summary>
      /// Gets the Input Prefix Order
      /// </summary>
      /// <returns></returns>
      public int GetInputPrefixOrder()
      {
         return m_inputPrefixOrder;
      }

      /// <summary>
      /// Gets the Unit of the Axis
      /// </summary>
      /// <returns></returns>
      public string GetUnit()
      {
         return m_axesUnit;
      }

      /// <summary>
      /// Gets the Differential Unit of the Axis
      /// </summary>
      /// <returns></returns>
      public string GetDifferentialUnit()
      {
         return m_diffUnit;
      }

      // Set Functions on Class

      /// <summary>
      /// Sets the description of the axes
      /// </summary>
      /// <param name="description"></param>
      public void SetDescription(string description)
      { m_axesDescription = description;
      }

      /// <summary>
      /// Gets the Integer Setting of the Axes
      /// </summary>
      public bool IntegerDivision
      {
         get
         {
            return m_useIntegerDivision;
         }
         set
         {
            m_useIntegerDivision = value;
         }
      }

      /// <summary>
      /// Gets the Boolean Setting of the Axes
      /// </summary>
      public bool BooleanDivision
      {
         get
         {
            return m_useBooleanDivision;
         }
         set
         {
            m_useBooleanDivision = value;
         }
      }

      /// <summary>
      /// Sets the Minimum and Maximum Limit of the Axes
      /// </summary>
      public void SetMinMax(double min, double max)
      {
         // The prefix must be worked out before the new range is stored, because ComputePrefix
         // compares it with the previous m_graphMin/m_graphMax.
         if (m_usePrefix) ComputePrefix(min, max);

         m_graphMin = min;
         m_graphMax = max;
         ComputeFormatString();
      }

      /// <summary>
      /// Sets the Unit of the Axes
      /// </summary>
      public void SetUnit(string unit)
      {
         m_axesUnit = unit;
      }

      /// <summary>
      /// Sets the Differential Unit of the Axes
      /// </summary>
      public void SetDifferentialUnit(string unit)
      {
         m_diffUnit = unit;
      }

      // --------
      //  Helper
      // --------

      /// <summary>
      /// Computes the SI Prefix on the Axis
      /// </summary>
      void ComputePrefix(double minG, double maxG)
      {
         // All four values are scaled to the current display prefix before comparison with
         // maxAxesValue.
         double min = Math.Pow(10, m_inputPrefixOrder - m_prefixOrder) * minG;
         double max = Math.Pow(10, m_inputPrefixOrder - m_prefixOrder) * maxG;
         double currentMin = Math.Pow(10, m_inputPrefixOrder - m_prefixOrder) * m_graphMin;
         double currentMax = Math.Pow(10, m_inputPrefixOrder - m_prefixOrder) * m_graphMax;

         // An equal min and max skips prefix changes; values over half of maxAxesValue move the
         // prefix up.
         if (max != min && ((Math.Abs(min) > maxAxesValue / 2.0) || (Math.Abs(max) > maxAxesValue / 2.0)))
         {
            // This axes will become bigger, so we need a new prefix

            while ((Math.Abs(min) > maxAxesValue / 2.0) || (Math.Abs(max) > maxAxesValue / 2.0))
            {
               // Each pass raises the order by one and rescales by a single power of ten.
               double dim = m_inputPrefixOrder - m_prefixOrder + 1;
               min = Math.Pow(10, dim) * minG;
               max = Math.Pow(10, dim) * maxG;
               m_prefixOrder++;
            }

            while (m_prefixOrder < SIPrefix.Length - m_PreEmptyCount && m_prefixOrder > 0 && Math.Abs(min) <= maxAxesValue / 2.0 && Math.Abs(max) <= maxAxesValue / 2.0)
            {
               double dim = m_inputPrefixOrder - m_prefixOrder + 1;
               min = Math.Pow(10, dim) * minG;
               max = Math.Pow(10, dim) * maxG;
               m_prefixOrder++;
            }

            if (Math.Abs(min) > maxAxesValue / 2.0 || Math.Abs(max) > maxAxesValue / 2.0)
               m_prefixOrder--;

            // If the values would still fit after a further factor of ten, the prefix is lowered
            // by one more order.
            double minN = 10 * Math.Pow(10, m_inputPrefixOrder - m_prefixOrder) * minG;
            double maxN = 10 * Math.Pow(10, m_inputPrefixOrder - m_prefixOrder) * maxG;
            if (Math.Abs(minN) <= maxAxesValue / 2.0 && Math.Abs(maxN) <= maxAxesValue / 2.0)
               m_prefixOrder--;
         }
         else if ((max != min) && ((max < maxAxesValue / 1000.0) && (min > -maxAxesValue / 1000.0)))
         {
            // this axes will become smaller, so we need a new prefix, if possible

            while (m_prefixOrder < SIPrefix.Length - m_PreEmptyCount && m_prefixOrder > 0 && Math.Abs(min) <= maxAxesValue / 2.0 && Math.Abs(max) <= maxAxesValue / 2.0)
            {
               double dim = m_inputPrefixOrder - m_prefixOrder + 1;
               min = Math.Pow(10, dim) * minG;
               max = Math.Pow(10, dim) * maxG;
               m_prefixOrder++;
            }

            // Brings the order back into range when it runs past the usable end of SIPrefix or
            // below zero.
            if (m_prefixOrder >= SIPrefix.Length - m_PreEmptyCount)
               m_prefixOrder = SIPrefix.Length - m_PreEmptyCount - 1;
            else if (m_prefixOrder < 0)
               m_prefixOrder = 0;

            double minN = 0.1 * Math.Pow(10, m_inputPrefixOrder - m_prefixOrder) * minG;
            double maxN = 0.1 * Math.Pow(10, m_inputPrefixOrder - m_prefixOrder) * maxG;
            if ((Math.Abs(minN) < maxAxesValue / 10000.0) && (Math.Abs(maxN) < maxAxesValue / 10000.0))
               m_prefixOrder--;
         }

         // The prefix is added to the unit only while the old range lies within the new scaled
         // range; otherwise, or with no unit, the plain unit is used.
         if (currentMin < min || currentMin > max || currentMax > max || currentMax < min || m_axesUnit == null || m_axesUnit.Length == 0)
            m_unitBasis = m_axesUnit;
         else
            m_unitBasis = m_axesUnit + ' ' + GetUnitPrefix(m_prefixOrder);
      }

      /// <summary>
      /// Computes the Format String on the Axes
      /// </summary>
      public void ComputeFormatString()
      {
         // An empty range, min equal to max, keeps the previous format string, which starts as "F"
         // with no digit count.
         NoOfDigits = 1;

         if (m_graphMin != m_graphMax)
         {
            const int maxNumberOfDigits = 4;
            double graphMax, graphMin;
            if (m_usePrefix)
            {
               graphMax = Math.Pow(10, m_inputPrefixOrder - m_prefixOrder) * m_graphMax;
               graphMin = Math.Pow(10, m_inputPrefixOrder - m_prefixOrder) * m_graphMin;
            }
            else
            {
               graphMax = m_graphMax;
               graphMin = m_graphMin;
            }

            // Minimum number of digits to display
            int nMinDigits = (int)Math.Ceiling(-Math.Log10(Math.Abs(graphMax - graphMin)));

            // Don't exceed maximum number of digits
            nMinDigits = (int)Math.Min(nMinDigits, maxNumberOfDigits);

            // Maximum
            int nMaxDigitsMax = (int)Math.Floor(1 + Math.Log10(9.9999999f / (float)Math.Max(Math.Abs(graphMax), Math.Abs(graphMin))));

            // Fthe Minimum to the maximum number of digits available, unless there is no solution
            NoOfDigits = (int)Math.Min(nMinDigits, nMaxDigitsMax);
            // At least two decimals are always shown, whatever the two limits give.
            NoOfDigits = (int)Math.Max(NoOfDigits, 2);

            m_formatStr = "F" + NoOfDigits;
         }
      }

      /// <summary>
      /// Gets the SI Prefix Order
      /// </summary>
      /// <param name="value"></param>
      /// <returns></returns>
      protected uint GetPrefixOrder(double value)
      {
         uint ex = 0;

         // Zero and values strictly between 0.1 and 10 need no scaling and return 0.
         if (value == 0) return 0;
         if (Math.Abs(value) < 10f && Math.Abs(value) > 0.1f) return 0;

         if (Math.Abs(value) > 1.0f)
         {
            // The result counts steps of 1000; for example, 2500000 gives 2.
            while (Math.Abs(value) > 1000.0f)
            {
               value /= 1000f;
               ++ex;
            }
         }
         else
         {
            // For values under 1 the counter goes below zero in a uint, which wraps around.
            while (Math.Abs(value) < 1.0f)
            {
               value *= 1000f;
               --ex;
            }
            ex += 1;
         }

         return ex;
      }

      /// <summary>
      /// Gets the Unit Prefix
      /// </summary>
      /// <param name="prefixOrder"></param>
      /// <returns></returns>
      public string GetUnitPrefix(int prefixOrder)
      {
         // When Micro_Async is set, prefixes are built in terms of milli: orders 0 and 1 are "m"
         // and "µ", others are written as a count followed by "m".
         if (Micro_Async)
         {
            switch (prefixOrder)
            {
               case 0:
                  return "m";
               case 1:
                  return "µ";
               default:
                  return ((prefixOrder - 1) * 3) + "m";
            }
         }
         // An order outside the usable part of SIPrefix gives "?".
         if (prefixOrder >= SIPrefix.Length - m_PreEmptyCount || prefixOrder < 0)
            return "?";
         else
            return SIPrefix[prefixOrder];
      }

      // ----------------
      //  Data Variables
      // ----------------

      /// <summary>
      /// SI Prefix Array
      /// </summary>
      protected static readonly string[] SIPrefix =
      {
            "m","µ","n","p",
            " ",
            "k","M","G","T","P",
            "E","Z","Y","⁇⁇","⁇⁇","⁇⁇"
         };

      /// <summary>
      /// Prefix on the Axes (index in SIPrefix)
      /// </summary>
      protected int m_prefixOrder = 4;

      /// <summary>
      /// The prefix order the input values are assumed to carry; its difference from m_prefixOrder
      /// sets the display scale.
      /// </summary>
      protected int m_inputPrefixOrder = 0;

      protected double m_graphMin = 0;

      protected double m_graphMax = 0;

      protected bool m_useIntegerDivision = false;

      protected bool m_useBooleanDivision = false;

      protected string m_axesDescription = "";

      protected string m_axesUnit = "";

      protected string m_diffUnit = "";

      protected bool m_usePrefix = false;

      protected string m_formatStr = "F";

      protected int m_ptGridDensity = 0;

      protected double m_maxAxesValue = DefaultMaxAxisValue;

      public double maxAxesValue
      {
         get
         {
            return m_maxAxesValue;
         }
         set
         {
            m_maxAxesValue = value;
            // Changing the limit recomputes the prefix and format for the current range at once.
            SetMinMax(m_graphMin, m_graphMax); // refresh computations
         }
      }

      // Describes the number of digits that should be displayed as a compromise of the large 
      // and the small displayed values
      protected int NoOfDigits = 1;

      /// <summary>
      /// The unit with its prefix, set by ComputePrefix; empty until a prefix generator gets a
      /// range.
      /// </summary>
      public string m_unitBasis = "";

      /// <summary>
      /// Eliminates elements from the prefix array from the beginning to make the visualization nicer
      /// The number of all prefixes that will be used is therefore SIPrefix.Length - m_PreEmptyCount;
      /// </summary>
      public static int m_PreEmptyCount = 0;

      /// <summary>
      /// A shared switch for all generators in the process, read by GetUnitPrefix.
      /// </summary>
      public static bool Micro_Async = false;

      /// <summary>
      /// Values above half of this limit make ComputePrefix move to a larger prefix.
      /// </summary>
      public static readonly double DefaultMaxAxisValue = 9.9999999e20;
   }
}
