/*
 * Keeps the plot data for a time-series panel as raw float pointer arrays, plus parallel length,
 * color, axis and option arrays, and hands them to a LinePlotControl in a single RegisterData
 * call. It also keeps a running mean and variance to format as text. Both the finalizer and
 * Dispose end in DestroyValueBuffer. Clear and ClearData reset the sample count and the
 * statistics, but they leave the buffers alone.
 */
namespace FTSGUI
{
    using FTSCommon;
    using FTSTimeSeries;
    using LinePlot;
    using System;
    using System.Drawing;
    using System.Globalization;
    using System.Windows.Forms;
    using DortaTo;

    public unsafe partial class TimeSeriesPanel_Controller : IDisposable
    {
        /// <summary>
        /// Pointer-to-pointer buffers for X and Y values. They go to the graph together with len,
        /// axes, colors, options and m_parameterNum as the series count.
        /// </summary>
        protected float** xValues; 
        protected float** yValues; 
        protected uint m_dataSumLength; 
        protected uint m_parameterNum; 
        protected uint m_allocatedParameterNum;  
        protected uint allocatedArraySize;
        protected IncrementalMeanAndVariance m_statistics;
        protected Unit m_yAxisUnit;
        protected Color graphColor;
        protected uint[] len; 
        protected Color[] colors; 
        protected short[] axes; 
        protected uint[] options; 

        public TimeSeriesPanel_Controller()
        {
            m_statistics = new IncrementalMeanAndVariance();

            Color cBlack = Color.Black;
            this.graphColor = cBlack;

        }
        
        /// <summary>
        /// Runs only if Dispose was not called, because Dispose suppresses finalization.
        /// </summary>
        ~TimeSeriesPanel_Controller()
        {
            DestroyValueBuffer();
        }

        //
        // Properties

        public Color ForegroundColor
        {
            get { return this.graphColor; }
            // Also recolours every series already in colors, so the next redraw uses the new
            // colour. While colors is null, only the stored value changes.
            set
            {
                this.graphColor = value;

                if (null != this.colors)
                {
                    for (int i = 0; i < this.colors.Length; ++i)
                    {
                        this.colors[i] = this.graphColor;
                    }
                }
            }
        }

        public Unit YAxisUnit
        {
            get { return this.m_yAxisUnit; }
            set { this.m_yAxisUnit = value; }
        }

        //
        // public methods

        public void Clear()
        {
            this.m_dataSumLength = 0;

            // A new accumulator is used instead of a reset, so the mean, variance and count all
            // restart at zero together.
            this.m_statistics = new IncrementalMeanAndVariance();
        }

        public void RegisterDataWithGraph(LinePlotControl graph, bool isShowingFullDisplay)
        {
            // The uint series count is cast to int for the plot API.
            graph.RegisterData(xValues, yValues, (int)m_parameterNum, len, axes, colors, options, isShowingFullDisplay, true);
        }

        public string FormatValueNum()
        {
            // The "D" format with the invariant culture gives bare digits, for example 1234
            // becomes "1234" with no group separator.
            return this.m_statistics.Length().ToString("D", CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Works out the digit count passed to NumberFormat from the size of the mean and of the
        /// spread. For example, mean 123.456 and stddev 0.05: log10(0.05) is about -1.30, floor -2,
        /// so integralDigits = 4; ceil(log10 123.456) = 3, so the count is max(1, 3 + 4) = 7. If
        /// the mean is near zero, the default of 2 is kept.
        /// </summary>
        public string FormatMeanValue()
        {
            int fractionalDigits = 2, integralDigits;
            double mean, stddev;
            double log_stddev, fractionalDigits_stddev = 0, log_mean;

            mean = this.m_statistics.GetMean();
            stddev = Math.Sqrt(this.m_statistics.GetVariance());


            // A zero spread leaves the log at 0, so integralDigits becomes 2.
            if (Math.Abs(stddev) > float.Epsilon)
                fractionalDigits_stddev = Math.Log10(Math.Abs(stddev));

            if (Math.Abs(mean) > float.Epsilon)
            {
                log_mean = Math.Log10(Math.Abs(mean));

                // A large spread adds no digits. For example, mean 5000 and stddev 300 give just
                // ceil(3.70) = 4.
                if (Math.Abs(stddev) >= 1e2)   // then precision shouldn't be displayed
                {
                    integralDigits = 0;
                }
                else
                {
                    integralDigits = 2 - (int)(Math.Floor(fractionalDigits_stddev));
                }

                fractionalDigits = Math.Max(1, (int)(Math.Ceiling(log_mean)) + integralDigits);
            }

            if (this.m_yAxisUnit.CanUseSIPrefix())
            {
                return NumberFormat.FormatValue((float)(this.m_statistics.GetMean()), this.m_yAxisUnit, (uint)fractionalDigits);
            }
            else
            {
                // For units without an SI prefix, the first element of the split value/unit result
                // is used.
                return NumberFormat.FormatValue_SeparateUnit((float)(this.m_statistics.GetMean()), this.m_yAxisUnit, (uint)fractionalDigits)[0];
            }

        }

        public string FormatStandardDeviation()
        {
            double stddev = Math.Sqrt(this.m_statistics.GetVariance());

            if (this.m_yAxisUnit.CanUseSIPrefix())
            {
                // No digit count is passed here, so NumberFormat's default applies.
                return NumberFormat.FormatValue((float)(stddev), this.m_yAxisUnit);
            }
            else
            {
                return NumberFormat.FormatValue_SeparateUnit((float)(stddev), this.m_yAxisUnit)[0];
            }
        }

        //
        // protected methods

        protected void ClearData()
        {
            this.m_dataSumLength = 0;

            m_statistics = new IncrementalMeanAndVariance();
        }

        //
        // IDisposable

        [System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]    // Memory heap might be corrupted, access violations counted.
        protected virtual void Dispose(bool disposing)
        {
            DestroyValueBuffer();
        }

        public void Dispose()
        {
            Dispose(true);

            // Stops the finalizer from reaching DestroyValueBuffer a second time after an explicit
            // Dispose.
            GC.SuppressFinalize(this);
        }
    }
}
