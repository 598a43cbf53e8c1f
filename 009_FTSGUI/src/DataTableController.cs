using System;
using System.Data;
using System.Text;

namespace FTSGUI
{
    /// <summary>
    /// Description of one column of an analysis result table.
    /// </summary>
    public class DataTableColumn
    {
        public string name;
        public Type dataType;
        public string format;
        public bool readOnly;
        public bool showing = true;

        public DataTableColumn(string name, Type dataType, string format, bool showing)
        {
            this.name = name;
            this.dataType = dataType;
            this.format = format;
            this.showing = showing;
        }
    }

    public class DataTableColumnCollection
    {
        public DataTableColumn[] Columns;
    }

    /// <summary>
    /// Holds the column descriptions of a result table and applies them to the grid that shows it.
    /// </summary>
    public class DataTableController
    {
        public DataTableColumnCollection columnCollection = new DataTableColumnCollection();

        /// <summary>
        /// A new, not yet added row when createNew is set; else the existing row at that index.
        /// </summary>
        public DataRow GetRow(ThorlabsGridView grid, int row, bool createNew)
        {
            return createNew ? grid.Contents.NewRow() : grid.Contents.Rows[row];
        }

        public void ShowHideColumns(ThorlabsGridView grid)
        {
            for (int i = 0; i < columnCollection.Columns.Length && i < grid.Columns.Count; i++)
            {
                grid.Columns[i].Visible = columnCollection.Columns[i].showing;
                grid.Columns[i].DefaultCellStyle.Format = columnCollection.Columns[i].format;
            }
        }

        /// <summary>
        /// Header and rows of the shown columns, each cell followed by the separator, rows ending in CRLF;
        /// numbers are written with the given decimal mark.
        /// </summary>
        public string GetTableText(ThorlabsGridView grid, string separator, char decimalMark = '.')
        {
            System.Globalization.NumberFormatInfo numbers = (System.Globalization.NumberFormatInfo)System.Globalization.CultureInfo.InvariantCulture.NumberFormat.Clone();
            numbers.NumberDecimalSeparator = decimalMark.ToString();
            StringBuilder text = new StringBuilder(1024);
            DataTable table = grid.Contents;
            for (int i = 0; i < table.Columns.Count; i++)
            {
                if (columnCollection.Columns[i].showing) text.Append(table.Columns[i].ColumnName).Append(separator);
            }
            text.Append("\r\n");
            foreach (DataRow row in table.Rows)
            {
                for (int i = 0; i < table.Columns.Count; i++)
                {
                    if (!columnCollection.Columns[i].showing) continue;
                    IFormattable value = row[i] as IFormattable;
                    text.Append(null != value ? value.ToString(columnCollection.Columns[i].format, numbers) : row[i].ToString());
                    text.Append(separator);
                }
                text.Append("\r\n");
            }
            return text.ToString();
        }
    }
}
