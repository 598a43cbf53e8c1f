using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using FTSCommon;

namespace FTSGUI
{
    /// <summary>
    /// Margins of a control's printout, as fractions of the print area.
    /// </summary>
    public class ThorlabsUCPrintingProperties
    {
        public float TopMargin_percent;
        public float LeftMargin_percent;
    }

    /// <summary>
    /// Result grid bound to the DataTable Contents; it can hold back repainting while it is being
    /// filled and print its visible columns.
    /// </summary>
    public class ThorlabsGridView : DataGridView, IPrintableUserControl
    {
        public DataTable Contents;
        public ThorlabsUCPrintingProperties PrintProperties;

        public ThorlabsGridView()
        {
            this.Contents = new DataTable();
            this.PrintProperties = new ThorlabsUCPrintingProperties();
            this.DoubleBuffered = true;
            this.AllowUserToAddRows = false;
            this.DataSource = this.Contents;
            // Mono's grid makes its columns only when bound: columns added or renamed later need a rebind.
            ((System.ComponentModel.IBindingList)this.Contents.DefaultView).ListChanged += delegate(object s, System.ComponentModel.ListChangedEventArgs e) { if (e.ListChangedType >= System.ComponentModel.ListChangedType.PropertyDescriptorAdded) { this.DataSource = null; this.DataSource = this.Contents; } };
        }

        // Mono's grid keeps the cell and header fonts and the row heights it started with: they
        // follow the grid's font here.
        protected override void OnFontChanged(EventArgs e)
        {
            this.DefaultCellStyle.Font = this.ColumnHeadersDefaultCellStyle.Font = this.Font;
            base.OnFontChanged(e);
            this.RowTemplate.MinimumHeight = this.Font.Height + 6;
            foreach (DataGridViewRow row in this.Rows) row.MinimumHeight = this.RowTemplate.MinimumHeight;
            this.ColumnHeadersHeight = this.RowTemplate.MinimumHeight;
        }

        public void SuspendDrawing()
        {
            this.SuspendLayout();
        }

        public void ResumeDrawing()
        {
            this.ResumeLayout();
            this.Invalidate();
        }

        /// <summary>
        /// Header row and data rows of the visible columns, in equal-width cells below the top
        /// margin; the font height is a fortieth of the print height.
        /// </summary>
        public virtual void PrintDisplay(Graphics g, uint plotWidth, uint plotHeight)
        {
            Pen pen = new Pen(SystemColors.ControlDark, 1f);
            Font font = new Font(Control.DefaultFont.FontFamily, plotHeight / 40f);
            float rowHeight = g.MeasureString("Test", font).Height;
            float left = PrintProperties.LeftMargin_percent * plotWidth;
            int visible = 0;
            foreach (DataGridViewColumn column in this.Columns) if (column.Visible) visible++;
            if (visible == 0) return;
            float columnWidth = (plotWidth - left) / visible;
            float y = PrintProperties.TopMargin_percent * plotHeight;
            for (int row = -1; row < this.Rows.Count; row++, y += rowHeight)
            {
                float x = left;
                foreach (DataGridViewColumn column in this.Columns)
                {
                    if (!column.Visible) continue;
                    RectangleF cell = new RectangleF(x, y, columnWidth, rowHeight);
                    g.FillRectangle(row < 0 ? Brushes.LightGray : Brushes.White, cell);
                    g.DrawString(row < 0 ? column.HeaderText : Convert.ToString(this.Rows[row].Cells[column.Index].FormattedValue), font, Brushes.Black, cell);
                    g.DrawRectangle(pen, x, y, columnWidth, rowHeight);
                    x += columnWidth;
                }
            }
        }
    }
}
