/*
 * Fills a data grid with the peaks or extreme points found in a spectrum and handles the controls
 * that set how that search runs. Each refresh goes through UpdateTable. SetupColumns syncs the
 * grid's columns with the column descriptors built in DoInitialSetup. Prefix factors then rescale
 * the level, width and FWHM values, the matching headers are rewritten, and the subclass fills row
 * 0 and then every later row. The threshold, minimum peak height and search range handlers write
 * into the shared peak-find settings and raise OnPeakTrackSettingsChanged. The m_isUpdatingUI flag
 * stops these handlers from writing values back while the controls are being set from code.
 */
using System;
using System.Data;
using System.Globalization;

using System.Windows.Forms;
using System.Xml.Serialization;


using FTSCommon;

namespace FTSGUI
{
	internal abstract class AnalysisController_ExtremePointAnalysis : AnalysisController_XAxisRange, AnalysisController_DataTable
	{
		static AnalysisController_ExtremePointAnalysis()
		{
			// Column indices run from 0 to 7, matching the 8 returned by MaxColumnNum. Subclasses
			// fill rows by literal index (row[0] to row[7]), so this order must stay in step with
			// UpdateFirstRow and UpdateRow.
			COLUMN_DLEVEL		= 7;
			COLUMN_OFFSET		= 6;
			COLUMN_DPOSITION	= 5;
			COLUMN_FWHM		= 4;
			COLUMN_WIDTH		= 3;
			COLUMN_LEVEL		= 2;
			COLUMN_POSITION	= 1;
			COLUMN_PEAKIDX	= 0;
		}

		// Columns follow a standard convention across all implementing classes.
		// This instituiton may be broken in the future and more general
		// mechanism should be instituted for dealing with columns.
		//---- begin standardization of Data Table Columns ----
		static protected uint COLUMN_PEAKIDX;
		static protected uint COLUMN_POSITION;
		static protected uint COLUMN_LEVEL;
		static protected uint COLUMN_WIDTH;
		static protected uint COLUMN_FWHM;
		static protected uint COLUMN_DPOSITION;
		static protected uint COLUMN_OFFSET;
		static protected uint COLUMN_DLEVEL;
		//---- end standardization of Data Table Columns ----


		protected abstract FTSCommon.ExtremePointAnalysisResult GetAnalysisResult();

		public AnalysisController_ExtremePointAnalysis( AnalysisView view, FTSCommon.AnalysisManager model )
		{
			m_model = model;
			m_view = view;
		}

		public virtual uint MaxColumnNum()
		{
			return 8;
		}



		public virtual void OnXAxisUnitChange( FTSCommon.Unit newUnit )
		{
			// When a y unit is normalized, it is expressed per x unit, so a change of x unit needs
			// a full recalculation. Any other result is converted in place, stored back in the
			// model and shown again.
			if (m_model.IsEnabled( m_analysisType ))
			{
				ExtremePointAnalysisResult peakData = GetAnalysisResult() as ExtremePointAnalysisResult;
				if (null != peakData)
				{
					if (peakData.yAxisUnit.IsNormalized())
					{
						Recalculate();
					}
					else
					{
						peakData.SetXAxisUnit(newUnit, new AtmosphericEnvironment());
						m_model.m_result.Update(peakData);
						m_view.UpdateResult();
						m_view.UpdateOptions();
					}
				}
			}
		}

		public virtual void OnYAxisUnitChange( FTSCommon.Unit newUnit )
		{
			if (m_model.IsEnabled( m_analysisType ))
			{
				ExtremePointAnalysisResult peakData = GetAnalysisResult() as ExtremePointAnalysisResult;
				if (null != peakData)
				{
					// A conversion in place is done only when the old and new unit are both
					// normalized or both not normalized. A change between the two forces a
					// recalculation.
					if (peakData.yAxisUnit.IsNormalized() == newUnit.IsNormalized())
					{
						peakData.SetYAxisUnit(newUnit);
						m_model.m_result.Update(peakData);
						m_view.UpdateResult();
						m_view.UpdateOptions();
					}
					else
					{
						Recalculate();
					}
				}
			}
		}


