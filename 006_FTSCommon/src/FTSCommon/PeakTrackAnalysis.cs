/*
 * ExtremePointAnalysis runs a spectrum search that subclasses implement in CallFTSLibSearch, and
 * PeakTrackAnalysis supplies a PeakTrackData result sorted by power. SetArrayData stores the
 * spectrum to analyze and the displayed x and y units. RunAnalysis calls DoSearch, which runs
 * SetupData and CalculateIndexRange and then searches between m_startIndex and m_stopIndex. The
 * result is first given the analyzed data's units, filled by the subclass, stamped with time and
 * parameters, and then converted to the saved displayed units. Thresholds and strength limits come
 * from m_analysisSetup.
 */
using System;
using System.Drawing;
using System.Runtime.InteropServices;

namespace FTSCommon
{
	public abstract partial class ExtremePointAnalysis : AnalysisOnArrayData, IAnalysisWithXLimits, IAnalysisWithThreshold, IAnalysisWithStrengthLimit
	{
		/// <summary>
		/// oldUnit is the displayed spectrum's y unit, and displayedUnit is the stored spectrum's y
		/// unit. When the displayed unit is normalized, a clone of the spectrum is converted to the
		/// displayed x unit and to the normalized equivalent of the spectrum's y unit, and the
		/// clone is analyzed; the source spectrum is not changed. Otherwise the spectrum itself is
		/// passed on.
		/// </summary>
		public override void SetArrayData(TraceData_ArrayData data)
		{
			Unit oldUnit = Unit.Create ((int)data.GetDisplayedSpectrum().yAxisUnit);
			Unit displayedUnit = Unit.Create ((int)data.GetSpectrum().yAxisUnit);
			if (oldUnit.IsNormalized()) {
				ISpectrum newArrayData = data.GetSpectrum().Clone();
				Unit.Create ((int)data.GetDisplayedSpectrum().xAxisUnit).ConvertSpectrumTo (newArrayData);
				new UnitConversions().GetNormalizedEquivalent(displayedUnit).ConvertSpectrumTo (newArrayData);
				this.SetData (newArrayData);
			}
			else {
				this.SetData (data.GetSpectrum());
			}
			
			// DoSearch converts its result to these saved units at the end.
			this.m_displayedXAxisUnit = Unit.Create ((int)data.GetDisplayedSpectrum().xAxisUnit);
			this.m_displayedYAxisUnit = oldUnit;
			this.SetScalingFactors (data.Offset, data.ScaleFactor);
		}
		
		public override void RunAnalysis ()
		{
			this.DoSearch();
		}
		
		/// <summary>
		/// A null trace is rejected, and so is an array trace with an empty spectrum. Any other
		/// non-null trace, including one that is not array data, is accepted.
		/// </summary>
		[return: MarshalAs(UnmanagedType.U1)]
		public override bool IsValidInputTrace(TraceData trace)
		{
			if (trace != null) {
				TraceData_ArrayData datas = trace as TraceData_ArrayData;
				if (datas != null && datas.GetSpectrum().Length <= 0) {
					return false;
				}
				return true;
			}
			return false;
		}

		/// <summary>
		/// This property and the two after it read and write m_analysisSetup directly; they keep no
		/// copy.
		/// </summary>
		public virtual XAxisRange Range
		{
			get
			{
				return this.m_analysisSetup.xAxisRange;
			}
			set
			{
				this.m_analysisSetup.xAxisRange = value;
			}
		}

		public virtual PhyscialValue MinStrength
		{
			get
			{
				return this.m_analysisSetup.strengthLimit;
			}
			set
			{
				this.m_analysisSetup.strengthLimit = value;
			}
		}

		public virtual PhyscialValue Threshold
		{
			get
			{
				return this.m_analysisSetup.yThreshold;
			}
			set
			{
				this.m_analysisSetup.yThreshold = value;
			}
		}

		public void SetSortOption_IncreasingPower()
		{
            // 2 is the power sort code and 1 the position sort code. The shown code only stores
            // them in sortOption.
            this.sortOption = 2;
		}
		
		public void SetSortOption_IncreasingPosition()
		{
			this.sortOption = 1;
		}
		
