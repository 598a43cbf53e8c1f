/*
 * Implements IGraphAxesProvider as a COM-registered class whose members do nothing: every getter
 * returns false, 0 or an empty string, every setter and method ignores its arguments, and no state
 * is kept or drawn. The Guid and ProgId attributes fix the identity by which COM clients create
 * it.
 */
using System;
using System.Runtime.InteropServices;

namespace GraphAxes
{
   /// <summary>
   /// Always use GraphAxesControl in your Code. The code for the other components here is only left in for internal and COM compatibility reasons.
   /// </summary>
   [Guid("2C4D616A-F93A-4E62-AE7D-2511C1E6A209"), ClassInterface(ClassInterfaceType.None), ProgId("Stardust.Controls.GraphAxes.GraphAxesProvider")]
   public class GraphAxesProvider : IGraphAxesProvider
   {
      /// <summary>
      /// Default constructor
      /// </summary>
      public GraphAxesProvider()
      : base()
      {
      }

      #region IGraphAxesProvider Members

      public bool IsHorizontal
      {
         get
         {
            return false;
         }
         set
         {
         }
      }

      public bool BooleanDivision
      {
         get
         {
            return false;
         }
         set
         {
         }
      }

      public bool IntegerDivision
      {
         get
         {
            return false;
         }
         set
         {
         }
      }

      /// <summary>
      /// Marshals the bool as a single byte, matching the interface declaration so COM callers see
      /// the same return layout.
      /// </summary>
      [return: MarshalAs(UnmanagedType.U1)]
      public bool DoesUsePrefix()
      {
         return false;
      }

      public int GetCurrentPrefixOrder()
      {
         return 0;
      }

      public int GetInputPrefixOrder()
      {
         return 0;
      }

      public float MinValue()
      {
         return 0;
      }

      public float MaxValue()
      {
         return 0;
      }

      public string GetAxisUnit()
      {
         return "";
      }

      public void SetAxisUnitToTime()
      {

      }

      public void SetAxisUnit(string unit, string differenceUnit)
      {  
      }

      /// <summary>
      /// Both UpdateGridPoints overloads discard their arguments, so MinValue and MaxValue keep
      /// returning 0.
      /// </summary>
      public void UpdateGridPoints(double dataMin, double dataMax, int nGridLinesBetweenTickMarks)
      {
      }

      public void UpdateGridPoints(double dataMin, double dataMax)
      {
      }

      #endregion
   }
}
