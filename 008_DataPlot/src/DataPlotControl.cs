/*
 * Builds a line plot from a TraceCollection by turning its shown traces into native float rows,
 * curves and legend entries, then handing them to the LinePlotControl. UpdateDisplay pulls the
 * data through m_displayTrace and decides for each axis whether to autoscale or reapply a stored
 * zoom range. It then reads the ranges the graph chose back into m_displaySettings and refreshes
 * units, markers, sliders and the Y axis. The two pointer tables are allocated once per instance,
 * reused by every update and freed on Dispose. m_displayTrace is only created by the Traces
 * setter, so that setter must run before UpdateDisplay.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.InteropServices;
using LinePlot;
using DortaTo;
using DynaSlider;
using GraphAxes;
using FTSCommon;
using System.Collections.Generic;

namespace DataPlot
{
	/// <summary>
	/// Summary for DataPlotControl
	/// </summary>
	public class DataPlotControl : GeneralDataPlot
	{
		/// <summary>
		/// Supplies the spectrum to show, the legend option and the X and Y axis units read during
		/// each update.
		/// </summary>
		protected FTSCommon.UserSettings m_settings;
		protected TraceCollection m_traces;
		/// <summary>
		/// Converts the trace collection into the arrays, curves and legend entries passed to the
		/// graph.
		/// </summary>
		protected TraceCollectionToDataPlotConversion m_displayTrace;
		protected PeakTrackData m_peakTrackData;

		/// <summary>
		/// Rows of native plot values that the trace conversion fills and the line plot reads; they
		/// are released with Marshal.FreeHGlobal in ReleasePlotBuffers. One row per possible trace.
		/// </summary>
		protected unsafe float** plotData = (float**)Marshal.AllocHGlobal(TraceCollection.MAX_CHANNELS * sizeof(float*));
		/// <summary>
		/// X values matching each row of plotData, with the same row count and lifetime.
		/// </summary>
		protected unsafe float** xPlotData = (float**)Marshal.AllocHGlobal(TraceCollection.MAX_CHANNELS * sizeof(float*));

		/// <summary>
		/// If InitializeComponent throws, the base is disposed before rethrowing, so a half-built
		/// control does not linger.
		/// </summary>
		public DataPlotControl(FTSCommon.UserSettings settings, TraceCollection traces)
		{
			try
			{
				m_settings = settings;
				m_traces = traces;

				InitializeComponent();
			}
			catch (Exception)
			{
				base.Dispose(true);
				throw;
			}
		}

		/// <summary>
		/// Sets no fields, so settings and traces must come through the UserSettings and Traces
		/// setters.
		/// </summary>
		public DataPlotControl() {}

		/// <summary>
		/// Each table is freed at most once, because its pointer is nulled after freeing and a
		/// repeat call then skips it.
		/// </summary>
		private unsafe void ReleasePlotBuffers()
		{
			float** g = plotData;
			if (g != null)
			{
				Marshal.FreeHGlobal((IntPtr)g);
				plotData = null;
			}
			float** e = xPlotData;
			if (e != null)
			{
				Marshal.FreeHGlobal((IntPtr)e);
				xPlotData = null;
			}
		}

		public FTSCommon.UserSettings UserSettings
		{
			set
			{
				m_settings = value;
			}
		}

		public TraceCollection Traces
		{
			set
			{
				m_traces = value;
				// Every assignment rebuilds the conversion for the new collection.
				m_displayTrace = new TraceCollectionToDataPlotConversion(value);
			}
		}

		[Category("Display"), Description("Number of currently displayed arrays")]
		public uint DisplayedArrayNum
		{
			get
			{
				return ((LinePlotControl)lpGraph).NumChannels;
			}
		}

		[Category("Display"), Description("Number of currently displayed functions")]
		public uint DisplayedCurveNum
		{
			get
			{
				return ((LinePlotControl)lpGraph).NumCurves;
			}
		}

		[Category("Properties"), Description("The currently active channel")]
		public uint ActiveChannel
		{
			set
			{
				// Converts a collection index to the graph's index by counting only shown traces
				// of the same kind before it. Functions and arrays are numbered separately.
				// Example: with 0 a shown array, 1 a shown function, 2 a hidden array and 3 a
				// shown array, value 3 gives channel 1.
				uint curveIdx, channelIdx, i;

				if (m_traces.IsFunction((ushort)value))
				{
					curveIdx = 0;
					for (i = 0; i < value; i++)
					{
						if (m_traces.IsShown((ushort)i) && m_traces.IsFunction((ushort)i))
						{
							curveIdx++;
						}
					}
					((LinePlotControl)lpGraph).ActiveCurve = curveIdx;
				}
				else
				{
					channelIdx = 0;
					for (i = 0; i < value; i++)
					{
						if (m_traces.IsShown((ushort)i) && m_traces.IsFunction((ushort)i) == false)
						{
							channelIdx++;
						}
					}
					((LinePlotControl)lpGraph).ActiveChannel = channelIdx;
				}
			}
		}

		public unsafe void RegisterSymbols(AnalysisRenderer renderer)
		{
			LinePlotControl graph = (LinePlotControl)lpGraph;
			// A null renderer registers zero lines and zero points, which removes any symbols
			// already drawn.
			if (renderer == null)
			{
				graph.RegisterLines(null, null, null, null, 0);
				graph.RegisterPoints(null, null, null, null, 0);
				return;
			}
			graph.RegisterLines(renderer.GetLinesX(), renderer.GetLinesY(), renderer.GetLinesAxis(), renderer.GetLineColors(), renderer.GetLineNum());
			graph.RegisterPoints(renderer.GetPointsX(), renderer.GetPointsY(), renderer.GetPointsAxis(), renderer.GetPointColors(), renderer.GetPointNum());
		}

		public void RegisterFixedMarkers(List<double> pMarkerPositions, List<double> pMarkerLevels, List<ushort> pMarkerAxis)
		{
			((LinePlotControl)lpGraph).RegisterFixedMarkers(pMarkerPositions, pMarkerLevels, pMarkerAxis);
		}

		public override unsafe void UpdateDisplay(bool bRescaleX, bool bRescaleY, bool bRescaleY2)
		{
			uint dataNum = m_traces.Count();
			uint[] freqRange = new uint[dataNum];
			uint[] lineWidthes = new uint[dataNum];
			Color[] colors = new Color[dataNum];
			Color[] functionColors = new Color[dataNum];
			short[] pointSizes = new short[dataNum];
			short[] functionLineWidthes = new short[dataNum];
			float[] intWidthes = new float[dataNum];
			float[] scaleForYs = new float[dataNum];
			MathFunction[] functions = new MathFunction[dataNum];
			Color[] legendColors = new Color[dataNum];
			string[] legendStrings = new string[dataNum];
			// An empty graph forces a rescale on all three axes so the first data fits.
			bool dispMode = DisplayedArrayNum == 0;
			if (dispMode)
			{
				bRescaleX = true;
				bRescaleY = true;
				bRescaleY2 = true;
			}

			// length is the number of array rows filled into xPlotData and plotData.
			uint length = m_displayTrace.GetDataForPlot_Arrays(m_settings.spectrumToShow, xPlotData, plotData,
				freqRange, pointSizes, colors, lineWidthes, intWidthes, scaleForYs);

			uint functionNum = m_displayTrace.GetDataForPlot_Curves(functions, functionLineWidthes, functionColors);
			// With nothing to draw, the graph is cleared and the axis logic is skipped.
			if (length == 0 && functionNum == 0)
			{
				ClearGraph();
				return;
			}

			uint legendLength = 0;
			if (m_settings.graph.LegendOption == LegendShowOptions.DontShowLegend)
			{
				lpGraph.ShowLegend = false;
			}
			else
			{
				lpGraph.ShowLegend = true;
				legendLength = m_displayTrace.GetDataForPlot_Legends(m_settings.spectrumToShow,
					m_settings.graph.LegendOption, legendColors, legendStrings);
			}

			DisplayRange range;
			if (!m_displaySettings.autoZoomY[0])
			{
				range = m_displaySettings.zoomRangeY[0];
				// DisplayRange is a class (DisplayRangeLimit derives from it), so these writes
				// change the stored zoom range. The equal bounds -1 and -1 then trip the min >=
				// max check below and force a rescale of this axis.
				if (range.min > range.max)
				{
					range.min = -1.0;
					range.max = -1.0;
				}
				else
				{
					bRescaleY = false;
				}
			}
			else
			{
				// Under auto zoom, the axis is rescaled only if the caller asked for it and the
				// graph allows zooming on that axis.
				bRescaleY = bRescaleY && lpGraph.get_Zoomable_Y(0);
			}
			if (!m_displaySettings.autoZoomY[1])
			{
				range = m_displaySettings.zoomRangeY[1];
				if (range.min > range.max)
				{
					range.min = -1.0;
					range.max = -1.0;
				}
				else
				{
					bRescaleY2 = false;
				}
			}
			else
			{
				bRescaleY2 = bRescaleY2 && lpGraph.get_Zoomable_Y(1);
			}

			range = m_displaySettings.zoomRangeX;
			// An empty or inverted X range leaves no usable view, so every axis is rescaled.
			if (range.min >= range.max)
			{
				bRescaleX = true;
				bRescaleY = true;
				bRescaleY2 = true;
			}
			range = m_displaySettings.zoomRangeY[0];
			if (range.min >= range.max)
			{
				bRescaleY = true;
			}
			// Bounds are checked after narrowing to float. Example: 1e39 becomes infinity as a
			// float and forces a rescale.
			if (float.IsInfinity((float)m_displaySettings.zoomRangeY[0].min) || float.IsInfinity(
				(float)m_displaySettings.zoomRangeY[0].max) || float.IsNaN((float)m_displaySettings.zoomRangeY[0].min) ||
				float.IsNaN((float)m_displaySettings.zoomRangeY[0].max))
			{
				bRescaleY = true;
			}
			range = m_displaySettings.zoomRangeY[1];
			if (range.min >= range.max)
			{
				bRescaleY2 = true;
			}
			if (float.IsInfinity((float)m_displaySettings.zoomRangeY[1].min) || float.IsInfinity(
				(float)m_displaySettings.zoomRangeY[1].max) || float.IsNaN((float)m_displaySettings.zoomRangeY[1].min) ||
				float.IsNaN((float)m_displaySettings.zoomRangeY[1].max))
			{
				bRescaleY2 = true;
			}

			LinePlotControl ctrl = (LinePlotControl)lpGraph;
			// Curves are registered when there are new ones, or old ones still on the graph to
			// replace.
			if (functionNum > 0 || ctrl.NumCurves > 0)
			{
				ctrl.RegisterCurves(functions, functionLineWidthes, functionColors, functionNum);
			}

			ctrl.RegisterData(xPlotData, plotData, (int)length, freqRange, pointSizes, colors, lineWidthes, intWidthes,
				scaleForYs, bRescaleX, bRescaleY, bRescaleY2);
			ctrl.RegisterLegendLabels(legendColors, legendStrings, legendLength);

			// Any axis not rescaled gets its stored zoom range after the data is registered.
			if (!bRescaleX)
			{
				range = m_displaySettings.zoomRangeX;
				ctrl.SetBottomAxis(range.min, range.max, false);
			}
			if (!bRescaleY)
			{
				range = m_displaySettings.zoomRangeY[0];
				ctrl.SetLeftAxis(range.min, range.max, false);
			}
			if (!bRescaleY2)
			{
				range = m_displaySettings.zoomRangeY[1];
				ctrl.SetRightAxis(range.min, range.max, false);
			}

			m_xAxisUnit = m_settings.xAxisUnit;
			m_yAxisUnit[0] = m_settings.get_yAxisUnit(0);
			m_yAxisUnit[1] = m_settings.get_yAxisUnit(1);

			// Re-selects the active trace, because graph indices depend on which traces are
			// currently shown.
			ActiveChannel = m_traces.ActiveTraceIdx;
			UpdateXAxisUnit();
			UpdateLineMarkerValues();
			// Reads back the ranges the graph actually uses, so the settings and the sliders
			// updated next match what is drawn.
			m_displaySettings.zoomRangeX.min = lpGraph.MinX();
			m_displaySettings.zoomRangeX.max = lpGraph.MaxX();
			m_displaySettings.fullRangeX.min = lpGraph.FullPlotMinX;
			m_displaySettings.fullRangeX.max = lpGraph.FullPlotMaxX;
			m_displaySettings.zoomRangeY[0].min = lpGraph.MinY(0);
			m_displaySettings.zoomRangeY[0].max = lpGraph.MaxY(0);
			m_displaySettings.zoomRangeY[1].min = lpGraph.MinY(1);
			m_displaySettings.zoomRangeY[1].max = lpGraph.MaxY(1);
			m_displaySettings.fullRangeY[0].min = lpGraph.get_FullPlotMinY(0);
			m_displaySettings.fullRangeY[0].max = lpGraph.get_FullPlotMaxY(0);
			m_displaySettings.fullRangeY[1].min = lpGraph.get_FullPlotMinY(1);
			m_displaySettings.fullRangeY[1].max = lpGraph.get_FullPlotMaxY(1);
			UpdateXSlider();
			UpdateYAxis();
		}

		public override void UpdateDisplay(bool bRescaleX, bool bRescaleY)
		{
			// The same flag drives both Y axes.
			UpdateDisplay(bRescaleX, bRescaleY, bRescaleY);
		}

		protected override bool NoDataDisplayed()
		{
			// True only when the graph has neither arrays nor curves.
			return ((LinePlotControl)lpGraph).NumChannels == 0 && ((LinePlotControl)lpGraph).NumCurves == 0;
		}

		protected override void UpdateXAxisUnit()
		{
			string current = xAxisCtrl.GetAxisUnit();
			// An interferogram uses metres for optical path difference. In both branches
			// SetAxisUnit runs only when the unit text differs from the current one.
			if (m_settings.IsShowingInterferogram)
			{
				string target = "m";
				if (current == null || !current.Equals(target))
				{
					xAxisCtrl.SetAxisUnit("m", "Optical Path Difference", true, -2);
				}
			}
			else
			{
				string target = m_settings.xAxisUnit.ToString_NoPrefix();
				if (current == null || !current.Equals(target))
				{
					xAxisCtrl.SetAxisUnit(target, null, m_settings.xAxisUnit.CanUseSIPrefix(), m_settings.xAxisUnit.PrefixOrder());
				}
			}
			UpdateYAxisUnit();
		}

		protected override void CreateUIComponents()
		{
			// Other members cast lpGraph to LinePlotControl, so it must stay that type.
			this.lpGraph = new LinePlotControl();
			this.xAxisCtrl = new GraphAxesControl();
			this.dscXAxis = new DynaSlider.DynaSliderControl();
			this.yAxisCtrl = new GraphAxesControl();
			this.y2AxisCtrl = new GraphAxesControl();
			this.dscYAxis1 = new DynaSlider.DynaSliderControl();
			this.dscYAxis2 = new DynaSlider.DynaSliderControl();

			((LinePlotControl)lpGraph).FixedMarkerColor = Color.White;
		}

		protected override void Dispose(bool disposing)
		{
			// Only the disposing path frees the pointer tables. The finally block makes the base
			// dispose run even if freeing throws.
			if (disposing)
			{
				try
				{
					ReleasePlotBuffers();
				}
				finally
				{
					base.Dispose(true);
				}
			}
			else
			{
				base.Dispose(false);
			}
		}
	}
}