		public unsafe void DoSearch(uint startIdx, uint stopIdx)
		{            
            // Clearing comes before the checks, so an exception leaves an empty result rather than
            // the previous search.
            this.searchResult.Clear();
			this.searchResult.analyzedTrace = this.Setup.TraceIndex;

			if (null == this.m_analyzedData.GetSpectralData()) {
				throw new ArgumentNullException("NULL data passed to ExtremePointAnalysis::DoSearch.");
			}
			// Only an x array or a linear axis (xMin..xMax, as acquired spectra have) is accepted;
			// the exception type does not describe this check well.
			if (this.m_analyzedData.xValueFormat != ValueFormat.VALUE_FORMAT_ARRAY && this.m_analyzedData.xValueFormat != ValueFormat.VALUE_FORMAT_MIN_MAX) {
				throw new ArgumentNullException("ExtremePointAnalysis not initialized with data before calling DoSearch");
			}
            this.searchResult.SetXAxisUnit( Unit.Create((int)this.m_analyzedData.xAxisUnit));
            this.searchResult.SetYAxisUnit( Unit.Create((int)this.m_analyzedData.yAxisUnit));
            this.searchResult.SpectrumEnvironment = new AtmosphericEnvironment(this.m_analyzedData);
			
			this.CallFTSLibSearch(startIdx, stopIdx);
			
			// Timestamp and parameters are set while the result is still in the data's units.
			this.SetTimeStamp(this.searchResult);
			this.SetParametersUsed(this.searchResult);

            this.searchResult.SetXAxisUnit(this.m_displayedXAxisUnit);
            this.searchResult.SetYAxisUnit(this.m_displayedYAxisUnit);
		}
		
        public void DoSearch()
		{
			this.SetupData();
			this.CalculateIndexRange();
            // m_startIndex and m_stopIndex are filled by CalculateIndexRange in the call just
            // before this one.
            this.DoSearch (m_startIndex, m_stopIndex);
		}

		protected abstract void CallFTSLibSearch(uint startIdx, uint stopIdx);

		protected void SetParametersUsed(ExtremePointAnalysisResult result)
		{
			result.threshold = this.GetThreshold();
			result.minPeakHeight_dB = this.GetMinStrength();
		}
		
		/// <summary>
		/// Units are compared by ToInt. When they differ, the threshold is converted from its own
		/// unit to the data's y unit. If that conversion fails, the setup's threshold unit is
		/// overwritten with the data's unit and the number is kept; for example, 0.001 mW becomes
		/// 0.001 in the data's unit, and the setting stays changed afterwards.
		/// </summary>
		protected double GetThreshold()
		{
			if ((int)m_analyzedData.yAxisUnit == m_analysisSetup.yThreshold.Unit.ToInt()) {
				return m_analysisSetup.yThreshold.Value;
			}
			else {
				Unit fromUnit = Unit.Create ((int)m_analyzedData.yAxisUnit);
				try {
					TraceAnalysisSettings thr = m_analysisSetup;
					return fromUnit.ConvertValueTo (thr.yThreshold.Value, thr.yThreshold.Unit, new AtmosphericEnvironment());
				}
				catch (ConversionException){
					m_analysisSetup.yThreshold.Unit = fromUnit;
					return m_analysisSetup.yThreshold.Value;
				}
			}
		}
		
		protected float GetMinStrength ()
		{
			// The strength limit is narrowed to float.
			return (float)m_analysisSetup.strengthLimit.Value;
		}
		
		
		protected uint sortOption;
		protected ExtremePointAnalysisResult searchResult;
		
		protected uint m_startIndex;
		protected uint m_stopIndex;
		protected Unit m_displayedXAxisUnit;
		protected Unit m_displayedYAxisUnit;

		/// <summary>
		/// Used as the capacity of the PeakTrackData created in the constructor.
		/// </summary>
		protected static int MAX_EXTREMEPOINT_NUM = 2048;
	}
				
	
	
	public partial class PeakTrackAnalysis : ExtremePointAnalysis
	{
		public PeakTrackAnalysis()
		{
			// Sets the result type, and the sort defaults to increasing power.
			this.searchResult = new PeakTrackData(ExtremePointAnalysis.MAX_EXTREMEPOINT_NUM);
			this.SetSortOption_IncreasingPower();
		}

		/// <summary>
		/// Skips SetupData and CalculateIndexRange, so the caller supplies the index range.
		/// </summary>
		public void FindPeaks (uint startIdx, uint stopIdx)
		{
			this.DoSearch (startIdx, stopIdx);
		}

		public PeakTrackData peakData
		{
			// Returns null when searchResult is not a PeakTrackData. The setter accepts any
			// PeakTrackData, including null, whereas Result's setter rejects null.
			get {return this.searchResult as PeakTrackData;}
			set {this.searchResult = value;}
		}

		public override string Name
		{
			get {return "Peak Track Analysis";}
		}

		public override Image Icon
		{
			get {return null;}
		}

		public override string Description 
		{
			get {return "Locates Peaks in a Spectrum";}
		}
		
		public override AnalysisResult Result
		{
			get {
				// When no result is stored, a new empty PeakTrackData is returned on every call
				// and is not kept.
				return this.searchResult ?? new PeakTrackData();
			}
			set {
				PeakTrackData ptData = value as PeakTrackData;
				if (null == ptData) {
                    throw new ArgumentException("Illegal type of AnalysisResult passed to PeakTrackData::Result::set.");
				}
				this.searchResult = ptData;
			}
		}
	}
}
