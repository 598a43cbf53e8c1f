using System;

namespace GraphAxes
{
    /// <summary>
   /// String Generator Class for Boolean Axes
    /// </summary>
   class DisplayString_Boolean : DisplayString_General
   {
      public DisplayString_Boolean(int currentPrefixOrder)
      {
         m_inputPrefixOrder = currentPrefixOrder;
         m_prefixOrder = currentPrefixOrder;
         // Boolean axes write fixed False/True labels, so scaling is switched off whatever order
         // is passed.
         m_usePrefix = false; // NEVER use prefix for boolean strings
      }
   }
}
