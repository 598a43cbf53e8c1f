using System;
using System.Drawing;
using System.Windows.Forms;
using FTSCommon;
using DataPlot;

namespace FTSGUI
{
    /// <summary>
    /// Base of the controllers whose analysis covers an x-axis range. The range is kept in the
    /// analysis' user settings (m_analysisType) with its own unit, and is shown and entered in the
    /// current x unit, scaled from the unit's prefix (LimitXInputPrefixOrder) to the shown prefix
    /// (LimitXPrefixOrder). It can be typed in, taken from the two line markers (once or following
    /// them) or from the displayed region.
    /// </summary>
    public abstract class AnalysisController_XAxisRange : AnalysisController_Trace
    {
        public event UserInteractionNotification EnableDisableGetFromMarkerRange;

        protected Type m_analysisType;
        protected int LimitXPrefixOrder;
        protected int LimitXInputPrefixOrder;
        protected LineMarkerCollection m_lineMarkers;
        protected bool m_followMarkers;
        private double m_traceXMin = double.NaN;
        private double m_traceXMax = double.NaN;
        private RectangleF m_displayedRange;

        protected abstract void Recalculate();

        public override void OnTraceChange()
        {
            ISpectrum spectrum = m_model.GetspectrumToAnalyze();
            if (null != spectrum)
            {
                SetCurTraceRange(spectrum.XMin, spectrum.XMax);
            }
            Recalculate();
        }

        public RectangleF DisplayedRange
        {
            set { m_displayedRange = value; }
        }

        protected void SetCurTraceRange(double xMin, double xMax)
        {
            m_traceXMin = Math.Min(xMin, xMax);
            m_traceXMax = Math.Max(xMin, xMax);
        }

        /// <summary>
        /// The stored range; analyses that keep it elsewhere override this.
        /// </summary>
        protected virtual XAxisRange GetLimits()
        {
            return ((ISettingsWithXAxisLimits)uSettings.m_analysisSettings[m_analysisType]).xRange;
        }

        /// <summary>
        /// An unset range (both ends equal) covers the whole analysed trace, so that trace's range
        /// is shown.
        /// </summary>
        private void GetLimitsInXAxisUnit(out double low, out double high)
        {
            GetLimitsIn(uSettings.xAxisUnit, out low, out high);
            ISpectrum spectrum = m_model.GetspectrumToAnalyze();
            if (low == high && null != spectrum && spectrum.Length > 0)
            {
                low = Math.Min(spectrum.XMin, spectrum.XMax);
                high = Math.Max(spectrum.XMin, spectrum.XMax);
            }
        }

        /// <summary>
        /// The stored range in the given unit, low end first; a range that cannot be converted
        /// is taken as it is.
        /// </summary>
        private void GetLimitsIn(Unit unit, out double low, out double high)
        {
            XAxisRange range = GetLimits();
            double a = range.Low, b = range.High;
            try
            {
                a = unit.ConvertValueTo(range.Low, range.Unit.ToInt(), new AtmosphericEnvironment());
                b = unit.ConvertValueTo(range.High, range.Unit.ToInt(), new AtmosphericEnvironment());
            }
            catch (ConversionException)
            {
            }
            low = Math.Min(a, b);
            high = Math.Max(a, b);
        }

        protected double HighLimitX_Value
        {
            get { double low, high; GetLimitsInXAxisUnit(out low, out high); return high; }
        }

        /// <summary>
        /// Stores a range given in the current x unit, without recalculating.
        /// </summary>
        private void StoreLimits(double from, double to)
        {
            StoreLimits(from, to, uSettings.xAxisUnit);
        }

        private void StoreLimits(double from, double to, Unit unit)
        {
            XAxisRange range = new XAxisRange();
            range.Low = Math.Min(from, to);
            range.High = Math.Max(from, to);
            range.Unit = unit.Copy();
            ((ISettingsWithXAxisLimits)uSettings.m_analysisSettings[m_analysisType]).xRange = range;
        }

        public virtual void SetNewRange(double newFrom, double newTo)
        {
            StoreLimits(newFrom, newTo);
            Recalculate();
        }

        /// <summary>
        /// Brings the stored range up to date before a calculation: while following the markers it
        /// takes their positions.
        /// </summary>
        protected void UpdateLimits()
        {
            if (m_followMarkers && AreTwoMarkersShown())
            {
                StoreLimits(m_lineMarkers[0].Position, m_lineMarkers[1].Position);
            }
        }

