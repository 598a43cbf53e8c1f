/*
 * Holds the state behind an axis-range dialog: min and max in axis units, grid density, a locked
 * flag and a tick-mark flag. It moves these to and from NumericUpDown controls in display units,
 * which are axis values times m_order. The InitControl_* methods fill the controls first. The
 * OnUserChange* handlers then keep min, max and per-division values in step, using the last two
 * edited controls to decide which value to recompute. The SetDisplayRange_* methods convert the
 * controls back into m_axisMin and m_axisMax, and OnCancel leaves them inverted.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using FTSCommon;


namespace DataPlot
{       
    // control logic for double axis option dialog
    public class AxisOptionDialog_Logic
    {
        /// <summary>
        /// Axis range in input units; InitControl_* multiplies it by m_order to get control values.
        /// </summary>
        public double m_axisMax = 0;
        public double m_axisMin = 0;
        /// <summary>
        /// Bounds for every value control, also scaled by m_order; the constructor sets them to
        /// ±1e9.
        /// </summary>
        public double m_axisMinLimit = 0;
        public double m_axisMaxLimit = 0;
        public int m_axisDivNum = 0;
        public bool m_lockedAxis = false;
        public string m_unit;
        public string m_diffUnit;

        public bool m_showTickMarks;

		/// <summary>
		/// The control edited before m_curModifiedNud; UpdateModifiedNud sets both and the handlers
		/// branch on this one.
		/// </summary>
		public NumericUpDown m_lastModifiedNud = null;
		public NumericUpDown m_curModifiedNud = null;

        private float m_order;
        /// <summary>
        /// Reciprocal of the division count; a span times this gives the value per division.
        /// </summary>
        private decimal m_divisionInv;
        /// <summary>
        /// The division count as a decimal; a per-division value times this gives the span.
        /// </summary>
        private decimal m_divisionDec;
        private bool m_fUsePrefix;
        private int m_prefixOrder;
        private int m_inputPrefixOrder;

        // order is the multiplier for the axis to the display value 
        //
        public AxisOptionDialog_Logic(int inputPrefixOrder, int prefixOrder, [MarshalAs(UnmanagedType.U1)] bool usePrefix, int axisDivNum)
        {
            m_fUsePrefix = usePrefix;
            m_prefixOrder = prefixOrder;
            m_inputPrefixOrder = inputPrefixOrder;
            
            // Limits will never end up looking at the value anyways
            m_axisMinLimit = -1000000000;
            m_axisMaxLimit = 1000000000;
            // Keeps the grid density within 0..1000, the same range that InitControl_GridDensity
            // gives its control.
            m_axisDivNum = Math.Min(1000, Math.Max(0, axisDivNum));
            m_lastModifiedNud = null;

            // m_order is 10^(inputPrefixOrder - prefixOrder); for example, input order 0 and
            // display order -3 give 1000, so 0.005 shows as 5.
            if (m_fUsePrefix)
            {
                // The order of the divested value to the input value
                m_order = (float)Math.Pow(10, m_inputPrefixOrder - m_prefixOrder);
            }
            else
            {
                m_order = 1;
            }

            // We need to do 0.5 to 0-50 so we can do float(50*0.5) for 50% instead of (50/100) - math.
            // 50 rather than .5 is used because the multiplication order matters with precision since decimal is actually base-10
            int div = m_axisDivNum;
            if (div != 0)
            {
                // Goes through float, so the reciprocal keeps about seven significant digits; for
                // example, 3 divisions give about 0.3333333.
                decimal divider = (decimal)(float)(1.0 / (float)div);
                m_divisionInv = divider;
                decimal temp = (decimal)m_axisDivNum;
                m_divisionDec = temp;
            }
            else
            {
                // This is a hack to make it not crash for an input of 0.
                m_divisionInv = (decimal)1;
                // With zero divisions both factors are 1, so the division control shows the whole
                // span.
                m_divisionDec = (decimal)1;
            }
        }

        public void InitControl_Min(NumericUpDown minCtrl)
        {
            decimal min = (decimal)(m_order * m_axisMinLimit);
            minCtrl.Minimum = min;

            decimal max = (decimal)(m_order * m_axisMaxLimit);
            minCtrl.Maximum = max;

            // Setting Value outside Minimum..Maximum throws, as does a double too large for
            // decimal; in either case the control falls back to its lower bound.
            try
            {
                decimal temp = (decimal)(m_order * m_axisMin);
                minCtrl.Value = temp;
            }
            catch (Exception)
            {
                min = minCtrl.Minimum;
                minCtrl.Value = min;
            }
        }

        public void InitControl_Max(NumericUpDown maxCtrl)
        {
            decimal min = (decimal)(m_order * m_axisMinLimit);
            maxCtrl.Minimum = min;

            decimal max = (decimal)(m_order * m_axisMaxLimit);
            maxCtrl.Maximum = max;

            // Same pattern as the min control, but an unusable max falls back to the upper bound.
            try
            {
                decimal temp = (decimal)(m_order * m_axisMax);
                maxCtrl.Value = temp;
            }
            catch (Exception)
            {
                max = maxCtrl.Maximum;
                maxCtrl.Value = max;
            }
        }

        public void InitControl_Center(NumericUpDown centerCtrl)
        {
            decimal min = (decimal)(m_order * m_axisMinLimit);
            centerCtrl.Minimum = min;

            decimal max = (decimal)(m_order * m_axisMaxLimit);
            centerCtrl.Maximum = max;

            try
            {
                // Center is the midpoint of the axis range; for example, min 2 and max 6 with
                // order 10 give 40.
                decimal temp = (decimal)((m_axisMax + m_axisMin) * 0.5 * m_order);
                centerCtrl.Value = temp;
            }
            catch (Exception)
            {
                decimal half = (decimal)0.5;
                max = centerCtrl.Maximum;
                min = centerCtrl.Minimum;
                // The fallback is the midpoint of the limits, which is 0 for the symmetric ±1e9
                // set in the constructor.
                decimal center = (min + max) * half;
                centerCtrl.Value = center;
            }
        }

        public void InitControl_Span(NumericUpDown spanCtrl)
        {
            float zero = 0.0f;
            decimal min = (decimal)zero;
            spanCtrl.Minimum = min;

            decimal max = (decimal)((m_axisMaxLimit - m_axisMinLimit) * m_order);
            spanCtrl.Maximum = max;

            try
            {
                double maxValue = m_axisMax;
          
                // A range that reaches past either limit shows the largest allowed span instead of
                // its real width.
                if ( !( maxValue > m_axisMaxLimit ) && !( m_axisMin < m_axisMinLimit ) )
                {
                    double minValue = m_axisMin;

                    decimal temp = (decimal)(m_order * (maxValue - minValue));
                    spanCtrl.Value = temp;
                }
                else
                {
                    decimal temp = spanCtrl.Maximum;

                    spanCtrl.Value = temp;
                }
            }
            catch (Exception)
            {
                max = spanCtrl.Maximum;

                spanCtrl.Value = max;
            }
        }

        public void InitControl_Divisions(NumericUpDown divCtrl)
        {
            // No Maximum is set here, so the NumericUpDown default of 100 applies; a larger
            // per-division value throws and lands in the catch, which shows 0.
            int temp = 0;
            decimal min = (decimal)temp;
            divCtrl.Minimum = min;

            try
            {
                decimal height = (decimal)((m_axisMax - m_axisMin) * m_order);
                // Per-division value equals span / division count; for example, min 0, max 50 and
                // 10 divisions give 5.
                decimal temp2 = m_divisionInv * height;
                divCtrl.Value = temp2;  
            }
            catch (Exception)
            {
                min = divCtrl.Minimum;
                divCtrl.Value = min;
            }
        }

        public void InitControl_GridDensity(NumericUpDown gridCtrl)
        {
            int min = 0;
            decimal min1 = (decimal)min;
            gridCtrl.Minimum = min1;

            int max = 1000;
            decimal max1 = (decimal)max;
            gridCtrl.Maximum = max1;

            try
            {
                decimal temp = (decimal)(m_axisDivNum);
                gridCtrl.Value = temp;
            }
            catch (Exception)
            {
                // 10 is used only if the stored density cannot be shown.
                int gridInt = 10;
                decimal grid = (decimal)gridInt;
                gridCtrl.Value = grid;
            }
        }

        public void InitControl_LockedAxis(CheckBox cbLock)
        {
            cbLock.Checked = m_lockedAxis;
        }

        public void InitControl_ShowMinMax(RadioButton rb)
        {
            var temp = !m_showTickMarks;
            rb.Checked = temp;
        }
        
        public void InitControl_ShowTickMarks(RadioButton rb)
        {
            rb.Checked = m_showTickMarks;
        }

		public void OnUserChangeMinValue(NumericUpDown minCtrl, NumericUpDown maxCtrl, NumericUpDown divCtrl)
		{
			// Must run before the check below, because it moves the previously edited control into
			// m_lastModifiedNud; repeat edits to the same control leave it unchanged.
			UpdateModifiedNud(minCtrl);
			if (divCtrl == m_lastModifiedNud)
			{
				/* division was changed last :: so pull in the max value
				 * if it is too big then push out min value
				 */
				decimal divValue = divCtrl.Value;
				// Division count times per-division value gives the span; for example, 10
				// divisions at 6 from min 0 move max to 60, unless that is above max's upper
				// bound.
				decimal divigions = m_divisionDec * divValue;
				decimal height = minCtrl.Value + divigions;

				height = Math.Min(height, maxCtrl.Maximum);
				// Max is never set below min.
				height = Math.Max(height, minCtrl.Value);

				maxCtrl.Value = height;
			}
			else
			{
				// Min was changed so push in division value
				// validate the min and max values
				if (minCtrl.Value > maxCtrl.Value)
				{
					decimal temp = maxCtrl.Value;
					minCtrl.Value = temp;        // auto update min value
				}

				decimal min = minCtrl.Value;
				// For example, min 0 and max 50 with 10 divisions give 5 per division.
				decimal between = (maxCtrl.Value - min) * m_divisionInv;

				divCtrl.Value = between;     // auto update division value
			}			    
		}

		public void OnUserChangeMaxValue(NumericUpDown minCtrl, NumericUpDown maxCtrl, NumericUpDown divCtrl)
		{
			UpdateModifiedNud(maxCtrl);
			if (divCtrl == m_lastModifiedNud)
			{
				/* division was changed last :: so pull in the min value
				 */
				decimal divValue = divCtrl.Value;
				decimal divigions = m_divisionDec * divValue;
				decimal height = maxCtrl.Value - divigions;

				// Min is kept at or above its lower bound and never above max.
				height = Math.Max(height, minCtrl.Minimum);
				height = Math.Min(height, maxCtrl.Value);

				minCtrl.Value = height;
			}
			else
			{
				// Max was changed so push in division value
				// validate the min and max values
				decimal max = maxCtrl.Value;
				if (minCtrl.Value > max)
				{
					decimal temp = minCtrl.Value;
					maxCtrl.Value = temp;       // auto update the max value
				}

				decimal min = minCtrl.Value;
				decimal between = (maxCtrl.Value - min) * m_divisionInv;

				divCtrl.Value = between;     // auto update division value
			}
		}

		public void OnUserChangeDivisionValue(NumericUpDown minCtrl, NumericUpDown maxCtrl, NumericUpDown divCtrl)
		{
			UpdateModifiedNud(divCtrl);
			// If max was edited just before, max stays fixed and min is moved to max minus the
			// span; otherwise min stays fixed and max is moved.
			if (maxCtrl == m_lastModifiedNud)
			{
				// Max was changed last :: so pull in the min value
				decimal divValue = divCtrl.Value;
				decimal divigions = m_divisionDec * divValue;
				decimal height = maxCtrl.Value - divigions;

				height = Math.Max(height, minCtrl.Minimum);
				height = Math.Min(height, maxCtrl.Value);

				minCtrl.Value = height;
			}
			else
			{
				// Division was changed so pull max down
				decimal divValue = divCtrl.Value;
				decimal divigions = m_divisionDec * divValue;

				decimal height = minCtrl.Value + divigions;
				decimal result = Math.Min(height, maxCtrl.Maximum);
				result = Math.Max(result, minCtrl.Value);
				maxCtrl.Value = result;
			}
		}

		public void OnUserChangeSpanValue(NumericUpDown centerCtrl, NumericUpDown spanCtrl)
        {
			UpdateModifiedNud(spanCtrl);
      
			// The center check then marks the center control as current, so after a span edit
			// m_lastModifiedNud holds the span control.
			OnUserChangeCenterValue(centerCtrl, spanCtrl);
        }

		public void OnUserChangeCenterValue(NumericUpDown centerCtrl, NumericUpDown spanCtrl)
        {
			UpdateModifiedNud(centerCtrl);

            double temp;

            // We want to cap the span at its maximum to whatever end limit it hits first assuming centered.
			temp = Math.Min((double)centerCtrl.Value - (double)centerCtrl.Minimum, (double)centerCtrl.Maximum - (double)centerCtrl.Value) * 2;

            if ((double)(spanCtrl.Value) > temp)
            {
                decimal temp2 = (decimal)temp;
                spanCtrl.Value = temp2;
            }
        }

        public void SetDisplayRange_MinMax(decimal minValue, decimal maxValue)
        {
            // Multiplying by 10^-(inputPrefixOrder - prefixOrder) undoes m_order when the prefix
            // is enabled; the factor is applied even when it is not. The value passes through
            // float, so only about seven significant digits survive.
            double tempMin = (float)minValue * (double)(float)(Math.Pow(10, -(m_inputPrefixOrder - m_prefixOrder)));
            m_axisMin = tempMin;
            
            double tempMax = (float)maxValue * (double)(float)(Math.Pow(10, -(m_inputPrefixOrder - m_prefixOrder)));
            m_axisMax = tempMax;
        }

        public void SetDisplayRange_CenterSpan(decimal center, decimal range)
        {
            float constant = (float)(Math.Pow(10, -(m_inputPrefixOrder - m_prefixOrder)));
            float displayCenter = (float)center * constant;
            // Half the span is taken on each side of the center; for example, center 10 and span 4
            // with factor 1 give 8..12.
            float halfRange = (float)range * constant * 0.5f;

            m_axisMin = displayCenter - (double)halfRange;
            m_axisMax = displayCenter + (double)halfRange;
        }

        public void SetLockedAxis([MarshalAs(UnmanagedType.U1)] bool lockedAxis)
        {
            m_lockedAxis = lockedAxis;
        }

        public void SetGridDensity(decimal Value)
        {
            // The cast truncates any fraction toward zero.
            m_axisDivNum = (int)(Value);
        }

        public void SetShowTickMarks([MarshalAs(UnmanagedType.U1)] bool Value)
        {
            m_showTickMarks = Value;
        }

        public string GetUnitString()
        {
            string unitString;
            if (m_fUsePrefix)
            {
                // The prefix text comes from Unit.GetSIPrefix for the display order and is placed
                // before the base unit.
                unitString = Unit.GetSIPrefix(m_prefixOrder) + m_unit;
            }
            else
            {
                unitString = m_unit;
            }
            return (unitString);
        }

        public string GetDivisionUnitString()
        {
			string unitString;
			if(m_fUsePrefix)
			{
				// Builds the label for the division control from the difference unit and adds a
				// "/Div" suffix.
				unitString = Unit.GetSIPrefix(m_prefixOrder) + m_diffUnit + "/Div";
			}
			else
			{
				unitString = m_diffUnit + "/Div";
			}
			return (unitString);
        }

        public int GetCurrentPrefixOrder()
        {
            return (m_prefixOrder);
        }
        
        public int GetInputPrefixOrder()
        {
            return (m_inputPrefixOrder);
        }

        /// <summary>
        /// The return value and bool parameters are marshalled as one byte for interop callers.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        public bool IsPrefixEnabled()
        {
            return (m_fUsePrefix);
        }

        // Canceling should show no intention to save values
        public void OnCancel()
        {
            // Leaves min above max, so the stored range is inverted after a cancel.
            m_axisMin = 1000000000;
            m_axisMax = -1000000000; // Min/Max conventions push these values in the correct directions naturally (towards input)
        }


		private void UpdateModifiedNud(NumericUpDown newNud)
		{
			NumericUpDown curNud = m_curModifiedNud;
			// Only a change of control shifts the history; repeated edits of one control keep the
			// earlier control in m_lastModifiedNud.
			if (curNud != newNud)
			{
				m_lastModifiedNud = curNud;
				m_curModifiedNud = newNud;
			}
		}
    }
}
