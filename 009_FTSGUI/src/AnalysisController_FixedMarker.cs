/*
 * Keeps a list of fixed markers (position, level, source trace) in the analysis model and presents
 * it as a seven-column grid: marker number, trace letter, position, level, step from the previous
 * marker, and offset and level difference from the first marker. Unit changes, trace changes and
 * plot-axis changes refresh the model's markers and then the view, but only while the fixed-marker
 * analysis is enabled. UpdateTable first lays out the columns through SetupColumns and
 * SetupDataTableContents. It then picks an SI prefix for each quantity from the largest value and
 * rewrites the headers to match. Markers can also be loaded from a semicolon-separated file,
 * removed, promoted to first or re-sorted, and these edits raise OnDataChange.
 */
using System;
using System.Collections.Generic;
using System.Data;

using System.ComponentModel;
using System.IO;
using System.Globalization;
using System.Windows.Forms;
using FTSCommon;


namespace FTSGUI
{
    /// <summary>
    /// Serves both as the analysis controller the view calls and as the data-table source a grid
    /// panel queries; m_view and m_model are set by the constructor.
    /// </summary>
    class AnalysisController_FixedMarker : AnalysisController, AnalysisController_DataTable
    {
        #region Declaration

        /// <summary>
        /// Raised after markers are loaded, removed by selection, promoted or re-sorted; AddMarker
        /// and RemoveMarker do not raise it.
        /// </summary>
        public event UserInteractionNotification OnDataChange;
        protected void raise_OnDataChange()
        {
            // Copying the delegate to a local first means the null check and the call see the same
            // subscriber list, even if a handler unsubscribes in between.
            UserInteractionNotification temp = OnDataChange;
            if (temp != null)
                temp();
        }

        #region DataTableController Implementation

        protected DataTableController m_dataTableController;
        /// <summary>
        /// Indexes into both the column specs and the grid's DataTable columns; they must follow
        /// the order of the specs built in the constructor.
        /// </summary>
        private const uint COLUMN_MARKERIDX = 0;
        private const uint COLUMN_TRACE = 1;
        private const uint COLUMN_POSITION = 2;
        private const uint COLUMN_LEVEL = 3;
        private const uint COLUMN_DPOSITION = 4;
        private const uint COLUMN_OFFSET = 5;
        private const uint COLUMN_DLEVEL = 6;

        #endregion DataTableController Implementation

        #endregion Declaration

        public AnalysisController_FixedMarker(AnalysisView view, AnalysisManager model)
        {
            m_view = view;
            m_model = model;
            m_dataTableController = new DataTableController();
            // The seven specs are in COLUMN_* order, and their names here are replaced later by
            // SetupColumns and UpdateTable with headers that carry units. The format strings give
            // whole numbers for the index, seven decimals for absolute values and six for
            // differences.
            m_dataTableController.columnCollection.Columns = new DataTableColumn[] {
                new DataTableColumn("Number", typeof(UInt32), "D", true),
                new DataTableColumn("Trace", typeof(String), "", true),
                new DataTableColumn("Position", typeof(Double), "F7", true),
                new DataTableColumn("Level", typeof(Double), "F7", true),
                new DataTableColumn("ΔPosition", typeof(Double), "F6", true),
                new DataTableColumn("Offset", typeof(Double), "F6", true),
                new DataTableColumn("ΔLevel", typeof(Double), "F6", true) };
        }

        #region METHODS

        #region DataTable_Interface Implementation

        /// <summary>
        /// This method is called by the associated view to let the data model know that the user has changed the presentation unit of the x-axis.
        /// </summary>
        /// <param name="newUnit">new unit</param>
        public void OnXAxisUnitChange(FTSCommon.Unit newUnit)
        {
            // Nothing is converted while fixed markers are disabled.
            if (m_model.IsEnabled_FixedMarker() == false)
                return;

            // The x-unit conversion is given an atmospheric environment built from the global
            // device manager; OnTraceChange then recomputes the markers and refreshes the view.
            m_model.m_fixedMarkers.SetXAxisUnit(newUnit, new AtmosphericEnvironment(GlobalData.DeviceManager()));

            OnTraceChange();
        }

        public void OnYAxisUnitChange(Unit newUnit)
        {
            if (m_model.IsEnabled_FixedMarker() == false)
                return ;

            m_model.m_fixedMarkers.SetYAxisUnit(newUnit);
            OnTraceChange();
        }

