/*
 * Plots one calibration curve from a device, using a wavelength or power logic object chosen by
 * the SetDevice overload. The constructor prepares the settings and the one-trace collection
 * before InitializeComponent, because the plot control is built from both. On Load the logic fills
 * the trace collection and supplies the axis units, and then the plot is redrawn. SetDevice must
 * therefore be called before the form is shown.
 */
#region Using Directives

using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using DataPlot;
using FTSCommon;

#endregion Using Directives

namespace FTSGUI
{
	/// <summary>
	/// Dialog that plots a spectrometer calibration.
	/// </summary>
	public class SpectrometerCalibrationDialog : FTSGUIDialog
	{
		private System.Windows.Forms.ToolStripContainer toolStripContainer1;
		private System.Windows.Forms.TableLayoutPanel tableLayoutPanel;
		private System.Windows.Forms.ToolStrip PowerCalibratioinDialogMenu;
		private DataPlotControl m_display;

		/// <summary>
		/// Holds a single trace; the plot control displays it and m_logic fills it during Load.
		/// </summary>
		private TraceCollection m_traces;

		/// <summary>
		/// Stays null until a SetDevice overload runs, and Load uses it without checking.
		/// </summary>
		private SpectrometerCalibrationDialogLogic m_logic;

		private UserSettings m_settings;

		private System.ComponentModel.Container components;

		#region Construction

		/// <summary>
		/// Initializes a new instance of the calibration dialog.
		/// </summary>
		public SpectrometerCalibrationDialog()
		{
			m_traces = new TraceCollection(1);
			// Built from GlobalData.UserSettings(); the adjustments below are made on this
			// instance.
			m_settings = new UserSettings(GlobalData.UserSettings());

			// we should always show spectrum
			m_settings.ShowSpectrum();
			
			// must always have legend off
			m_settings.graph.LegendOption = LegendShowOptions.LegendOff;

			// set some good colors for the first trace
			Color good1 = Color.Black;
			// Load later also sets the colour of trace 0 on m_traces itself.
			m_settings.trace[0] = good1;

			// Must come after the settings and trace setup, since the DataPlotControl is
			// constructed from m_settings and m_traces.
			InitializeComponent();
			
		}

		#endregion Construction

		#region Settings

		/// <summary>
		/// Sets the associated Device to use the logic for wavelength calibration
		/// </summary>
		/// <param name="device">Device whose calibration is shown</param>
		public void SetDevice(IWavelengthCalibratedDevice device)
		{
			// Each overload replaces any earlier logic, so the last call decides which calibration
			// is plotted.
			SpectrometerWavelengthCalibrationDialog_Logic logic = new SpectrometerWavelengthCalibrationDialog_Logic();
			logic.SetDevice(device);

			m_logic = logic;
		}

		/// <summary>
		/// Sets the associated Device to use the logic for power calibration
		/// </summary>
		/// <param name="device">Device whose calibration is shown</param>
		public void SetDevice(IPowerCalibratedDevice device)
		{
			SpectrometerPowerCalibrationDialog_Logic logic = new SpectrometerPowerCalibrationDialog_Logic();
			logic.SetDevice(device);

			m_logic = logic;
		}

