/*
 * A plot control that draws array channels, function curves, point and line symbols, cursors,
 * fixed markers, a legend and highlights. The Register methods hand inputs to holders shared with
 * the renderers and the extents calculator. Repaints are batched by a 25 ms timer. TriggerRepaint
 * sets a flag and starts the timer. A tick redraws the grid and data layers into the plot bitmap
 * when m_bRecalc is set, copies that bitmap to the display bitmap, draws the overlays on it and
 * invalidates, so that OnPaint only blits. An active channel, either array or curve, can be
 * queried for its value at an x position.
 */
namespace LinePlot {


  /// <summary>
  /// Y is 0, Y2 is 1 and X is 2. These numbers index the rows of the range arrays, as
  /// PlotScaleCalculator does with newRange[axis, ...].
  /// </summary>
  public enum AXIS {
    X=2, Y=0, Y2
  }

  public class LinePlotControl : GeneralLinePlot {
    DataRenderer m_dataRenderer;
    CurveRenderer m_curveRenderer;
    SymbolRenderer m_symbolRenderer;

    System.Windows.Forms.Timer m_repaintTimer;

    /// <summary>
    /// One index serves both ActiveChannel and ActiveCurve; m_activeIsFunction tells whether it
    /// refers to a curve slot or an array channel.
    /// </summary>
    uint m_activeChannel;
    bool m_activeIsFunction;
    bool m_needsRepaint;

    IntervalTimer m_updateMonitor;

    // Held ptrs
    CurveData m_curveData;
    ArrayData m_data;
    PlotSymbols m_plotSymbols;
    FixedMarkerData m_fixedMarkers;

    public LinePlotControl() {
      try
      {
	m_fixedMarkers = new FixedMarkerData();

	m_dataRenderer = new DataRenderer();
	m_curveRenderer = new CurveRenderer();
	SymbolRenderer sr = new SymbolRenderer();
	m_symbolRenderer = sr;
	// The legend and the fixed-marker holder are shared by reference with the symbol renderer, so
	// later changes to them show on the next draw.
	m_symbolRenderer.RegisterLegend(m_legend);
	m_symbolRenderer.RegisterFixedMarkers(m_fixedMarkers);

	m_activeChannel = 0;
	m_activeIsFunction = false;

	m_curveData = new CurveData();
	m_curveRenderer.RegisterCurves(m_curveData);
	m_data = new ArrayData(m_properties);
	m_plotSymbols = new PlotSymbols();

	m_needsRepaint = true;
	System.Windows.Forms.Timer tmr = new System.Windows.Forms.Timer();
	m_repaintTimer = tmr;
	m_repaintTimer.Interval = 25;
	m_repaintTimer.Tick += RepaintTimer_Tick;
	m_repaintTimer.Enabled = true;

	// Must come after m_data, m_fixedMarkers and m_dataRenderer exist, because it passes all three
	// to the calculator.
	CreateExtentsCalculator();

	m_updateMonitor = new IntervalTimer();

	InitializeComponent();
      }
      catch
      {
	// When any step fails, the base is disposed before the exception is rethrown.
	base.Dispose(true);
	throw;
      }
    }

    protected override void Dispose(bool disposing) {
      if(disposing) {
	try
	{
	  // A pending repaint must not run on the released data.
	  m_repaintTimer.Dispose();
	  {
	    var aData = m_data;
	    if(aData != null) {
	      aData.Dispose();
	      m_data = null;
	    }
	  }
	  {
	    var sr = m_symbolRenderer;
	    if(sr != null) {
	      sr.Dispose();
	      m_symbolRenderer = null;
	    }
	  }
	}
	finally
	{
	  base.Dispose(true);
	}
      } else {
	base.Dispose(false);
      }
    }

