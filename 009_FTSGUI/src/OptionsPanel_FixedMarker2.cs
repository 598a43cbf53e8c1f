/*
 * A panel of file and view buttons that holds no data and acts on nothing itself. Each Click
 * handler only raises one of four ButtonPressedNotification events, and the owning panel does the
 * actual work. The designer code lays out the buttons in two group boxes, and the Load handler
 * adds the tooltips. Dispose releases the components container, which owns the tooltip control.
 */
#region Using directives
using System;
using System.Linq;
using System.Windows.Forms;
using FTSCommon;
#endregion


namespace FTSGUI
{
	public class OptionsPanel_FixedMarker2 : System.Windows.Forms.UserControl
	{
		#region Events that will be raised
		public event ButtonPressedNotification OnButtonPressed_SelectColumns;
		public event ButtonPressedNotification OnButtonPressed_SaveToFile;
		public event ButtonPressedNotification OnButtonPressed_CopyToClipboard;
		public event ButtonPressedNotification OnButtonPressed_LoadFromFile;
		protected void raise_OnButtonPressed_SelectColumns()
		{
			// The delegate is copied to a local before the null test, so a subscriber removed
			// between the test and the call cannot cause a null invocation. With no subscribers,
			// the press is ignored. The other raise methods follow the same pattern.
			ButtonPressedNotification ev = OnButtonPressed_SelectColumns;
			if( ev != null )
			{
				ev();
			}
		}
		protected void raise_OnButtonPressed_SaveToFile()
		{
			ButtonPressedNotification ev = OnButtonPressed_SaveToFile;
			if( ev != null )
			{
				ev();
			}
		}
		protected void raise_OnButtonPressed_CopyToClipboard()
		{
			ButtonPressedNotification ev = OnButtonPressed_CopyToClipboard;
			if( ev != null )
			{
				ev();
			}
		}
		protected void raise_OnButtonPressed_LoadFromFile()
		{
			ButtonPressedNotification ev = OnButtonPressed_LoadFromFile;
			if( ev != null )
			{
				ev();
			}
		}
		#endregion

		public OptionsPanel_FixedMarker2()
		{
			// After disposing the partly built control, the bare throw passes the original
			// exception on unchanged.
			try
			{
				// This call is required by the Windows.Forms Designer.
				InitializeComponent();
			}
			catch
			{
				Dispose();
				throw;
			}
		}
		private void btn_Save_Click( object sender, System.EventArgs e )
		{
			// Saving is left entirely to whoever handles the event.
			raise_OnButtonPressed_SaveToFile();

		}

