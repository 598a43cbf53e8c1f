/*
 * Panel that shows the statistics result list beside the x-range options panel. Refreshes are
 * coalesced. UpdateResult and UpdateOptions only mark a repaint and enable a 10 ms timer, and the
 * timer tick then refills the list through the controller and refreshes the options. The timer
 * starts enabled with a repaint pending, and the tick dereferences m_controller, so AddController
 * has to have run by the first tick.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Printing;

namespace FTSGUI
{
	class AnalysisPanel_Statistics : AnalysisPanel_Main, FTSGUI.AnalysisView
	{
		protected System.Windows.Forms.Timer m_repaintTimer;
		protected bool m_needsRepaint;
		protected FTSGUI.OptionsPanel_PowerMeter optionsPanel;
		protected System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
		protected ThorlabsListView lv_Result;
		protected System.Windows.Forms.Panel resultPanel;

		protected FTSCommon.TraceCollection					m_traces;
		protected DataPlot.LineMarkerCollection				m_markers;
		protected FTSCommon.StatisticsAnalysis				m_analyzer;

		/// <summary>
		/// Set by AddController and used on every repaint tick.
		/// </summary>
		AnalysisController_Statistics m_controller;
		private System.ComponentModel.Container components = null;

		public AnalysisPanel_Statistics()
			: base()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

			Title = "Statistics";

			m_needsRepaint = true;
			m_repaintTimer = new System.Windows.Forms.Timer();
			m_repaintTimer.Interval = 10;
			m_repaintTimer.Tick += new System.EventHandler(RepaintTimer_Tick);
			m_repaintTimer.Enabled = true;
		}

		/// <summary>
		/// Also creates the rows in lv_Result, which each repaint tick then fills with values.
		/// </summary>
		public void AddController(AnalysisController_Statistics controller)
		{
			m_controller = controller;

			optionsPanel.AddController(controller);
			m_controller.SetupPropertiesList(lv_Result);
		}

		/// <summary>
		/// Prints the list with a 12% top margin, then the title over it, then a 2-pixel black
		/// border around the whole plot area.
		/// </summary>
		public override void PrintDisplay(Graphics g, uint plotWidth, uint plotHeight)
		{
			g.TextRenderingHint = System.Drawing.Text.TextRenderingHint.ClearTypeGridFit;

			lv_Result.PrintProperties.TopMargin_percent = 0.12f;
			lv_Result.PrintDisplay(g, plotWidth, plotHeight);

			DrawTitle(g, plotWidth, plotHeight);

			g.DrawRectangle(new Pen(Color.Black, 2), 0, 0, (int)plotWidth, (int)plotHeight);
		}

		#region UI Update methods

		public virtual void UpdateResult()
		{
			TriggerRepaint();

			// The analysed trace index is converted to its letter for the title.
			Title = "Statistics of Trace " + FTSCommon.Trace.GetLetterStringFromIndex((uint)m_controller.AnalyzedTraceIdx);
		}

		public virtual void UpdateOptions()
		{
			TriggerRepaint();
		}

		#endregion
		#region Keeper of the Light
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Flags the repaint of the dependant UI objects.
		/// </summary>
		protected virtual void TriggerRepaint()
		{
			// Works on a local copy and does nothing while no timer exists.
			System.Windows.Forms.Timer repaintTimer = m_repaintTimer;
			if (null != repaintTimer)
			{
				m_needsRepaint = true;
				repaintTimer.Enabled = true;
			}
		}
		#endregion

		#region Action Events
		protected override void btn_Close_Click(object sender, System.EventArgs e)
		{
			raise_OnQuitAnalysis(typeof(FTSCommon.StatisticsAnalysis));
		}		
		
		protected void On_Load(object sender, System.EventArgs e)
		{
			optionsPanel.Update();
		}
		#endregion

		#region Component Designer generated code
		/// <summary>
		/// This method is required for Windows.Forms Designer support.
		/// Do not change the method contents inside the source code editor. The Forms designer might
		/// not be able to load this method if it was changed manually.
		/// </summary>
		private void InitializeComponent()
		{
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.optionsPanel = new FTSGUI.OptionsPanel_PowerMeter();
			this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
			this.resultPanel = new System.Windows.Forms.Panel();
			this.lv_Result = new ThorlabsListView();
			this.tableLayoutPanel1.SuspendLayout();
			this.SuspendLayout();
			// 
			// optionsPanel
			// 
			this.optionsPanel.Dock = System.Windows.Forms.DockStyle.Fill;
			this.optionsPanel.Location = new System.Drawing.Point(0, 0);
			this.optionsPanel.Name = "optionsPanel";
			this.optionsPanel.Size = new System.Drawing.Size(160, 300);
			this.optionsPanel.TabIndex = 5;
			// 
			// tableLayoutPanel1
			// 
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
			this.tableLayoutPanel1.Controls.Add(this.optionsPanel);
			this.tableLayoutPanel1.Controls.Add(this.resultPanel);
			this.tableLayoutPanel1.ColumnStyles[0].Width = this.optionsPanel.Width;
			// 
			// resultPanel
			// 
			this.resultPanel.Dock = System.Windows.Forms.DockStyle.Fill;
			this.resultPanel.Location = new System.Drawing.Point(737, 3);
			this.resultPanel.Name = "resultPanel";
			this.resultPanel.Size = new System.Drawing.Size(193, 426);
			this.resultPanel.TabIndex = 7;

			this.resultPanel.Controls.Add(this.lv_Result);
			// 
			// lv_Result
			// 
			this.lv_Result.Dock = System.Windows.Forms.DockStyle.Fill;
			// 
			// AnalysisPanel_Statistics
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackColor = System.Drawing.Color.White;
			this.MainArea.Controls.Add(this.tableLayoutPanel1);
			this.Name = "AnalysisPanel_Statistics";
			this.Size = new System.Drawing.Size(782, 417);
			this.Load += new System.EventHandler(this.On_Load);
			this.tableLayoutPanel1.ResumeLayout(false);
			this.ResumeLayout(false);
		}



		#endregion

		#region Repaint Timer
		private void RepaintTimer_Tick(object sender, EventArgs e)
		{
			// Work happens only when flagged; the timer is then disabled until the next
			// TriggerRepaint, so several update calls within one interval cost a single refresh.
			if (m_needsRepaint)
			{
				this.m_controller.UpdateStatistics(this.lv_Result);
				this.optionsPanel.Update();
				m_needsRepaint = false;
				m_repaintTimer.Enabled = false;
			}
		}
		#endregion

	}

}