		public override ushort AnalyzedTraceIdx
		{
			get
			{
				// The analysis always works on the model's active spectrum trace.
				return m_model.GetIndexOfActiveSpectrumTrace();
			}
		}


		public event UserInteractionNotification OnDataChange;

		protected void raise_OnDataChange()
		{
			if (null != OnDataChange)
			{
				OnDataChange();
			}
		}

		public event SettingsChangedCallback OnPeakTrackSettingsChanged;

		public event UserInteractionNotification OnEnableDisableGetThresholdFromMarker;


		public virtual void UpdateTable( ThorlabsGridView dataTable )
		{
			// With no result, or a zero peak count, the grid is emptied and listeners are still
			// told that the data changed.
			if (HasNoDataToShow())
			{
				SetDataTableRowNum( dataTable, 0 );
				if (null != OnDataChange)
				{
					OnDataChange();
				}
			}
			else
			{  // We have some data to show
				// Drawing stays suspended while the columns and rows change. Every exit path below
				// must call ResumeDrawing.
				dataTable.SuspendDrawing();

				// SetupColumns resets the grid headers from the column descriptors. The header
				// updates below must run after it, or their prefixed names would be overwritten.
				SetupColumns( dataTable );

				FTSCommon.ExtremePointAnalysisResult peakData = GetAnalysisResult() as ExtremePointAnalysisResult;

				if (null == peakData)
				{
					dataTable.ResumeDrawing();
					return;
				}
      		// The three factors start at 0.0, so each must be set here before rows are filled;
      		// otherwise the scaled values would show as zero.
      		DataTableFormat  format = new DataTableFormat();

				// Change the headers to appropriate values
				{
					double prefixFactor = GetLevelPrefixFactor( uSettings, peakData );
					format.levelPrefixFactor = prefixFactor;
					UpdateLevelColumnHeader( dataTable, prefixFactor );
				}
				{
					double prefixFactor = GetPeakWidthPrefixFactor( uSettings, peakData );
					format.widthPrefixFactor = prefixFactor;
					UpdateWidthColumnHeader( dataTable, prefixFactor );
				}
				{
					double prefixFactor = GetFWHMPrefixFactor( uSettings, peakData );
					format.fwhmPrefixFactor = prefixFactor;
					UpdateFWHMColumnHeader( dataTable, prefixFactor );
				}


				int newNum = peakData.Number;
				if (dataTable.Contents.Rows.Count != newNum)  // Adjust the number of rows in the table if neccessary.
					SetDataTableRowNum( dataTable, newNum );

				DataRow row;

				// Update the first row with left or right edge - ie (pkNum == 0 )
				// This is neccessary since the first row has different calculations for some
				// columns than all the other rows.
				row = m_dataTableController.GetRow( dataTable, 0, false );
				UpdateFirstRow( row, format );


				// Row 0 is the reference for the ΔPosition, Offset and ΔLevel columns. Later rows
				// are filled from index 1 up to Number - 1.
				for (int pkNum = 1; pkNum < peakData.Number; ++pkNum)
				{
					row = m_dataTableController.GetRow( dataTable, pkNum, false );
					UpdateRow( row, pkNum, format );
				} // -- rows--

				m_dataTableController.ShowHideColumns( dataTable );

				// notify that we updated
				if (null != OnDataChange)
				{
					OnDataChange();
				}

				dataTable.ResumeDrawing();
			}
		}

		/// <summary>
		/// Carries the scale factors from the header step into the row fillers, so the values in a
		/// row match the SI prefix shown in their header.
		/// </summary>
		protected class DataTableFormat
		{
			public DataTableFormat()
			{
				levelPrefixFactor = 0.0;
				widthPrefixFactor = 0.0;
				fwhmPrefixFactor = 0.0;
			}

			public double	levelPrefixFactor;
			public double	widthPrefixFactor;
			public double	fwhmPrefixFactor;
		}


		abstract protected void UpdateFirstRow( DataRow row, DataTableFormat format );
		abstract protected void UpdateRow( DataRow row, int rowIndex, DataTableFormat format );

		abstract protected float GetLevelPrefixFactor( UserSettings uSettings, ExtremePointAnalysisResult peakData );

		abstract protected float GetFWHMPrefixFactor( UserSettings uSettings, ExtremePointAnalysisResult peakData );