        /// <summary>
        /// This method is called by the parent data model to let us know that the target of analysis has been changed.
        /// </summary>
        public override void OnTraceChange()
        {
            // This and OnPlotAxisChange do the same work: refresh the markers through the model,
            // then redraw results and options.
            if (m_model.IsEnabled_FixedMarker() == false)
                return ;

            m_model.Update_FixedMarkers();

            m_view.UpdateResult();
            m_view.UpdateOptions();
        }

        public void OnPlotAxisChange()
        {
            if (m_model.IsEnabled_FixedMarker() == false)
                return ;

            m_model.Update_FixedMarkers();

            m_view.UpdateResult();
            m_view.UpdateOptions();
        }

        public FixedMarker GetMarkerData()
        {
            return m_model.m_fixedMarkers;
        }

        /// <summary>
        /// Updates a data grid view to match the internal data.
        /// </summary>
        /// <param name="dataTable">data table to update</param>
        public virtual void UpdateTable(ThorlabsGridView dataTable)
        {
            // Besides clearing an empty grid, this guard guarantees at least one marker, which the
            // index-0 reads below and the prefix-factor helpers depend on.
            if (HasNoDataToShow())
            {
                dataTable.Contents.Rows.Clear();
                return;
            }

            // Column layout and the unit-only headers are applied first; the headers below then
            // replace them with versions that carry the SI prefix chosen for the data.
            SetupColumns(dataTable);

            FixedMarker list = m_model.m_fixedMarkers;

            int i;

            DataRow aRow;

            // The log of the factor turns it back into a prefix step. Example: a user prefix order
            // of 0 and a suitable order of -3 give a factor of 10^3. The conversion is then -3, so
            // the header prefix is GetSIPrefix(0 + -3), the same order the values were scaled to.
            float power_prefix_factor = GetPowerPrefixFactor(uSettings);
            float unit_conversion_matrix = -(float)Math.Log10(power_prefix_factor);

            string yAxisUnit_level = list.yAxisUnit.ToString_NoPrefix();
            string yAxisUnit_dLevel = list.yAxisUnit.Differentiate().ToString_NoPrefix();
            // For a normalized level unit, "/x-unit" is appended to both level headers.
            if( list.yAxisUnit.IsNormalized() )
            {
                yAxisUnit_level += "/" + list.xAxisUnit.ToString();
                yAxisUnit_dLevel += "/" + list.xAxisUnit.ToString();
            }

            int unit_conversion_int = (int)unit_conversion_matrix;
            dataTable.Contents.Columns[(int)(COLUMN_LEVEL)].ColumnName = "Level [" + Unit.GetSIPrefix(uSettings.get_yAxisUnit(0).PrefixOrder() + unit_conversion_int) + yAxisUnit_level + "]";
            dataTable.Contents.Columns[(int)(COLUMN_DLEVEL)].ColumnName = "ΔLevel [" + Unit.GetSIPrefix(uSettings.get_yAxisUnit(0).PrefixOrder() + unit_conversion_int) + yAxisUnit_dLevel + "]";

            // Position and Offset share one factor chosen from the largest position. ΔPosition
            // gets its own factor from the largest step between neighbours, so each column can
            // carry a prefix suited to its own range.
            float position_prefix_factor = GetPositionPrefixFactor(uSettings);
            float position_unit_conversion_matrix = -(float)Math.Log10(position_prefix_factor);
            string xAxisUnit = list.xAxisUnit.ToString_NoPrefix();
            int position_unit_conversion_int = (int)position_unit_conversion_matrix;
            dataTable.Contents.Columns[(int)(COLUMN_POSITION)].ColumnName = "Position [" + Unit.GetSIPrefix(uSettings.xAxisUnit.PrefixOrder() + position_unit_conversion_int) + xAxisUnit + "]";
            dataTable.Contents.Columns[(int)(COLUMN_OFFSET)].ColumnName = "Offset [" + Unit.GetSIPrefix(uSettings.xAxisUnit.PrefixOrder() + position_unit_conversion_int) + xAxisUnit + "]";

            float dposition_prefix_factor = GetDPositionPrefixFactor(uSettings);
            float dposition_unit_conversion_matrix = -(float)Math.Log10(dposition_prefix_factor);
            string xAxisDiffUnit = list.xAxisUnit.Differentiate().ToString_NoPrefix();
            int dposition_unit_conversion_int = (int)dposition_unit_conversion_matrix;
            dataTable.Contents.Columns[(int)(COLUMN_DPOSITION)].ColumnName = "ΔPosition [" + Unit.GetSIPrefix(uSettings.xAxisUnit.PrefixOrder() + dposition_unit_conversion_int) + xAxisDiffUnit + "]";

            // If the grid already holds one row per marker, its rows are reused in place.
            // Otherwise the grid is emptied and every row is built anew and appended. add_row is
            // also handed to GetRow to select between the two.
            bool add_row = false;
            if (dataTable.Contents.Rows.Count != m_model.m_fixedMarkers.Count)
            {
                dataTable.Contents.Rows.Clear();
                add_row = true;
            }
            float level;
            float position;
            
            float level_0;
            float position_0;

            // The first marker is the reference: its scaled level and position are kept as level_0
            // and position_0, and its three difference columns are zero.
            level = (float)(m_model.m_fixedMarkers.level[0] * power_prefix_factor);
            position = (float)(m_model.m_fixedMarkers.position[0] * position_prefix_factor);
            level_0 = level;
            position_0 = position;

            aRow = m_dataTableController.GetRow(dataTable, 0, add_row);
            aRow[0] = (float)(0);
            aRow[1] = (string)FTSCommon.Trace.GetLetterStringFromIndex((uint)m_model.m_fixedMarkers.trace[0]);
            aRow[2] = (float)(position);
            aRow[3] = (float)(level);
            aRow[4] = (float)(0);
            aRow[5] = (float)(0);
            aRow[6] = (float)(0);

            if (add_row)
            {
                dataTable.Contents.Rows.Add(aRow);
            }

            // Example with a factor of 1: positions 1500, 1502 and 1510 give row 1 a ΔPosition of
            // 2 and an Offset of 2. Row 2 gets a ΔPosition of 8 (step from marker 1) and an Offset
            // of 10 (distance from marker 0).
            for (i = 1; i < m_model.m_fixedMarkers.Count; i++)
            {
                aRow = m_dataTableController.GetRow(dataTable, i, add_row);

                level = (float)(m_model.m_fixedMarkers.level[i] * power_prefix_factor);
                position = (float)(m_model.m_fixedMarkers.position[i] * position_prefix_factor);

                aRow[0] = i;
                aRow[1] = (string)FTSCommon.Trace.GetLetterStringFromIndex((uint)m_model.m_fixedMarkers.trace[i]);
                aRow[2] = (float)(position);
                aRow[3] = (float)(level);
                // ΔPosition is taken from the raw positions and scaled by the step factor, whereas
                // Offset and ΔLevel subtract values already scaled by the position and power
                // factors.
                aRow[4] = (m_model.m_fixedMarkers.position[i] - m_model.m_fixedMarkers.position[i - 1]) * dposition_prefix_factor;
                aRow[5] = (float)(position - position_0);
                aRow[6] = (float)(level - level_0);

                if (add_row)
                {
                    dataTable.Contents.Rows.Add(aRow);
                }
            }

            // Column visibility is applied after all headers and rows are written.
            m_dataTableController.ShowHideColumns(dataTable);
        }

