namespace FTSGUI 
{ 

    using System;
    using System.Windows.Forms;

    /// <summary>
    /// Arranges child cells in a grid of at most MaxColumnNum columns, with an optional
    /// fixed-height status row below them.
    /// </summary>
    public class ThorlabsTableLayoutPanel : TableLayoutPanel
    {
        // Variables.

        /// <summary>
        /// The maximum column number to have the children controls
        /// be organized in.
        /// </summary>
        public uint MaxColumnNum;

        /// <summary>
        /// Set this to true if the user wants to show the status bar.
        /// </summary>
        public bool ShowStatusBar;

        /// <summary>
        /// Height of the status bar (in pixels.)
        /// </summary>
        public uint StatusBarHeight;

        /// <summary>
        /// Constructor.
        /// </summary>
        public ThorlabsTableLayoutPanel()
        {
            // If the constructor throws before finishing, the finally block disposes the partly
            // built panel.
            bool constructed = false;
            try
            {
                this.MaxColumnNum = (uint)2;
                this.ShowStatusBar = false;
                this.StatusBarHeight = (uint)0;
                constructed = true;
            }
            finally
            {
                if (!constructed)
                {
                    this.Dispose(true);
                }
            }
        }

        /// <summary>
        /// Sets up the columns (at most MaxColumnNum columns) and the necessary amount
        /// of rows to hold the children controls.
        /// </summary>
        public  void SetupRowsAndColumns(uint nCells)
        {
            // Calculate the number of rows needed.
            int rowNum = (int)Math.Ceiling((double)nCells / (double)MaxColumnNum);

            // Fewer cells than MaxColumnNum shrink the column count, so 1 cell gives one
            // full-width column instead of an empty second column.
            uint nColumns;
            uint maxColumns = this.MaxColumnNum;
            if (nCells >= maxColumns) { nColumns = maxColumns; }
            else { nColumns = nCells; }

            uint columnNum = nColumns;

            // The status bar takes one extra row after the cell rows.
            this.RowCount = (this.ShowStatusBar) ? (rowNum + 1) : (rowNum);
            this.ColumnCount = (int)columnNum;

            float rowHeight;
            // Cell rows share 100% when the status bar is shown, since its row is absolute;
            // without it they share only 80%. For example, 3 rows get 33.3% each with the bar and
            // 26.7% each without it.
            if (this.ShowStatusBar) { rowHeight = (float)(100.0 / (float)rowNum); }
            else { rowHeight = (float)(80.0 / (float)rowNum); }

            float rowHeightPercent = rowHeight;
            // With nCells zero the column count is zero and this yields infinity. The styles below
            // are skipped in that case, so the value is never used.
            float columnWidth = (float)(100.0 / (int)columnNum);

            // Children are removed on every call, so callers must add their controls again after
            // this.
            this.Controls.Clear();
            if (0 != nCells)
            {
                this.RowStyles.Clear();
                for (int i = rowNum; i > 0; i--)
                {
                    RowStyle rs = new RowStyle();
                    rs.SizeType = SizeType.Percent;
                    rs.Height = rowHeightPercent;
                    this.RowStyles.Add(rs);
                }

                if (this.ShowStatusBar)
                {
                    RowStyle rs = new RowStyle();
                    rs.SizeType = SizeType.Absolute;
                    rs.Height = (float)this.StatusBarHeight;
                    this.RowStyles.Add(rs);
                }

                this.ColumnStyles.Clear();
                for (uint i = columnNum; i > 0; --i)
                {
                    ColumnStyle cs = new ColumnStyle();
                    cs.SizeType = SizeType.Percent;
                    cs.Width = columnWidth;
                    this.ColumnStyles.Add(cs);
                }
            }
        }

        /// <summary>
        /// Adds an additional row to this table layout to contain a pseudo status bar.
        /// </summary>
        public void UpdateStatusBar()
        {
            if (this.ShowStatusBar)
            {
                RowStyle statusRow = new RowStyle();
                statusRow.SizeType = SizeType.Absolute;
                statusRow.Height = (float)this.StatusBarHeight;

                // Appends the status style when there is exactly one style per row, and otherwise
                // overwrites the style at index RowCount.
                if (this.RowStyles.Count == this.RowCount)
                {
                    this.RowStyles.Add(statusRow);
                }
                else
                {
                    this.RowStyles[this.RowCount] = statusRow;
                }
            }
        }
    }
}