        /// <summary>
        /// The stored range carries its own unit, so it is converted from that unit (rather than
        /// oldUnit, the unit of the last result) into the new one. The traces are already in the
        /// new unit, so the selectors' bounds are taken from the analysed trace again.
        /// </summary>
        protected void ChangeUnitOfLimits(Unit newUnit, Unit oldUnit)
        {
            double low, high;
            GetLimitsIn(newUnit, out low, out high);
            StoreLimits(low, high, newUnit);
            ISpectrum spectrum = m_model.GetspectrumToAnalyze();
            if (null != spectrum && spectrum.Length > 0)
            {
                SetCurTraceRange(spectrum.XMin, spectrum.XMax);
            }
            UpdateCurrentPrefixOrder();
        }

        public virtual void UpdateCurrentPrefixOrder()
        {
        }

        public virtual string GetRangeLabel()
        {
            return "Range [" + uSettings.xAxisUnit + "]";
        }

        public void SetupXAxisRangeSelectors(NumericUpDown nudFrom, NumericUpDown nudTo)
        {
            SetupLowerLimitSelector(nudFrom);
            SetupUpperLimitSelector(nudTo);
        }

        public void SetupLowerLimitSelector(NumericUpDown nud)
        {
            double low, high;
            GetLimitsInXAxisUnit(out low, out high);
            SetupLimitSelector(nud, low);
        }

        public void SetupUpperLimitSelector(NumericUpDown nud)
        {
            double low, high;
            GetLimitsInXAxisUnit(out low, out high);
            SetupLimitSelector(nud, high);
        }

        /// <summary>
        /// Shows a limit with the chosen prefix; the selector is bounded by the analysed trace's range.
        /// </summary>
        private void SetupLimitSelector(NumericUpDown nud, double value)
        {
            UpdateCurrentPrefixOrder();
            double factor = Math.Pow(10.0, LimitXInputPrefixOrder - LimitXPrefixOrder);
            bool knownTrace = !double.IsNaN(m_traceXMin);
            nud.Minimum = (decimal)(knownTrace ? m_traceXMin * factor : -1e9);
            nud.Maximum = (decimal)(knownTrace ? m_traceXMax * factor : 1e9);
            nud.DecimalPlaces = 3;
            WinFormUtil.SetValueOfNud(nud, (decimal)(value * factor));
        }

        public void OnChangeLowerLimit(double newLimit)
        {
            double low, high;
            GetLimitsInXAxisUnit(out low, out high);
            SetNewRange(newLimit * Math.Pow(10.0, LimitXPrefixOrder - LimitXInputPrefixOrder), high);
        }

        public void OnChangeUpperLimit(double newLimit)
        {
            double low, high;
            GetLimitsInXAxisUnit(out low, out high);
            SetNewRange(low, newLimit * Math.Pow(10.0, LimitXPrefixOrder - LimitXInputPrefixOrder));
        }

        public void RegisterMarkers(LineMarkerCollection markers)
        {
            m_lineMarkers = markers;
            for (int i = 0; i < markers.Count(); i++)
            {
                markers[i].OnLineMarkerValueChanged -= OnMarkerMoved;
                markers[i].OnLineMarkerValueChanged += OnMarkerMoved;
            }
            if (null != EnableDisableGetFromMarkerRange)
            {
                EnableDisableGetFromMarkerRange();
            }
        }

        private void OnMarkerMoved(double newPosition)
        {
            if (m_followMarkers)
            {
                GetLimitFromMarkers();
            }
            if (null != EnableDisableGetFromMarkerRange)
            {
                EnableDisableGetFromMarkerRange();
            }
        }

        protected bool AreTwoMarkersShown()
        {
            return (null != m_lineMarkers) && m_lineMarkers[0].Show && m_lineMarkers[1].Show;
        }

        public virtual bool EnableGetFromMarkers()
        {
            return AreTwoMarkersShown();
        }

        public virtual bool EnableGetFromDisplayRange()
        {
            return true;
        }

        public void GetLimitFromMarkers()
        {
            if (AreTwoMarkersShown())
            {
                SetNewRange(m_lineMarkers[0].Position, m_lineMarkers[1].Position);
            }
        }

        public void GetLimitFromDisplayedRegion()
        {
            SetNewRange(m_displayedRange.Left, m_displayedRange.Right);
        }

        public void EnableFollowMarkers(bool follow)
        {
            m_followMarkers = follow;
        }
    }
}