        /// <summary>
        /// Returns false and leaves the current markers untouched if any of these hold: the file
        /// can't be read, the header has no column starting with "Position ", a line has too few
        /// fields or an unparsable number, or there are no data lines. Otherwise the markers are
        /// replaced by the file's positions, each on trace 0, and OnDataChange is raised.
        /// </summary>
        public bool ReadFixedMarkerDataFile(string fileName)
        {
            StreamReader inputStream;
            string currentLine;

            List<float> unit_parsed_positions = new List<float>(1);

            UserInteractionNotification temp;

            try
            {
                inputStream = new StreamReader(fileName);
                // The first line is the header. For an empty file ReadLine returns null, and the
                // exception from splitting it is caught below like any other read failure.
                uint indexOfPosition = GetIndexOfPositionFromHeaderLine(inputStream.ReadLine());

                currentLine = inputStream.ReadLine();
                char[] delimeter = { ';' };
                while (currentLine != null)
                {
                    string[] splitString = currentLine.Split(delimeter);
                    // Numbers are parsed with the invariant culture, so the decimal separator must
                    // be a dot whatever the system locale.
                    unit_parsed_positions.Add(Single.Parse(splitString[indexOfPosition], CultureInfo.InvariantCulture.NumberFormat));

                    currentLine = inputStream.ReadLine();
                }
                inputStream.Close();

            }
            catch (Exception)
            {
                return false;
            }
            // A file with only a header is rejected rather than clearing the existing markers.
            if (unit_parsed_positions.Count == 0)
            {
                return false;
            }

            // The list is cleared only after the whole file has parsed, so a failed load never
            // leaves a half-filled list.
            m_model.m_fixedMarkers.Clear();


            foreach (float pos in unit_parsed_positions)
            {
                // Positions are stored as read, with no unit conversion, and each is assigned
                // trace 0.
                m_model.m_fixedMarkers.Add(pos, 0);
            }

            m_model.Update_FixedMarkers();
            m_view.UpdateResult();

            temp = OnDataChange;
            if (temp != null)
                temp();

            return true;
        }

