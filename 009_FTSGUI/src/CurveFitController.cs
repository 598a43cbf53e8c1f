/*
 * Fits a Gaussian, Lorentzian or polynomial curve to part of the active trace and stores the
 * fitted function in an output trace. DoTraceMath checks the active trace, runs the dialog, pushes
 * undo, fits and writes the result. GetUserInput turns the chosen region into an inclusive
 * sample-index range on the displayed spectrum captured at RegisterTraces, and DoFit hands the
 * data and that range to a curve-fitting object. For fixed markers the data is instead a small
 * spectrum built from the markers, with a range covering all of them.
 */
using System;
using DortaTo;
using FTSCommon;
using DataPlot;
using LinePlot;
using GraphAxes;

namespace FTSGUI
{
	/// <summary>
	/// A controller class for curve-fitting operations.
	/// </summary>
	internal class CurveFitController : ManualTraceMathManipulationController_XAxisRegion
	{
		public enum FIT_REGION_OPTION
		{
			DATA_ENTIRE_TRACE,
			DATA_DISPLAYED_TRACE,
			DATA_TRACE_BETWEEN_MARKERS,
			DATA_USER_DEFINED_RANGE,
			DATA_FIXED_MARKERS
		}

		/// <summary>
		/// Captured when traces are registered; GetUserInput maps x positions to sample indices on
		/// this spectrum.
		/// </summary>
		protected FTSCommon.ISpectrum m_activeTrace;

		// After confirmation
		protected Int32 m_curveTypeIdx;
		/// <summary>
		/// Read by SetupDataForFit to choose between building data from the fixed markers and using
		/// the active trace's array data.
		/// </summary>
		protected FIT_REGION_OPTION m_dataRegionOption;
		protected FTSCommon.TraceData_FunctionalData m_fittedCurve;

		// (not necessarily after confirmation)
		protected Int32 m_selectedLowIndeX;			// for curve fiting region: trace vs. current region
		protected Int32 m_selectedHighIndeX;		// for curve fiting region: trace vs. current region
		protected FTSCommon.ISpectrum m_spectrumFromFixedMarkers;


		#region Methods to Setup Required Traces.
		override public void RegisterTraces(FTSCommon.TraceCollection t)
		{
			base.RegisterTraces(t);
			m_activeTrace = t.GetDisplayedSpectrum(t.ActiveTraceIdx);
		}
		#endregion Methods to Setup Required Traces.



		public String[] GetCurveTypes()
		{
			// The position in this list is the curve type index used by DoFit: 0 and 1 are the
			// peak shapes, and any index k from 2 on is a polynomial of order k - 2.
			String [] rval = {
				"Gaussian",
				"Lorentzian",
				"0th order Polynomial",
				"1st order Polynomial",
				"2nd order Polynomial",
				"3rd order Polynomial",
				"4rth order Polynomial"};
			return rval;
		}


		public String[] GetPossibleOutputTraces()
		{
			String[] traceNames = new String[bcj.Count()];
			for (UInt16 i = 0; i < bcj.Count(); i++)
			{
				traceNames[i] = "Trace " + FTSCommon.Trace.GetLetterStringFromIndex(i);
			}
			return traceNames;
		}

		public Boolean EnableGetFromFixedMarkers()
		{
			return (null != m_fixedMarkers && this.m_fixedMarkers.Count > 0);
		}

		public Boolean EnableGetFromMovableMarkers()
		{
			// Requires both line markers, at positions 0 and 1, to be shown.
			return (null != this.m_lineMarkers && this.m_lineMarkers[0].Show && this.m_lineMarkers[1].Show);
		}

		public float GetXMin()
		{
			return (float)bcj.GetTraceData(bcj.ActiveTraceIdx).XMin();
		}

		public float GetXMax()
		{
			return (float)bcj.GetTraceData(bcj.ActiveTraceIdx).XMax();
		}

		public String GetXAxisUnit()
		{
			return this.bcj.GetTraceData(bcj.ActiveTraceIdx).GetXAxisUnit().ToString();
		}

		public int GetAvailableOutputTrace()
		{
			UInt32 i;
			// Returns the index of the first empty trace, or -1 when every trace holds data.
			for (i = 0; i < bcj.Count(); ++i)
			{
				if (this.bcj.IsEmpty((UInt16)i))
					return (int)i;
			}
			return -1;
		}

		public void DoFit()
		{
			FTSCommon.CurveFitting fit = new FTSCommon.CurveFitting();
			SetupDataForFit(fit);

			// Example: index 5, "3rd order Polynomial", reaches the default case and fits a
			// polynomial of order 3; a negative index is rejected before any fit runs.
			switch (this.m_curveTypeIdx)
			{
				case 0:
					DoGaussianFit(fit);
					break;
				case 1:
					DoLorentzianFit(fit);
					break;
				default:
					if (this.m_curveTypeIdx < 0)
						throw new ArgumentException("Illegal curve type option to CurveFitController");
					DoPolynomialFit(fit);
					break;
			}
		}

