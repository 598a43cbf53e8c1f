/*
 * Connects the wavemeter analysis model to its view. When a trace or the active device changes,
 * and wavemeter analysis is enabled, it refreshes the model's result, derives an error message and
 * the SI prefix order used for display, flags a redraw and asks the view to update. Averaging and
 * decimal choices are read from and written to the shared WavemeterAnalysisSettings entry in
 * uSettings. The shown value and its error are rescaled by the difference between the chosen
 * prefix order and the unit's own order, so UpdateValuePrefix must run before the base class
 * formats either of them.
 */
using System;
using System.Windows.Forms;
using FTSCommon;

namespace FTSGUI
{
	internal class AnalysisController_WavelengthMeter: AnalysisController_InterferogramAnalysis
	{
		public AnalysisController_WavelengthMeter(AnalysisView A_0, AnalysisManager A_1)
		{
			m_model = A_1;
			m_view = A_0;

			AverageNum_Min = 1.0;
			AverageNum_Max = 1E9;
			m_errorMessage = null;
			m_displayDecimals = AUTO_DETERMINE_DECIMALS;
			m_displayNeedsRedraw = true;
		}

		/// <summary>
		/// The steps run in a fixed order. The model is updated first, then the error message and
		/// prefix are derived from the fresh result, and only then is the view redrawn. If
		/// wavemeter analysis is disabled, nothing is refreshed.
		/// </summary>
		public override void OnTraceChange()
		{
			if (m_model.IsEnabled_Wavemeter())
			{
				m_model.Update_Wavemeter();
				UpdateErrorMessage();
				UpdateValuePrefix();
				m_displayNeedsRedraw = true;

				m_view.UpdateOptions();
				m_view.UpdateResult();
			}
		}

		public override void OnActiveDeviceChange()
		{
			OnTraceChange();
		}


		public override void SetupAverageSelector( NumericUpDown A_0 )
		{
			// The range is set before Value, because NumericUpDown throws if Value lies outside
			// Minimum and Maximum.
			decimal totalDecimal = (decimal)AverageNum_Max;
			A_0.Maximum = totalDecimal;
			decimal minimumDecimal = (decimal)AverageNum_Min;
			A_0.Minimum = minimumDecimal;

			decimal averageDecimal = (decimal)WavemeterSettings.averageNum;
			A_0.Value = averageDecimal;
		}


		public override void AverageNumChanged( double newAverage )
		{
			// The cast to uint drops any fraction, so 3.7 is stored as 3.
			WavemeterSettings.averageNum = (uint)newAverage;
		}



		public override void UserChangedDisplayDecimals( int selectionOption )
		{
			// Index 0, or anything below it, selects automatic decimals and leaves the stored
			// setting untouched. Index n selects n-1 decimals, so 3 gives 2. This is the inverse
			// of SetupDecimalsSelector in the base class.
			if ( selectionOption <= 0 )
			{
				m_displayDecimals = AUTO_DETERMINE_DECIMALS;
				m_displayNeedsRedraw = true;
			}
			else
			{
				int decimalCount = selectionOption - 1;
				m_displayDecimals = decimalCount;
				m_displayNeedsRedraw = true;
				WavemeterSettings.displayDecimals = decimalCount;
			}

			UpdateView();
		}

		public override void ClearAverage()
		{
			m_model.m_wavemeterData.Clear();
		}

		public void OnXAxisUnitChange(Unit newUnit)
		{
			//convert unit from old window to new window. do this explicitly => the display should not change until new calc results become available
			m_model.m_wavemeterData.SetXAxisUnit(newUnit, new AtmosphericEnvironment());
			UpdateValuePrefix();
			m_displayNeedsRedraw = true;

			m_view.UpdateOptions();
			m_view.UpdateResult();
		}

		public override bool IsValidValue()
		{
			// A negative value marks "no data", as UpdateErrorMessage shows. Such a value, an
			// infinite value or a unit not legal for a spectrum x-axis makes the result invalid.
			return (!(m_model.m_wavemeterData.value < 0) && 
				!Double.IsPositiveInfinity(m_model.m_wavemeterData.value) && 
				!Double.IsNegativeInfinity(m_model.m_wavemeterData.value) &&
				UnitProperties.IsLegalSpectrumXaxisUnit(m_model.m_wavemeterData.xAxisUnit));
		}

