/*
 * Shows a colour analysis with the options panel on the left, a chromaticity plot in the middle
 * and a parameter list filled by the controller on the right. AddController must be called before
 * UpdateResult, which reads m_controller for the list, the CIE x/y point and the analysed trace
 * index used in the title. PrintDisplay renders the plot and the list into separate bitmaps and
 * places them side by side under the title for printing.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using FTSCommon;
using LinePlot;
namespace FTSGUI
{
	internal class AnalysisPanel_Color : AnalysisPanel_Main, AnalysisView
	{
		protected OptionsPanel_Color optionsPanel;
		protected AnalysisController_Color m_controller;
		private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
		private ChromaticityPlot.ChromaticityPlotControl colorPlot;
		private System.Windows.Forms.Panel resultPanel;
		private System.ComponentModel.Container components = null;
		private ThorlabsListView lv_Parameters;

		public AnalysisPanel_Color()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			Title = "Color";
		}

		public void AddController(AnalysisController_Color A_0)
		{
			this.m_controller = A_0;
			optionsPanel.AddController(A_0);
			// The controller prepares the list through SetupPropertiesList before any UpdateInfo
			// call fills it.
			m_controller.SetupPropertiesList(lv_Parameters);
		}

		public override void PrintDisplay(System.Drawing.Graphics g, uint plotWidth, uint plotHeight)
		{
			g.TextRenderingHint = System.Drawing.Text.TextRenderingHint.ClearTypeGridFit;
			
			//Print plot on the left part of the panel and data on the right.
			int plotLayoutWidth = (int)plotWidth * 3 >> 2;
			int paramLayoutWidth = (int)plotWidth >> 2;

			// Only the lower 85% holds content; the top 15% is left for DrawTitle. A height of 400
			// gives a 340 px layout offset by 60.
			int layoutHeight = (int)(plotHeight * 0.85);
			Bitmap plotLayout = new Bitmap(plotLayoutWidth, layoutHeight, System.Drawing.Imaging.PixelFormat.Format24bppRgb);
			Bitmap paramLayout = new Bitmap(paramLayoutWidth, layoutHeight, System.Drawing.Imaging.PixelFormat.Format24bppRgb);

			uint paramPlotHeight = (uint)layoutHeight;
			colorPlot.PrintDisplay(Graphics.FromImage(plotLayout), (uint)plotLayoutWidth, paramPlotHeight);
			lv_Parameters.PrintDisplay(Graphics.FromImage(paramLayout), (uint)paramLayoutWidth, paramPlotHeight);

			int layoutOffsetTop = (int)(plotHeight * 0.15);
			g.DrawImageUnscaled(plotLayout, 0, layoutOffsetTop, plotLayoutWidth, layoutHeight);
			g.DrawImageUnscaled(paramLayout, plotLayoutWidth, layoutOffsetTop, paramLayoutWidth, layoutHeight);
			DrawTitle(g, plotWidth, plotHeight);

			//draw the black border.
			Color blackPen_color = Color.Black;
			// The border is drawn last, so it lies over both images and the title.
			g.DrawRectangle(new Pen(blackPen_color, 2.0f), 0, 0, (int)plotWidth, (int)plotHeight);
		}

		/// <summary>
		/// Call this from control when updating:
		///		=> refresh the parameter list, the plot and the title.
		/// </summary>
		public virtual void UpdateResult()
		{
			m_controller.UpdateInfo(lv_Parameters);

			colorPlot.BackColor = this.BackColor;
			colorPlot.ForeColor = this.ForeColor;
			// This replaces the (-1, -1) point set in InitializeComponent with the controller's
			// coordinates.
			colorPlot.SelectedPoint = new PointF(m_controller.CIE1932_x, m_controller.CIE1932_y); //switch on the pointer
			Title = "Color analysis of Trace " + FTSCommon.Trace.GetLetterStringFromIndex((uint)m_controller.AnalyzedTraceIdx);
		}

		public virtual void UpdateOptions()
		{
			optionsPanel.Update();
		}

		public void UpdateMarkers()
		{
			optionsPanel.UpdateMarkers();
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

		#region Event handlers

		protected override void btn_Close_Click(Object A_0, System.EventArgs A_1)
		{
			// Closing reports the ColorAnalysis type, so the listener knows which analysis to
			// quit.
			raise_OnQuitAnalysis(typeof(ColorAnalysis));
		}

		protected void ColorPanel_Load(object sender, System.EventArgs e)
		{
		}
		#endregion Event Handlers

		#region Layout Controls

		/// <summary>
		/// The table has three columns: 150 px for options, a stretching plot, and 250 px for the
		/// result panel that holds the docked parameter list.
		/// </summary>
		private void InitializeComponent()
		{
			this.optionsPanel = new OptionsPanel_Color();
			this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
			this.colorPlot = new ChromaticityPlot.ChromaticityPlotControl();
			this.resultPanel = new System.Windows.Forms.Panel();
			this.lv_Parameters = new ThorlabsListView();
			this.tableLayoutPanel1.SuspendLayout();
			this.SuspendLayout();
			// 
			// optionsPanel
			// 
			this.optionsPanel.Dock = System.Windows.Forms.DockStyle.Fill;
			this.optionsPanel.Location = new System.Drawing.Point(0, 0);
			this.optionsPanel.Name = "optionsPanel";
			this.optionsPanel.Size = new System.Drawing.Size(100, 300);
			this.optionsPanel.TabIndex = 5;
			// 
			// tableLayoutPanel1
			// 
			this.tableLayoutPanel1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tableLayoutPanel1.ColumnCount = 3;
			this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 150F));
			this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 95F));
			this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 250F));
			this.tableLayoutPanel1.Controls.Add(this.optionsPanel, 0, 0);
			this.tableLayoutPanel1.Controls.Add(this.colorPlot, 1, 0);
			this.tableLayoutPanel1.Controls.Add(resultPanel, 2, 0);
			this.tableLayoutPanel1.Location = new System.Drawing.Point(3, 3);
			this.tableLayoutPanel1.Name = "tableLayoutPanel1";
			this.tableLayoutPanel1.RowCount = 1;
			this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this.tableLayoutPanel1.Size = new System.Drawing.Size(933, 432);
			this.tableLayoutPanel1.TabIndex = 7;
			// 
			// colorPlot
			// 
			this.colorPlot.Dock = System.Windows.Forms.DockStyle.Fill;
			this.colorPlot.BackColor = Color.White;
			this.colorPlot.Location = new System.Drawing.Point(0, 0);
			this.colorPlot.Name = "colorPlot";
			this.colorPlot.SelectedPoint = new System.Drawing.PointF(-1, -1);
			this.colorPlot.TabIndex = 6;
			// 
			//resultPanel
			//
			this.resultPanel.Dock = System.Windows.Forms.DockStyle.Fill;
			this.resultPanel.Location = new System.Drawing.Point(737, 3);
			this.resultPanel.Name = "resultPanel";
			this.resultPanel.Size = new System.Drawing.Size(193, 426);
			this.resultPanel.TabIndex = 7;
			this.resultPanel.Controls.Add(lv_Parameters);
			lv_Parameters.Dock = DockStyle.Fill;
			// 
			// ColorPanel
			// 
			this.MainArea.Controls.Add(this.tableLayoutPanel1);
			this.Name = "AnalysisPanel_Color";
			this.BackColorChanged += new EventHandler(ColorPanel_BackColorChanged);
			this.SizeChanged += new System.EventHandler(this.ColorPanel_SizeChanged);
			this.Load += new System.EventHandler(this.ColorPanel_Load);
			this.tableLayoutPanel1.ResumeLayout(false);
			this.ResumeLayout(false);
		}

		private void ColorPanel_BackColorChanged(object sender, EventArgs e)
		{

		}

		private void ColorPanel_SizeChanged(object sender, EventArgs e)
		{
			// Invalidating on resize makes the panel repaint at the new size.
			this.Invalidate();
		}
		#endregion
	}
}
