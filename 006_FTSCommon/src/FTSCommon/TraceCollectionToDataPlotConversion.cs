/*
 * Gathers from a TraceCollection the per-trace data a plot needs: array traces as raw pointers
 * with axis, color and scaling, functional traces as MathFunction objects, and legend entries.
 * Each GetDataForPlot method walks the collection in index order and skips hidden or empty traces
 * and traces of the wrong kind. It writes the accepted traces into the caller's parallel arrays at
 * consecutive positions and returns how many it wrote. A native buffer allocated in the
 * constructor holds the x limits of linear-axis traces. Pointers into it stay valid only until
 * Dispose frees it, and a later GetDataForPlot_Arrays call overwrites them.
 */
using System;
using System.Linq;

using System.Drawing;
using System.Windows.Forms;

using DortaTo;
using FTSTraceMath;

namespace FTSCommon
{
    // Class to take a collection
    // and return a object that can give the
    // information needed to plot this.

    public class TraceCollectionToDataPlotConversion  : IDisposable
    {
        /// <summary>
        /// Source of all traces; set to null on release, so no GetDataForPlot method may be called
        /// after Dispose.
        /// </summary>
        private TraceCollection m_traceCollection;
        /// <summary>
        /// Native buffer of (XMin, XMax) pairs, one pair per written array position; freed in
        /// ReleaseResources.
        /// </summary>
        private unsafe float* m_xValueLimits;

        public unsafe TraceCollectionToDataPlotConversion(TraceCollection traceCollection)
        {
          this.m_traceCollection = traceCollection;
          this.m_xValueLimits = (float*) Module1.@new(208ul);

        }

        protected virtual void Dispose(bool disposing)
		{
			// Frees the native buffer whatever the disposing flag is.
			ReleaseResources();
		}

        public void Dispose()
		{
			this.Dispose(true);
			GC.SuppressFinalize(this);
		}

        private unsafe void ReleaseResources()
        {
            Module1.delete(m_xValueLimits);
            m_xValueLimits = null;
          this.m_traceCollection = (TraceCollection) null;
        }




        /// <summary>
        /// Fills the arrays in parallel with the shown, non-empty array traces of the display mode
        /// (spectra or interferograms) and returns how many were written; entries are packed like
        /// GetDataForPlot_Curves. options gets the x value format of each trace: for an array
        /// xData points at its x values, for a linear axis at its two limits (XMin, XMax), kept in
        /// this object's buffer. The caller must size each array to at least the trace count.
        /// </summary>
        public unsafe uint GetDataForPlot_Arrays(DisplayMode specToShow, float** xData, float** yData, uint[] len, short[] paxis,
                                                 Color[] colors, uint[] options, float[] scaling, float[] offset)
        {
          uint count = 0;
          // count advances only for accepted traces, so the output is packed: if traces 0 and 2
          // qualify, they land at positions 0 and 1.
          for (ushort index = 0; index < this.m_traceCollection.Count(); index++)
          {
              Trace trace = this.m_traceCollection.GetTraceInfo(index);
              TraceData_ArrayData arrayData = trace.data as TraceData_ArrayData;
              // Interferogram mode keeps only interferograms; any other mode keeps only spectra.
              bool rightType = (specToShow == DisplayMode.SHOW_INTERFEROGRAM) ? trace.data.IsInterferogram() : trace.data.IsSpectrum();
              // The as-cast gives null for functional data, which keeps such traces out of this
              // list.
              if (trace.fShow && null != arrayData && rightType && !arrayData.IsEmpty())
              {
                  ISpectrum spectrum = arrayData.GetDisplayedSpectrum();
                  yData[count] = arrayData.GetSpectralData();
                  if (ValueFormat.VALUE_FORMAT_ARRAY == spectrum.xValueFormat)
                  {
                      xData[count] = arrayData.GetXArray();
                  }
                  else
                  {
                      // A linear axis is described only by its end points, so the pair at 2*count
                      // and 2*count+1 is written and xData points at it; options tells the plotter
                      // which layout applies.
                      this.m_xValueLimits[2 * count] = (float)spectrum.XMin;
                      this.m_xValueLimits[2 * count + 1] = (float)spectrum.XMax;
                      xData[count] = this.m_xValueLimits + 2 * count;
                  }
                  options[count] = (uint)spectrum.xValueFormat;
                  len[count] = spectrum.Length;
                  paxis[count] = (short)trace.axis;
                  colors[count] = trace.drawColor;
                  scaling[count] = (float)arrayData.ScaleFactor;
                  offset[count] = (float)arrayData.Offset;
                  ++count;
              }
          }
          return count;
        }

