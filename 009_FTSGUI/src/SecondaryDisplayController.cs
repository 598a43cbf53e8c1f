/*
 * Feeds the overview plot. RegisterTraces must run before Update, because it stores the data
 * collection and allocates the unmanaged row-pointer buffers. Update_Spectrum and
 * Update_Interferogram fill those buffers through TraceCollectionToDataPlotConversion and hand
 * them to the LinePlotControl. Update picks spectrum or interferogram from the user settings. Only
 * the spectrum view shows the band set by UpdateHighLight; the interferogram view hides it.
 */
using System;
using LinePlot;
using FTSCommon;

namespace FTSGUI
{
    /// <summary>
    /// Controls the secondary (zoomed-out) display, which shows the whole spectrum or
    /// interferogram and highlights the region currently shown in the main display.
    /// </summary>
    partial class SecondaryDisplayController
    {
        LinePlotControl m_view;
        FTSCommon.DataCollection m_traces;
        TraceCollectionToDataPlotConversion m_displayTraces;

        /// <summary>
        /// Each buffer holds one float pointer per possible trace, sized in RegisterTraces from
        /// TraceCollection.MAX_CHANNELS; both are passed to GetDataForPlot_Arrays and then to
        /// RegisterData.
        /// </summary>
        unsafe private float** plotData;
        unsafe private float** xPlotData;
        unsafe private float* m_xValueLimits;
        //Zoom out the spectrum
        float HighLight_Low, HighLight_High;
        public unsafe SecondaryDisplayController(LinePlotControl v)
        {
            m_view = v;
            HighLight_Low = 0.0f;
            HighLight_High = 0.0f;
            // Allocates 8 bytes of unmanaged memory, room for two floats.
            m_xValueLimits = (float*)System.Runtime.InteropServices.Marshal.AllocHGlobal(8).ToPointer();
            
            // Sets initial extents before any traces are registered.
            m_view.SetExtents(0, 10, 0, 10, 0, 10, true);
        }

         public void Update()
        {
            // When both zoom-out flags are set, the spectrum wins; when neither is set, nothing is
            // redrawn.
            if (GlobalData.UserSettings().ShowingZoomOutSpectrum)
            {
                Update_Spectrum();
            }
            else if (GlobalData.UserSettings().ShowingZoomOutInterferogram)
            {
                Update_Interferogram();
            }
        }

         public void UpdateHighLight(float minV, float maxV)
         {
             // The range is stored even while the spectrum overview is hidden, so the next
             // Update_Spectrum draws it.
             HighLight_Low = minV;
             HighLight_High = maxV;

             if (GlobalData.UserSettings().ShowingZoomOutSpectrum)
             {
                 // Passes false to UpdateDisplay, unlike Update_Spectrum, which passes true after
                 // registering new data.
                 this.UpdateHighlightedArea(false);
             }
         }