		#region Overrides over parent's methods
		protected override void DoTraceMath()
		{
			CheckInputData();
			GetUserInput();
			// Undo is pushed after the dialog is confirmed and before fitting, so it is in place
			// before the output trace is overwritten.
			PushUndo();
			this.DoFit();
			this.bcj.SetData(this.m_outputTrace, this.m_fittedCurve );

			GenerateSuccessStatusMessage();
			this.m_gui.OnRawTraceLoaded(m_outputTrace, false);
			this.m_gui.ShowStatusMessage(m_statusMessage);
		}

		protected override void CheckInputData()
		{
			AssertActiveTraceIsNotEmpty();
			AssertActiveTraceIsNotFunction();
		}

		protected override void GetUserInput()
		{
			CurveFitDialog dlg = new CurveFitDialog(this);
			dlg.spec = m_activeTrace;
			if (System.Windows.Forms.DialogResult.OK != dlg.ShowDialog())
				throw new OperationCanceledException();

			this.m_outputTrace = (UInt16)dlg.OutputIndex;

			m_dataRegionOption = dlg.RegionOption;
			// Each x-based case orders its two indices with Min and Max, so low is never above
			// high whichever x value came first.
			switch (dlg.RegionOption)
			{
				case FIT_REGION_OPTION.DATA_ENTIRE_TRACE:
					m_selectedLowIndeX = 0;
					// For the entire trace the high index is the last sample, an inclusive index
					// like the marker cases give.
					m_selectedHighIndeX = (Int32)(m_activeTrace.Length) - 1;
					break;
				case FIT_REGION_OPTION.DATA_USER_DEFINED_RANGE:
					{
						// The dialog gives the range as x values of the trace.
						Int32 t1 = (Int32)this.m_activeTrace.GetIndexAtX(dlg.UserDefinedRegion_LowIndex);
						Int32 t2 = (Int32)this.m_activeTrace.GetIndexAtX(dlg.UserDefinedRegion_HighIndex);
						this.m_selectedLowIndeX = Math.Min(t1, t2);
						this.m_selectedHighIndeX = Math.Max(t1, t2);
					}
					break;
				case FIT_REGION_OPTION.DATA_TRACE_BETWEEN_MARKERS:
					{
						// it's assumed that the markers must have been enabled, or else we wouldn't have gotten here...
						Int32 t1 = (Int32)this.m_activeTrace.GetIndexAtX(this.m_lineMarkers[0].Position);
						Int32 t2 = (Int32)this.m_activeTrace.GetIndexAtX(this.m_lineMarkers[1].Position);
						this.m_selectedLowIndeX = Math.Min(t1, t2);
						this.m_selectedHighIndeX = Math.Max(t1, t2);
					}
					break;
				case FIT_REGION_OPTION.DATA_DISPLAYED_TRACE:
					{
						// Uses the displayed zoom range from the registered display settings.
						Int32 t1 = (Int32)this.m_activeTrace.GetIndexAtX(this.m_displaySettings.zoomRangeX.min);
						Int32 t2 = (Int32)this.m_activeTrace.GetIndexAtX(this.m_displaySettings.zoomRangeX.max);
						this.m_selectedLowIndeX = Math.Min(t1, t2);
						this.m_selectedHighIndeX = Math.Max(t1, t2);
					}
					break;
				case FIT_REGION_OPTION.DATA_FIXED_MARKERS:
					// These are placeholders; SetupDataForFit replaces them with 0 and the marker
					// count minus one.
					this.m_selectedLowIndeX = 0;
					this.m_selectedHighIndeX = 0;
					break;
				default:
					throw new NotImplementedException("An unknown region type was selected in the dialog.");
			}

			m_curveTypeIdx = dlg.CurveTypeIndex;
		}

		protected override void GenerateSuccessStatusMessage()
		{
			m_statusMessage = String.Format("Fit done. Retrieved parameters: {0:S}.", this.bcj.ToString(m_outputTrace));
		}

		protected override void GenerateFailureStatusMessage(Exception x)
		{
			this.m_statusMessage = String.Format("Fit Failed: {0:S}.", x.Message);
		}

		protected override FTSTraceMath.TraceMath GetOperator()
		{
			throw new NotImplementedException();
		}
		#endregion Overrides over parent's methods