        #endregion DataTable_Interface Implementation

        #region CSS_DataToggleController

        /// <summary>
        /// Remove the current marker.
        /// </summary>
        public void RemoveCurrentMarker(ThorlabsGridView dataTable)
        {
            UserInteractionNotification temp;
            // Acts only when every selected cell lies in one row; a selection spanning rows, or no
            // selection, does nothing.
            int selectedRow = GetSelectedRow(dataTable);
            if (selectedRow >= 0)
            {
                // The grid row index is used as the marker index, which matches because
                // UpdateTable writes marker i to row i.
                m_model.m_fixedMarkers.RemoveAt(selectedRow);
                m_view.UpdateResult();

                temp = OnDataChange;
                if (temp != null)
                    temp();
            }
        }

        /// <summary>
        /// Make the selected marker the main marker.
        /// </summary>
        public void UseCurrentMarkerAsMainMarker(ThorlabsGridView dataTable)
        {
            UserInteractionNotification temp;
            int selectedRow = GetSelectedRow(dataTable);
            if (selectedRow >= 0)
            {
                // The promoted marker becomes row 0, the reference from which UpdateTable measures
                // Offset and ΔLevel.
                m_model.m_fixedMarkers.MakeFirst(selectedRow);
                m_view.UpdateResult();

                temp = OnDataChange;
                if (temp != null)
                    temp();
            }
        }

        /// <summary>
        /// Update the sorting order
        /// </summary>
        /// <param name="sortOrder"></param>
        public void SetSortOrder(FixedMarkerSortOrder sortOrder)
        {
            // Unlike the unit and trace handlers, this and the two selection edits above run even
            // when fixed markers are disabled.
            m_model.m_fixedMarkers.SetSortOrder(sortOrder);
            m_view.UpdateResult();

            UserInteractionNotification temp = OnDataChange;
            if (temp != null)
                temp();
        }
        #endregion CSS_DataToggleController



        #region DataTableAnalysisController

        public void AddMarker(int trace, float position)
        {
            // The list's axis units are set to the current user settings before the new position
            // is added.
            m_model.m_fixedMarkers.SetXAxisUnit(GlobalData.UserSettings().xAxisUnit);
            m_model.m_fixedMarkers.SetYAxisUnit(GlobalData.UserSettings().get_yAxisUnit(0));

            m_model.m_fixedMarkers.Add(position, trace);
            m_model.Update_FixedMarkers();

            m_view.UpdateResult();

        }

        /// <summary>
        /// Unlike RemoveCurrentMarker, this recomputes the markers through the model and raises no
        /// OnDataChange.
        /// </summary>
        public void RemoveMarker(uint markerIdx)
        {
            m_model.m_fixedMarkers.RemoveAt((int)markerIdx);
            m_model.Update_FixedMarkers();
            m_view.UpdateResult();
        }

        public virtual DataTableController GetDataTableController()
        {
            return m_dataTableController;
        }

        /// <summary>
        /// The unit arguments are ignored; the headers always come from the marker list's own
        /// units.
        /// </summary>
        protected virtual void SetupColumns(ThorlabsGridView dataTable, Unit xAxisUnit, Unit yAxisUnit)
        {
            SetupColumns(dataTable);
        }


