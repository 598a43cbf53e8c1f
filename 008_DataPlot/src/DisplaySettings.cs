/*
 * Holds the axis display state for one X axis and two Y axes: full and zoomed ranges, Y zoom
 * limits, Y auto-zoom flags and tick marks. Both constructors first call AllocateTheArrays so
 * every range, limit and tick entry exists. The default constructor then fills in values through
 * SetToDefault, while the copy constructor copies each field value from another instance into its
 * own newly created arrays and entries.
 */
namespace DataPlot
{
	public class DisplaySettings
	{
		public DisplayRange			fullRangeX;
		public DisplayRange[]		fullRangeY;
		public DisplayRange			zoomRangeX;
		public DisplayRange[]		zoomRangeY;
		public DisplayRangeLimit[]	zoomRangeLimitY;
		public bool[]				autoZoomY;
		public TickMarks		tickMarksX;
		public TickMarks[]		tickMarksY;


		public DisplaySettings(DisplaySettings other)
		{
			// Must run before the copies below, which index into these arrays and would otherwise
			// hit null.
			AllocateTheArrays();
			checked
			{
				DisplayRange sourceRangeX = other.fullRangeX;
				fullRangeX.min = sourceRangeX.min;
				fullRangeX.max = sourceRangeX.max;
				DisplayRange sourceZoomX = other.zoomRangeX;
				zoomRangeX.min = sourceZoomX.min;
				zoomRangeX.max = sourceZoomX.max;
				tickMarksX.on = other.tickMarksX.on;
				tickMarksX.number = other.tickMarksX.number;
				// Runs for indexes 0 and 1 only, so other must hold at least two entries in each Y
				// array.
				int num = 0;
				do
				{
					DisplayRange[] sourceRangeY = other.fullRangeY;
					fullRangeY[num].min = sourceRangeY[num].min;
					fullRangeY[num].max = sourceRangeY[num].max;
					DisplayRange[] sourceZoomY = other.zoomRangeY;
					zoomRangeY[num].min = sourceZoomY[num].min;
					zoomRangeY[num].max = sourceZoomY[num].max;
					zoomRangeLimitY[num].isMinLimitOn = other.zoomRangeLimitY[num].isMinLimitOn;
					zoomRangeLimitY[num].isMaxLimitOn = other.zoomRangeLimitY[num].isMaxLimitOn;
					DisplayRangeLimit[] sourceLimitY = other.zoomRangeLimitY;
					zoomRangeLimitY[num].min = sourceLimitY[num].min;
					zoomRangeLimitY[num].max = sourceLimitY[num].max;
					autoZoomY[num] = other.autoZoomY[num];
					tickMarksY[num].on = other.tickMarksY[num].on;
					tickMarksY[num].number = other.tickMarksY[num].number;
					num = num + 1;
				}
				while (num < 2);
			}
		}
		public DisplaySettings()
		{
			AllocateTheArrays();
			SetToDefault();
		}
		public void SetToDefault()
		{
			checked
			{
				DisplayRange rangeX = fullRangeX;
				rangeX.min = 0.0;
				rangeX.max = 10.0;
				DisplayRange zoomX = zoomRangeX;
				zoomX.min = 0.0;
				zoomX.max = 10.0;
				tickMarksX.on = false;
				tickMarksX.number = 1;
				int num = 0;
				// Resets both Y axes: ranges 0 to 10, zoom limits switched off with bounds of
				// about minus and plus 99.9, auto-zoom on, and tick marks off with a count of 1.
				do
				{
					DisplayRange[] rangeY = fullRangeY;
					rangeY[num].min = 0.0;
					rangeY[num].max = 10.0;
					DisplayRange[] zoomY = zoomRangeY;
					zoomY[num].min = 0.0;
					zoomY[num].max = 10.0;
					zoomRangeLimitY[num].isMinLimitOn = false;
					zoomRangeLimitY[num].isMaxLimitOn = false;
					DisplayRangeLimit[] limitY = zoomRangeLimitY;
					limitY[num].min = -99.9000015258789;
					limitY[num].max = 99.9000015258789;
					autoZoomY[num] = true;
					tickMarksY[num].on = false;
					tickMarksY[num].number = 1;
					num++;
				}
				while (num < 2);
			}
		}
		/// <summary>
		/// Creates each element as well as each array, so later code can set min, max, on and
		/// number on every entry directly.
		/// </summary>
		private void AllocateTheArrays()
		{
			fullRangeX = new DisplayRange();
			zoomRangeX = new DisplayRange();
			fullRangeY = new DisplayRange[2];
			zoomRangeY = new DisplayRange[2];
			zoomRangeLimitY = new DisplayRangeLimit[2];
			fullRangeY[0] = new DisplayRange();
			fullRangeY[1] = new DisplayRange();
			zoomRangeY[0] = new DisplayRange();
			zoomRangeY[1] = new DisplayRange();
			zoomRangeLimitY[0] = new DisplayRangeLimit();
			zoomRangeLimitY[1] = new DisplayRangeLimit();
			autoZoomY = new bool[2];
			tickMarksX = new TickMarks();
			tickMarksY = new TickMarks[2];
			tickMarksY[0] = new TickMarks();
			tickMarksY[1] = new TickMarks();
		}
	}
}
