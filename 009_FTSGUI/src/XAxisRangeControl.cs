/*
 * Lays out a From/To x-axis range editor in a group box: two numeric fields with three decimals,
 * buttons to take the range from the two vertical markers or from the displayed region, and a
 * follow-markers check box, each with a tooltip. No events are handled here; the controls are
 * public so the owning panel wires and reads them.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace FTSGUI
{
	/// <summary>
	/// Summary description for XAxisRangeControl.
	/// </summary>
	public class XAxisRangeControl : System.Windows.Forms.UserControl
	{
		public System.Windows.Forms.GroupBox groupBox;
		public System.Windows.Forms.Label lbl_From;
		public System.Windows.Forms.Label lbl_To;
		/// <summary>
		/// No Minimum or Maximum is set in InitializeComponent, so the NumericUpDown defaults of 0
		/// to 100 bound both values.
		/// </summary>
		public System.Windows.Forms.NumericUpDown nud_To;
		public System.Windows.Forms.NumericUpDown nud_From;
		public System.Windows.Forms.Button btn_GetFromDisplayRange;
		public System.Windows.Forms.Button btn_GetFromMarkers;
		public System.Windows.Forms.CheckBox check_FollowMarkers;
		public System.Windows.Forms.ToolTip toolTipCtrl;
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public XAxisRangeControl()
		{
			// This call is required by the Windows.Forms Designer.
			try 
			{
				InitializeComponent();
			}
			catch 
			{
				base.Dispose(true);
				throw;
			}
		}


		#region Component Designer generated code
		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
        [System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				try
				{
					if (components != null) 
					{
						components.Dispose();
					}
				}
				finally
				{
					base.Dispose( disposing );
				}
			}
			else base.Dispose(disposing);
		}

		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(XAxisRangeControl));
			this.groupBox = new System.Windows.Forms.GroupBox();
			this.check_FollowMarkers = new System.Windows.Forms.CheckBox();
			this.btn_GetFromMarkers = new System.Windows.Forms.Button();
			this.btn_GetFromDisplayRange = new System.Windows.Forms.Button();
			this.lbl_From = new System.Windows.Forms.Label();
			this.lbl_To = new System.Windows.Forms.Label();
			this.nud_From = new System.Windows.Forms.NumericUpDown();
			this.nud_To = new System.Windows.Forms.NumericUpDown();
			this.toolTipCtrl = new System.Windows.Forms.ToolTip(this.components);
			this.groupBox.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.nud_From)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.nud_To)).BeginInit();
			this.SuspendLayout();
			// 
			// groupBox
			// 
			this.groupBox.Controls.Add(this.check_FollowMarkers);
			this.groupBox.Controls.Add(this.btn_GetFromMarkers);
			this.groupBox.Controls.Add(this.btn_GetFromDisplayRange);
			this.groupBox.Controls.Add(this.lbl_From);
			this.groupBox.Controls.Add(this.lbl_To);
			this.groupBox.Controls.Add(this.nud_From);
			this.groupBox.Controls.Add(this.nud_To);
			this.groupBox.Dock = System.Windows.Forms.DockStyle.Fill;
			this.groupBox.Location = new System.Drawing.Point(0, 0);
			this.groupBox.Name = "groupBox";
			this.groupBox.Size = new System.Drawing.Size(175, 169);
			this.groupBox.TabIndex = 0;
			this.groupBox.TabStop = false;
			this.groupBox.Text = "Range [XAxisUnit]";
			// 
			// check_FollowMarkers
			// 
			this.check_FollowMarkers.AutoSize = true;
			this.check_FollowMarkers.Location = new System.Drawing.Point(42, 90);
			this.check_FollowMarkers.Name = "check_FollowMarkers";
			this.check_FollowMarkers.Size = new System.Drawing.Size(97, 17);
			this.check_FollowMarkers.TabIndex = 10;
			this.check_FollowMarkers.Text = "Follow Markers";
			this.toolTipCtrl.SetToolTip(this.check_FollowMarkers, "If checked then the x-axis range will follow the x-axis range defined \r\nby the t" +
        "wo vertical markers.\r\nMove the either of the markers to update the range.");
			this.check_FollowMarkers.UseVisualStyleBackColor = true;
			// 
			// btn_GetFromMarkers
			// 
			this.btn_GetFromMarkers.Image = ((System.Drawing.Image)(resources.GetObject("btn_GetFromMarkers.Image")));
			this.btn_GetFromMarkers.Location = new System.Drawing.Point(42, 61);
			this.btn_GetFromMarkers.Margin = new System.Windows.Forms.Padding(1);
			this.btn_GetFromMarkers.Name = "btn_GetFromMarkers";
			this.btn_GetFromMarkers.Size = new System.Drawing.Size(25, 25);
			this.btn_GetFromMarkers.TabIndex = 4;
			this.toolTipCtrl.SetToolTip(this.btn_GetFromMarkers, "Get the x-axis range from the vertical markers.\r\nBoth vertical markers need to b" +
        "e displayed to use this option.");
			this.btn_GetFromMarkers.UseVisualStyleBackColor = true;
			// 
			// btn_GetFromDisplayRange
			// 
			this.btn_GetFromDisplayRange.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("btn_GetFromDisplayRange.BackgroundImage")));
			this.btn_GetFromDisplayRange.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
			this.btn_GetFromDisplayRange.Location = new System.Drawing.Point(69, 61);
			this.btn_GetFromDisplayRange.Margin = new System.Windows.Forms.Padding(1);
			this.btn_GetFromDisplayRange.Name = "btn_GetFromDisplayRange";
			this.btn_GetFromDisplayRange.Size = new System.Drawing.Size(25, 25);
			this.btn_GetFromDisplayRange.TabIndex = 5;
			this.toolTipCtrl.SetToolTip(this.btn_GetFromDisplayRange, "Get the x-axis range from the currently displayed region.");
			this.btn_GetFromDisplayRange.UseVisualStyleBackColor = true;
			// 
			// lbl_From
			// 
			this.lbl_From.AutoSize = true;
			this.lbl_From.Location = new System.Drawing.Point(8, 21);
			this.lbl_From.Name = "lbl_From";
			this.lbl_From.Size = new System.Drawing.Size(30, 13);
			this.lbl_From.TabIndex = 9;
			this.lbl_From.Text = "From";
			this.lbl_From.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// lbl_To
			// 
			this.lbl_To.AutoSize = true;
			this.lbl_To.Location = new System.Drawing.Point(18, 43);
			this.lbl_To.Name = "lbl_To";
			this.lbl_To.Size = new System.Drawing.Size(20, 13);
			this.lbl_To.TabIndex = 1;
			this.lbl_To.Text = "To";
			this.lbl_To.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// nud_From
			// 
			this.nud_From.DecimalPlaces = 3;
			this.nud_From.Location = new System.Drawing.Point(42, 17);
			this.nud_From.Margin = new System.Windows.Forms.Padding(1);
			this.nud_From.Name = "nud_From";
			this.nud_From.Size = new System.Drawing.Size(85, 20);
			this.nud_From.TabIndex = 2;
			this.toolTipCtrl.SetToolTip(this.nud_From, "Select the lower limit of the range to analyze");
			// 
			// nud_To
			// 
			this.nud_To.DecimalPlaces = 3;
			this.nud_To.Location = new System.Drawing.Point(42, 39);
			this.nud_To.Margin = new System.Windows.Forms.Padding(1);
			this.nud_To.Name = "nud_To";
			this.nud_To.Size = new System.Drawing.Size(85, 20);
			this.nud_To.TabIndex = 3;
			this.toolTipCtrl.SetToolTip(this.nud_To, "Set the upper limit of the range to analyze");
			// 
			// XAxisRangeControl
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.groupBox);
			this.Name = "XAxisRangeControl";
			this.Size = new System.Drawing.Size(175, 169);
			this.groupBox.ResumeLayout(false);
			this.groupBox.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.nud_From)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.nud_To)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion
	}
}
