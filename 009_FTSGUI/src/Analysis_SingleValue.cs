/*
 * Base for analysis panels that show a single value, with a subclass-supplied options panel on the
 * left and an AnalysisValueLabel filling the rest. Before LayoutComponents runs, a subclass must
 * assign valueLabel and have GetOptionsPanel return a control. LayoutComponents then builds the
 * two-column table and adds it to MainArea. Printing delegates the value to the label, then adds
 * the title and a border.
 */
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace FTSGUI
{
	public abstract class Analysis_SingleValue : AnalysisPanel_Main
	{
		protected System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
		protected AnalysisValueLabel valueLabel;
		private System.ComponentModel.Container components = null;

		public Analysis_SingleValue()
		{
		}

		protected abstract UserControl GetOptionsPanel();

		public override void PrintDisplay(Graphics g, uint plotWidth, uint plotHeight)
		{
			g.TextRenderingHint = System.Drawing.Text.TextRenderingHint.ClearTypeGridFit;

			// The label fills the whole print area first, so the title and border drawn afterwards
			// sit on top of it.
			valueLabel.PrintDisplay(g, plotWidth, plotHeight);

			DrawTitle(g, plotWidth, plotHeight);

			//draw the black border.
			Color blackPen_color = Color.Black;
			g.DrawRectangle(new Pen(blackPen_color, 2.0f), 0, 0, (int)plotWidth, (int)plotHeight);
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Layout Controls

		/// <summary>
		/// valueLabel is used before anything else here, so a null field throws at once.
		/// </summary>
		protected void LayoutComponents()
		{
			//valueLabel
			valueLabel.Dock = DockStyle.Fill;
			this.valueLabel.Location = new System.Drawing.Point(3, 0);
			this.valueLabel.Name = "valueLabel";
			this.valueLabel.Size = new System.Drawing.Size(798, 327);
			this.valueLabel.TabIndex = 2;
			//
			//tableLayoutPanel1
			//
			this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
			tableLayoutPanel1.SuspendLayout();
			this.tableLayoutPanel1.BackColor = System.Drawing.Color.Transparent;
			this.tableLayoutPanel1.ColumnCount = 2;
			this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 150F));
			this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 90F));
			this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tableLayoutPanel1.Location = new System.Drawing.Point(0, 0);
			this.tableLayoutPanel1.Name = "tableLayoutPanel1";
			this.tableLayoutPanel1.RowCount = 1;
			this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this.tableLayoutPanel1.Size = new System.Drawing.Size(830, 409);
			this.tableLayoutPanel1.TabIndex = 1;
			// Controls are added without cell positions, so they fill the cells in order: the
			// options panel goes to column 0 and the value label to column 1.
			this.tableLayoutPanel1.Controls.Add(GetOptionsPanel());
			this.tableLayoutPanel1.Controls.Add(this.valueLabel);
			// The fixed 150 px width is replaced by the options panel's own width. If
			// SetupOptionsPanel ran first, this is the GetOptionPanelSize width, 110 by default.
			this.tableLayoutPanel1.ColumnStyles[0].Width = GetOptionsPanel().Width;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackColor = System.Drawing.Color.White;
			MainArea.Controls.Add(this.tableLayoutPanel1);
		}
		protected virtual void SetupOptionsPanel()
		{
			UserControl optionsPanel = GetOptionsPanel();
			//
			// GetOptionsPanel()
			//
			optionsPanel.Dock = System.Windows.Forms.DockStyle.Fill;
			optionsPanel.Location = new System.Drawing.Point(0, 0);
			optionsPanel.Name = "optionsPanel";
			optionsPanel.Size = GetOptionPanelSize();
			optionsPanel.TabIndex = 5;
		}

		/// <summary>
		/// Subclasses override this to give their options panel another size. SetupOptionsPanel
		/// applies it.
		/// </summary>
		protected virtual Size GetOptionPanelSize()
		{
			return new Size(110, 300);
		}
		#endregion
	}
}