		/// <summary>
		/// Returns the factor that scales every value into the prefix chosen for the largest
		/// magnitude in the first arrayLength entries. For example, if the unit's prefix order is 0
		/// and GetSuitablePrefixOrder returns -3 for that maximum, the factor is 10^(0 - (-3)) =
		/// 1000. The factor is 1 when the unit cannot take an SI prefix or when the array is empty.
		/// </summary>
		protected static float GetBestPrefixFactorForPrettyPrinting( Double [] dataArray, int arrayLength, FTSCommon.Unit unit )
		{
			if (unit.CanUseSIPrefix() && (arrayLength > 0))
			{
				// find maximum value in array
				double max = Math.Abs( dataArray[0] );
				for (int i = 1; i < arrayLength; ++i)
				{
					max = Math.Max( Math.Abs( dataArray[i] ), max );
				}

				double sipowerDbl = UserSettings.GetSuitablePrefixOrder( max, (double) unit.PrefixOrder() );

				return (float) Math.Pow( 10.0, (unit.PrefixOrder() - sipowerDbl) );
			}
			return 1.0f;
		}


		protected void UpdateLevelColumnHeader( ThorlabsGridView dataTable, double powerPrefixFactor )
		{
			FTSCommon.ExtremePointAnalysisResult peakData = GetAnalysisResult() as ExtremePointAnalysisResult;
			// Only linear power headers get a scaled prefix. For other y units, the Level and
			// ΔLevel headers keep the names set by SetupColumns.
			if (peakData.yAxisUnit.IsLinearPower())
			{
				// Recovers the prefix shift from the factor, e.g. a factor of 1000 gives -3; the
				// result is rounded to the nearest whole order before the int cast below.
				double powerPrefixOrder = Math.Round( -Math.Log10( powerPrefixFactor ) );

				String powerUnitString = peakData.yAxisUnit.ToString_NoPrefix();
				String powerDiffUnitString = peakData.yAxisUnit.Differentiate().ToString_NoPrefix();
				if (peakData.yAxisUnit.IsNormalized())
				{
					powerUnitString += "/" + peakData.xAxisUnit.ToString();
					powerDiffUnitString += "/" + peakData.xAxisUnit.ToString();
				}
				// The shown prefix is the y unit's own prefix order plus the shift recovered from
				// the factor.
				String prefix = FTSCommon.Unit.GetSIPrefix( uSettings.get_yAxisUnit( 0 ).PrefixOrder() + (int) powerPrefixOrder );
				SetDataTableColumnHeading( dataTable.Contents.Columns[ (int) COLUMN_LEVEL ], "Level [" + prefix + powerUnitString + "]" );
				SetDataTableColumnHeading( dataTable.Contents.Columns[ (int) COLUMN_DLEVEL ], "ΔLevel [" + prefix + powerDiffUnitString + "]" );
			}
		}

		/// <summary>
		/// Scales the width column by the widest peak in the current x unit.
		/// </summary>
		protected static float GetPeakWidthPrefixFactor( UserSettings uSettings, ExtremePointAnalysisResult peakData )
		{
			if (uSettings.xAxisUnit.CanUseSIPrefix())
			{
				return GetBestPrefixFactorForPrettyPrinting( peakData.Width, peakData.Number, uSettings.xAxisUnit );
			}
			return 1.0f;
		}