		#region Local Methods
		protected void SetPropertiesOfFittedCurve(FTSCommon.CurveFitting fit)
		{
			// Relabels the fitted curve's axes with the units of the data that was fitted.
			this.m_fittedCurve.ReInterpretXAxisUnit(fit.XAxisUnitOfInputData());
			this.m_fittedCurve.ReInterpretYAxisUnit(fit.YAxisUnitOfInputData());
		}

		protected void DoGaussianFit(FTSCommon.CurveFitting fit)
		{
			DortaTo.MathFunction fitted = fit.FitGaussian((UInt32)this.m_selectedLowIndeX, (UInt32)this.m_selectedHighIndeX);
			this.m_fittedCurve = FTSCommon.TraceData_FunctionalData.Create(fitted);
			SetPropertiesOfFittedCurve(fit);
		}

		protected void DoLorentzianFit(FTSCommon.CurveFitting fit)
		{
			DortaTo.MathFunction fitted = fit.FitLorentzian((UInt32)this.m_selectedLowIndeX, (UInt32)this.m_selectedHighIndeX);
			this.m_fittedCurve = FTSCommon.TraceData_FunctionalData.Create(fitted);
			SetPropertiesOfFittedCurve(fit);
		}

		protected void DoPolynomialFit(FTSCommon.CurveFitting fit)
		{
			DortaTo.MathFunction fitted;
			// Example: index 2 gives order 0, index 6 gives order 4.
			int order = this.m_curveTypeIdx - 2;
			fitted = fit.FitPolynomial((UInt32)this.m_selectedLowIndeX, (UInt32)this.m_selectedHighIndeX, (UInt32)order);
			this.m_fittedCurve = FTSCommon.TraceData_FunctionalData.Create(fitted);
			SetPropertiesOfFittedCurve(fit);
		}

		protected void SetupDataForFit(FTSCommon.CurveFitting fit)
		{
			// Fixed markers become a small spectrum of their own, one point per marker with its
			// level as the y value and its position in the x array.
			if (this.m_dataRegionOption == FIT_REGION_OPTION.DATA_FIXED_MARKERS)
			{

				int i;
				int index;
				this.m_spectrumFromFixedMarkers = new FTSCommon.Spectrum((UInt32)this.m_fixedMarkers.Count, true, false);
				this.m_spectrumFromFixedMarkers.Length = (UInt32)this.m_fixedMarkers.Count;
				this.m_spectrumFromFixedMarkers.xValueFormat = FTSCommon.ValueFormat.VALUE_FORMAT_ARRAY;
				// Seeds the extremes with the first marker; the loop then compares every marker,
				// the first included.
				double xMin = this.m_fixedMarkers.position[0];
				double xMax = this.m_fixedMarkers.position[0];

				// Each row holds one marker's position and level, so sorting on column 0 keeps
				// each level with its position.
				double[,] sorting = new double[this.m_fixedMarkers.Count, 2];
				for (i = 0; i < this.m_fixedMarkers.Count; i++)
				{
					xMin = Math.Min(xMin, this.m_fixedMarkers.position[i]);
					xMax = Math.Max(xMax, this.m_fixedMarkers.position[i]);
					sorting[i, 0] = this.m_fixedMarkers.position[i];
					sorting[i, 1] = this.m_fixedMarkers.level[i];
				}
				FTSCommon.RectangularArraySorter sorter = new RectangularArraySorter(sorting);
				sorter.SetColumnToSortBy(0);
				sorter.DoSort();

				int cnt = this.m_fixedMarkers.Count - 1;
				index = 0;
				// Rows are copied last to first, so point k receives sorted row Count-1-k; with
				// three markers, row 2 becomes point 0 and row 0 becomes point 2.
				for (i = cnt; i >= 0; --i)
				{
					this.m_spectrumFromFixedMarkers.set_X((UInt32)index, (Single)sorting[i, 0]);
					this.m_spectrumFromFixedMarkers.set_Value((UInt32)index, (Single)sorting[i, 1]);
					++index;
				}

				// XMin and XMax come from the scan over all markers, so they do not depend on the
				// point order.
				this.m_spectrumFromFixedMarkers.XMin = xMin;
				this.m_spectrumFromFixedMarkers.XMax = xMax;
				this.m_selectedLowIndeX = 0;
				this.m_selectedHighIndeX = this.m_fixedMarkers.Count - 1;
				fit.SetData(this.m_spectrumFromFixedMarkers);
			}
			else
			{
				// Other region options fit the active trace's array data, and the index range from
				// GetUserInput selects the part used.
				fit.SetArrayData((FTSCommon.TraceData_ArrayData)this.bcj.GetTraceData(this.bcj.ActiveTraceIdx));
			}
		}
		#endregion Local Methods
	};
} // namespace FTSGUI