         public void OnUserSettingsChange()
        {
            //Set the graph background color, line color, grid color
            m_view.BackgroundColor = GlobalData.UserSettings().graph.BackgroundColor;
            m_view.GridColor = GlobalData.UserSettings().graph.GridColor;
            m_view.VBarColor = GlobalData.UserSettings().graph.VBarColor;
            m_view.HBarColor = GlobalData.UserSettings().graph.HBarColor;
            m_view.FixedMarkerColor = GlobalData.UserSettings().graph.FixedMarkerColor;


            // The colours are always stored on the view, but a forced repaint is only requested
            // while one of the overviews is shown.
            if (GlobalData.UserSettings().ShowingZoomOutSpectrum ||
                GlobalData.UserSettings().ShowingZoomOutInterferogram)
            {
                m_view.ForceUpdate();
            }
        }
        public LinePlotControl GetDisplay()
        {
            return m_view;
        }
        unsafe private void Update_Spectrum()
        {
            // The per-trace output arrays are sized to the current spectrum trace count.
            // GetDataForPlot_Arrays fills them and returns the trace count passed on to
            // RegisterData.
            uint[] pointsInTrace = new uint[m_traces.m_spectrumTraces.Count()];
            uint[] colourInTrace = new uint[m_traces.m_spectrumTraces.Count()];
            System.Drawing.Color[] lineColours = new System.Drawing.Color[m_traces.m_spectrumTraces.Count()];
            short[] lineStyles = new short[m_traces.m_spectrumTraces.Count()];
            float[] markerSize = new float[m_traces.m_spectrumTraces.Count()];
            float[] lineDrawingThickness = new float[m_traces.m_spectrumTraces.Count()];

            uint traceCount = m_displayTraces.GetDataForPlot_Arrays(GlobalData.UserSettings().spectrumToShow, xPlotData, plotData,
                            pointsInTrace, lineStyles, lineColours, colourInTrace, lineDrawingThickness, markerSize);

            m_view.RegisterData(xPlotData, plotData, (int)traceCount, pointsInTrace, lineStyles, lineColours, colourInTrace,
                                  lineDrawingThickness, markerSize, true, true, true);
            // Reapplies the highlighted region after new data, redrawing with recalculation.
            this.UpdateHighlightedArea(true);
        }

        /// <summary>
        /// Takes the data whose traces the overview draws; the row buffers hold one pointer per
        /// possible trace.
        /// </summary>
        public unsafe void RegisterTraces(FTSCommon.DataCollection data)
        {
            m_traces = data;
            m_displayTraces = new TraceCollectionToDataPlotConversion(data.m_spectrumTraces);
            // sizeof(float*) is 8 in a 64-bit process and 4 in a 32-bit one, so the buffer size
            // follows the process bitness.
            int rows = TraceCollection.MAX_CHANNELS * sizeof(float*);
            plotData = (float**)System.Runtime.InteropServices.Marshal.AllocHGlobal(rows).ToPointer();
            xPlotData = (float**)System.Runtime.InteropServices.Marshal.AllocHGlobal(rows).ToPointer();
        }

        /// <summary>
        /// Draws the whole interferogram traces without a highlighted region.
        /// </summary>
        unsafe private void Update_Interferogram()
        {
            int n = m_traces.m_inteferogramTraces.Count();
            uint[] pointsInTrace = new uint[n];
            uint[] colourInTrace = new uint[n];
            System.Drawing.Color[] lineColours = new System.Drawing.Color[n];
            short[] lineStyles = new short[n];
            float[] markerSize = new float[n];
            float[] lineDrawingThickness = new float[n];

            uint traceCount;
            // A temporary conversion over the interferogram traces is built on each call and
            // disposed afterwards, while the spectrum uses the long-lived m_displayTraces.
            using (var conversion = new TraceCollectionToDataPlotConversion(m_traces.m_inteferogramTraces))
            {
                traceCount = conversion.GetDataForPlot_Arrays(DisplayMode.SHOW_INTERFEROGRAM,
                            xPlotData, plotData, pointsInTrace, lineStyles, lineColours, colourInTrace, lineDrawingThickness, markerSize);
            }

            m_view.RegisterData(xPlotData, plotData, (int)traceCount, pointsInTrace, lineStyles, lineColours, colourInTrace,
                                  lineDrawingThickness, markerSize, true, true, true);
            // Interferograms have no highlighted band, so it is hidden before redrawing.
            m_view.ShowHighLightedRegion = false;
            m_view.UpdateDisplay(true);
        }

        //Zoom out the spectrum
        void UpdateHighlightedArea(bool reCalculate)
        {
            m_view.ShowHighLightedRegion = true;
            // The bounds come from the last UpdateHighLight call and are both 0 until then.
            m_view.HighLightRegionStart = this.HighLight_Low;
            m_view.HighLightRegionStop = this.HighLight_High;

            m_view.UpdateDisplay(reCalculate);
        }
    }
}