    /// <summary>
    /// Stores the channels and checks their colours against the background. It tells the event
    /// handler whether anything is displayed and rebinds the renderer and the extents calculator.
    /// For each flagged axis it then copies fullPlotRange into that axis's zoom range, right after
    /// the matching extents call. Y and Y2 both read fullPlotRange after the single GetFullExtentsH
    /// call.
    /// </summary>
    public unsafe void RegisterData(float**         xData,
			     float**         pdata,
			     int channels,
			     uint[]          len,
			     short[]         paxis,
			     System.Drawing.Color[] pcolor,
			     uint[]          options,
			     float[]         dataScaling,
			     float[]         dataOffset,
			     bool             bGetExtentsX,
			     bool             bGetExtentsY,
			     bool             bGetExtentsY2)
    {
      m_data.RegisterData(xData, pdata,
			  dataScaling, dataOffset,
			  channels, len, paxis, pcolor, options);

      System.Drawing.Color bgc = this.BackgroundColor;
      m_data.CheckColors(bgc);

      byte isDataDisplayed = (byte)(NoDataDisplayed() ? 0 : 1);

      m_userEventHandler.IsDataDisplayed(isDataDisplayed != 0);
 
      m_dataRenderer.RegisterData(m_data);
      m_dataRenderer.SetPlotProperties(m_properties);

      RegisterDataWith_ExtentsCalculator();

      m_extentsCalculator.GetFullExtentsW();

      if(bGetExtentsX)
	{
	  PlotProperties p = m_properties;
	  (p).SetBottomZoomRange( p.fullPlotRange );
	}

      m_extentsCalculator.GetFullExtentsH();

      if(bGetExtentsY)
	{
	  PlotProperties p = m_properties;
	  (p).SetLeftZoomRange( p.fullPlotRange );
	}

      if(bGetExtentsY2)
	{
	  PlotProperties p = m_properties;

	  (p).SetRightZoomRange( p.fullPlotRange );
	}

      // Horizontal bar second values depend on the zoom ranges just set, so they are refreshed
      // after them.
      UpdateSecondaryValuesOfLevelMarkers();
      // The new data is drawn with the next repaint.
      UpdateDisplay(true);
    }

    public unsafe void RegisterData(float** xData, float** pdata, int channels, uint[] len, short[] paxis,
			     System.Drawing.Color[] pcolor, uint[] options,
			     bool bGetExtentsX, bool bGetExtentsY, bool bGetExtentsY2)
    {
      RegisterData(xData, pdata,
		   channels, len,
		   paxis, pcolor, options,
		   null, null,
		   bGetExtentsX, bGetExtentsY, bGetExtentsY2);
    }

    public unsafe void RegisterData(float** xData, float** pdata, int channels, uint[] len, short[] paxis,
			     System.Drawing.Color[] pcolor, uint[] options,
			     bool bGetExtentsX, bool bGetExtentsY)
    {
      // The Y flag also decides the Y2 range in this overload.
      RegisterData(xData, pdata,
		   channels, len,
		   paxis, pcolor, options,
		   null, null,
		   bGetExtentsX, bGetExtentsY, bGetExtentsY);
    }

    /// <summary>
    /// Unlike RegisterData, this method does not call UpdateDisplay.
    /// </summary>
    public void RegisterCurves(DortaTo.MathFunction[] curves, short[] paxis, System.Drawing.Color[] color, uint nCurves) {
      // Tell the curve data about the curves it has to deal with
      m_curveData.RegisterCurves(curves, paxis, color, nCurves);

      // Register the curve data holder to the renderer
      m_curveRenderer.RegisterCurves(m_curveData);
    }

    public unsafe void RegisterPoints(float* X, float* Y, int* axis, System.Drawing.Color[] color, int pointNum) {
      m_plotSymbols.RegisterPoints(X,Y,axis,color,pointNum);
    }

    public unsafe void RegisterLines(float* X, float* Y, int* axis, System.Drawing.Color[] color, int lineNum) {
      m_plotSymbols.RegisterLines(X,Y,axis,color,lineNum);
    }

    public void RegisterFixedMarkers(System.Collections.Generic.List<double> pMarkerPositions,
				     System.Collections.Generic.List<double> pMarkerLevels,
				     System.Collections.Generic.List<ushort> pMarkerAxis)
    {
      m_fixedMarkers.RegisterFixedMarkers(pMarkerPositions, pMarkerLevels, pMarkerAxis);
    }

    public override void ClearGraph() {
      m_data.Clear();
      m_plotSymbols.Clear();
      m_curveRenderer.Clear();
      m_legend.Enabled = false;
      UpdateDisplay(true);
    }

    public override void ClearHistory() {
      m_data.ClearHistory();
    }