		protected void UpdateWidthColumnHeader( ThorlabsGridView dataTable, double widthPrefixFactor )
		{
			if (uSettings.xAxisUnit.CanUseSIPrefix())
			{
				double xPrefixOrder = Math.Round( -Math.Log10( widthPrefixFactor ) );

				// The header carries the minimum peak height in dB with one decimal place. The
				// invariant culture keeps a dot as the decimal separator in every locale.
				String dBString = PeakFindSettings.minPeakHeight_dB.ToString("F1",
				                                                             CultureInfo.InvariantCulture);


				SetDataTableColumnHeading( dataTable.Contents.Columns[ (int) COLUMN_WIDTH ], (dBString +
																			 " dB Width [" + FTSCommon.Unit.GetSIPrefix( uSettings.xAxisUnit.PrefixOrder() + (int) xPrefixOrder ) + uSettings.xAxisUnit.ToString_NoPrefix() + "]" ) );
			}
			else
			{
				SetDataTableColumnHeading( dataTable.Contents.Columns[ (int) COLUMN_WIDTH ], PeakFindSettings.minPeakHeight_dB.ToString("F1",CultureInfo.InvariantCulture) + " dB Width [" + uSettings.xAxisUnit + "]" );
			}
		}
		/// <summary>
		/// Builds the FWHM header in the same way as the width header, but without the dB level.
		/// </summary>
		protected void UpdateFWHMColumnHeader( ThorlabsGridView dataTable, double widthPrefixFactor )
		{
			if (uSettings.xAxisUnit.CanUseSIPrefix())
			{
				double prefixOrder = Math.Round( -Math.Log10( widthPrefixFactor ) );
				SetDataTableColumnHeading( dataTable.Contents.Columns[ (int) COLUMN_FWHM ], ("FWHM [" + FTSCommon.Unit.GetSIPrefix( uSettings.xAxisUnit.PrefixOrder() + (int) prefixOrder ) + uSettings.xAxisUnit.ToString_NoPrefix() + "]") );
			}
			else
			{
				SetDataTableColumnHeading( dataTable.Contents.Columns[ (int) COLUMN_FWHM ], ("FWHM [" + uSettings.xAxisUnit + "]") );
			}
		}

		/// <summary>
		/// Changes only the stored column descriptor, not the grid; SetupDataTableContents later
		/// copies the name into the grid. A null title is ignored.
		/// </summary>
		protected void SetColumnHeading( uint columnIndex, String headingTitle )
		{
			if (null != headingTitle)
			{
				if (!headingTitle.Equals( m_dataTableController.columnCollection.Columns[ (int) columnIndex ].name ))
				{
					m_dataTableController.columnCollection.Columns[ (int) columnIndex ].name = headingTitle;
				}
			}
		}

		/// <summary>
		/// Renames a grid column directly, skipping the assignment when the name already matches. A
		/// null heading is ignored.
		/// </summary>
		protected void SetDataTableColumnHeading( System.Data.DataColumn column, String heading )
		{
			if (null != heading)
			{
				if (heading != column.ColumnName)
				{
					column.ColumnName = heading;
				}
			}
		}

		/// <summary>
		/// Width and FWHM are not named here; UpdateWidthColumnHeader and UpdateFWHMColumnHeader
		/// name them directly on the grid.
		/// </summary>
		public virtual void SetupColumns( ThorlabsGridView dataTable )
		{
			FTSCommon.ExtremePointAnalysisResult peakData = GetAnalysisResult();

			String xUnitString = peakData.xAxisUnit.ToString();
			String xUnitDiffString = peakData.xAxisUnit.Differentiate().ToString();
			String yUnitString = peakData.yAxisUnit.ToString();
			String yUnitDiffString = peakData.yAxisUnit.Differentiate().ToString();
			if (peakData.yAxisUnit.IsNormalized())
			{
				yUnitString += "/" + peakData.xAxisUnit;
				yUnitDiffString += "/" + peakData.xAxisUnit;
			}

			SetColumnHeading( COLUMN_POSITION, peakData.xAxisUnit.ToString_Description() + " [" + xUnitString + "]" );
			SetColumnHeading( COLUMN_LEVEL, "Level [" + yUnitString + "]");
			SetColumnHeading( COLUMN_DPOSITION, "ΔPosition [" + xUnitDiffString + "]" );
			SetColumnHeading( COLUMN_OFFSET, "Offset [" + xUnitDiffString + "]" );
			SetColumnHeading( COLUMN_DLEVEL, "ΔLevel [" + yUnitDiffString + "]");

			SetupDataTableContents( dataTable );
		}


		public virtual bool HasNoDataToShow()
		{
			FTSCommon.ExtremePointAnalysisResult data = GetAnalysisResult();
			// A negative count is treated the same as an empty result.
			return (null == data) || (data.Number <= 0);
		}

