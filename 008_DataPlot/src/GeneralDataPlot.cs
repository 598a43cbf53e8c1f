/*
 * Abstract WinForms user control that combines a line plot (lpGraph), three axis controls and
 * three sliders into one plotting surface, and keeps its own record of zoom ranges, markers, units
 * and tick settings in step with them. Input from graph drags, slider moves and option dialogs
 * arrives at the protected handlers. These convert between data values and a 0..SliderResolution
 * slider space, push the new range into lpGraph, refresh the axis controls and sliders, and raise
 * events to the parent. Line and level marker collections mirror the graph's vertical and
 * horizontal bars in both directions, with SynchronizeMarkers pushing marker state into the graph.
 * Two display modes each keep their own DisplaySettings and marker collections, and ChangeMode
 * swaps them. Derived classes create the child controls and report through NoDataDisplayed whether
 * data is shown; most update paths do nothing while it returns true.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Windows.Forms;
using System.ComponentModel;
using System.Globalization;
using System.Runtime.InteropServices;
using LinePlot;
using GraphAxes;
using DynaSlider;
using FTSCommon;
using DortaTo;

namespace DataPlot
{
	public abstract partial class GeneralDataPlot : System.Windows.Forms.UserControl
	{
		/// <summary>
		/// AXIS_LEFT and AXIS_RIGHT index the two-entry per-Y-axis arrays (units, zoom ranges, tick
		/// marks) and are the axis numbers that the public Y methods accept. AXIS_BOTTOM is only
		/// told apart from them by SetGridDensity. These are mutable statics, so changing one at
		/// run time changes every index that uses it.
		/// </summary>
		public static int AXIS_LEFT = 0;
		public static int AXIS_RIGHT = 1;
		public static int AXIS_BOTTOM = 2;
		public static int AXIS_MIN = 0;
		public static int AXIS_MAX = 1;

		/// <summary>
		/// Both marker collections are replaced with new objects on a mode change
		/// (LoadSettingsOfMode), so outside code should re-read these fields rather than keep a
		/// reference across ChangeMode.
		/// </summary>
		public LineMarkerCollection m_lineMarker;
		public LevelMarkerCollection m_levelMarker;
		/// <summary>
		/// Holds the control's copy of the X and Y zoom ranges, the full Y ranges, tick-mark
		/// settings and Y zoom limits, and is snapshotted per mode. Several handlers write it after
		/// changing lpGraph, so it lags the graph only between those two steps.
		/// </summary>
		public DisplaySettings m_displaySettings;
		
		// events sent to the parent window
		[CategoryAttribute("Action")] public event DataPlot.HorizontalScaleChangeHandle HorizontalChanged;
		[CategoryAttribute("Action")] public event DataPlot.VerticalScaleChangeHandle VerticalChanged;
		[CategoryAttribute("Action"),
		Description("called when one of the vertical bars has moved")] public event LinePlot.BarDragHandler VerticalBarChanged;
		[CategoryAttribute("Action"),
		Description("called when one of the horizontal bars has moved")] public event LinePlot.BarDragHandler HorizontalBarChanged;
		[CategoryAttribute("Action"),
		Description("Called when the horizontal grid density has changed")] public event DataPlot.HorizontalScaleChangeHandle HorizontalGridDensityChanged;
		[CategoryAttribute("Action"),
		Description("Called when the vertical grid density has changed")] public event DataPlot.HorizontalScaleChangeHandle VerticalGridDensityChanged;
		[CategoryAttribute("Action"),
		Description("Called when the tick mark settings has changed on the horizontal axis")] public event DataPlot.HorizontalScaleChangeHandle HorizontalTickPropertyChanged;
		[CategoryAttribute("Action"),
		Description("Called when the tick mark settings has changed on the vertical axis")] public event DataPlot.HorizontalScaleChangeHandle VerticalTickPropertyChanged;

		public abstract void UpdateDisplay(bool bRescaleX, bool bRescaleY, bool bRescaleY2);
		public abstract void UpdateDisplay(bool bRescaleX, bool bRescaleY);
		protected abstract void CreateUIComponents();
		protected abstract void UpdateXAxisUnit();
		/// <summary>
		/// CreateUIComponents is not called anywhere in this class, so the derived class must
		/// create lpGraph, the axis controls and the sliders before any member that touches them
		/// runs. NoDataDisplayed returning true makes the redraw, slider and axis update paths
		/// return early.
		/// </summary>
		protected abstract bool NoDataDisplayed();

		/// <summary>
		/// Setup is virtual and runs inside the base constructor, so a derived override runs before
		/// the derived constructor body and cannot rely on fields that body sets; it also runs
		/// before any child control exists.
		/// </summary>
		public GeneralDataPlot()
		{
			Setup();
		}

		/// <summary>
		/// The delegate is copied to a local before the null test, so a handler that unsubscribes
		/// from another thread between the test and the call cannot make the invocation hit null.
		/// The other raise_ methods use the same pattern.
		/// </summary>
		protected void raise_HorizontalChanged()
		{
			DataPlot.HorizontalScaleChangeHandle handler = HorizontalChanged;
			if (handler != null)
			{
				handler();
			}
		}

		/// <summary>
		/// axis is 0 for the primary (left) Y axis and 1 for the secondary (right) one, as passed
		/// by the dialog and slider handlers below.
		/// </summary>
		protected void raise_VerticalChanged(UInt32 axis)
		{
			DataPlot.VerticalScaleChangeHandle handler = VerticalChanged;
			if (handler != null)
			{
				handler(axis);
			}
		}

		protected void raise_VerticalBarChanged(Int32 barNum, Double xPos, Double value1, Double value2)
		{
			LinePlot.BarDragHandler handler = VerticalBarChanged;
			if (handler != null)
			{
				handler(barNum, xPos, value1, value2);
			}
		}

		protected void raise_HorizontalBarChanged(Int32 barNum, Double xPos, Double value1, Double value2)
		{
			LinePlot.BarDragHandler handler = HorizontalBarChanged;
			if (handler != null)
			{
				handler(barNum, xPos, value1, value2);
			}
		}

		protected void raise_HorizontalGridDensityChanged()
		{
			DataPlot.HorizontalScaleChangeHandle handler = HorizontalGridDensityChanged;
			if (handler != null)
			{
				handler();
			}
		}

		protected void raise_VerticalGridDensityChanged()
		{
			DataPlot.HorizontalScaleChangeHandle handler = VerticalGridDensityChanged;
			if (handler != null)
			{
				handler();
			}
		}

		protected void raise_HorizontalTickPropertyChanged()
		{
			DataPlot.HorizontalScaleChangeHandle handler = HorizontalTickPropertyChanged;
			if (handler != null)
			{
				handler();
			}
		}

		protected void raise_VerticalTickPropertyChanged()
		{
			DataPlot.HorizontalScaleChangeHandle handler = VerticalTickPropertyChanged;
			if (handler != null)
			{
				handler();
			}
		}

		/// <summary>
		/// Builds a rectangle with X = visible min X, Width = visible X span, Y = visible min Y and
		/// Height = Y span. Top is therefore the minimum and Bottom the maximum (Y 20, Height 60
		/// gives Top 20, Bottom 80), which is how SetZoomArea reads it back. Values are narrowed
		/// from double to float.
		/// </summary>
		public System.Drawing.RectangleF get_ZoomArea(UInt32 axis)
		{
			System.Drawing.RectangleF val0 = new System.Drawing.RectangleF((float)lpGraph.MinX(), 
				(float)lpGraph.MinY(axis), (float)(lpGraph.MaxX() - lpGraph.MinX()),
				(float)(lpGraph.MaxY(axis) - lpGraph.MinY(axis)));
			return val0;
		}
		
		/// <summary>
		/// Applies the Y range to the given axis and the X range to the bottom axis through
		/// SetZoomArea; HorizontalChanged is raised as part of that.
		/// </summary>
		public void set_ZoomArea(UInt32 axis, System.Drawing.RectangleF Value)
		{
			SetZoomArea(Value, axis);
		}

		/// <summary>
		/// Same layout as get_ZoomArea but from the full plot extents; axis is narrowed to a byte
		/// for lpGraph.
		/// </summary>
		public System.Drawing.RectangleF get_FullDisplayArea(UInt32 axis)
		{
			System.Drawing.RectangleF val0 = new System.Drawing.RectangleF((float)lpGraph.FullPlotMinX,
				(float)lpGraph.get_FullPlotMinY((Byte)axis),
				(float)(lpGraph.FullPlotMaxX - lpGraph.FullPlotMinX),
				(float)(lpGraph.get_FullPlotMaxY((Byte)axis) - lpGraph.get_FullPlotMinY((Byte)axis)));
			return val0;
		}
		
		public void set_FullDisplayArea(UInt32 axis, System.Drawing.RectangleF Value)
		{
			SetFullDisplayArea(Value, axis);
		}

		[CategoryAttribute("Display"),
		Description("Unit for the x-axis")] public Int32 XAxisUnit
		{
			get
			{
				return m_xAxisUnit.ToInt();
			}
			set
			{
				// Only a different unit code replaces the unit and calls the derived
				// UpdateXAxisUnit. Setting the current code again does nothing.
				if (!value.Equals(m_xAxisUnit.ToInt()))
				{
					m_xAxisUnit = FTSCommon.Unit.Create(value);
					UpdateXAxisUnit();
				}
			}
		}

		public Int32 get_YAxisUnit(UInt32 axis)
		{
			return m_yAxisUnit[(int)axis].ToInt();
		}
		
		/// <summary>
		/// Unlike XAxisUnit there is no equality test here, but UpdateYAxisUnit relabels only an
		/// axis whose code differs from the one it last applied. Axis must be 0 or 1, because the
		/// unit array has two entries.
		/// </summary>
		public void set_YAxisUnit(UInt32 axis, Int32 Value)
		{
			m_yAxisUnit[(int)axis] = FTSCommon.Unit.Create(Value);
			UpdateYAxisUnit();
		}

		[CategoryAttribute("Display"),
		Description("True if we should show the secondary Y-axis")] public bool ShowSecondaryY
		{
			get
			{
				return m_showY2;
			}
			set
			{
				// ShowSecondaryYAxis ignores a value equal to the current one; otherwise it
				// resizes the plot area and shows or hides the right axis and its slider.
				ShowSecondaryYAxis(value);
			}
		}

		[CategoryAttribute("Display"),
		Description("Turns on and off the display of crosses for the individual data points")] public bool ShowDataCrosses
		{
			get
			{
				return lpGraph.ShowDataCrosses;
			}
			set
			{
				lpGraph.ShowDataCrosses = value;
			}
		}

		[CategoryAttribute("Display"),
		Description("If EnableFadeOut is true then the display will show the previous few arrays of data")] public bool EnableFadeOut
		{
			get
			{
				return lpGraph.EnablePersistence;
			}
			set
			{
				lpGraph.EnablePersistence = value;
			}
		}
		
		[CategoryAttribute("Display"),
		Description("Determine the duration/speed percentage of the persistence/fade out")] public UInt32 DisplayPersistenceSpeedPercent
		{
			get
			{
				return lpGraph.DisplayPersistenceSpeedPercent;
			}
			set
			{
				lpGraph.DisplayPersistenceSpeedPercent = value;
			}
		}

		[CategoryAttribute("Properties"),
		Description("Background Color")]
		public System.Drawing.Color BackgroundColor
		{
			get
			{
				return lpGraph.BackgroundColor;
			}
			set
			{
				lpGraph.BackgroundColor = value;
			}
		}

		[CategoryAttribute("Layout"),
		Description("X Axis Grid Density, the number of grid lines on the horizontal axis")]
		public int GridDensityX
		{
			get
			{
				return m_gridDensityX;
			}
			set
			{
				// The getter returns the stored division count; lpGraph itself is given one less
				// (see SetGridDensity).
				SetGridDensity(value, AXIS_BOTTOM);
			}
		}
		
		[CategoryAttribute("Layout"),
		Description("Y Axis Grid Density, the number of grid lines on the vertical axis")]
		public int GridDensityY
		{
			get
			{
				return m_gridDensityY;
			}
			set
			{
				SetGridDensity(value, AXIS_LEFT);
			}
		}

		[CategoryAttribute("Layout"),
		Description("X Axis Tick Marks On or Off")]
		public bool TickMarksX
		{
			get
			{
				return m_displaySettings.tickMarksX.on;
			}
			set
			{
				// Only the flag and a repaint are set here; grid points are recomputed with or
				// without tick counts on the next UpdateXSlider.
				m_displaySettings.tickMarksX.on = value;
				xAxisCtrl.Invalidate();
			}
		}

		[CategoryAttribute("Layout"),
		Description("Y Axis Tick Marks On or Off")]
		public bool TickMarksY
		{
			get
			{
				return m_displaySettings.tickMarksY[AXIS_LEFT].on;
			}
			set
			{
				// A single flag drives both Y axes: the getter reads the left entry and the setter
				// writes left and right alike.
				m_displaySettings.tickMarksY[AXIS_LEFT].on = value;
				m_displaySettings.tickMarksY[AXIS_RIGHT].on = value;
				yAxisCtrl.Invalidate();
				y2AxisCtrl.Invalidate();
			}
		}

		[CategoryAttribute("Properties"),
		Description("X axis is locked for accidental rescaling")]
		public System.Boolean LockedX
		{
			get
			{
				// Locked is the inverse of the graph's Zoomable_X flag; the setter stores the
				// negation back.
				bool tempVal = lpGraph.Zoomable_X == false ? true : false;
				return tempVal;
			}
			set
			{
				Boolean tempVal = (value == false) ? true : false;
				lpGraph.Zoomable_X = tempVal;
			}
		}
		/// <summary>
		/// Per-axis version of LockedX; axis is cast to a byte for lpGraph, so only the low 8 bits
		/// are used.
		/// </summary>
		public bool get_LockedY(UInt32 axis)
		{
			bool tempVal = lpGraph.get_Zoomable_Y((Byte)axis) == false ? true : false;
			return tempVal;
		}
		
		public void set_LockedY(UInt32 axis, System.Boolean newValue)
		{
			Boolean tempVal = (newValue == false) ? true : false;
			lpGraph.set_Zoomable_Y((Byte)axis, tempVal);
		}


		[CategoryAttribute("Properties"),
		Description("Grid Color")]
		public System.Drawing.Color GridColor
		{
			get
			{
				return lpGraph.GridColor;
			}
			set
			{
				lpGraph.GridColor = value;
			}
		}

		[CategoryAttribute("Properties"),
		Description("Color of the vertical markers")]
		public System.Drawing.Color VBarColor
		{
			get
			{
				return lpGraph.VBarColor;
			}
			set
			{
				lpGraph.VBarColor = value;
			}
		}

		[CategoryAttribute("Properties"),
		Description("Color of the horizontal markers")]
		public System.Drawing.Color HBarColor
		{
			get
			{
				return lpGraph.HBarColor;
			}
			set
			{
				lpGraph.HBarColor = value;
			}
		}

		[CategoryAttribute("Properties"),
		Description("Color of the fixed markers")]
		public System.Drawing.Color FixedMarkerColor
		{
			get
			{
				return ((LinePlot.LinePlotControl)(object)lpGraph).FixedMarkerColor;
			}
			set
			{
				((LinePlot.LinePlotControl)(object)lpGraph).FixedMarkerColor = value;
			}
		}

		[CategoryAttribute("Properties"),
		Description("Plot line width")]
		public int LineWidth
		{
			get
			{
				return lpGraph.LineWidth;
			}
			set
			{
				lpGraph.LineWidth = value;
			}
		}

		[CategoryAttribute("Properties"),
		Description("Allow the graph to steal focus")]
		public bool FocusStealing
		{
			get
			{
				return lpGraph.FocusStealing;
			}
			set
			{
				lpGraph.FocusStealing = value;
			}
		}

		[CategoryAttribute("Properties"),
		Description("Margin space below the graph, in percent of data set range")]
		public float BottomMarginSpace
		{
			get
			{
				return (float)lpGraph.BottomMarginSpace;
			}
			set
			{
				lpGraph.BottomMarginSpace = value;
			}
		}

		[CategoryAttribute("Properties"),
		Description("Margin space above the graph, in percent of data set range")]
		public float TopMarginSpace
		{
			get
			{
				return (float)lpGraph.TopMarginSpace;
			}
			set
			{
				lpGraph.TopMarginSpace = value;
			}
		}

		/// <summary>
		/// IndexerName makes this indexer appear as DefaultMinY to other .NET languages; in C# it
		/// is written plot[axis]. It forwards the per-axis default minimum Y straight to lpGraph.
		/// </summary>
		[System.Runtime.CompilerServices.IndexerName("DefaultMinY")]
		[CategoryAttribute("Properties"),
		Description("Default minimum Y value")]
		public double this[UInt32 axis]
		{
			get
			{
				return lpGraph.get_DefaultMinY((Byte)axis);
			}
			set
			{
				lpGraph.set_DefaultMinY((Byte)axis, value);
			}
		}

		/// <summary>
		/// Records the mode index only, without saving or loading any settings. The value must stay
		/// below the length of m_modeSettings (2), because ChangeMode later indexes that array with
		/// it.
		/// </summary>
		public void InitMode(UInt16 modeIdx)
		{
			m_curMode = modeIdx;
		}

		/// <summary>
		/// A switch happens only when the target differs from the current mode and is below
		/// GetNumberOfAvailableModes. In every other case it returns false with nothing changed,
		/// the same result as a switch into a mode that has no saved settings.
		/// </summary>
		public bool ChangeMode(UInt16 modeIdx)
		{
			if (m_curMode != modeIdx && modeIdx < GetNumberOfAvailableModes())
			{
				// initialize the modeSettings of the current and desired mode
				InitModeSettings(modeIdx);

				// InitModeSettings must run first so both slots exist; this snapshot is then
				// stored under the still-unchanged m_curMode.
				RememberCurrentModeSettings();

				// The return value will be false if there are no settings for the requested mode.
				// In this case the implementation of the derived class should act accordingly.
				bool ret = LoadSettingsOfMode(modeIdx);

				// ensure that all markers are registered with their current settings
				SynchronizeMarkers();

				// m_curMode is updated only after saving and loading, because InitModeSettings and
				// RememberCurrentModeSettings index by the old mode.
				m_curMode = modeIdx;
				return ret;
			}
			else
			{
				return false;
			}
		}
		
		public UInt16 GetCurrentMode()
		{
			return m_curMode;
		}

		/// <summary>
		/// Matches the two-entry m_modeSettings array created in Setup; raising this without
		/// enlarging that array lets ChangeMode index past its end.
		/// </summary>
		public UInt16 GetNumberOfAvailableModes()
		{
			return 2;
		}

		public void RedrawDisplay(bool bRecalc)
		{
			if (NoDataDisplayed() == false)
			{
				// Markers are pushed into lpGraph before it redraws, so bars appear at their
				// current positions in this same redraw.
				SynchronizeMarkers();

				lpGraph.UpdateDisplay(bRecalc);

				// update the axes only if we have changed the visual scaling:
				// this is faster and it is a good hack to avoid the nasty 'dancing'
				// between doubled display existing during application startup
				if (NeedToUpdateHorizontalAxis())
				{
					UpdateXSlider();
				}
				if (NeedToUpdatePrimaryYAxis())
				{
					UpdateYAxis();
				}
				if (NeedToUpdateSecondaryYAxis())
				{
					UpdateYAxis();
				}
			} 
		}

		/// <summary>
		/// <para> Sets the zoom area according to the band defined by the two line markers </para>
		/// </summary>
		/// <returns> True - if there were two line markers visible, False - if there are more and we have to ask the user </returns>
		public bool SetZoomArea_LineMarkers()
		{
			// Exactly two enabled line markers are required; with none, one, or three or more, the
			// zoom is left unchanged.
			if (m_lineMarker.NumberOfEnabledMarkers() != 2)
			{
				return false;
			}

			// There are two markers
			LineMarkerCollection enabled = m_lineMarker.GetEnabledMarkers();
			// Min and Max order the two positions, so marker order does not matter: positions 3000
			// and 1200 give an X zoom from 1200 to 3000.
			m_displaySettings.zoomRangeX.min = (float)Math.Min(enabled[0].Position, enabled[1].Position);
			DisplayRange zoomRange;
			double maxPos = (float)Math.Max(enabled[0].Position, enabled[1].Position);
			zoomRange = m_displaySettings.zoomRangeX;
			zoomRange.max = maxPos;

			// SetBottomAxis with update true also records zoomRangeX, refreshes the X slider and
			// raises HorizontalChanged.
			SetBottomAxis(zoomRange.min, maxPos, true);

			return true;
		}

		/// <summary>
		/// <para> Sets the zoom area according to the band defined by the two level markers </para>
		/// </summary>
		/// <returns> True - if there were two level markers visible, False - if there are more and we have to ask the user </returns>
		public bool SetZoomArea_LevelMarkers()
		{
			LevelMarkerCollection enabled = m_levelMarker.GetEnabledMarkers();
			// Unlike the line marker version, two or more enabled markers are accepted, and only
			// the first two in the enabled collection define the band. Null or fewer than two
			// leaves the zoom unchanged.
			if ((enabled != null) && (enabled.Count() >= 2))
			{
				// There are two markers
				m_displaySettings.zoomRangeY[AXIS_LEFT].min = (float)Math.Min(enabled[0].Value1, enabled[1].Value1);
				DisplayRange zoomRange;
				DisplayRange[] zoomRangeY;
				zoomRangeY = m_displaySettings.zoomRangeY;
				zoomRangeY[AXIS_LEFT].max = (float)Math.Max(enabled[0].Value1, enabled[1].Value1);
				zoomRange = zoomRangeY[AXIS_LEFT];
	
				// Value1 of the two markers sets the left axis only; the right axis is never
				// zoomed by level markers.
				SetLeftAxis(zoomRange.min, zoomRange.max, true);
				return true;
			}
			return false;
		}

		public void OnShowLevelMarkerDialog(int barIdx)
		{
			CursorDialog dlg = new CursorDialog(CursorDialog.Mode.LEVEL_MARKER_MODE);
			dlg.MarkerPosition = m_levelMarker[barIdx].Value1;
			// Level markers are titled from 3 upward (index 0 is "Marker 3"); line markers use
			// index + 1.
			dlg.Text = string.Format("Marker {0:D}", barIdx + 3);

			// The code assumes two markers of each kind: index 0 pairs with 1, and any other index
			// pairs with 0.
			int otherBarIdx = (barIdx == 0) ? 1 : 0;

			if (m_levelMarker[otherBarIdx].Show)
			{
				dlg.RegisterOtherMarker(m_levelMarker[otherBarIdx].Value1,
					m_levelMarker[otherBarIdx].Value2);
			}

			// Check if the marker movement was OK.
			if (DisplayCursorDialog(dlg, barIdx))
			{
				// The dialog has been closed with the OK button
				m_levelMarker[barIdx].MoveTo(dlg.MarkerPosition, 0);
				// The new level travels in the value1 slot of HorizontalBarChanged, with xPos and
				// value2 passed as 0.
				raise_HorizontalBarChanged(barIdx, 0, dlg.MarkerPosition, 0);
				RedrawDisplay(false);
			}
		}

		public void OnShowLineMarkerDialog(int barIdx)
		{
			CursorDialog dlg = new CursorDialog(CursorDialog.Mode.LINE_MARKER_MODE);
			dlg.MarkerPosition = m_lineMarker[barIdx].Position;
			dlg.MarkerIndex = (UInt32) barIdx;

			int otherBarIdx = (barIdx == 0) ? 1 : 0;
			if (m_lineMarker[otherBarIdx].Show)
			{
				// Passing the partner marker's position lets the dialog take it into account; it
				// is only passed while that marker is shown.
				dlg.RegisterOtherMarker(m_lineMarker[otherBarIdx].Position);
			}
			dlg.Text = string.Format("Marker {0:D}", barIdx + 1);
		
			if (DisplayCursorDialog(dlg, barIdx))
			{
				// The dialog has been closed with the OK button
				m_lineMarker[barIdx].MoveTo(dlg.MarkerPosition);
				// The position goes in the xPos slot of VerticalBarChanged, with both values 0.
				raise_VerticalBarChanged(barIdx, dlg.MarkerPosition, 0, 0);
				RedrawDisplay(false);
			}
		}

		/// <summary>
		/// Each marker in the pair is locked to the other in the marker model, then the same lock
		/// is applied to the graph bars; the return value is whatever lpGraph.LockVBars reports.
		/// </summary>
		public UInt32 LockVBars(Byte bar1, Byte bar2, bool on)
		{
			if (on)
			{
				m_lineMarker[bar1].LockTo(bar2);
				m_lineMarker[bar2].LockTo(bar1);
			}
			else
			{
				m_lineMarker[bar1].Unlock();
				m_lineMarker[bar2].Unlock();
			}

			return lpGraph.LockVBars(bar1, bar2, on);
		}

		/// <summary>
		/// Level marker counterpart of LockVBars, applied to the horizontal bars.
		/// </summary>
		public UInt32 LockHBars(Byte bar1, Byte bar2, bool on)
		{
			if (on)
			{
				m_levelMarker[bar1].LockTo(bar2);
				m_levelMarker[bar2].LockTo(bar1);
			}
			else
			{
				m_levelMarker[bar1].Unlock();
				m_levelMarker[bar2].Unlock();
			}

			return lpGraph.LockHBars(bar1, bar2, on);
		}

		public void ClearGraph()
		{
			lpGraph.ClearGraph();
		}

		public void ClearHistory()
		{
			lpGraph.ClearHistory();
		}

		/// <summary>
		/// Unlike RedrawDisplay, this refreshes the X slider and the Y axes unconditionally,
		/// without the NeedToUpdate checks; both still return early while no data is shown.
		/// </summary>
		public void ForceUpdate()
		{
			lpGraph.ForceUpdate();
			UpdateXSlider();
			UpdateYAxis();
		}

		public void Zoom_X(float factor)
		{
			lpGraph.Zoom_X(factor);
		}

		/// <summary>
		/// factor is a fraction of the visible X width; StepLeft negates it, so 0.1 moves the view
		/// left by a tenth of its width.
		/// </summary>
		public void StepLeft(float factor)
		{
			StepGraph(-factor);
		}

		public void StepRight(float factor)
		{
			StepGraph(factor);
		}

		public void SetFocusOnGraph()
		{
			lpGraph.Focus();
		}

		/// <summary>
		/// Sets the left Y range in the graph and in zoomRangeY; the axis control and slider
		/// refresh only when bUpdate is true. No VerticalChanged event is raised here.
		/// </summary>
		public void SetLeftAxis(double lmin, double lmax, bool bUpdate)
		{
			lpGraph.SetLeftAxis(lmin, lmax, bUpdate);

			m_displaySettings.zoomRangeY[AXIS_LEFT].min = lmin;
			m_displaySettings.zoomRangeY[AXIS_LEFT].max = lmax;

			if (bUpdate)
			{
				UpdateYAxis();
			}
		}

		public void SetBottomAxis(double bmin, double bmax, bool bUpdate)
		{
			lpGraph.SetBottomAxis(bmin, bmax, bUpdate);

			m_displaySettings.zoomRangeX.min = bmin;
			m_displaySettings.zoomRangeX.max = bmax;

			if (bUpdate)
			{
				UpdateXSlider();
			}

			// HorizontalChanged is raised even when bUpdate is false, so SetZoomArea and marker
			// zooms always notify the parent.
			raise_HorizontalChanged();
		}
	
		/// <summary>
		/// Renders the plot, X axis and Y axes into separate white 24-bit bitmaps of computed
		/// sizes, then composes them on g with a date header and a frame around the plot area.
		/// </summary>
		public void PrintDisplay(System.Drawing.Graphics g, UInt32 plotWidth, UInt32 plotHeight)
		{
			Int32 labelsheight;
			int yscaleheight;
			Int32 labelswidth;
			int xaxiswidth;
			// With the secondary axis the plot is 86% of the width, leaving two 7% strips for the
			// Y axes; without it, 93%. For 1000 x 800 with Y2: plot 860 x 720, top strip and X
			// axis strip 40 high (5% of height), Y axis strips 70 wide, so 70 + 860 + 70 = 1000
			// and 40 + 720 + 40 = 800.
			if (m_showY2)
			{
				double plotW = plotWidth;
				xaxiswidth = (int)(plotW * 0.86);
				double plotH = plotHeight;
				labelsheight = (int)(plotH * 0.9);
				labelswidth = (int)(plotH * 0.05);
				yscaleheight = (int)(plotW * 0.07);
			}
			else
			{
				double plotW = plotWidth;
				xaxiswidth = (int)(plotW * 0.93);
				double plotH = plotHeight;
				labelsheight = (int)(plotH * 0.9);
				labelswidth = (int)(plotH * 0.05);
				yscaleheight = (int)(plotW * 0.07);
			}
			StringFormat sf = null;

			System.Drawing.Graphics mainplotgraphics;
			System.Drawing.Graphics xaxisplotgraphics;
			System.Drawing.Graphics yaxisplotgraphics;
			System.Drawing.Graphics y2axisplotgraphics;
			System.Drawing.Bitmap yaxisplot;
			System.Drawing.Bitmap y2axisplot;
			System.Drawing.Bitmap xaxisplot;
			System.Drawing.Bitmap mainplot;
			// The X axis bitmap reuses the 5%-of-height strip height; the Y2 bitmap is allocated
			// even when the secondary axis is hidden, but is only filled and drawn when it is
			// shown.
			mainplot = new System.Drawing.Bitmap(xaxiswidth, labelsheight, System.Drawing.Imaging.PixelFormat.Format24bppRgb);
			xaxisplot = new System.Drawing.Bitmap(xaxiswidth, labelswidth, System.Drawing.Imaging.PixelFormat.Format24bppRgb);
			yaxisplot = new System.Drawing.Bitmap(yscaleheight, labelsheight, System.Drawing.Imaging.PixelFormat.Format24bppRgb);
			y2axisplot = new System.Drawing.Bitmap(yscaleheight, labelsheight, System.Drawing.Imaging.PixelFormat.Format24bppRgb);
			mainplotgraphics = System.Drawing.Graphics.FromImage(mainplot);
			xaxisplotgraphics = System.Drawing.Graphics.FromImage(xaxisplot);
			yaxisplotgraphics = System.Drawing.Graphics.FromImage(yaxisplot);
			y2axisplotgraphics = System.Drawing.Graphics.FromImage(y2axisplot);

			//fill all plot areas in separate bitmaps
			mainplotgraphics.FillRectangle(new System.Drawing.SolidBrush(Color.White), 0, 0, xaxiswidth, labelsheight);
			xaxisplotgraphics.FillRectangle(new System.Drawing.SolidBrush(Color.White), 0, 0, xaxiswidth, labelswidth);
			yaxisplotgraphics.FillRectangle(new System.Drawing.SolidBrush(Color.White), 0, 0, yscaleheight, labelsheight);
			if (m_showY2)
			{
				y2axisplotgraphics.FillRectangle(new System.Drawing.SolidBrush(Color.White), 0, 0, yscaleheight, labelsheight);
			}

			//let all components paint on them
			lpGraph.PrintDisplay(mainplotgraphics, xaxiswidth, labelsheight);
			xAxisCtrl.PrintDisplay(xaxisplotgraphics, xaxiswidth, labelswidth);
			yAxisCtrl.PrintDisplay(yaxisplotgraphics, yscaleheight, labelsheight);
			if (m_showY2)
			{
				y2AxisCtrl.PrintDisplay(y2axisplotgraphics, yscaleheight, labelsheight);
			}

			// compose the parts on the target
			g.TextRenderingHint = System.Drawing.Text.TextRenderingHint.ClearTypeGridFit;
			// Placement for the 1000 x 800 example: Y axis at (0,40), plot at (70,40), X axis at
			// (70,760) and Y2 axis at (930,40).
			g.FillRectangle(new System.Drawing.SolidBrush(Color.White), 0, 0, (Int32)plotWidth, (Int32)plotHeight);
			g.DrawImage(yaxisplot, 0, labelswidth);
			g.DrawImage(mainplot, yscaleheight, labelswidth);
			g.DrawImage(xaxisplot, yscaleheight, labelswidth + labelsheight);
			if (m_showY2)
			{
				g.DrawImage(y2axisplot, yscaleheight + xaxiswidth, labelswidth);
			}

			// Font height is half the top strip in pixels, so 20 px for the example.
			System.Drawing.Font stringfont = new System.Drawing.Font("MS Reference Sans Serif",
				(float)((double)labelswidth * 0.5F), System.Drawing.FontStyle.Bold, GraphicsUnit.Pixel, (Byte)0);

			DateTime now = DateTime.Now;
			// The current local time is written with the invariant culture's full date/time
			// pattern, so the header does not depend on the user's locale. It is centred at x =
			// plotWidth/2 + strip height (430 + 40 = 470) and y = strip/4 (10).
			string datestr = now.ToString("F", DateTimeFormatInfo.InvariantInfo);
			sf = new System.Drawing.StringFormat(System.Drawing.StringFormatFlags.NoClip);
			sf.Alignment = System.Drawing.StringAlignment.Center;
			g.DrawString(datestr, stringfont, new System.Drawing.SolidBrush(Color.Black), (float)((xaxiswidth >> 1) + labelswidth), (float)
				(labelswidth >> 2), sf);
			// These four 2-pixel lines draw the left, bottom, right and top edges around the plot
			// bitmap.
			g.DrawLine(new System.Drawing.Pen(Color.Black, 2), (Int32)yscaleheight, (Int32)labelswidth, (Int32)yscaleheight, 
				(Int32)(labelswidth + labelsheight));
			g.DrawLine(new System.Drawing.Pen(Color.Black, 2), (Int32)yscaleheight, (Int32)(labelswidth + labelsheight),
				(Int32)(yscaleheight + xaxiswidth), (Int32)(labelswidth + labelsheight));
			g.DrawLine(new System.Drawing.Pen(Color.Black, 2), (Int32)(yscaleheight + xaxiswidth), (Int32)labelswidth, 
				(Int32)(yscaleheight + xaxiswidth), (Int32)(labelswidth + labelsheight));
			g.DrawLine(new System.Drawing.Pen(Color.Black, 2), (Int32)yscaleheight, (Int32)labelswidth, 
				(Int32)(yscaleheight + xaxiswidth), (Int32)labelswidth);
		}

		public float MinY(UInt32 axis)
		{
			return (float)lpGraph.MinY(axis);
		}

		public float MaxY(UInt32 axis)
		{
			return (float)lpGraph.MaxY(axis);
		}

		public float MinX()
		{
			return (float)lpGraph.MinX();
		}

		public float MaxX()
		{
			return (float)lpGraph.MaxX();
		}

		/// <summary>
		/// Shifts the visible X window by factor times its width: visible 1000..2000 with factor
		/// 0.1 gives step 100 and a new view of 1100..2100. A step that would leave the full data
		/// range is refused, not clamped.
		/// </summary>
		protected void StepGraph(float factor)
		{
			float range = (float)(lpGraph.MaxX() - lpGraph.MinX());
			double step = (double)range * (double)factor;
			float newMin = (float)(lpGraph.MinX() + step);
			float newMax = (float)(lpGraph.MaxX() + step);

			// only step if the new range stays inside the full data range
			if (!(newMin < lpGraph.FullPlotMinX) && !(newMax > lpGraph.FullPlotMaxX))
			{
				// This calls lpGraph directly, not this class's SetBottomAxis, so stepping
				// refreshes the slider but raises no HorizontalChanged event.
				lpGraph.SetBottomAxis(newMin, newMax, true);
				DisplayRange zoomRange = m_displaySettings.zoomRangeX;
				zoomRange.min = newMin;
				zoomRange.max = newMax;
				UpdateXSlider();
			}
		}
		
		/// <summary>
		/// Only plain state is initialised here: 10 divisions per axis, counts on both Y axes and
		/// wavenumbers on X, the secondary axis flagged visible, fresh marker collections wired to
		/// the graph bars, and mode 0.
		/// </summary>
		protected virtual void Setup()
		{
			// grid densities
			m_gridDensityX = 10;
			m_gridDensityY = 10;

			// axes units
			m_yAxisUnit = new FTSCommon.Unit[2];
			m_yAxisUnit[AXIS_LEFT] = new Unit_Y_Counts();
			m_yAxisUnit[AXIS_RIGHT] = new Unit_Y_Counts();
			m_xAxisUnit = new Unit_X_wavenumbers();

			// secondary axis active
			m_showY2 = true;

			// markers
			m_lineMarker = CreateNewLineMarkerCollection(null);
			m_levelMarker = CreateNewLevelMarkerCollection(null);

			// display settings
			m_displaySettings = new DisplaySettings();

			// mode related settings
			m_modeSettings = new ModeSettings[2];
			m_modeSettings[0] = new ModeSettings();
			m_curMode = 0;
		}

		/// <summary>
		/// Moves the X slider thumbs to show the visible part of the full X range and redraws the X
		/// axis grid. fullWidth must be non-zero for the mapping.
		/// </summary>
		protected virtual void UpdateXSlider()
		{
			if (NoDataDisplayed())
			{
				return;
			}
			
			// This function updates the X axis plot area as well as the lower slider
			// Firstly we have to learn the full x range and the visible range

			// When zooming the plot area changes, but the slider area remains the same: fullrange
			// thus the zoom range is shown by the slider, i.e. the zoom range can be edueced from fullrange and minx/maxx

			// for the lower slider, the full range is marked with the SliderResolution,
			// the extents of the zoom range can be calculated in this coordinate system

			float fmaxX = (float)lpGraph.FullPlotMaxX;
			float fminX = (float)lpGraph.FullPlotMinX;

			float minX = (float)lpGraph.MinX(),
				maxX = (float)lpGraph.MaxX();

			// Update the X axis
			TickMarks tm = m_displaySettings.tickMarksX;
			if (tm.on)
			{
				xAxisCtrl.UpdateGridPoints(minX, maxX, tm.number);
			}
			else
			{
				xAxisCtrl.UpdateGridPoints(minX, maxX);
			}
			double fullWidth = (double)fmaxX - (double)fminX;
			
			// Now that we have calculated these, we can use them to update the slider.
			float k4 = (float)(SliderResolution * ((double)minX - (double)fminX) / fullWidth);
			float k5 = (float)(SliderResolution * ((double)maxX - (double)fminX) / fullWidth);

			System.Drawing.Point divisionnum = lpGraph.GridDensity;
			// Page size is the thumb span split into GridDensity.X + 1 parts. With 10 divisions,
			// SetGridDensity stores 9, so for the example the step is 250 / 10 = 25.
			float deltapx = (float)(((double)k5 - (double)k4) / (float)(divisionnum.X + 1));
			dscXAxis.SetThumb(k4, k5, false);
			dscXAxis.SetPageSize(deltapx);
		}

		/// <summary>
		/// Copies the full and visible Y ranges of both axes from lpGraph into m_displaySettings,
		/// then positions the vertical sliders and redraws the Y axis grids.
		/// </summary>
		protected virtual void UpdateYAxis()
		{
			if (NoDataDisplayed())
			{
				return;
			}
			// This function updates both the left and right Y axis as well as the sliders attached to it
			m_displaySettings.fullRangeY[AXIS_LEFT].min = lpGraph.get_FullPlotMinY((Byte)AXIS_LEFT);
			m_displaySettings.fullRangeY[AXIS_LEFT].max = lpGraph.get_FullPlotMaxY((Byte)AXIS_LEFT);
			m_displaySettings.fullRangeY[AXIS_RIGHT].min = lpGraph.get_FullPlotMinY((Byte)AXIS_RIGHT);
			m_displaySettings.fullRangeY[AXIS_RIGHT].max = lpGraph.get_FullPlotMaxY((Byte)AXIS_RIGHT);
			float axismove;
			float thumbtopold;
			// The do/while fills zoomRangeY for both axes, 0 and 1, even when the secondary axis
			// is hidden.
			uint i = 0;
			do
			{
				m_displaySettings.zoomRangeY[i].min = lpGraph.MinY(i);
				m_displaySettings.zoomRangeY[i].max = lpGraph.MaxY(i);
				++i;
			}
			while (i < 2);

			DisplayRange fullRange = m_displaySettings.fullRangeY[AXIS_LEFT];
			DisplayRange zoomRange = m_displaySettings.zoomRangeY[AXIS_LEFT];
			// Vertical sliders are inverted, with 0 at the top (full maximum). For full 0..100 and
			// zoom 20..80: axismove = 1000 * 20 / 100 = 200 and thumbtopold = 1000 - 1000 * 20 /
			// 100 = 800. A zoom beyond the full range is pinned to 0 or SliderResolution.
			if (zoomRange.max > fullRange.max)
			{
				axismove = 0;
			}
			else
			{
				axismove = (float)(SliderResolution * (fullRange.max - zoomRange.max) / (fullRange.max - fullRange.min));
			}
			if (zoomRange.min < fullRange.min)
			{
				thumbtopold = SliderResolution;
			}
			else
			{
				thumbtopold = (float)(SliderResolution - SliderResolution * (zoomRange.min - fullRange.min) / (fullRange.max - fullRange.min));
			}
			// If either primary thumb falls outside 0..SliderResolution, nothing further is
			// updated: no unit labels, no grid points and no change to either slider.
			if ((axismove <= SliderResolution) && (thumbtopold <= SliderResolution) && (axismove >= 0) && (thumbtopold >= 0))
			{
				UpdateYAxisUnit();
				TickMarks tickMarks = m_displaySettings.tickMarksY[AXIS_LEFT];
				zoomRange = m_displaySettings.zoomRangeY[AXIS_LEFT];
				if (tickMarks.on)
				{
					yAxisCtrl.UpdateGridPoints(zoomRange.min, zoomRange.max, tickMarks.number);
				}
				else
				{
					yAxisCtrl.UpdateGridPoints(zoomRange.min, zoomRange.max);
				}
				// The primary slider is only moved when its thumbs actually change. The cached
				// values belong to this instance of the control.
				if ((axismove != tempmaxvalue) || (thumbtopold != tempminvalue))
				{
					dscYAxis1.SetThumb(axismove, thumbtopold, false);
					dscYAxis1.SetPageSize(((double)thumbtopold - (double)axismove) * 0.25);
					tempmaxvalue = axismove;
					tempminvalue = thumbtopold;
				}
				// The secondary slider uses the same mapping but is set on every pass, without the
				// cache or the range check.
				if (m_showY2)
				{
					fullRange = m_displaySettings.fullRangeY[AXIS_RIGHT];
					zoomRange = m_displaySettings.zoomRangeY[AXIS_RIGHT];
					if (zoomRange.max > fullRange.max)
					{
						axismove = 0;
					}
					else
					{
						axismove = (float)(SliderResolution * (fullRange.max - zoomRange.max) / (fullRange.max - fullRange.min));
					}
					if (zoomRange.min < fullRange.min)
					{
						thumbtopold = SliderResolution;
					}
					else
					{
						thumbtopold = (float)(SliderResolution - SliderResolution * (zoomRange.min - fullRange.min) / (fullRange.max - fullRange.min));
					}
					dscYAxis2.SetThumb(axismove, thumbtopold, false);
					dscYAxis2.SetPageSize(((double)thumbtopold - (double)axismove) * 0.25);
					tickMarks = m_displaySettings.tickMarksY[AXIS_RIGHT];
					zoomRange = m_displaySettings.zoomRangeY[AXIS_RIGHT];
					if (tickMarks.on)
					{
						y2AxisCtrl.UpdateGridPoints(zoomRange.min, zoomRange.max, tickMarks.number);
					}
					else
					{
						y2AxisCtrl.UpdateGridPoints(zoomRange.min, zoomRange.max);
					}
				}
			}
		}

		/// <summary>
		/// Axis 0 sets the left axis and any other value the right one. Top is read as the minimum
		/// and Bottom as the maximum, matching get_ZoomArea. Graph calls are made without update,
		/// and the X slider is not refreshed.
		/// </summary>
		protected void SetZoomArea(System.Drawing.RectangleF area, UInt32 axis)
		{
			if (axis == 0)
			{
				lpGraph.SetLeftAxis(area.Top, area.Bottom, false);
			}
			else
			{
				lpGraph.SetRightAxis(area.Top, area.Bottom, false);
			}

			m_displaySettings.zoomRangeY[(int)axis].min = area.Top;
			m_displaySettings.zoomRangeY[(int)axis].max = area.Bottom;

			SetBottomAxis(area.Left, area.Right, false);
		}

		protected void SetFullDisplayArea(System.Drawing.RectangleF area, UInt32 axis)
		{
		}

		/// <summary>
		/// Only a real change acts: it toggles the right axis and its slider, then resizes the
		/// plot, the X axis and the X slider to one width, keeping their heights.
		/// </summary>
		protected void ShowSecondaryYAxis(bool show)
		{
			if (m_showY2 != show)
			{
				m_showY2 = show;

				int Y2ControlWidth;
				if (show)
				{
					// When shown, the plot width is the control width minus twice the Y axis, the
					// Y slider and 10 px: width 800 with a 60 px axis and a 20 px slider gives 800
					// - 2 * 90 = 620.
					int ySpacingNoY2Width = dscYAxis1.Width + 10;
					int yElementsWidth = (yAxisCtrl.Width + ySpacingNoY2Width) * 2;
					Y2ControlWidth = this.Width - yElementsWidth;
				}
				else
				{
					// When hidden, one axis, one slider and 20 px are subtracted: 800 - 20 - 60 -
					// 20 = 700.
					int controlToRemove = -20 - yAxisCtrl.Width - dscYAxis1.Width;
					Y2ControlWidth = this.Width + controlToRemove;
				}

				// reveal or hide the secondary y axis and related slider
				y2AxisCtrl.Visible = m_showY2;
				dscYAxis2.Visible = m_showY2;

				// update the size (for full area)
				Size lp = new Size(Y2ControlWidth, lpGraph.Height);
				lpGraph.Size = lp;
				Size ax = new Size(Y2ControlWidth, xAxisCtrl.Height);
				xAxisCtrl.Size = ax;
				Size dc = new Size(Y2ControlWidth, dscXAxis.Height);
				dscXAxis.Size = dc;

				// Unit labels are refreshed only when the secondary axis becomes visible.
				if (m_showY2)
				{
					UpdateYAxisUnit();
				}
			}
		}

		/// <summary>
		/// Labels both Y axis controls with their units; an axis whose unit code is the one last set
		/// is left alone.
		/// </summary>
		protected void UpdateYAxisUnit()
		{
			// Array order must match the unit indices: entry 0 is the left axis control and entry
			// 1 the right one.
			GraphAxesControl[] axisCtrl = { yAxisCtrl, y2AxisCtrl };
			for (int i = 0; i < 2; i++)
			{
				FTSCommon.Unit unit = m_yAxisUnit[i];
				// m_lastUpdatedYAxisUnit starts at -1, so the first call labels both axes;
				// afterwards only a changed unit code relabels an axis.
				if (unit.ToInt() != m_lastUpdatedYAxisUnit[i])
				{
					axisCtrl[i].SetAxisUnit(unit.ToString_NoPrefix(), null, unit.CanUseSIPrefix(), unit.PrefixOrder());
					m_lastUpdatedYAxisUnit[i] = unit.ToInt();
				}
			}
		}

		protected virtual void SetGridDensity(int density, int axis)
		{
			// Left and right share one Y density, so setting either changes both Y axis controls.
			// An axis value outside the three constants changes no stored density but still
			// re-sends both to lpGraph.
			if (axis.Equals(AXIS_LEFT) || axis.Equals(AXIS_RIGHT))
			{
				m_gridDensityY = density;
				yAxisCtrl.GridDivisions = density;
				y2AxisCtrl.GridDivisions = density;
				yAxisCtrl.Invalidate();
				y2AxisCtrl.Invalidate();
			} 
			else if (axis.Equals(AXIS_BOTTOM))
			{
				m_gridDensityX = density;
				xAxisCtrl.GridDivisions = density;
				xAxisCtrl.Invalidate();
			}

			// The graph receives one less than the division count on each axis: 10 divisions
			// become Point(9, 9).
			Point p = new Point(m_gridDensityX - 1, m_gridDensityY - 1);
			lpGraph.GridDensity = p;
		}

		protected void lpGraph_HorizontalDrag()
		{
			// only update the independent variable if we have data
			if (NoDataDisplayed() == false)
			{
				// true makes UpdateControl_OnGraphXChanged also raise HorizontalChanged to the
				// parent.
				UpdateControl_OnGraphXChanged(true);
			}
		}

		protected void lpGraph_VerticalChanged()
		{
			// draw y axis ticks
			UpdateZoomRange(0, (float)lpGraph.MinY(0), (float)lpGraph.MaxY(0));
			UpdateZoomRange(1, (float)lpGraph.MinY(1), (float)lpGraph.MaxY(1));
			UpdateYAxis();
			// Axis 0 is reported even when the drag changed only the secondary axis.
			raise_VerticalChanged(0u);
		}

		protected void lpGraph_VBarChanged(Int32 barNum, Double xPos, Double value1, Double value2)
		{
			// A bar dragged in the graph is copied into the marker model first, keeping marker
			// positions and values in step before the parent is notified.
			m_lineMarker[barNum].MoveTo(xPos);
			m_lineMarker[barNum].Value = value1;
			raise_VerticalBarChanged(barNum, xPos, value1, value2);
		}

		protected void lpGraph_HBarChanged(Int32 barNum, Double xPos, Double value1, Double value2)
		{
			// A level marker holds two values, stored here at indices 0 and 1 from value1 and
			// value2.
			m_levelMarker[barNum].MoveTo(value1, 0);
			m_levelMarker[barNum].MoveTo(value2, 1);
			raise_HorizontalBarChanged(barNum, xPos, value1, value2);
		}

		/// <summary>
		/// Inverse of the UpdateXSlider mapping: with full 0..4000, thumbs at 250 and 500 give
		/// 1000..2000. The result goes through SetBottomAxis, so the slider is redrawn and
		/// HorizontalChanged is raised.
		/// </summary>
		protected void dscXAxisChanged()
		{
			if (NoDataDisplayed())
			{
				return;
			}
			
			float fullMax = (float)lpGraph.FullPlotMaxX;
			float fullMin = (float)lpGraph.FullPlotMinX;
			double fullWidth = (double)fullMax - (double)fullMin;
			float tempmin = (float)((float)(dscXAxis.m_zoomRangeMin / SliderResolution) * fullWidth + fullMin);
			float tempmax = (float)((float)(dscXAxis.m_zoomRangeMax / SliderResolution) * fullWidth + fullMin);
			SetBottomAxis((double)tempmin, (double)tempmax, true);
		}

		protected void dscY1AxisChanged()
		{
			if (NoDataDisplayed())
			{
				return;
			}
			float fullMax = (float)lpGraph.get_FullPlotMaxY((Byte)GeneralDataPlot.AXIS_LEFT);
			float fullMin = (float)lpGraph.get_FullPlotMinY((Byte)GeneralDataPlot.AXIS_LEFT);
			double fullHeight = (double)fullMax - (double)fullMin;
			// Inverse of the inverted Y mapping in UpdateYAxis: with full 0..100 and thumbs 200
			// (upper) and 800 (lower), zoomMin = (1 - 0.8) * 100 = 20 and zoomMax = 100 - 0.2 *
			// 100 = 80.
			float zoomMin = (float)((float)(1.0 - dscYAxis1.m_zoomRangeMax / SliderResolution) * fullHeight + fullMin);
			float zoomMax = (float)(fullMax - (float)(dscYAxis1.m_zoomRangeMin / SliderResolution) * fullHeight);
			m_displaySettings.zoomRangeY[GeneralDataPlot.AXIS_LEFT].min = zoomMin;
			m_displaySettings.zoomRangeY[GeneralDataPlot.AXIS_LEFT].max = zoomMax;
			DisplayRange zoomRange = m_displaySettings.zoomRangeY[AXIS_LEFT];
			lpGraph.SetLeftAxis(zoomRange.min, zoomRange.max, true);
			// UpdateYAxis then redraws the axes; the unchanged thumbs match the cache, so the
			// primary slider is not moved again.
			UpdateYAxis();
			raise_VerticalChanged(0u);
		}

		protected void dscY2AxisChanged()
		{
			if (NoDataDisplayed())
			{
				return;
			}
			float fullMax = (float)lpGraph.get_FullPlotMaxY((Byte)GeneralDataPlot.AXIS_RIGHT);
			float fullMin = (float)lpGraph.get_FullPlotMinY((Byte)GeneralDataPlot.AXIS_RIGHT);
			double fullHeight = (double)fullMax - (double)fullMin;
			// Same mapping as dscY1AxisChanged; overzoomtop holds the lower bound and zoombottom
			// the upper one, passed to SetRightAxis as min and max.
			float overzoomtop = (float)((float)(1.0 - dscYAxis2.m_zoomRangeMax / SliderResolution) * fullHeight + fullMin);
			float zoombottom = (float)(fullMax - (float)(dscYAxis2.m_zoomRangeMin / SliderResolution) * fullHeight);
			lpGraph.SetRightAxis(overzoomtop, zoombottom, true);
			m_displaySettings.zoomRangeY[1].min = overzoomtop;
			m_displaySettings.zoomRangeY[1].max = zoombottom;
			DisplaySettings ds = m_displaySettings;
			TickMarks tickMarks = ds.tickMarksY[AXIS_RIGHT];
			DisplayRange zoomRange = ds.zoomRangeY[AXIS_RIGHT];
			// Only the secondary axis grid is redrawn here; UpdateYAxis is not called.
			if (tickMarks.on)
			{
				y2AxisCtrl.UpdateGridPoints(zoomRange.min, zoomRange.max, tickMarks.number);
			}
			else
			{
				y2AxisCtrl.UpdateGridPoints(zoomRange.min, zoomRange.max);
			}
			raise_VerticalChanged(1u);
		}

		protected void ShowXAxisOptionDialog(System.Object sender, System.EventArgs e)
		{
			// The dialog starts from the X axis control's prefix and unit settings, the current X
			// grid density, the visible range and the lock state, with input limited to the full X
			// data range.
			AxisOptionDialog dlg = new AxisOptionDialog(xAxisCtrl.GetInputPrefixOrder(), 
				xAxisCtrl.GetCurrentPrefixOrder(), xAxisCtrl.DoesUsePrefix(), (Int32)m_gridDensityX);
			dlg.SetUnit(xAxisCtrl.GetUnit(), xAxisCtrl.GetDifferenceUnit());
			dlg.AxisMax = lpGraph.MaxX();
			dlg.AxisMin = lpGraph.MinX();

			dlg.ShowTickMarks = m_displaySettings.tickMarksX.on;
			dlg.SetAxisLimits((float)lpGraph.FullPlotMinX, (float)lpGraph.FullPlotMaxX);

			dlg.Text = "Set X axis properties";

			Boolean tempVal = (lpGraph.Zoomable_X == false) ? true : false;
			dlg.LockedAxis = tempVal;

			// Nothing is applied unless OK is pressed and the new maximum exceeds the minimum.
			if (DialogResult.OK == dlg.ShowDialog() && dlg.AxisMax > dlg.AxisMin)
			{
				// The user has clicked the OK button, we have to save the settings.
				if ((int)dlg.DivisionNum != m_gridDensityX)
				{
					SetGridDensity((int)dlg.DivisionNum, AXIS_BOTTOM);
					raise_HorizontalGridDensityChanged();
				}

				// Set properties of the axis
				Boolean tempVal0 = (dlg.LockedAxis == false) ? true : false;
				lpGraph.Zoomable_X = tempVal0;

				// Tick marks
				if (m_displaySettings.tickMarksX.on != dlg.ShowTickMarks)
				{
					m_displaySettings.tickMarksX.on = dlg.ShowTickMarks;
					raise_HorizontalTickPropertyChanged();
				}

				// And the number of tick marks might also change
				if (dlg.ShowTickMarks)
				{
					// Whenever tick marks are on, their number is reset to 1 on each OK.
					m_displaySettings.tickMarksX.number = 1;
				}

				// Set bottom axis limit.
				SetBottomAxis(dlg.AxisMin, dlg.AxisMax, true);
				xAxisCtrl.Invalidate();
			}
		}

		protected void ShowY1AxisOptionDialog(System.Object sender, System.EventArgs e)
		{
			AxisOptionDialog dlg = new AxisOptionDialog(yAxisCtrl.GetInputPrefixOrder(), 
				yAxisCtrl.GetCurrentPrefixOrder(), yAxisCtrl.DoesUsePrefix(), (Int32)m_gridDensityY);
			dlg.SetUnit(yAxisCtrl.GetUnit(), yAxisCtrl.GetDifferenceUnit());
			dlg.AxisMax = lpGraph.MaxY(0u);
			dlg.AxisMin = lpGraph.MinY(0u);

			dlg.ShowTickMarks = m_displaySettings.tickMarksY[AXIS_LEFT].on;
			// Y input is bounded only by ±1e9, not by the data range.
			dlg.SetAxisLimits(-1e9f, 1e9f);

			dlg.Text ="Set primary Y axis properties";

			Boolean tempVal = (lpGraph.get_Zoomable_Y((Byte)GeneralDataPlot.AXIS_LEFT) == false) ? true : false;
			dlg.LockedAxis = tempVal;

			if (DialogResult.OK == dlg.ShowDialog())
			{
				// The user has clicked the OK button, we have to save the settings.

				// First the limit
				if (dlg.AxisMax > dlg.AxisMin)
				{
					// If the limits have changed hence the min is really smaller than max, 
					// set the new limits to the axis
					lpGraph.SetLeftAxis(dlg.AxisMin, dlg.AxisMax, true);
					m_displaySettings.zoomRangeY[AXIS_LEFT].min = dlg.AxisMin;
					m_displaySettings.zoomRangeY[AXIS_LEFT].max = dlg.AxisMax;
					// The full range is widened to include the chosen limits, using fullRangeY
					// from the last UpdateYAxis: full 0..100 with limits -10..50 becomes -10..100.
					// This keeps the slider mapping inside 0..SliderResolution.
					lpGraph.set_FullPlotMinY((Byte)AXIS_LEFT, Math.Min(dlg.AxisMin, m_displaySettings.fullRangeY[AXIS_LEFT].min));
					lpGraph.set_FullPlotMaxY((Byte)AXIS_LEFT, Math.Max(dlg.AxisMax, m_displaySettings.fullRangeY[AXIS_LEFT].max));

					// Lock, density and tick changes sit inside the max > min test, so an invalid
					// range discards them too.
					Boolean tempVal0 = (dlg.LockedAxis == false) ? true : false;
					lpGraph.set_Zoomable_Y((Byte)GeneralDataPlot.AXIS_LEFT, tempVal0);

					// Grid density
					if ((int)dlg.DivisionNum != m_gridDensityY)
					{
						SetGridDensity((int)dlg.DivisionNum, AXIS_LEFT);
						raise_VerticalGridDensityChanged();
					}

					// Tick marks
					if (m_displaySettings.tickMarksY[AXIS_LEFT].on != dlg.ShowTickMarks)
					{
						m_displaySettings.tickMarksY[AXIS_LEFT].on = dlg.ShowTickMarks;
						raise_VerticalTickPropertyChanged();
					}

					// And the number of tick marks might also change
					if (dlg.ShowTickMarks)
					{
						m_displaySettings.tickMarksY[AXIS_LEFT].number = 1;
					}

					// Redraws both Y axes and sliders from the new state before the parent is told
					// about axis 0.
					UpdateYAxis();

					raise_VerticalChanged(0u); 
					yAxisCtrl.Invalidate();
				} 
			}
		}

		protected void ShowY2AxisOptionDialog(System.Object sender, System.EventArgs e)
		{
			// Grid density is shared with the primary axis, so the dialog starts from
			// m_gridDensityY and a change here alters both Y axes.
			AxisOptionDialog dlg = new AxisOptionDialog(y2AxisCtrl.GetInputPrefixOrder(), 
				y2AxisCtrl.GetCurrentPrefixOrder(), y2AxisCtrl.DoesUsePrefix(), (Int32)m_gridDensityY);
			dlg.SetUnit(y2AxisCtrl.GetUnit(), y2AxisCtrl.GetDifferenceUnit());
			dlg.AxisMax = lpGraph.MaxY(1u);
			dlg.AxisMin = lpGraph.MinY(1u);

			dlg.ShowTickMarks = m_displaySettings.tickMarksY[AXIS_RIGHT].on;
			dlg.SetAxisLimits(-1e9f, 1e9f);

			dlg.Text = "Set secondary Y axis properties";

			Boolean tempVal = (lpGraph.get_Zoomable_Y((Byte)GeneralDataPlot.AXIS_RIGHT) == false) ? true : false;
			dlg.LockedAxis = tempVal;

			if (DialogResult.OK == dlg.ShowDialog())
			{
				// The user has clicked the OK button, we have to save the settings.

				// First the limit
				if (dlg.AxisMax > dlg.AxisMin)
				{
					// If the limits have changed hence the min is really smaller than max, 
					// set the new limits to the axis
					lpGraph.SetRightAxis(dlg.AxisMin, dlg.AxisMax, true);
					m_displaySettings.zoomRangeY[AXIS_RIGHT].min = dlg.AxisMin;
					m_displaySettings.zoomRangeY[AXIS_RIGHT].max = dlg.AxisMax;
					lpGraph.set_FullPlotMinY((Byte)AXIS_RIGHT, Math.Min(dlg.AxisMin, m_displaySettings.fullRangeY[AXIS_RIGHT].min));
					lpGraph.set_FullPlotMaxY((Byte)AXIS_RIGHT, Math.Max(dlg.AxisMax, m_displaySettings.fullRangeY[AXIS_RIGHT].max));

					Boolean tempVal0 = (dlg.LockedAxis == false) ? true : false;
					lpGraph.set_Zoomable_Y((Byte)AXIS_RIGHT, tempVal0);

					// Grid density
					if ((int)dlg.DivisionNum != m_gridDensityY)
					{
						SetGridDensity((int)dlg.DivisionNum, AXIS_RIGHT);
						raise_VerticalGridDensityChanged();
					}

					// Tick marks
					if (m_displaySettings.tickMarksY[AXIS_RIGHT].on != dlg.ShowTickMarks)
					{
						m_displaySettings.tickMarksY[AXIS_RIGHT].on = dlg.ShowTickMarks;
						raise_VerticalTickPropertyChanged();
					}

					// And the number of tick marks might also change
					if (dlg.ShowTickMarks)
					{
						m_displaySettings.tickMarksY[AXIS_RIGHT].number = 1;
					}

					UpdateYAxis();

					// The secondary axis is reported as axis 1, unlike lpGraph_VerticalChanged.
					raise_VerticalChanged(1u); 
					y2AxisCtrl.Invalidate();
				}
			}
		}

		/// <summary>
		/// Stores the given range for one Y axis, compares it with that axis's optional zoom
		/// limits, and when a limit is exceeded sends the axis range back to the graph with an
		/// update.
		/// </summary>
		protected void UpdateZoomRange(UInt16 axis, float minV, float maxV)
		{
			DisplaySettings ds = m_displaySettings;
			DisplayRange[] zoomRangeY;
			zoomRangeY = ds.zoomRangeY;
			zoomRangeY[axis].min = minV;
			zoomRangeY[axis].max = maxV;

			bool overzoom = false;
			DisplayRangeLimit[] zoomRangeLimitY;
			zoomRangeLimitY = ds.zoomRangeLimitY;

			// The maximum and minimum limits are read from the same per-axis limit entry; each is
			// checked only when its own flag is on.
			DisplayRangeLimit maxLimit = zoomRangeLimitY[axis];
			if (maxLimit.isMaxLimitOn)
			{
				DisplayRange range = zoomRangeY[axis];
				if (range.max > maxLimit.max)
				{
					range.max = maxLimit.max;

					overzoom = true;
				}
			}
			DisplayRangeLimit minLimit = zoomRangeLimitY[axis];
			if (minLimit.isMinLimitOn)
			{
				DisplayRange range = zoomRangeY[axis];
				if (range.min < minLimit.min)
				{
					range.min = minLimit.min;

					overzoom = true;
				}
			}
			if (overzoom)
			{
				// Axis 0 goes to the left axis and any other index to the right axis.
				if (axis == AXIS_LEFT)
				{
					DisplayRange leftRange = zoomRangeY[0];
					lpGraph.SetLeftAxis((Double)leftRange.min, (Double)leftRange.max, true);
				}
				else
				{
					DisplayRange rightRange = zoomRangeY[axis];
					lpGraph.SetRightAxis((Double)rightRange.min, (Double)rightRange.max, true);
				}
			}
		}

		/// <summary>
		/// Passing an existing collection builds the new one from it; null builds a fresh one.
		/// Either way, markers 0 and 1 must exist, since their value-changed events are wired to
		/// graph bars 0 and 1.
		/// </summary>
		protected LineMarkerCollection CreateNewLineMarkerCollection(LineMarkerCollection old)
		{
			LineMarkerCollection result;

			if (old == null)
			{
				result = new LineMarkerCollection();
			}
			else
			{
				result = new LineMarkerCollection(old);
			}

			// Register new event handlers
			result[0].OnLineMarkerValueChanged += OnSetLineMarker1Value;
			result[1].OnLineMarkerValueChanged += OnSetLineMarker2Value;

			return result;
		}

		/// <summary>
		/// Moving line marker 0 or 1 through the model moves the matching vertical bar in the
		/// graph.
		/// </summary>
		protected void OnSetLineMarker1Value(double Value)
		{
			lpGraph.MoveVBar(0, Value);
		}

		protected void OnSetLineMarker2Value(double Value)
		{
			lpGraph.MoveVBar(1, Value);
		}

		/// <summary>
		/// Level marker counterpart of CreateNewLineMarkerCollection; both values of markers 0 and
		/// 1 are routed to horizontal bars 0 and 1.
		/// </summary>
		protected LevelMarkerCollection CreateNewLevelMarkerCollection(LevelMarkerCollection old)
		{
			LevelMarkerCollection result;

			if (old == null)
			{
				result = new LevelMarkerCollection();
			}
			else
			{
				result = new LevelMarkerCollection(old);
			}

			// Register new event handlers
			result[0].OnLevelMarkerValueChanged += OnSetLevelMarker1Value;
			result[1].OnLevelMarkerValueChanged += OnSetLevelMarker2Value;

			return result;
		}

		protected void OnSetLevelMarker1Value(double Value1, double Value2)
		{
			lpGraph.MoveHBar(0, Value1, Value2);
		}

		protected void OnSetLevelMarker2Value(double Value1, double Value2)
		{
			lpGraph.MoveHBar(1, Value1, Value2);
		}

		/// <summary>
		/// Gives the dialog both axes' full and visible areas, the three units and the
		/// secondary-axis flag, then blocks on ShowDialog. Only an OK result returns true.
		/// </summary>
		protected bool DisplayCursorDialog(CursorDialog dlg, int barIdx)
		{
			dlg.SetFullDisplayArea(get_FullDisplayArea(0), get_FullDisplayArea(1));
			dlg.SetZoomDisplayArea(get_ZoomArea(0), get_ZoomArea(1));
			dlg.SetUnits(FTSCommon.Unit.Create(XAxisUnit), FTSCommon.Unit.Create(get_YAxisUnit(0)),
				FTSCommon.Unit.Create(get_YAxisUnit(1)));
			dlg.SetShowSecondaryY(ShowSecondaryY);
			
			// Show the dialog box modally. The code below will run only after the dialog box is closed
			dlg.ShowDialog();

			// Return whether the OK button was pressed in the dialog
			return (dlg.result == DialogResult.OK);
		}

		/// <summary>
		/// Re-reads the visible X range from the graph into zoomRangeX and moves the X slider to
		/// match.
		/// </summary>
		protected void UpdateControl_OnGraphXChanged(bool notifyParent)
		{
			m_displaySettings.zoomRangeX.min = lpGraph.MinX();
			m_displaySettings.zoomRangeX.max = lpGraph.MaxX();
			UpdateXSlider();

			if (notifyParent)
			{
				raise_HorizontalChanged();
			}
		}

		/// <summary>
		/// Only shown line markers are updated, each taking the active channel's value at its
		/// position.
		/// </summary>
		protected void UpdateLineMarkerValues()
		{
			for (int i = 0; i < m_lineMarker.Count(); ++i)
			{
				if (m_lineMarker[i].Show)
				{
					m_lineMarker[i].Value = lpGraph.GetActiveChannelValueAt(m_lineMarker[i].Position);
				}
			}
		}

		/// <summary>
		/// Builds parallel show/position arrays sized by the collection counts and hands them to
		/// the graph in one call. Level markers contribute only Value1.
		/// </summary>
		protected void SynchronizeMarkers()
		{
			bool[] vBarShow = new bool[m_lineMarker.Count()];
			bool[] hBarShow = new bool[m_levelMarker.Count()];
			double[] vBarVal = new double[m_lineMarker.Count()];
			double[] hBarVal = new double[m_levelMarker.Count()];

			for (int i = 0; i < m_lineMarker.Count(); ++i)
			{
				vBarShow[i] = m_lineMarker[i].Show;
				vBarVal[i] = m_lineMarker[i].Position;
			}

			for (int i = 0; i < m_levelMarker.Count(); ++i)
			{
				hBarShow[i] = m_levelMarker[i].Show;
				hBarVal[i] = m_levelMarker[i].Value1;
			}

			lpGraph.RegisterBars(vBarShow, hBarShow, vBarVal, hBarVal);
		}

		/// <summary>
		/// Creates a settings slot for the current and the target mode if missing; both indices
		/// must be below the array length of 2.
		/// </summary>
		protected void InitModeSettings(UInt16 idxOfNewMode)
		{
			if (null == m_modeSettings[m_curMode])
			{
				m_modeSettings[m_curMode] = new ModeSettings();
			}

			if (null == m_modeSettings[idxOfNewMode])
			{
				m_modeSettings[idxOfNewMode] = new ModeSettings();
			}
		}

		/// <summary>
		/// The display settings go through the DisplaySettings copy constructor, and the markers
		/// into new collections built from the current ones, each with its own handlers wired to
		/// the graph bars.
		/// </summary>
		protected void RememberCurrentModeSettings()
		{
			m_modeSettings[m_curMode].m_displaySettings = new DisplaySettings(m_displaySettings);
			m_modeSettings[m_curMode].m_lineMarkers = CreateNewLineMarkerCollection(m_lineMarker);
			m_modeSettings[m_curMode].m_levelMarkers = CreateNewLevelMarkerCollection(m_levelMarker);
		}

		// Returns false if no prior settings existed for this mode
		protected bool LoadSettingsOfMode(UInt16 idxOfNewMode)
		{
			// The tick on/off flags are read before the settings are replaced, so the new mode
			// inherits them.
			DisplaySettings oldDisplaySettings = m_displaySettings;
			bool oldTickMarkOn_x = oldDisplaySettings.tickMarksX.on;
			bool oldTickMarkOn_y = oldDisplaySettings.tickMarksY[AXIS_LEFT].on;
			ModeSettings[] modeSettings = m_modeSettings;

			DisplaySettings newDisplaySettings = modeSettings[idxOfNewMode].m_displaySettings;
			if (null != newDisplaySettings)
			{
				// A mode with saved settings takes the stored display settings and marker
				// collections; a mode without gets defaults and fresh markers, and false is
				// returned.
				m_displaySettings = newDisplaySettings;
				m_lineMarker = modeSettings[idxOfNewMode].m_lineMarkers;
				m_levelMarker = modeSettings[idxOfNewMode].m_levelMarkers;

				// Keep legacy tick mark on/off settings
				TickMarksX = oldTickMarkOn_x;
				TickMarksY = oldTickMarkOn_y;

				return true;
			}
			else
			{
				m_displaySettings = new DisplaySettings();
				m_lineMarker = CreateNewLineMarkerCollection(null);
				m_levelMarker = CreateNewLevelMarkerCollection(null);

				// Keep legacy tick mark on/off settings
				TickMarksX = oldTickMarkOn_x;
				TickMarksY = oldTickMarkOn_y;

				return false;
			}
		}

		/// <summary>
		/// Exact floating-point comparison: any difference between the graph range and the axis
		/// control's range causes an update.
		/// </summary>
		protected bool NeedToUpdateHorizontalAxis() 
		{
			return (((lpGraph.MinX() == xAxisCtrl.MinValue()) && (lpGraph.MaxX() == xAxisCtrl.MaxValue())) == false);
		}

		protected bool NeedToUpdatePrimaryYAxis()
		{
			return (((lpGraph.MinY(0) == yAxisCtrl.MinValue()) && (lpGraph.MaxY(0) == yAxisCtrl.MaxValue())) == false);
		}

		protected bool NeedToUpdateSecondaryYAxis()
		{
			// Also false whenever the secondary axis is hidden, so a hidden axis is never
			// refreshed here.
			return (m_showY2 && ((lpGraph.MinY(1) != y2AxisCtrl.MinValue()) || (lpGraph.MaxY(1) != y2AxisCtrl.MaxValue())));
		}

		protected FTSCommon.Unit[] m_yAxisUnit;
		protected FTSCommon.Unit m_xAxisUnit;

		protected int m_gridDensityX;
		protected int m_gridDensityY;

		protected bool m_showY2;

		/// <summary>
		/// Full-scale value of every slider coordinate: a thumb at 250 of 1000 marks a quarter of
		/// the full range.
		/// </summary>
		protected static float SliderResolution = 1000.0F;

		// last thumb positions set on the primary Y slider
		private float tempmaxvalue = -1.0F;
		/// <summary>
		/// Both start at -1, which a valid thumb (0..SliderResolution) never equals, so the first
		/// valid UpdateYAxis always sets the primary slider.
		/// </summary>
		private float tempminvalue = -1.0F;

		// Controls
		protected LinePlot.GeneralLinePlot lpGraph;
		/// <summary>
		/// Created by the derived class; the members of this class use them without null checks.
		/// </summary>
		protected GraphAxes.GraphAxesControl yAxisCtrl;
		protected GraphAxes.GraphAxesControl y2AxisCtrl;
		protected GraphAxes.GraphAxesControl xAxisCtrl;
		protected DynaSlider.DynaSliderControl dscYAxis1;
		protected DynaSlider.DynaSliderControl dscYAxis2;
		protected DynaSlider.DynaSliderControl dscXAxis;

		// Current mode
		protected UInt16 m_curMode;
		// Properties related to the different display settings

		protected ModeSettings[] m_modeSettings;

		/// <summary>
		/// Last unit codes applied to the left and right Y axis controls; -1 means none has been
		/// applied yet.
		/// </summary>
		private Int32[] m_lastUpdatedYAxisUnit = new int[2]{-1,-1};
		private Int32 m_lastUpdatedXAxisUnit = -1;

		/// <summary>
		/// Disposes the designer component container when disposing is true, then passes disposal
		/// to the base control.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		} //Dispose

		// Required designer variable.
		protected System.ComponentModel.Container components;
	}
}
