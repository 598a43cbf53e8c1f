using System.Runtime.CompilerServices;

namespace GraphAxes
{
    /// <summary>
   /// Axes Properties
    /// </summary>
   class AxesProperties
      {
      /// <summary>
      /// Maximum Font Size
      /// </summary>
      public uint MaxFontSize = 50;

      /// <summary>
      /// Minimum X on Axis (which value will be at the beginning of the axis)
      /// </summary>
      public double GraphMin = 0.0f;

      /// <summary>
      /// Maximum X of Axis (which value will be at the end of the axis)
      /// </summary>
      public double GraphMax = 1.0f;

      /// <summary>
      /// The grid density (Number of grid points actually displayed) always one less than the number of ticks
      /// </summary>
      public int GridDivisions = 9;

      /// <summary>
      /// The number of grids that are skipped between the tickmarks (if you don't know what it is, use default 0)
      /// </summary>
      public int GridPointsSkip = 1;

      /// <summary>
      /// The number of tics that are drawn on the axsis excluding the zero tic
      /// </summary>
      public int TickMarkNum = 10;

      /// <summary>
      /// Is the axis right aligned?
      /// </summary>
      public bool IsRightAligned = false;

      /// <summary>
      /// Is Compact Layout used?
      /// </summary>
      public bool CompactLayout = false;

      /// <summary>
      /// Is Compact Layout Forced by the Programmer
      /// </summary>
      public bool UserSetCompactLayout = false;

      /// <summary>
      /// Sets the SI Prefix On ???
      /// </summary>
      public uint SIPrefix = 4u;

      private int tickMarkSeparation = 1;

      public int TickMarkSeparation
      {
         get
         {
            return tickMarkSeparation;
         }
         set
         {
            // A separation of 0 means automatic and is stored as 1.
            if (value == 0)
               value = 1;
            tickMarkSeparation = value;
            // Every separation derives the other counts; for example, separation 1 gives 17 ticks,
            // 0 skipped points, 16 divisions, and separation 4 gives 5, 3, 4.
            TickMarkNum = (16 / tickMarkSeparation) + 1;
            GridPointsSkip = tickMarkSeparation - 1;
            GridDivisions = TickMarkNum - 1;
         }
      }
   }
}