		public virtual void SetupDataTableContents( ThorlabsGridView dataTable )
		{
			// An empty grid gets its columns built from the descriptors. A grid that already has
			// columns is compared by index, and only the type, read-only flag or name that differs
			// is changed. Both branches need DoInitialSetup to have created m_dataTableController.
			if (0 == dataTable.Contents.Columns.Count)
			{
				dataTable.Contents.Columns.Clear();
				dataTable.Contents.Rows.Clear();

				// create the columns.
				for (uint column = 0; column < MaxColumnNum(); column++)
				{
					var newColumn = new System.Data.DataColumn();

					newColumn.DataType = m_dataTableController.columnCollection.Columns[ (int) column ].dataType;
					newColumn.ColumnName = m_dataTableController.columnCollection.Columns[ (int) column ].name;
					newColumn.ReadOnly = m_dataTableController.columnCollection.Columns[ (int) column ].readOnly;

					dataTable.Contents.Columns.Add( newColumn );
				}
			}
			else
			{
				// check the columns
				for (uint i = 0; i < MaxColumnNum(); ++i)
				{
					if (!m_dataTableController.columnCollection.Columns[ (int) i ].dataType.Equals( dataTable.Contents.Columns[ (int) i ].DataType ))
					{  // set data type
						dataTable.Contents.Columns[ (int) i ].DataType = m_dataTableController.columnCollection.Columns[ (int) i ].dataType;
					}
					var r = m_dataTableController.columnCollection.Columns[ (int) i ].readOnly;
					if (r != dataTable.Contents.Columns[ (int) i ].ReadOnly)
					{  // set read only
						dataTable.Contents.Columns[ (int) i ].ReadOnly = r;
					}
					if (!m_dataTableController.columnCollection.Columns[ (int) i ].name.Equals( dataTable.Contents.Columns[ (int) i ].ColumnName ))
					{  // set name
						dataTable.Contents.Columns[ (int) i ].ColumnName = m_dataTableController.columnCollection.Columns[ (int) i ].name;
					}
				}
			}
		}


		protected void ClearDataTable( ThorlabsGridView dataTable)
		{
			SetDataTableRowNum( dataTable, 0 );
		}

		/// <summary>
		/// Brings the grid to exactly numberOfRows rows. It removes rows from the bottom or appends
		/// blank rows. A count of 0 empties the grid.
		/// </summary>
		protected void SetDataTableRowNum( ThorlabsGridView dataTable, int numberOfRows )
		{
			// Remove excess rows from the grid if necessary.
			if (dataTable.Contents.Rows.Count > numberOfRows)
			{
				do
				{
					dataTable.Contents.Rows.RemoveAt( dataTable.Contents.Rows.Count - 1 );  // remove from the bottom up.

				} while (dataTable.Contents.Rows.Count > numberOfRows);
			}

			// add rows if needed
			if (dataTable.Contents.Rows.Count < numberOfRows)
			{
				do
				{
					dataTable.Contents.Rows.Add( dataTable.Contents.NewRow() );
				} while (dataTable.Contents.Rows.Count < numberOfRows);
			}
		}

		public virtual void OnPlotAxisChange()
		{
			m_view.UpdateResult();
		}

		// -- Markers --

		public void RegisterMarkers( DataPlot.LevelMarkerCollection markers )
		{
			// Listeners are told about the new markers so they can call
			// EnableGetThresholdFromMarkers again.
			m_horizontalMarkers = markers;
			if (null != OnEnableDisableGetThresholdFromMarker)
			{
				OnEnableDisableGetThresholdFromMarker();
			}
		}

		protected DataPlot.LevelMarkerCollection	m_horizontalMarkers;