        public virtual void SetupColumns(ThorlabsGridView dataTable)
        {
            // Header units come from the marker list; when there is data, UpdateTable later
            // replaces these names with prefixed versions.
            FixedMarker data = m_model.m_fixedMarkers;

            string xAxisUnit = data.xAxisUnit.ToString();
            string xAxisDiffUnit = data.xAxisUnit.Differentiate().ToString();

            string yAxisUnit = data.yAxisUnit.ToString();
            string yAxisDiffUnit = data.yAxisUnit.Differentiate().ToString();
            if( data.yAxisUnit.IsNormalized() )
            {
                yAxisUnit += "/" + data.xAxisUnit.ToString();
                yAxisDiffUnit += "/" + data.xAxisUnit.ToString();
            }

            m_dataTableController.columnCollection.Columns[(int)(COLUMN_POSITION)].name = "Position [" + xAxisUnit + "]";
            m_dataTableController.columnCollection.Columns[(int)(COLUMN_LEVEL)].name = "Level [" + yAxisUnit + "]";
            m_dataTableController.columnCollection.Columns[(int)(COLUMN_DPOSITION)].name = "ΔPosition [" + xAxisDiffUnit + "]";
            m_dataTableController.columnCollection.Columns[(int)(COLUMN_OFFSET)].name = "Offset [" + xAxisUnit + "]";
            m_dataTableController.columnCollection.Columns[(int)(COLUMN_DLEVEL)].name = "ΔLevel [" + yAxisDiffUnit + "]";

            SetupDataTableContents(dataTable);
        }

        public virtual uint MaxColumnNum()
        {
            // Must equal the number of specs built in the constructor, since
            // SetupDataTableContents indexes the specs up to this count.
            return 7;
        }

        public virtual bool HasNoDataToShow()
        {
            // A null list counts as empty, so callers that check this first can index marker 0
            // safely.
            if ((m_model.m_fixedMarkers == null) || (m_model.m_fixedMarkers.Count == 0))
                return true;
            return false;
        }

        /// <summary>
        /// Update a table to conform with the stored specification defined in this model.
        /// </summary>
        /// <param name="dataTable">data table</param>
        public virtual void SetupDataTableContents(ThorlabsGridView dataTable)
        {
            uint i;

            // A grid with no columns is built from the specs; a grid that already has columns is
            // updated in place, and its rows are not cleared.
            if (dataTable.Contents.Columns.Count == 0)
            {
                dataTable.Contents.Columns.Clear();
                dataTable.Contents.Rows.Clear();

                for (i = 0; i < MaxColumnNum(); i++)
                {
                    DataColumn aColumn = new DataColumn();
                    aColumn.DataType = m_dataTableController.columnCollection.Columns[(int)i].dataType;
                    aColumn.ColumnName = m_dataTableController.columnCollection.Columns[(int)i].name;
                    aColumn.ReadOnly = m_dataTableController.columnCollection.Columns[(int)i].readOnly;

                    dataTable.Contents.Columns.Add(aColumn);
                }
            }
            else
            {
                for (i = 0; i < MaxColumnNum(); i++)
                {
                    dataTable.Contents.Columns[(int)i].DataType = m_dataTableController.columnCollection.Columns[(int)i].dataType;
                    dataTable.Contents.Columns[(int)i].ColumnName = m_dataTableController.columnCollection.Columns[(int)i].name;
                    dataTable.Contents.Columns[(int)i].ReadOnly = m_dataTableController.columnCollection.Columns[(int)i].readOnly;
                }
            }

        }


        /// <summary>
        /// Update the parameters. One can override this method and add additional column or row, or modify the column spec.
        /// </summary>
        protected virtual void Recalculate()
        {
        }

        #endregion DataTableAnalysisController End

        #endregion METHODS


        #region PRIVATE METHODS

        /// <summary>
        /// Returns a column's visible position by counting the shown columns before it. Example:
        /// with column 1 hidden, column 3 maps to 2.
        /// </summary>
        private uint GetIndexOfColumn(uint columnToSearchFor)
        {
            uint row = 0;
            uint i;

            for (i = 0; i < columnToSearchFor; i++)
            {
                if (m_dataTableController.columnCollection.Columns[(int)i].showing)
                    row++;
            }

            return row;
        }