        public ushort GetDataForPlot_Curves(MathFunction[] curves, short[] paxis, Color[] colors)
        {
          uint count = 0;
          uint index = 0;
          // The do-while reads a trace before testing the index, so this guard keeps an empty
          // collection from being read.
          if (0 < this.m_traceCollection.Count())
          {
            do
            {
              Trace trace = this.m_traceCollection.GetTraceInfo((ushort) index);
              // IsCurve accepts anything that is neither a spectrum nor an interferogram, and the
              // cast below relies on such traces holding TraceData_FunctionalData.
              if(trace.fShow && IsCurve( trace ))
              {
                  TraceData_FunctionalData functionalData = (TraceData_FunctionalData)trace.data;
                  if (!functionalData.IsEmpty())
                  {
                      int position = (int)count;
                      colors[position] = trace.drawColor;
                      paxis[position] = (short) trace.axis;
                      curves[position] = functionalData.GetDisplayedFunction();
                      ++count;
                  }
              }
              ++index;
            }
            while (index < m_traceCollection.Count());
          }
          // The count is narrowed to ushort, in the same way the loop index is narrowed when
          // traces are read.
          return (ushort) count;
        }

        public ushort GetDataForPlot_Legends(DisplayMode specToShow, LegendShowOptions option, Color[] legendColors, string[] legendStrings)
        {
            uint count = 0;
            uint index = 0;
            if (0 < this.m_traceCollection.Count())
            {
                do
                {
                    Trace trace = this.m_traceCollection.GetTraceInfo((ushort)index);
                    if ( trace.fShow && !trace.data.IsEmpty() )
                    {
                        TraceData data = trace.data;
                        // Functional traces always get a legend entry, while array traces must
                        // match the mode; a mode other than the two checked filters nothing out.
                        bool wrongType = !(data is TraceData_FunctionalData) && ((specToShow == DisplayMode.SHOW_INTERFEROGRAM && !data.IsInterferogram()) || (specToShow == DisplayMode.SHOW_SPECTRUM && !data.IsSpectrum()));
                        if (!wrongType)
                        {
                            int position = (int)count;
                            legendColors[position] = trace.drawColor;
                            legendStrings[position] = GetLegendText(trace, option);
                            ++count;
                        }
                    }
                    ++index;
                }
                while (index < m_traceCollection.Count());
            }
            return (ushort)count;
        }

        /// <summary>
        /// True for any data that reports neither spectrum nor interferogram.
        /// </summary>
        private bool IsCurve(Trace trace)
        {
          return !trace.data.IsSpectrum() && !trace.data.IsInterferogram();
        }

        private string GetLegendText (Trace trace, LegendShowOptions option)
        {
          if (option == LegendShowOptions.LEGEND_NAME)
          {
              // An empty name falls back to LastRealTimeUpdateOption when that is non-null and
              // non-empty, otherwise to "No Name"; for example, name "" and option "Live" give
              // "Live".
              if (trace.data.GetName().Length == 0)
              {
                  if (null != trace.data.LastRealTimeUpdateOption && trace.data.LastRealTimeUpdateOption.Length > 0)
                  {
                      return trace.data.LastRealTimeUpdateOption;
                  }
                  else
                  {
                      return "No Name";
                  }
              }
              return trace.data.GetName();
          }
          else if (option == LegendShowOptions.LEGEND_COMMENT)
            {
                // The same fallback as for names, ending in "No Comment".
                if (trace.data.GetComment().Length == 0)
              {
                  if (null != trace.data.LastRealTimeUpdateOption && trace.data.LastRealTimeUpdateOption.Length > 0)
                  {
                      return trace.data.LastRealTimeUpdateOption;
                  }
                  else
                  {
                      return "No Comment";
                  }
              }
                else
                  return trace.data.GetComment();
            }
          else
          {
            // Any option other than the three handled ones gives an empty string.
            if (option != LegendShowOptions.LEGEND_FILENAME)
              return "";
            if ( trace.data.GetFileName().Length == 0 )
              return "Not Saved File";
            else
                return trace.data.GetFileName();
          }
        }



    }
}