		#region Component Designer generated code
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// These controls are assigned only in InitializeComponent, so they stay null until the
		/// constructor has run it.
		/// </summary>
		private System.Windows.Forms.Button btn_Save;
		private System.Windows.Forms.Button btn_Load;
		private System.Windows.Forms.GroupBox gb_File;
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.Button btn_CopyToClipBoard;
		private System.Windows.Forms.Button btn_SelectColumns;
		/// <summary>
		/// It is created with the components container, so disposing that container also disposes
		/// the tooltip.
		/// </summary>
		private System.Windows.Forms.ToolTip toolTipCtrl;
		
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(OptionsPanel_FixedMarker2));
			this.btn_Save = new System.Windows.Forms.Button();
			this.btn_Load = new System.Windows.Forms.Button();
			this.gb_File = new System.Windows.Forms.GroupBox();
			this.btn_CopyToClipBoard = new System.Windows.Forms.Button();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.btn_SelectColumns = new System.Windows.Forms.Button();
			this.toolTipCtrl = new System.Windows.Forms.ToolTip(this.components);
			this.gb_File.SuspendLayout();
			this.groupBox1.SuspendLayout();
			this.SuspendLayout();
			// 
			// btn_Save
			// 
			this.btn_Save.Image = ((System.Drawing.Image)(resources.GetObject("btn_Save.Image")));
			this.btn_Save.Location = new System.Drawing.Point(6, 19);
			this.btn_Save.Name = "btn_Save";
			this.btn_Save.Size = new System.Drawing.Size(30, 30);
			this.btn_Save.TabIndex = 5;
			this.btn_Save.UseVisualStyleBackColor = true;
			this.btn_Save.Click += new System.EventHandler(this.btn_Save_Click);
			// 
			// btn_Load
			// 
			this.btn_Load.Image = ((System.Drawing.Image)(resources.GetObject("btn_Load.Image")));
			this.btn_Load.Location = new System.Drawing.Point(39, 19);
			this.btn_Load.Name = "btn_Load";
			this.btn_Load.Size = new System.Drawing.Size(30, 30);
			this.btn_Load.TabIndex = 7;
			this.btn_Load.UseVisualStyleBackColor = true;
			this.btn_Load.Click += new System.EventHandler(this.btn_Load_Click);
			// 
			// gb_File
			// 
			this.gb_File.Controls.Add(this.btn_CopyToClipBoard);
			this.gb_File.Controls.Add(this.btn_Save);
			this.gb_File.Controls.Add(this.btn_Load);
			this.gb_File.Location = new System.Drawing.Point(3, 3);
			this.gb_File.Name = "gb_File";
			this.gb_File.Size = new System.Drawing.Size(109, 66);
			this.gb_File.TabIndex = 8;
			this.gb_File.TabStop = false;
			this.gb_File.Text = "File";
			// 
			// btn_CopyToClipBoard
			// 
			this.btn_CopyToClipBoard.Image = ((System.Drawing.Image)(resources.GetObject("btn_CopyToClipBoard.Image")));
			this.btn_CopyToClipBoard.Location = new System.Drawing.Point(72, 19);
			this.btn_CopyToClipBoard.Name = "btn_CopyToClipBoard";
			this.btn_CopyToClipBoard.Size = new System.Drawing.Size(30, 30);
			this.btn_CopyToClipBoard.TabIndex = 8;
			this.btn_CopyToClipBoard.UseVisualStyleBackColor = true;
			this.btn_CopyToClipBoard.Click += new System.EventHandler(this.btn_CopyToClipBoard_Click);
			// 
			// groupBox1
			// 
			this.groupBox1.Controls.Add(this.btn_SelectColumns);
			this.groupBox1.Location = new System.Drawing.Point(3, 75);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(109, 56);
			this.groupBox1.TabIndex = 9;
			this.groupBox1.TabStop = false;
			this.groupBox1.Text = "View";
			// 
			// btn_SelectColumns
			// 
			this.btn_SelectColumns.Location = new System.Drawing.Point(6, 19);
			this.btn_SelectColumns.Name = "btn_SelectColumns";
			this.btn_SelectColumns.Size = new System.Drawing.Size(89, 23);
			this.btn_SelectColumns.TabIndex = 10;
			this.btn_SelectColumns.Text = "Select Columns";
			this.btn_SelectColumns.UseVisualStyleBackColor = true;
			this.btn_SelectColumns.Click += new System.EventHandler(this.btn_SelectColumns_Click);
			// 
			// OptionsPanel_FixedMarker2
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.groupBox1);
			this.Controls.Add(this.gb_File);
			this.Name = "OptionsPanel_FixedMarker2";
			this.Size = new System.Drawing.Size(121, 193);
			this.Load += new System.EventHandler(this.On_Load);
			this.gb_File.ResumeLayout(false);
			this.groupBox1.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		protected override void Dispose(bool disposing)
		{
			// The finally block makes base.Dispose run even if disposing the container throws.
			if (disposing)
			{
				try
				{
					if (components != null)
						components.Dispose();
				}
				finally
				{
					base.Dispose(disposing);
				}
			}
			else
			{
				base.Dispose(disposing);
			}
		}
		private void btn_Load_Click(object sender, System.EventArgs e)
		{
			raise_OnButtonPressed_LoadFromFile();
		}

		private void On_Load(object sender, System.EventArgs e)
		{
			// Runs when the control raises Load, so the tooltips exist only after the control has
			// loaded.
			toolTipCtrl.SetToolTip(btn_Save, "Save the fixed marker data to file.");
			toolTipCtrl.SetToolTip(btn_Load, "Load a set of previously saved fixed markers from file.");
			toolTipCtrl.SetToolTip(btn_CopyToClipBoard, "Copy the fixed marker data to clipboard.");
			toolTipCtrl.SetToolTip(btn_SelectColumns, "Select which columns to show in the fixed marker table.");
		}

		private void btn_CopyToClipBoard_Click(object sender, System.EventArgs e)
		{
			raise_OnButtonPressed_CopyToClipboard();
		}

		private void btn_SelectColumns_Click(object sender, System.EventArgs e)
		{
			raise_OnButtonPressed_SelectColumns();
		}


	}
}
