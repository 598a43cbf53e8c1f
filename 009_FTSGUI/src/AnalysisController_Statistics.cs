/*
 * Fills a ten-row property list with statistics of the analysed trace and keeps the x-axis range
 * limits in step with unit changes. SetupPropertiesList must run first because it adds one row per
 * label in m_listDescription_parameter. UpdateStatistics later finds each row again by that same
 * label through GetIndexOfProperty before it writes the value and unit. The values come from
 * m_model.m_statisticsData. The unit-change handlers and Recalculate act only when statistics
 * analysis is enabled; they have the model recompute and then refresh the view's result and
 * options.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using FTSCommon;
using System.Globalization;
using ArrayDouble = System.Collections.Generic.List<double>;
using ArrayString = System.Collections.Generic.List<string>;

namespace FTSGUI
{
	class AnalysisController_Statistics : AnalysisController_XAxisRange
	{
		/// <summary>
		/// Row labels, used both to create rows and to look them up again, so renaming one here
		/// changes both sides together.
		/// </summary>
		protected string[] m_listDescription_parameter;
		protected ListViewController m_listViewManager;

		public AnalysisController_Statistics(AnalysisView view, AnalysisManager model)
		{
			m_view = view;
			m_model = model;
			m_analysisType = typeof(StatisticsAnalysis);
			m_listViewManager = new ListViewController();
			// The values have units, and the variance row writes its unit cell itself.
			m_listViewManager.m_showUnitColumn = true;
			m_listDescription_parameter = new string[] { "Mean", "Variance", "Standard Deviation", "RMS", "Weighted Center", "Minimum", "Maximum", "Valid Values", "Contains NaN", "Contains Inf" };
		}

		public void UpdateStatistics(ThorlabsListView lv)
		{
			StatisticsData statistData = m_model.m_statisticsData;

			// Unit used for the variance (shown squared) and the standard deviation; it is derived
			// from the y-axis unit, not taken as it is.
			Unit twiceyUnit = statistData.yAxisUnit.Differentiate();

			NumberFormatInfo numberFormat = NumberFormatInfo.InvariantInfo;

			{
				int t = m_listViewManager.GetIndexOfProperty(lv, m_listDescription_parameter[0]);
				// The value is cast to float before formatting; element 0 of the returned array is
				// the number text and element 1 the unit text.
				string[] meanList = NumberFormat.FormatValue_SeparateUnit((float)statistData.mean, statistData.yAxisUnit);
				// For a normalized y unit the x-axis unit is appended as a denominator, so unit
				// text U becomes "U/X", where X is the x-axis unit text.
				if (statistData.yAxisUnit.IsNormalized())
				{
					meanList[1] = meanList[1] + "/" + statistData.xAxisUnit;
				}
				m_listViewManager.SetDisplayedValue(lv, t, meanList[0], meanList[1]);
			}

			{
				int pv1 = m_listViewManager.GetIndexOfProperty(lv, m_listDescription_parameter[1]);
				// Variance skips SetDisplayedValue and writes sub-item 1 (value) and sub-item 2
				// (unit) directly, using G5 invariant format; for example, 0.000123456 shows as
				// 0.00012346.
				lv.Items[pv1].SubItems[1].Text = statistData.variance.ToString("G5", numberFormat);
				// The unit text is wrapped in parentheses and followed by a superscript two,
				// giving "(X)²".
				lv.Items[pv1].SubItems[2].Text = "(" + twiceyUnit.ToString() + ")" + "\x00b2";
			}

			{
				int t = m_listViewManager.GetIndexOfProperty(lv, m_listDescription_parameter[2]);
				// Standard deviation is computed here as the square root of the variance rather
				// than read from the data.
				m_listViewManager.SetDisplayedValue(lv, t, Math.Sqrt(statistData.variance), twiceyUnit);
			}

			{
				int t = m_listViewManager.GetIndexOfProperty(lv, m_listDescription_parameter[3]);
				string[] rmsList = NumberFormat.FormatValue_SeparateUnit((float)statistData.RMS, statistData.yAxisUnit);
				if (statistData.yAxisUnit.IsNormalized())
				{
					rmsList[1] = rmsList[1] + "/" + statistData.xAxisUnit;
				}
				m_listViewManager.SetDisplayedValue(lv, t, rmsList[0], rmsList[1]);
			}

			{
				int t = m_listViewManager.GetIndexOfProperty(lv, m_listDescription_parameter[4]);
				// The weighted center is a position on the x axis, so it takes the x-axis unit.
				m_listViewManager.SetDisplayedValue(lv, t, statistData.weightedAverage, statistData.xAxisUnit);
			}

			{
				int t = m_listViewManager.GetIndexOfProperty(lv, m_listDescription_parameter[5]);
				string[] minimumList = NumberFormat.FormatValue_SeparateUnit((float)statistData.minValue, statistData.yAxisUnit);
				if (statistData.yAxisUnit.IsNormalized())
				{
					minimumList[1] = minimumList[1] + "/" + statistData.xAxisUnit;
				}
				m_listViewManager.SetDisplayedValue(lv, t, minimumList[0], minimumList[1]);
			}

			{
				int t = m_listViewManager.GetIndexOfProperty(lv, m_listDescription_parameter[6]);
				string[] maximumList = NumberFormat.FormatValue_SeparateUnit((float)statistData.maxValue, statistData.yAxisUnit);
				if (statistData.yAxisUnit.IsNormalized())
				{
					maximumList[1] = maximumList[1] + "/" + statistData.xAxisUnit;
				}
				m_listViewManager.SetDisplayedValue(lv, t, maximumList[0], maximumList[1]);
			}

			{
				int t = m_listViewManager.GetIndexOfProperty(lv, m_listDescription_parameter[7]);
				// The count is written as invariant integer text with the text of the no-unit
				// unit.
				m_listViewManager.SetDisplayedValue(lv, t, statistData.validValueNum.ToString(numberFormat), new Unit_No_Unit().ToString());
			}

			{
				int t = m_listViewManager.GetIndexOfProperty(lv, m_listDescription_parameter[8]);
				// The boolean flags go through another SetDisplayedValue overload, without a unit
				// argument.
				m_listViewManager.SetDisplayedValue(lv, t, statistData.containsNaN);
			}

			{
				int t = m_listViewManager.GetIndexOfProperty(lv, m_listDescription_parameter[9]);
				m_listViewManager.SetDisplayedValue(lv, t, statistData.containsInf);
			}
		}


		/// <summary>
		/// Adds rows in label order with indices 0 to 9; UpdateStatistics can only find values
		/// whose labels were added here.
		/// </summary>
		public void SetupPropertiesList(ListView propertiesList)
		{
			m_listViewManager.InitializePropertiesList(propertiesList);

			ListViewItem[] properties = {
				m_listViewManager.GetNewListViewItem(m_listDescription_parameter[0], 0),
				m_listViewManager.GetNewListViewItem(m_listDescription_parameter[1], 1),
				m_listViewManager.GetNewListViewItem(m_listDescription_parameter[2], 2),
				m_listViewManager.GetNewListViewItem(m_listDescription_parameter[3], 3),
				m_listViewManager.GetNewListViewItem(m_listDescription_parameter[4], 4),
				m_listViewManager.GetNewListViewItem(m_listDescription_parameter[5], 5),
				m_listViewManager.GetNewListViewItem(m_listDescription_parameter[6], 6),
				m_listViewManager.GetNewListViewItem(m_listDescription_parameter[7], 7),
				m_listViewManager.GetNewListViewItem(m_listDescription_parameter[8], 8),
				m_listViewManager.GetNewListViewItem(m_listDescription_parameter[9], 9),
				};

			propertiesList.Items.AddRange(properties);

		}



		public void OnXAxisUnitChange(Unit newUnit)
		{
			if (m_model.IsEnabled_Statistics())
			{
				// The limits are converted from the unit the statistics data holds before
				// Update_Statistics runs, so the old unit is read first.
				ChangeUnitOfLimits(newUnit, m_model.m_statisticsData.xAxisUnit);
				m_model.Update_Statistics();
				m_view.UpdateResult();
				m_view.UpdateOptions();
			}
		}

		/// <summary>
		/// A y-unit change needs only recomputation; the x-axis limits are left unchanged.
		/// </summary>
		public void OnYAxisUnitChange(Unit newUnit)
		{
			if (m_model.IsEnabled_Statistics())
			{
				m_model.Update_Statistics();
				m_view.UpdateResult();
				m_view.UpdateOptions();
			}
		}



		/// <summary>
		/// With SI prefix support the label combines the prefix for LimitXPrefixOrder with the bare
		/// unit; otherwise it uses the full unit text.
		/// </summary>
		public override string GetRangeLabel()
		{
			if (uSettings.xAxisUnit.CanUseSIPrefix())
			{
				return "Range [" + Unit.GetSIPrefix(LimitXPrefixOrder) + uSettings.xAxisUnit.ToString_NoPrefix() + "]";
			}
			else
			{
				return "Range [" + uSettings.xAxisUnit.ToString() + "]";
			}
		}

		/// <summary>
		/// The input prefix order follows the unit, while the display order is chosen from the
		/// upper limit value; units without SI prefixes reset both to zero.
		/// </summary>
		public override void UpdateCurrentPrefixOrder()
		{
			if (uSettings.xAxisUnit.CanUseSIPrefix())
			{
				LimitXInputPrefixOrder		= uSettings.xAxisUnit.PrefixOrder();
				LimitXPrefixOrder			= UserSettings.GetSuitablePrefixOrder(HighLimitX_Value, uSettings.xAxisUnit.PrefixOrder());
			}
			else
			{
				LimitXPrefixOrder = 0;
				LimitXInputPrefixOrder = 0;
			}
		}

		/// <summary>
		/// Limits are refreshed before the model recomputes, so the statistics use the current
		/// range.
		/// </summary>
		protected override void Recalculate()
		{
			if (m_model.IsEnabled_Statistics())
			{
				UpdateLimits();
				m_model.Update_Statistics();
				m_view.UpdateOptions();
				m_view.UpdateResult();
			}
		}

	}
}