		#endregion Settings
		#region Control

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SpectrometerCalibrationDialog));
			this.toolStripContainer1 = new System.Windows.Forms.ToolStripContainer();
			this.PowerCalibratioinDialogMenu = new System.Windows.Forms.ToolStrip();
			m_display = new DataPlotControl(m_settings, m_traces);
			this.tableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
			this.toolStripContainer1.ContentPanel.SuspendLayout();
			this.toolStripContainer1.TopToolStripPanel.SuspendLayout();
			this.toolStripContainer1.SuspendLayout();
			this.SuspendLayout();
			// 
			// m_display
			// 
			this.m_display.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right));
			this.m_display.Location = new System.Drawing.Point(0, 0);
			this.m_display.Name = "m_display";
			this.m_display.Size = new System.Drawing.Size(200, 200);
			this.m_display.Dock = DockStyle.Fill;
			m_display.InitMode(0);
			this.m_display.Traces = m_traces;
			m_display.ShowSecondaryY = false;
			this.m_display.TabIndex = 4;
			m_display.FocusStealing = false;
			m_display.LineWidth = 3;
			// 
			// toolStripContainer1
			// 
			// 
			// toolStripContainer1.BottomToolStripPanel
			// 
			this.toolStripContainer1.BottomToolStripPanelVisible = false;
			// 
			// toolStripContainer1.ContentPanel
			// 
			this.toolStripContainer1.ContentPanel.Controls.Add(this.tableLayoutPanel);
			this.toolStripContainer1.ContentPanel.Size = new System.Drawing.Size(537, 319);
			this.toolStripContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
			// 
			// toolStripContainer1.LeftToolStripPanel
			// 
			this.toolStripContainer1.LeftToolStripPanelVisible = false;
			this.toolStripContainer1.Location = new System.Drawing.Point(0, 0);
			this.toolStripContainer1.Name = "toolStripContainer1";
			// 
			// toolStripContainer1.RightToolStripPanel
			// 
			this.toolStripContainer1.RightToolStripPanelVisible = false;
			this.toolStripContainer1.Size = new System.Drawing.Size(537, 344);
			this.toolStripContainer1.TabIndex = 0;
			this.toolStripContainer1.Text = "toolStripContainer1";
			// 
			// toolStripContainer1.TopToolStripPanel
			// 
			this.toolStripContainer1.TopToolStripPanel.Controls.Add(this.PowerCalibratioinDialogMenu);
			// 
			// PowerCalibratioinDialogMenu
			// 
			this.PowerCalibratioinDialogMenu.Dock = System.Windows.Forms.DockStyle.None;
			this.PowerCalibratioinDialogMenu.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
			this.PowerCalibratioinDialogMenu.Location = new System.Drawing.Point(3, 0);
			this.PowerCalibratioinDialogMenu.Name = "PowerCalibratioinDialogMenu";
			this.PowerCalibratioinDialogMenu.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
			this.PowerCalibratioinDialogMenu.Size = new System.Drawing.Size(102, 25);
			this.PowerCalibratioinDialogMenu.TabIndex = 0;
			// 
			// tableLayoutPanel
			// 
			this.tableLayoutPanel.ColumnCount = 1;
			this.tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
			this.tableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tableLayoutPanel.Location = new System.Drawing.Point(0, 0);
			this.tableLayoutPanel.Name = "tableLayoutPanel";
			this.tableLayoutPanel.RowCount = 1;
			this.tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
			this.tableLayoutPanel.Size = new System.Drawing.Size(537, 319);
			this.tableLayoutPanel.TabIndex = 0;
			this.tableLayoutPanel.Controls.Add(m_display);
			// 
			// SpectrometerCalibrationDialog
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(537, 344);
			this.Controls.Add(this.toolStripContainer1);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.Name = "SpectrometerPowerCalibrationDialog";
			this.Text = "View Power Calibration";
			this.Load += new System.EventHandler(this.SpectrometerPowerCalibrationDialog_Load);
			this.toolStripContainer1.ContentPanel.ResumeLayout(false);
			this.toolStripContainer1.TopToolStripPanel.ResumeLayout(false);
			this.toolStripContainer1.TopToolStripPanel.PerformLayout();
			this.toolStripContainer1.ResumeLayout(false);
			this.toolStripContainer1.PerformLayout();
			this.ResumeLayout(false);
		}

		/// <summary>
		/// The logic must receive the trace collection before LoadCalibration(0), which loads index
		/// 0 into it.
		/// </summary>
		private void SpectrometerPowerCalibrationDialog_Load(object sender, EventArgs e)
		{
			// set the trace collection to the one that we are using
			m_logic.SetTraceCollection(m_traces);

			// Load the data at its first value
			m_logic.LoadCalibration(0);

			// set the axis units from the logic
			m_settings.xAxisUnit = m_logic.GetXAxisUnit();
			m_settings.set_yAxisUnit(0, m_logic.GetYAxisUnit());

			// set the display colors
			Color BackgroundColor = Color.White;
			m_display.BackgroundColor = BackgroundColor;
			Color GridColor = Color.Gray;
			m_display.GridColor = GridColor;
			Color HBarColor = Color.Red;
			m_display.HBarColor = HBarColor;
			Color VBarColor = Color.Brown;
			m_display.VBarColor = VBarColor;
			Color FixedMarkerColor = Color.Red;
			m_display.FixedMarkerColor = FixedMarkerColor;
			// Replaces the width of 3 set in InitializeComponent.
			m_display.LineWidth = 2;
			Color color = Color.CadetBlue;
			// Applied to the trace collection directly; it differs from the Black set on
			// m_settings in the constructor.
			m_traces.SetColor(0, color);
			// Update which areas we draw
			m_display.UpdateDisplay(true, true);

			// Update display to draw this data
			m_display.ForceUpdate();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#endregion Control
	}
}