		public void SetupThresholdSelector( NumericUpDown nud_Threshold )
		{
			// Range settings for the peak find threshold number UpDown.
			double minUserInput_Threshold = -10000.0;
			double maxUserInput_Threshold = 10000.0;

			// While this flag is set, UserChangedThreshold ignores the value changes caused by
			// setting the control below.
			m_isUpdatingUI = true;
			FTSCommon.Unit currYAxisUnit = GetThresholdUnit();
			try
			{
				double threshold = GetThresholdValueInCurrentYAxisUnit();
				// Log units use a fixed range of -150 to 100 and no prefix scaling.
				if (FTSCommon.UnitProperties.IsLogUnit( currYAxisUnit ))
				{
					thresholdPrefixOrder = thresholdInputPrefixOrder = 0;
					nud_Threshold.Minimum = -150;
					nud_Threshold.Maximum = 100;
					nud_Threshold.DecimalPlaces = 2;
					FTSCommon.WinFormUtil.SetValueOfNud( nud_Threshold, (decimal) threshold );
				}
				else if (Math.Abs( threshold ) < double.Epsilon)
				{
					m_isUpdatingUI = false;
					return;
				}
				else
				{
					if (currYAxisUnit.CanUseSIPrefix())
					{
						thresholdInputPrefixOrder = currYAxisUnit.PrefixOrder();
						int sipower = (int) FTSCommon.UserSettings.GetSuitablePrefixOrder( threshold, (double) currYAxisUnit.PrefixOrder() );

						thresholdPrefixOrder = sipower;
						// Rescales the threshold to the chosen display prefix. For example, with
						// an input prefix order of 0 and a chosen order of -3, the value is
						// multiplied by 1000. UserChangedThreshold applies the inverse factor.
						threshold *= Math.Pow( 10.0, (double) (thresholdInputPrefixOrder - sipower) );

						nud_Threshold.DecimalPlaces = 2;
					}
					else
					{
						thresholdPrefixOrder = 0;
						thresholdInputPrefixOrder = 0;

						nud_Threshold.DecimalPlaces = 5;
					}

					// only update this when the value actually changed in absolute terms.
					if (threshold != (double) nud_Threshold.Value)
					{
						nud_Threshold.Minimum = (decimal) minUserInput_Threshold;
						nud_Threshold.Maximum = (decimal) maxUserInput_Threshold;
						FTSCommon.WinFormUtil.SetValueOfNud( nud_Threshold, (decimal) threshold );
					}
					else
					{
						m_isUpdatingUI = false;
						return;
					}
				}
			}
			catch (System.Exception)
			{
				// On any exception the control is set to zero. The flag is still set at that
				// point, so the zero is not stored back as a new threshold.
				FTSCommon.WinFormUtil.SetValueOfNud( nud_Threshold, (decimal) 0.0 );
			}
			m_isUpdatingUI = false;
		}

		/// <summary>
		/// Converts the stored threshold from the unit it was saved in to the active trace's y
		/// unit.
		/// </summary>
		protected double GetThresholdValueInCurrentYAxisUnit()
		{
			FTSCommon.Unit currYAxisUnit = GetThresholdUnit();
			try
			{
				return currYAxisUnit.ConvertValueTo( PeakFindSettings.threshold, PeakFindSettings.thresholdUnit, new FTSCommon.AtmosphericEnvironment() );
			}
			catch (FTSCommon.ConversionException)
			{
				// When the units cannot be converted, the stored value is kept as it is and
				// re-labelled with the current unit, so later reads do not fail again.
				PeakFindSettings.thresholdUnit = currYAxisUnit;
				return PeakFindSettings.threshold;
			}
		}


		/// <summary>
		/// These hold the display prefix order and the unit's own prefix order. Their difference
		/// sets the factor that SetupThresholdSelector and UserChangedThreshold use in opposite
		/// directions, and GetThresholdUnitString shows the display prefix.
		/// </summary>
		protected int	thresholdPrefixOrder;
		protected int	thresholdInputPrefixOrder;
		protected bool	m_isUpdatingUI;

		public void GetThresholdFromMarker()
		{
			if (null != m_horizontalMarkers)
			{
				// Both of the first two markers must exist before either one is read.
				if (null != m_horizontalMarkers[0] && null != m_horizontalMarkers[1])
				{
					// Marker 0 takes priority over marker 1 when both are shown. Marker values
					// are in the trace's unit, without the shown prefix.
					thresholdPrefixOrder = thresholdInputPrefixOrder;
					if (m_horizontalMarkers[0].Show)
					{
						UserChangedThreshold( m_horizontalMarkers[0].Value1 );
					}
					else if (m_horizontalMarkers[1].Show)
					{
						UserChangedThreshold( m_horizontalMarkers[1].Value1 );
					}
				}
			}
		}

