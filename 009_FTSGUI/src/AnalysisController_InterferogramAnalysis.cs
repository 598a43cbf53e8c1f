using System;
using System.Windows.Forms;

namespace FTSGUI
{
	using FTSCommon;
	/// <summary>
	/// Wrapper for Interferogram analysis.
	/// </summary>
	abstract internal class AnalysisController_InterferogramAnalysis: AnalysisController
	{
		/// <summary>
		/// a control flag to determine whether the new analysis result is the same as last one, or not.
		/// </summary>
		public bool m_displayNeedsRedraw = true; 
		public string m_errorMessage = null;
		protected int m_displayDecimals = AnalysisController_InterferogramAnalysis.AUTO_DETERMINE_DECIMALS;
		
		/// <summary>
		/// static class value, -1 = decimals auto determine
		/// </summary>
		protected static int AUTO_DETERMINE_DECIMALS = -1;
		/// <summary>
		/// Setting this always marks the display for redraw, even when the value is unchanged.
		/// </summary>
		public int DisplayDecimals 
		{
			get
			{
				return m_displayDecimals;
			}
			set
			{
				m_displayDecimals = value;
				m_displayNeedsRedraw = true;
			}
		}

		protected double AverageNum_Min;
		protected double AverageNum_Max;
		
		protected double m_currentPrefixOrder;

		protected double m_inputPrefixOrder = 0;
		
		virtual public bool EnableClearAverage()
		{
			// Clearing is only offered once more than one measurement is being averaged.
			return  (  AverageNum() > 1  ) ? true : false;
		}

		public virtual void SetupDecimalsSelector( ComboBox A_0 )
		{
			// Selector index 0 means auto; index n means n-1 decimals.
			int index = m_displayDecimals;
			if ( index == AUTO_DETERMINE_DECIMALS )
				A_0.SelectedIndex = 0;
			else
				A_0.SelectedIndex = index + 1;
		}

		abstract public void OnActiveDeviceChange();

		/// <summary>
		/// Since not all controllers need this (WavelengthMeterController does, InLineII not),
		/// so define as virtual instead of abstract.
		/// </summary>
		/// <param name="newUnit"></param>
		public virtual void OnXAxisUnitChange(Unit newUnit)
		{
		}

		public abstract void AverageNumChanged( double newAverage );

		public abstract void ClearAverage();

		public abstract void UserChangedDisplayDecimals( int selectionOption );

		public abstract void SetupAverageSelector( NumericUpDown A_0 );

		public abstract bool IsValidValue();

		virtual public bool IsLowerLimitValue()
		{
			return false; //default;
		}

		public abstract string GetUnitString();

		public abstract Unit GetUnit();

		/// <summary>
		/// Digits are chosen so the last shown digit matches the first digit of the error. Value
		/// 632.8 with error 0.01: 3 digits before the point, 5 in all, so "F2" gives "632.80".
		/// </summary>
		public virtual string GetValueString()
		{
			//determines the number of digits before and after the decimal mark needed to nicely show the result value with one error digit
			//number of digits to the left of the decimal point:
			string lowerLimitString;
			int decimalPlaces = (int)Math.Max(0, Math.Ceiling(Math.Log10(GetValueToShow() + 1)) - Math.Floor(Math.Log10(GetValueErrorToShow())));
			int decimalPoint = (int)Math.Ceiling(Math.Log10(GetValueToShow() + 1));
			if(IsLowerLimitValue() == true)
				lowerLimitString = "> ";
			else
				lowerLimitString = "";
			// More digits before the point than allowed. Value 12345 with error 50: 5 before, 4
			// allowed, so the value is divided by 10 and shown with no decimals.
			if (decimalPlaces < decimalPoint)
			{				
				double roundedValue = GetValueToShow() / Math.Pow(10, decimalPoint - decimalPlaces);
				return  lowerLimitString + roundedValue.ToString("F0", System.Globalization.NumberFormatInfo.InvariantInfo);
			}
			else
			{
				string decimalPart = string.Format("F{0:D0}", decimalPlaces - decimalPoint);
				return lowerLimitString + GetValueToShow().ToString(decimalPart, System.Globalization.NumberFormatInfo.InvariantInfo);
			}
		}

		public virtual string GetLongValueString()
		{
			string lowerLimitString = "";
			int iDisplayDecimals = DisplayDecimals;
			int numberOfDecimals;
			// Auto shows 7 decimals.
			if (iDisplayDecimals == AnalysisController_InterferogramAnalysis.AUTO_DETERMINE_DECIMALS)
				numberOfDecimals = 7;
			else
				numberOfDecimals = iDisplayDecimals;
			if(IsLowerLimitValue() == true)
			{
				lowerLimitString = "> ";
				// A lower-limit value always shows 1 decimal, whatever was chosen.
				numberOfDecimals = 1;
			}
			string decimalPart = string.Format("F{0:D0}", numberOfDecimals);
			// The trailing space separates the number from the unit text.
			return lowerLimitString + GetValueToShow().ToString(decimalPart, System.Globalization.NumberFormatInfo.InvariantInfo) + " ";
		}

		public abstract int AverageNum();

		public abstract string GetAnalyzedDevice();

		public virtual uint GetSignificantDecimalNum()
		{
			// Error 0.01 gives 2 + 2 = 4 decimals; any error of 100 or more gives 0.
			return (uint)Math.Max(0, 2 - Math.Log10(GetValueErrorToShow()));
		}

		protected abstract void UpdateView();
		protected abstract double GetValueToShow();
		protected abstract double GetValueErrorToShow();
	}
}