    /// <summary>
    /// Draws every layer in one pass onto the given Graphics with a white background and black
    /// grid, bypassing the cached bitmaps. The layer order is the same as in RepaintTimer_Tick.
    /// </summary>
    public override void PrintDisplay(System.Drawing.Graphics g, int width, int height) {
      System.Drawing.Color gridBackColor = System.Drawing.Color.White,
                           gridColor = System.Drawing.Color.Black;
      
      DrawGrid(g, gridBackColor,gridColor, width, height);

      UpdatePlot_Data(g, (uint)width, (uint)height);
      UpdatePlot_Curves(g, (uint)width, (uint)height);
      UpdatePlot_Symbols(g, (uint)width, (uint)height);

      UpdatePlot_Cursors(g, (uint)width, (uint)height);
      UpdatePlot_FixedMarkers(g, (uint)width, (uint)height);

      UpdatePlot_Legend(g, (uint)width, (uint)height);

      UpdatePlot_HighLight(g, (uint)width, (uint)height);
    }

    /// <summary>
    /// Reports 0 once Dispose has released the array data.
    /// </summary>
    public uint NumChannels {
      get {
	var aData = m_data;
	if(null != aData) {
	  return aData.numChannels;
	}
	return 0;
      }
    }

    public uint NumCurves {
      get { return m_curveRenderer.NumCurves; }
    }

    public uint ActiveChannel {
      get { return m_activeChannel; }

      set {
	// Set it in default mode, not use curves,  we are using arrays
	SetActiveChannel(value, false);
      }
    }

    public uint ActiveCurve {
      get { return m_activeChannel; }

      set {
	SetActiveChannel(value, true);
      }
    }

    [
    System.ComponentModel.Description("Color of the fixed markers"),
    System.ComponentModel.Category("Properties")
    ]
    public System.Drawing.Color FixedMarkerColor {
      get { return m_fixedMarkers.color; }
      set { m_fixedMarkers.color = value; }
    }

    /// <summary>
    /// Curves are evaluated by the curve renderer. For arrays, 0.0 is returned when the channel
    /// slot is empty, when there is no x data, or when position falls outside the inclusive x
    /// range. Otherwise position is turned into a possibly fractional index that is read back from
    /// the channel.
    /// </summary>
    public override double GetActiveChannelValueAt(double position) {
      if( m_activeIsFunction ) 
	{ return m_curveRenderer.GetValueAtX((int)m_activeChannel, position); }
      else {

	if(IsEmpty(m_activeChannel)) {
	  return 0.0;
	}
	else {
	  if(NoXAxisData(m_activeChannel)) {
	    return 0.0;
	  }

	  if((position >= m_data.m_displayedData[ m_activeChannel ].m_xAxisData.GetMinValue()) &&
	     (position <= m_data.m_displayedData[ m_activeChannel ].m_xAxisData.GetMaxValue()))
	    { 	
	      double index = m_data.m_displayedData[ m_activeChannel ].m_xAxisData.GetIndexAtValue(position);

	      // intentionally using m_data instead of m_data.m_displayedData to not cause conversion from float to double
	      double value = m_data.GetValueAtIndex((int)m_activeChannel, index);
	      return value;
	    }
	}
	return 0.0;
      }
    }

    protected override void CreateExtentsCalculator() {
      var EC = new ExtentsCalculator();
      EC.SetPlotProperties(m_properties);
      EC.SetData(m_data);
      EC.SetFixedMarkers(m_fixedMarkers);

      m_extentsCalculator = EC;
      m_dataRenderer.SetExtentsCalculator(EC);

      m_userEventHandler.SetExtentCalculator(m_extentsCalculator);
    }

    protected override void ResizeComponents() {
      m_symbolRenderer.SetDisplaySize((uint)this.Width, (uint)this.Height);
    }

    /// <summary>
    /// Does nothing while the repaint timer does not exist.
    /// </summary>
    protected override void TriggerRepaint() {
      var tmr = m_repaintTimer;
      if(null != tmr) {
	m_needsRepaint = true;
	tmr.Enabled = true;
      }
    }

    /// <summary>
    /// Only arrays and curves count; symbols and markers alone still report no data.
    /// </summary>
    protected override bool NoDataDisplayed() {
      return (byte)((m_data.numChannels == 0 &&
		     m_curveData.numChannels == 0) ? 1 : 0) != 0;
    }