		public void UserChangedThreshold( double newThreshold )
		{
			if (!m_isUpdatingUI)
			{
				// The value was entered with the shown prefix; it is stored in the unit's own
				// prefix, together with the unit, so later reads can convert it.
				PeakFindSettings.threshold = newThreshold * Math.Pow( 10.0, thresholdPrefixOrder - thresholdInputPrefixOrder );
				// The unit is stored with the value, so GetThresholdValueInCurrentYAxisUnit can
				// convert it after the y unit changes.
				PeakFindSettings.thresholdUnit = GetThresholdUnit();
				if (OnPeakTrackSettingsChanged != null)
				{
					OnPeakTrackSettingsChanged();
				}
			}
		}



		public void UserChangedMinPeakHeight( double newMinPeakHeight )
		{
			if (!m_isUpdatingUI)
			{
				PeakFindSettings.minPeakHeight_dB = newMinPeakHeight;
				if (OnPeakTrackSettingsChanged != null)
				{
					OnPeakTrackSettingsChanged();
				}
			}
		}

		public override void SetNewRange(double newFrom, double newTo)
		{
			if (!m_isUpdatingUI)
			{
				FTSCommon.AtmosphericEnvironment dummy = new FTSCommon.AtmosphericEnvironment();
				FTSCommon.Unit_X_wavenumbers unit = new FTSCommon.Unit_X_wavenumbers();

				// Both ends of the range are converted to wavenumbers. When the x unit is the
				// reciprocal of wavenumber, such as a wavelength, a rising range comes out
				// falling, so Min and Max put the ends back in order.
				float from_wavenumber = (float) unit.ConvertValueTo( newFrom, uSettings.xAxisUnit.ToInt(), dummy );
				float to_wavenumber = (float) unit.ConvertValueTo( newTo, uSettings.xAxisUnit.ToInt(), dummy );

				PeakFindSettings.minWavenumber = Math.Min( from_wavenumber, to_wavenumber );
				PeakFindSettings.maxWavenumber = Math.Max( from_wavenumber, to_wavenumber );

				if (OnPeakTrackSettingsChanged != null)
				{
					OnPeakTrackSettingsChanged();
				}
			}
		}

		public bool EnableGetThresholdFromMarkers()
		{
			DataPlot.LevelMarkerCollection markers = m_horizontalMarkers;
			if (null != markers)
			{
				if (null != markers[ 0 ] && null != markers[ 1 ])
				{
					// Enabled when the first two markers exist and at least one of them is shown.
					return markers[ 0 ].Show || markers[ 1 ].Show;
				}
			}
			return false;
		}

		public String GetThresholdFromMarkersExplanation()
		{
			if (!EnableGetThresholdFromMarkers())
			{
				return "Get From Marker";
			}

			// Markers at index 0 and 1 are labelled 3 and 4 for the user. When both are shown,
			// index 0 wins, as in GetThresholdFromMarker.
			if (m_horizontalMarkers[ 0 ].Show)
			{
				return "Get From Marker 3";
			}
			else if (m_horizontalMarkers[ 1 ].Show)
			{
				return "Get From Marker 4";
			}

			throw new NotImplementedException( "Error in the implementation of AnalysisController_PeakTrack::GetThresholdFromMarkersExplanation." );
		}


		public virtual DataTableController GetDataTableController()
		{
			return m_dataTableController;
		}
		public virtual bool AllowConfigurableColumns()
		{
			return true;
		}


		public FTSCommon.Unit GetThresholdUnit()
		{
			FTSCommon.TraceData convertedTrace = m_model.GetActiveTrace();
			if ((null != convertedTrace) && (null != convertedTrace.GetYAxisUnit()))
			{
				return convertedTrace.GetYAxisUnit();
			}
			// With no active trace, or a trace without a y unit, the threshold has no unit.
			return new FTSCommon.Unit_No_Unit();
		}

		public String GetThresholdUnitString()
		{
			FTSCommon.Unit currYAxisUnit = GetThresholdUnit();
			// Log power units are always labelled dBm. SI units take the prefix chosen in
			// SetupThresholdSelector or GetThresholdFromMarker, so the label matches the scaled
			// number in the control.
			if (currYAxisUnit.IsLogPower())
			{
				return "dBm";
			}
			else if (currYAxisUnit.CanUseSIPrefix())
			{
				return FTSCommon.Unit.GetSIPrefix( thresholdPrefixOrder ) + currYAxisUnit.ToString_NoPrefix();
			}
			return currYAxisUnit.ToString();
		}

