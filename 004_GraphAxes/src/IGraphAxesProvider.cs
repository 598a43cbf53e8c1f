/*
 * Declares the COM-visible members of the axis provider, each with a fixed DispId from 1 to 13 so
 * late-bound callers can reach them by number; GraphAxesProvider implements it.
 */
using System.Runtime.InteropServices;

namespace GraphAxes
{
   /// <summary>
   /// Interface class for the axes components; do not use it, use GraphAxesControl instead.
   /// </summary>
   [ComVisible(true), Guid("242F0DA2-05DC-4C13-B825-BC48D9927327")]
   interface IGraphAxesProvider
   {
      [DispId(1)]
      bool IsHorizontal
      {
         get;
         set;
      }

      [DispId(2)]
      bool BooleanDivision
      {
         get;
         set;
      }

      [DispId(3)]
      bool IntegerDivision
      {
         get;
         set;
      }

      [DispId(4)]
      [return:MarshalAs(UnmanagedType.U1)]
      bool DoesUsePrefix();

      [DispId(5)]
      int GetCurrentPrefixOrder();

      [DispId(6)]
      int GetInputPrefixOrder();

      [DispId(7)]
      float MinValue();

      [DispId(8)]
      float MaxValue();

      [DispId(9)]
      string GetAxisUnit();

      [DispId(10)]
      void SetAxisUnitToTime();

      [DispId(11)]
      void SetAxisUnit(string unit, string differentialUnit);

      /// <summary>
      /// COM dispatch has no overloading, so the two UpdateGridPoints forms are told apart only by
      /// their DispIds, 12 and 13.
      /// </summary>
      [DispId(12)]
      void UpdateGridPoints(double dataMin, double dataMax, int nGridLinesBetweenTickMarks);

      [DispId(13)]
      void UpdateGridPoints(double dataMin, double dataMax);
   }
}
