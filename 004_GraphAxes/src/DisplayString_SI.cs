using System;

namespace GraphAxes
{
    /// <summary>
   /// Class DisplayString_SI - String generator using SI prefix on the axis
    /// </summary>
   class DisplayString_SI :

      // Derived Classes
      // ---------------

      DisplayString_General
   {
      /// <summary>
      /// Constructor - Setup SI Prefix oh Axes with current scaling factor
      /// </summary>
      public DisplayString_SI(int currentPrefixOrder)
      {
         // The input order and the starting display order are the same, so values are shown
         // unscaled until SetMinMax selects a new prefix.
         m_inputPrefixOrder = currentPrefixOrder;
         m_prefixOrder = currentPrefixOrder;
         m_usePrefix = true;
      }
   }
}