    /// <summary>
    /// NoXAxisData() short-circuits before the slot is indexed, and callers check IsEmpty first so
    /// that the channel is in range.
    /// </summary>
    protected virtual bool NoXAxisData(uint channel) {
      return (byte)((NoXAxisData()
		     || null == m_data.m_displayedData[ channel ].m_xAxisData) ? 1 : 0) != 0;
    }

    protected override bool NoXAxisData() {
      {
	var aData = m_data;
	if(aData != null && aData.numChannels != 0) {
	  return (byte)0 != 0;
	}
	return (byte)1 != 0;
      }
    }

    /// <summary>
    /// Reports empty when there is no data holder, no channel array, an index past its end or a
    /// null slot.
    /// </summary>
    protected virtual bool IsEmpty(uint channel) {
      {
	var aData = m_data;
	if(null != aData) {
	  var m_displayedData = aData.m_displayedData;
	  if(null != m_displayedData &&
	     channel < (uint)m_displayedData.Length &&
	     null != m_displayedData[ channel ]) {
	    return (byte)0 != 0;
	  }
	}
	return (byte)1 != 0;
      }
    }


    /// <summary>
    /// All drawing happens in the timer tick; painting only copies the finished display bitmap.
    /// </summary>
    protected override void OnPaint(object sender, System.Windows.Forms.PaintEventArgs e) {
      if(!DisplaySizeIsZero() &&
	 !DisplayIsFixed()) {
	System.Drawing.Point Location0 = new System.Drawing.Point(0,0);
	e.Graphics.DrawImageUnscaled(bmpDsp, Location0);
      }
    }

    /// <summary>
    /// Runs only when a repaint is pending and all three bitmaps exist. Without m_bRecalc, the
    /// cached plot bitmap is reused, so overlay-only changes skip redrawing data, curves and
    /// symbols. The timer stops after one pass until TriggerRepaint starts it again.
    /// </summary>
    void RepaintTimer_Tick(object sender, System.EventArgs e) {
      if(m_needsRepaint &&
	 null != bmpGrid &&
	 null != bmpDsp &&
	 null != bmpPlot) {

	if(m_bRecalc) {
	  System.Drawing.Point Location0 = new System.Drawing.Point(0,0);
	  mdcPlot.DrawImageUnscaled(bmpGrid, Location0);
	  UpdatePlot_Data(mdcPlot, (uint)this.Width, (uint)this.Height);
	  UpdatePlot_Curves(mdcPlot, (uint)this.Width, (uint)this.Height);
	  UpdatePlot_Symbols(mdcPlot, (uint)this.Width, (uint)this.Height);
	}

	{
	  System.Drawing.Point Location0 = new System.Drawing.Point(0,0);
	  mdcDsp.DrawImageUnscaled(bmpPlot, Location0);
	}

	UpdatePlot_Cursors(mdcDsp, (uint)this.Width, (uint)this.Height);
	UpdatePlot_FixedMarkers(mdcDsp, (uint)this.Width, (uint)this.Height);
	UpdatePlot_Legend(mdcDsp, (uint)this.Width, (uint)this.Height);
	UpdatePlot_HighLight(mdcDsp, (uint)this.Width, (uint)this.Height);

	m_bRecalc = (byte)0 != 0;
	m_needsRepaint = (byte)0 != 0;

	m_repaintTimer.Enabled = false;
	m_updateMonitor.Tick();

	this.Invalidate();
      }
    }

    void UpdatePlot_FixedMarkers(System.Drawing.Graphics gd, uint plotWidth, uint plotHeight) {
      if(!DisplayIsFixed() &&
	 !NoDataDisplayed() &&
	 0 != m_fixedMarkers.Count) {
	m_symbolRenderer.SetZoomRangeArray(m_properties.zoomRange);
	m_symbolRenderer.SetDisplaySize(plotWidth, plotHeight);
	// Draws the markers for axis 0 and then axis 1, the Y and Y2 values of AXIS.
	for(int axis = 0; axis <= 1; axis++) { m_symbolRenderer.DrawFixedMarkers(gd, m_lineWidth, axis); }
      }
    }