		public void SetupMinPeakHeightSelector( NumericUpDown nud_MinPeakHeight )
		{
			// This flag keeps UserChangedMinPeakHeight from acting on the value set below.
			m_isUpdatingUI = true;

			decimal minPeakMin = (decimal) 0.1;
			decimal minPeakMax = (decimal) 1000.0;

			// The control accepts 0.1 to 1000 dB. Its limits are written only when they differ
			// from these values.
			if (nud_MinPeakHeight.Minimum != minPeakMin)
			{
				nud_MinPeakHeight.Minimum = minPeakMin;
			}
			if (nud_MinPeakHeight.Maximum != minPeakMax)
			{
				nud_MinPeakHeight.Maximum = minPeakMax;
			}



			decimal minPeakHeight = (decimal) PeakFindSettings.minPeakHeight_dB;
			FTSCommon.WinFormUtil.SetValueOfNud( nud_MinPeakHeight, minPeakHeight );

			m_isUpdatingUI = false;
		}




		public override string GetRangeLabel()
		{
			return "Search Range [" + uSettings.SpectrumXAxisUnit + "]";
		}

		/// <summary>
		/// The search range is kept in wavenumbers in the peak-find settings.
		/// </summary>
		protected override XAxisRange GetLimits()
		{
			XAxisRange range = new XAxisRange();
			// The search range is returned in wavenumbers, the unit that SetNewRange stores it in.
			range.Low = PeakFindSettings.minWavenumber;
			range.High = PeakFindSettings.maxWavenumber;
			range.Unit = new FTSCommon.Unit_X_wavenumbers();
			return range;
		}
		protected virtual void DoInitialSetup()
		{
			// This must run before any table method, because they all read m_dataTableController.
			// It builds one descriptor per column, placed by the COLUMN_ indices, with the start
			// name, data type, display format and a read-only flag.
			m_dataTableController = new DataTableController();
			m_dataTableController.columnCollection.Columns = new DataTableColumn[ MaxColumnNum() ];


			m_dataTableController.columnCollection.Columns[ (int) (COLUMN_PEAKIDX)		] = new DataTableColumn( "Number",	typeof( System.UInt32 ),	"D", true );
			m_dataTableController.columnCollection.Columns[ (int) (COLUMN_POSITION)		] = new DataTableColumn( "Position",typeof( System.Double ),	"F7", true );
			m_dataTableController.columnCollection.Columns[ (int) (COLUMN_LEVEL)			] = new DataTableColumn( "Level",	typeof( System.Double ),	"F7", true );
			m_dataTableController.columnCollection.Columns[ (int) (COLUMN_WIDTH)			] = new DataTableColumn( "Width",	typeof( System.Double ),	"F6", true );
			m_dataTableController.columnCollection.Columns[ (int) (COLUMN_FWHM)			] = new DataTableColumn( "FWHM",		typeof( System.Double ),	"F6", true );
			m_dataTableController.columnCollection.Columns[ (int) (COLUMN_DPOSITION)	] = new DataTableColumn( "ΔPosition",typeof( System.Double ),	"F6", true );
			m_dataTableController.columnCollection.Columns[ (int) (COLUMN_OFFSET)		] = new DataTableColumn( "Offset",	typeof( System.Double ),	"F6", true );
			m_dataTableController.columnCollection.Columns[ (int) (COLUMN_DLEVEL)		] = new DataTableColumn( "ΔLevel",	typeof( System.Double ),	"F6", true );
		}



		protected DataTableController			m_dataTableController;



		protected FTSCommon.PeakFindSettings PeakFindSettings
		{
			get
			{
				// The settings are looked up under the PeakTrackAnalysis type. The as-cast returns
				// null when the stored entry is of another type.
				return uSettings.m_analysisSettings[typeof( FTSCommon.PeakTrackAnalysis )] as FTSCommon.PeakFindSettings;
			}
		}
	}

}
