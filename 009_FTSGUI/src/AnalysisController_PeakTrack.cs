/*
 * Runs peak tracking in the model asynchronously and, when it finishes, converts the result to the
 * user's current axis units and refreshes the view. It also fills the grid rows, with positions,
 * levels and widths, and with distances and level differences measured from the first peak.
 */
using FTSCommon;

namespace FTSGUI
{
	internal partial class AnalysisController_PeakTrack : AnalysisController_ExtremePointAnalysis
	{
		public AnalysisController_PeakTrack( AnalysisView view, FTSCommon.AnalysisManager model )
			: base( view, model )
		{
			// The base constructor has already set the model and view. This call then subscribes
			// to the model's completion event and builds the column descriptors.
			DoInitialSetup();
			m_analysisType = typeof( FTSCommon.PeakTrackAnalysis );

			m_isUpdatingUI = false;
		}

		protected override void DoInitialSetup()
		{
			m_model.OnAsynchPeakTrackDone += new OnAsynchDone( this.OnAsynchPeakTrackDone );

			base.DoInitialSetup();
		}

		public override void OnTraceChange()
		{
			if (m_model.IsEnabled_PeakTrack())
			{	// only if we are enabled.
				Recalculate();
			}
		}

		protected override void Recalculate()
		{
			// Returns at once. The result arrives later through OnAsynchPeakTrackDone.
			m_model.Update_PeakTrack_Asynch();
		}

		protected void OnAsynchPeakTrackDone()
		{
			PeakTrackData data = m_model.m_result.GetResult( typeof( PeakTrackData ) ) as PeakTrackData;
			if (null != data)
			{
				// The fresh result is converted to the current x and y units before it is stored
				// back and shown.
				data.SetXAxisUnit( uSettings.xAxisUnit, new AtmosphericEnvironment() );
				data.SetYAxisUnit( uSettings.get_yAxisUnit( 0 ) );

				m_model.m_result.Update( data );

				m_view.UpdateResult();
				m_view.UpdateOptions();
			}
		}

		protected override ExtremePointAnalysisResult GetAnalysisResult()
		{
			return GetPeakTrackData();
		}
		protected FTSCommon.PeakTrackData GetPeakTrackData()
		{
			// Each call builds a new PeakTrackData from the stored result and keeps the latest one
			// in m_result.
			var r = new FTSCommon.PeakTrackData( m_model.m_result.GetResult(typeof(PeakTrackData)) as PeakTrackData );
			m_result = r;
			return r;
		}

		FTSCommon.PeakTrackData	m_result;

		protected override void UpdateFirstRow( System.Data.DataRow row, AnalysisController_ExtremePointAnalysis.DataTableFormat format )
		{
			FTSCommon.PeakTrackData	peakData = GetPeakTrackData();
			if (null != peakData)
			{
				// The first peak is the reference, so its three difference columns are zero.
				double leftLevelInExtractionUnits = peakData.Power[ 0 ] * format.levelPrefixFactor;

				row[0]	= 0;
				row[1]	= peakData.Position[ 0 ];
				row[2]	= leftLevelInExtractionUnits;
				row[3]	= peakData.Width[ 0 ] * format.widthPrefixFactor;
				row[4]	= peakData.FWHM[ 0 ] * format.widthPrefixFactor;
				row[5]	= 0.0f;
				row[6]	= 0.0f;
				row[7]	= 0.0f;
			}
		}

		/// <summary>
		/// Requires rowIndex of 1 or more, because it reads the previous position. For positions
		/// 1550.0, 1550.8 and 1551.6, row 2 gets ΔPosition 0.8 and Offset 1.6. ΔLevel is this row's
		/// level minus row 0's level, both scaled.
		/// </summary>
		protected override void UpdateRow( System.Data.DataRow row, int rowIndex, AnalysisController_ExtremePointAnalysis.DataTableFormat format )
		{
			FTSCommon.PeakTrackData	peakData = GetPeakTrackData();

			if (null != peakData)
			{
            double levelPrefixFactor = format.levelPrefixFactor;
				double [] powers	= peakData.Power;
				double leftLevelInExtractionUnits	= powers[0] * levelPrefixFactor;
				double deltaLevelInExtractionUnits	= powers[rowIndex] * levelPrefixFactor;
				row[0]	= rowIndex;
				row[1]	= peakData.Position[ rowIndex ];
				row[2]	= deltaLevelInExtractionUnits;
				row[3]	= peakData.Width[ rowIndex ] * format.widthPrefixFactor;
				row[4]	= peakData.FWHM[ rowIndex ] * format.widthPrefixFactor;
				{
					double [] positions = peakData.Position;
					row[5]	= ( positions[ rowIndex ] - positions[ rowIndex - 1 ] );
				}
				{
					double [] positions = peakData.Position;
					row[6]	= ( positions[ rowIndex ] - positions[ 0 ] );
				}
				row[7]	= (deltaLevelInExtractionUnits - leftLevelInExtractionUnits );
			}
		}

		protected override float GetLevelPrefixFactor(UserSettings uSettings, ExtremePointAnalysisResult peakData)
		{
			// only relevant in linear power mode
			if (uSettings.get_yAxisUnit(0).IsLinearPower())
			{
				PeakTrackData data = peakData as PeakTrackData;
				return GetBestPrefixFactorForPrettyPrinting( data.Power, data.Number, uSettings.get_yAxisUnit(0) );
			}
			return 1.0f;
		}


		protected override float GetFWHMPrefixFactor(UserSettings uSettings, ExtremePointAnalysisResult peakData)
		{
			if (uSettings.xAxisUnit.CanUseSIPrefix())
			{
				PeakTrackData data = peakData as PeakTrackData;
				return GetBestPrefixFactorForPrettyPrinting( data.FWHM, data.Number, uSettings.xAxisUnit );
			}
			return 1.0f;
		}
	}
}
