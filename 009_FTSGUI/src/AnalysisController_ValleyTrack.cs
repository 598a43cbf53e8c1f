/*
 * Drives the valley-track analysis and turns its results into table rows. Recalculation is
 * asynchronous. Recalculate starts the model's valley-track job, and the handler attached to
 * OnAsynchValleyTrackDone in DoInitialSetup applies the current axis units to the result, stores
 * it back and refreshes the view. Row filling and prefix-factor selection read the latest
 * ValleyTrackData from the model's result store. The row methods write nothing when that lookup
 * yields null.
 */
using System.Data;
using FTSCommon;


namespace FTSGUI
{
	class AnalysisController_ValleyTrack : AnalysisController_ExtremePointAnalysis
	{
		/// <summary>
		/// DoInitialSetup runs before the analysis type is set; m_isUpdatingUI is cleared last.
		/// </summary>
		public AnalysisController_ValleyTrack(AnalysisView view, AnalysisManager model)
			: base(view, model)
		{
			DoInitialSetup();

			m_analysisType = typeof(FTSCommon.ValleyTrackAnalysis);
			m_isUpdatingUI = false;
		}
		#region Event Controlling Methods
		public override void OnTraceChange()
		{
			if (m_model.IsEnabled_ValleyTrack())
			{
				Recalculate();
			}
		}
		#endregion

		#region Updateing and Getting Results

		protected override ExtremePointAnalysisResult GetAnalysisResult()
		{
			return GetValleyTrackData();
		}

		protected ValleyTrackData GetValleyTrackData()
		{
			// The as cast yields null when no stored result of this type is returned.
			return m_model.m_result.GetResult(typeof(ValleyTrackData)) as ValleyTrackData;
		}

		protected override void Recalculate()
		{
			m_model.Update_ValleyTrack_Asynch();
		}

		protected override void DoInitialSetup()
		{
			// Each call adds another subscription to the completion event.
			m_model.OnAsynchValleyTrackDone += new OnAsynchDone(OnAsynchValleyTrackDone);

			base.DoInitialSetup();
		}

		protected void OnAsynchValleyTrackDone()
		{
			ValleyTrackData data = GetValleyTrackData();
			if (null != data)
			{
				// Converts the result to the user's current x unit using a default
				// AtmosphericEnvironment, and to the y unit at index 0.
				data.SetXAxisUnit(uSettings.xAxisUnit, new AtmosphericEnvironment());
				data.SetYAxisUnit(uSettings.get_yAxisUnit(0));

				// Stores the converted data back, so later row formatting reads values in the
				// current units.
				m_model.m_result.Update(data);

				m_view.UpdateResult();
				m_view.UpdateOptions();
			}
		}
		#endregion

		#region Analysis Result Printing

		/// <summary>
		/// Column order of the result table; each member cast to int indexes the row.
		/// </summary>
		enum ValleyInfoColumn { Valley_Index, Valley_Loc, Valley_Level, Valley_Width, Valley_FWHM, Delta_Posi, Delta_Idx, Delta_Level }

		/// <summary>
		/// The first row is the reference valley, so all of its delta columns are zero.
		/// </summary>
		protected override void UpdateFirstRow(DataRow row, AnalysisController_ExtremePointAnalysis.DataTableFormat format)
		{
			ValleyTrackData data = GetValleyTrackData();

			if (null != data) 
			{

				double minValue = data.lowestPoint[0] * format.levelPrefixFactor;

				row[(int)ValleyInfoColumn.Valley_Index] = 0;
				row[(int)ValleyInfoColumn.Valley_Loc]	= data.Position[0];
				row[(int)ValleyInfoColumn.Valley_Level]	= minValue;
				row[(int)ValleyInfoColumn.Valley_Width]	= data.Width[0] * format.widthPrefixFactor;
				row[(int)ValleyInfoColumn.Valley_FWHM]	= data.FWHM[0]  * format.widthPrefixFactor;
				row[(int)ValleyInfoColumn.Delta_Posi]	= 0.0f;
				row[(int)ValleyInfoColumn.Delta_Idx]	= 0.0f;
				row[(int)ValleyInfoColumn.Delta_Level]	= 0.0f;
			}
		}

		protected override void UpdateRow(DataRow row, int rowIndex, AnalysisController_ExtremePointAnalysis.DataTableFormat format)
		{
			ValleyTrackData data = GetValleyTrackData();

			if (null != data)
			{
				// The level of valley 0 is the reference for Delta_Level; with a factor of 1000,
				// levels 0.002 and 0.005 become 2 and 5, giving a delta of 3.
				double minValue = data.lowestPoint[0] * format.levelPrefixFactor;
				double levelNormalized = data.lowestPoint[rowIndex] * format.levelPrefixFactor;

				row[(int)ValleyInfoColumn.Valley_Index] = rowIndex;
				row[(int)ValleyInfoColumn.Valley_Loc] = data.Position[rowIndex];
				row[(int)ValleyInfoColumn.Valley_Level] = levelNormalized;
				row[(int)ValleyInfoColumn.Valley_Width] = data.Width[rowIndex] * format.widthPrefixFactor;
				row[(int)ValleyInfoColumn.Valley_FWHM] = data.FWHM[rowIndex] * format.widthPrefixFactor;
				// Delta_Posi is measured from the previous valley and Delta_Idx from valley 0, so
				// rowIndex must be at least 1; positions 1500, 1510 and 1525 give row 2 the values
				// 15 and 25.
				row[(int)ValleyInfoColumn.Delta_Posi] = data.Position[rowIndex] - data.Position[rowIndex - 1];
				row[(int)ValleyInfoColumn.Delta_Idx] = data.Position[rowIndex] - data.Position[0];
				row[(int)ValleyInfoColumn.Delta_Level] = levelNormalized - minValue;
			}
		}

		/// <summary>
		/// Only linear power units get a scaled level; the factor is chosen from the first
		/// data.Number valley levels, and all other units keep factor 1.
		/// </summary>
		protected override float GetLevelPrefixFactor(UserSettings uSettings, ExtremePointAnalysisResult peakData)
		{
			if (uSettings.get_yAxisUnit(0).IsLinearPower())
			{
				ValleyTrackData data = peakData as ValleyTrackData;

				return GetBestPrefixFactorForPrettyPrinting(data.lowestPoint, data.Number, uSettings.get_yAxisUnit(0));
			}
			else
			{
				return 1.0f;
			}
		}

		/// <summary>
		/// When the x unit accepts SI prefixes, a factor is chosen the same way from the FWHM
		/// values; otherwise factor 1 is used.
		/// </summary>
		protected override float GetFWHMPrefixFactor(UserSettings uSettings, ExtremePointAnalysisResult peakData)
		{
			if (uSettings.xAxisUnit.CanUseSIPrefix())
			{
				ValleyTrackData data = peakData as ValleyTrackData;

				return GetBestPrefixFactorForPrettyPrinting(data.FWHM, data.Number, uSettings.xAxisUnit); 
			}
			else
			{
				return 1.0f;
			}
		}
		#endregion
	}
}
