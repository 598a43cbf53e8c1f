/*
 * Formats a general numeric axis. Values use the format string that the base SetMinMax computes,
 * scaled by 10^(m_inputPrefixOrder − m_prefixOrder) when prefixes are on, and the unit string
 * joins description, prefix and unit. Boolean division overrides all of this, giving "False" and
 * "True" for min and max and empty division and unit strings.
 */
using System;
using System.Text;
using System.Globalization;

namespace GraphAxes
{
    /// <summary>
   ///  Class DisplayString_General - String Generator on general Axes
    /// </summary>
   partial class DisplayString_General :

      // Derived Classes
      // ---------------

      DisplayString
   {
      /// <summary>
      /// Constructor - Use General String Generation on this Axes
      /// </summary>
      public DisplayString_General()
      {
         // Prefix scaling is off by default; DisplayString_SI turns it on in its own constructor.
         m_usePrefix = false;
      }

      /// <summary>
      /// Get Minimum Value on Axes
      /// </summary>
      /// <returns></returns>
      public override string GetMinString()
      {
         if (m_useBooleanDivision) return "False";
         return GetValueString(m_graphMin);
      }

      /// <summary>
      /// Get Maximum Value on Axes
      /// </summary>
      /// <returns></returns>
      public override string GetMaxString()
      {
         if (m_useBooleanDivision) return "True";
         return GetValueString(m_graphMax);
      }

      //  Get Quantifier for Each Grid in Axes
      public override string GetDivString()
      {
         if (m_useBooleanDivision) return "";

         // A division string needs a positive grid density and a differential unit; otherwise null
         // is returned, which the renderers treat as nothing to draw.
         if (m_ptGridDensity > 0 && m_diffUnit != null && m_diffUnit.Length > 0)
         {
            StringBuilder gridString = new StringBuilder(20);

            // Without prefixes, a range of 0 to 10 and a density of 5 give 2, which with the
            // computed "F2" format and differential unit V becomes "2.00 V/D".
            double gridValue = (m_graphMax - m_graphMin) / m_ptGridDensity;
            
            if (m_usePrefix)
            {
               CultureInfo ci = CultureInfo.InvariantCulture;
               // The prefix here comes from the grid step itself, independent of the m_prefixOrder
               // used for the axis labels.
               double currentPrefixOrder = GetPrefixOrder(gridValue);
               gridValue = Math.Pow(10, m_inputPrefixOrder - currentPrefixOrder) * gridValue;

               string format = string.Format("F{0:D0}", GetNDigits(gridValue));
               gridString.Append(gridValue.ToString(format, ci));

               gridString.Append(" ");
               gridString.Append(GetUnitPrefix((int)currentPrefixOrder));
            }
            else
            {
               CultureInfo ci = CultureInfo.InvariantCulture;
               gridString.Append(gridValue.ToString(m_formatStr, ci));
               gridString.AppendFormat(" ");
            }
          
            gridString.Append(m_diffUnit);
            gridString.Append("/" + "D");

            return gridString.ToString();
         }

         return null;
      }

      public override string GetUnitString()
      {
         if (m_useBooleanDivision) return "";

         StringBuilder unitString = new StringBuilder(20);

         if (m_axesDescription != null && m_axesDescription.Length > 0)
         {
            unitString.Append(m_axesDescription);
         }

         if (m_axesUnit != null && m_axesUnit.Length > 0)
         {
            if (m_axesDescription != null && m_axesDescription.Length > 0)
            {
               unitString.Append(" [");
            }

            // With Micro_Async off, description Voltage, unit V and prefix index 5 give "Voltage
            // [kV]"; without a description only "kV" remains.
            if (m_usePrefix) unitString.Append(GetUnitPrefix(m_prefixOrder));
            unitString.Append(m_axesUnit);

            if (m_axesDescription != null && m_axesDescription.Length > 0)
            {
               unitString.Append("]");
            }
         }

         return unitString.ToString();
      }

      public override string GetValueString(double value)
      {
         double displayValue;
         CultureInfo ci = CultureInfo.InvariantCulture;
         if (m_usePrefix)
         {
            // An input order of 4, a prefix order of 5 and a value of 1500 give 150, printed as
            // "150.00" under format F2.
            displayValue = Math.Pow(10, m_inputPrefixOrder - m_prefixOrder) * value;
         }
         else
         {
            displayValue = value;
         }

         double roundedValue = displayValue;

         return roundedValue.ToString(m_formatStr, ci);
      }
   }
}