    void UpdatePlot_Data(System.Drawing.Graphics gd, uint plotWidth, uint plotHeight) {
      // Draw data
      if(m_data.numChannels > 0) {
	uint temp_LineWidth;
	// Lines are widened for outputs above 2000 px, in integer arithmetic. A width of 2 at 3000 px
	// gives 6, and at 2001 px gives 4, while 2000 px keeps 2.
	if(System.Math.Max(plotWidth, plotHeight) > 2000) {
	  temp_LineWidth = System.Math.Max(plotWidth, plotHeight) * m_lineWidth / 1000;
	} else {
	  temp_LineWidth = m_lineWidth;
	}

	// Register the zoomRange with the renderer
	m_dataRenderer.SetZoomRangeArray(m_properties.zoomRange);
	m_dataRenderer.SetDisplaySize(plotWidth, plotHeight);
	m_dataRenderer.Draw(gd, temp_LineWidth);
      }
    }

    void UpdatePlot_Symbols(System.Drawing.Graphics gd, uint plotWidth, uint plotHeight) {
      PlotSymbols ps = m_plotSymbols;
      // Symbols are drawn when there is at least one line or one point.
      if(ps.m_lineData.lineNum > 0 || ps.m_pointData.pointNum > 0) {
	// Draw symbols
	m_symbolRenderer.RegisterSymbols(ps);
	m_symbolRenderer.SetZoomRangeArray(m_properties.zoomRange);
	m_symbolRenderer.SetDisplaySize(plotWidth, plotHeight);
	m_symbolRenderer.DrawSymbols(gd, m_lineWidth);
      } // end if there are symbols to be drawn

    }

    void UpdatePlot_Curves(System.Drawing.Graphics gd, uint plotWidth, uint plotHeight) {
      if(m_curveRenderer.NumCurves > 0) {
	uint temp_LineWidth;
	if(System.Math.Max(plotWidth, plotHeight) > 2000) {
	  temp_LineWidth = System.Math.Max(plotWidth, plotHeight) * m_lineWidth / 1000;
	} else {
	  temp_LineWidth = m_lineWidth;
	}

	// Register the zoomRange with the renderer
	m_curveRenderer.SetZoomRangeArray(m_properties.zoomRange);
	m_curveRenderer.SetDisplaySize(plotWidth, plotHeight);
	m_curveRenderer.Draw(gd, (int)temp_LineWidth);
      }
    }

    void UpdatePlot_Legend(System.Drawing.Graphics gd,
			   uint plotWidth,
			   uint plotHeight) {
      if(!DisplayIsFixed() &&
	 !m_legend.IsEmpty() &&
	 m_legend.Enabled) {
	m_symbolRenderer.SetZoomRangeArray(m_properties.zoomRange);
	System.Drawing.Color bkc = this.BackgroundColor;
	m_symbolRenderer.SetBackgroundColor(bkc);
	m_symbolRenderer.SetDisplaySize(plotWidth, plotHeight);
	m_symbolRenderer.AutoSizeLegend(m_legend, gd, plotWidth, plotHeight);
	m_symbolRenderer.DrawLegend(gd, plotWidth, plotHeight);
      }
    }

    /// <summary>
    /// Every vertical bar that is on is notified, so that the values shown for the bars follow the
    /// newly active channel.
    /// </summary>
    void SetActiveChannel(uint Value, bool useCurve) {
      m_activeChannel = Value;
      m_activeIsFunction = useCurve;

      // Fire ValueChange event for all vBars that aren't connected
      {
	for(int i = 0;
	    i < m_vBar.Count();
	    i++) {
	  if(m_vBar[i].on) {
	    NotifyVBarValueChange(i);
	  }
	}
      }
    }

    /// <summary>
    /// Rebinds all holders on each RegisterData, so the calculator sees the current data, curves
    /// and markers.
    /// </summary>
    void RegisterDataWith_ExtentsCalculator() {
      ExtentsCalculator EC = (ExtentsCalculator)(m_extentsCalculator);
      EC.SetData(m_data);
      EC.SetCurves(m_curveData);
      EC.SetPlotProperties(m_properties);
      EC.SetFixedMarkers(m_fixedMarkers);
    }
  } // end class linePlotControl
} // end namespace LinePlot
