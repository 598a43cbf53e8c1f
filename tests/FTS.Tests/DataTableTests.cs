extern alias gui;
using System;
using gui::FTSGUI;
using NUnit.Framework;

namespace FTS.Tests
{
    /// <summary>
    /// The text of an analysis result table, as copied and saved as CSV: separator, decimal mark
    /// and the columns chosen to show.
    /// </summary>
    [TestFixture]
    public class DataTableTests
    {
        [Test]
        public void TableText_SeparatorDecimalMarkAndShownColumnsOnly()
        {
            DataTableController controller = new DataTableController();
            controller.columnCollection.Columns = new[] {
                new DataTableColumn("Number", typeof(UInt32), "D", true),
                new DataTableColumn("Trace", typeof(String), "", true),
                new DataTableColumn("Position [nm]", typeof(Double), "F3", true) };
            ThorlabsGridView grid = new ThorlabsGridView();
            foreach (DataTableColumn c in controller.columnCollection.Columns) grid.Contents.Columns.Add(c.name, c.dataType);
            grid.Contents.Rows.Add(0u, "A", 1549.5857);
            grid.Contents.Rows.Add(1u, "B", -2.25);
            Assert.AreEqual("Number;Trace;Position [nm];\r\n0;A;1549,586;\r\n1;B;-2,250;\r\n", controller.GetTableText(grid, ";", ','));
            controller.columnCollection.Columns[1].showing = false;
            Assert.AreEqual("Number\tPosition [nm]\t\r\n0\t1549.586\t\r\n1\t-2.250\t\r\n", controller.GetTableText(grid, "\t"));
            // The CSV options read before the panel shows its choices keep the defaults.
            SettingsPanel_CSVExport options = new SettingsPanel_CSVExport();
            options.ReadValuesFromDialog();
            Assert.AreEqual(';', options.ColumnSeparator);
            Assert.AreEqual('.', options.DecimalMark);
        }
    }
}