        /// <summary>
        /// Applies only to linear power units; other y units keep a factor of 1. The factor is
        /// 10^(current order − suitable order for the highest level), and UpdateTable multiplies it
        /// into every level.
        /// </summary>
        private float GetPowerPrefixFactor(UserSettings uSettings)
        {
            //Determine the prefix factor.
            if (uSettings.get_yAxisUnit(0).IsLinearPower())
            {
                int i;

                float maxLevel = (float)m_model.m_fixedMarkers.level[0];
                for (i = 1; i < m_model.m_fixedMarkers.Count; i++)
                {
                    if (maxLevel < m_model.m_fixedMarkers.level[i])
                        maxLevel = (float)m_model.m_fixedMarkers.level[i];
                }

                int order = UserSettings.GetSuitablePrefixOrder((double)maxLevel, uSettings.get_yAxisUnit(0).PrefixOrder());
                float prefix_factor = (float)(Math.Pow(10.0, uSettings.get_yAxisUnit(0).PrefixOrder() - order));
                return prefix_factor;
            }
            return 1;
        }

        /// <summary>
        /// Same scheme for positions, used when the x unit accepts SI prefixes; the suitable order
        /// is taken from the largest position.
        /// </summary>
        private float GetPositionPrefixFactor(UserSettings uSettings)
        {
            //Determine the prefix factor.
            if (uSettings.xAxisUnit.CanUseSIPrefix())
            {
                int i;

                float maxPosition = (float)m_model.m_fixedMarkers.position[0];
                for (i = 1; i < m_model.m_fixedMarkers.Count; i++)
                {
                    if (maxPosition < m_model.m_fixedMarkers.position[i])
                        maxPosition = (float)m_model.m_fixedMarkers.position[i];
                }

                int order = UserSettings.GetSuitablePrefixOrder((double)maxPosition, uSettings.xAxisUnit.PrefixOrder());
                float prefix_factor = (float)(Math.Pow(10.0, uSettings.xAxisUnit.PrefixOrder() - order));
                return prefix_factor;
            }
            return 1;
        }

        /// <summary>
        /// Uses the largest step between neighbouring markers; with fewer than two markers there is
        /// no step and the factor stays 1.
        /// </summary>
        private float GetDPositionPrefixFactor(UserSettings uSettings)
        {
            //Determine the prefix factor.
            if (uSettings.xAxisUnit.CanUseSIPrefix() && m_model.m_fixedMarkers.Count > 1)
            {
                int i;

                float maxPosition = (float)(m_model.m_fixedMarkers.position[1] - m_model.m_fixedMarkers.position[0]);
                for (i = 2; i < m_model.m_fixedMarkers.Count; i++)
                {
                    float temp = (float)(m_model.m_fixedMarkers.position[i] - m_model.m_fixedMarkers.position[i - 1]);

                    if (maxPosition < temp)
                        maxPosition = temp;
                }

                int order = UserSettings.GetSuitablePrefixOrder((double)maxPosition, uSettings.xAxisUnit.PrefixOrder());
                float prefix_factor = (float)(Math.Pow(10.0, uSettings.xAxisUnit.PrefixOrder() - order));
                return prefix_factor;
            }
            return 1;
        }

        /// <summary>
        /// Matches on a prefix, so a header of the "Position [unit]" form SetupColumns produces is
        /// found whatever unit it names. The first match wins. A missing column throws, which
        /// ReadFixedMarkerDataFile turns into false.
        /// </summary>
        private static uint GetIndexOfPositionFromHeaderLine(string headerLine)
        {
            string[] splitString_header;
            char[] delimeter_0 = { ';' };
            splitString_header = headerLine.Split(delimeter_0);

            string positionString = "Position ";
            uint i;
            for (i = 0; i < splitString_header.Length; i++)
            {
                if (splitString_header[i].StartsWith(positionString))
                {
                    return i;
                }
            }
            throw new Exception("Failed to find the 'position' in the given fixed marker file");
        }


        /// <summary>
        /// Returns the row shared by all selected cells, or -1 if they span rows. Returns -1
        /// when nothing is selected.
        /// </summary>
        private int GetSelectedRow(ThorlabsGridView dataTable)
        {
            int count = dataTable.GetCellCount(DataGridViewElementStates.Selected);
            if (count == 0)
                return -1;
            int row_0 = dataTable.SelectedCells[0].RowIndex;
            int iSelected;
            for (iSelected = 0; iSelected < count; iSelected++)
            {
                if (dataTable.SelectedCells[iSelected].RowIndex != row_0)
                {
                    return -1;
                }
            }

            return row_0;
        }

        #endregion PRIVATE METHODS
    }
}