		public override string GetUnitString()
		{
			// Wavenumbers are always shown as cm-1 with no SI prefix. Every other unit gets the
			// prefix for m_currentPrefixOrder in front of its unprefixed name.
			if(m_model.m_wavemeterData.xAxisUnit.Equals(new Unit_X_wavenumbers()))
			{
				return "cm-1";
			}
			string unitString = m_model.m_wavemeterData.xAxisUnit.ToString_NoPrefix();
			return Unit.GetSIPrefix( (int)m_currentPrefixOrder ) + unitString;
		}

		public override Unit GetUnit()
		{
			return m_model.m_wavemeterData.xAxisUnit;
		}

		public override int AverageNum()
		{
			return (int)m_model.m_wavemeterData.averageNum;
		}

		public override string GetAnalyzedDevice()
		{
			return m_model.m_wavemeterData.AnalyzedDevice;
		}

		protected WavemeterAnalysisSettings WavemeterSettings
		{
			get 
			{
				// The settings object is looked up by analysis type. The as cast yields null if
				// the entry has another type.
				return uSettings.m_analysisSettings[typeof(WavemeterAnalysis)] as
					WavemeterAnalysisSettings;
			}
		}

		#region protected methods

		protected override void UpdateView()
		{
			m_view.UpdateResult();
		}
		

		/// <summary>
		/// Input value has a given SI prefix order. Use the same prefix order to show result? Or, use a nicer one?
		/// For example, don't show wavenumbers as 5 * 10^6, but as 50000 * 10^2.
		/// Also see AnalysisController_InLineII.cs
		/// </summary>
		protected void UpdateValuePrefix()
		{
			Unit unit = m_model.m_wavemeterData.xAxisUnit;
			// With both orders equal, GetValueToShow scales by 10^0 = 1. A unit without prefixes
			// is therefore shown unchanged, and an invalid value keeps the unit's own order.
			if (unit.CanUseSIPrefix() == false)
			{
				//With "0" as the prefix order, all input values will be given for their own unit and nothing different will be shown within displayResult.
				m_inputPrefixOrder = 0;
				m_currentPrefixOrder = 0;
				return;
			}
			if (!IsValidValue())
			{
				m_inputPrefixOrder = unit.PrefixOrder();
				m_currentPrefixOrder = unit.PrefixOrder();
				return;
			}
			
			double inputOrder = unit.PrefixOrder();
			m_inputPrefixOrder = inputOrder;
			// Only a valid value with a prefix-capable unit gets a display order chosen by
			// UserSettings, which may differ from the input order.
			m_currentPrefixOrder = UserSettings.GetSuitablePrefixOrder(m_model.m_wavemeterData.value, inputOrder);
		}

		protected virtual void UpdateErrorMessage()
		{
			// The error flags are tested first, in this order. Only when none of them matches does
			// a negative value report "waiting"; a null message means no error.
			if (m_model.m_wavemeterData.errorFlag == (uint)AnalysisResult.ERRORS.INTERFEROGRAM_SATURATED)
				m_errorMessage = "Interferogram is Saturated";
			else if (m_model.m_wavemeterData.errorFlag == (uint)AnalysisResult.ERRORS.INTERFEROGRAM_INTENSITY_TOO_LOW)
				m_errorMessage = "Interferogram Intensity Too Low";
			else if (m_model.m_wavemeterData.errorFlag == (uint)AnalysisResult.ERRORS.IRREGULAR_INTERFEROGRAM_STRUCTURE)
				m_errorMessage = "Irregular Interferogram Structure";
			else if (m_model.m_wavemeterData.errorFlag == (uint)AnalysisResult.ERRORS.ERROR_TOO_LARGE)
				m_errorMessage = "Error Too Large";
			else if (m_model.m_wavemeterData.value < 0)
				m_errorMessage = "No Data, Waiting for Next Interferogram";
			else
				m_errorMessage = null;
		}
		

		protected override double GetValueToShow()
		{
			double inputValue = m_model.m_wavemeterData.value;
			//handle SI prefixes
			return Math.Pow(10, -(m_currentPrefixOrder - m_inputPrefixOrder)) * inputValue;
		}
		protected override double GetValueErrorToShow()
		{
			double inputValueError = m_model.m_wavemeterData.valueError;
			// The error is scaled by the same factor, so the base class's digit counts, which
			// compare value and error, stay consistent.
			return Math.Pow(10, -(m_currentPrefixOrder - m_inputPrefixOrder)) * inputValueError;
		}

		#endregion protected methods
	}
}
