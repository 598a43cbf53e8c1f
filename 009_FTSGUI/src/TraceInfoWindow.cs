/*
 * Shows a trace's name and comment for editing, its update operation, and the property list built
 * by TraceInfoWindow_Logic. The Load handler fills the boxes while m_filling is set, so those
 * programmatic text changes are not counted as edits. A later TextChanged raises one of two flags
 * in the logic for name or comment, chosen by whether the trace is a function. FormClosing writes
 * back only the fields whose flags are set, and the flags stay readable in m_logic after the
 * window closes.
 */
using System;
using System.Windows.Forms;
using FTSCommon;

namespace FTSGUI
{
	/// <summary>
	/// Trace information window: name and comment of the trace (editable), its update operation
	/// and the property list built by TraceInfoWindow_Logic. Edits are written to the trace when
	/// the window closes; the m_userChanged flags tell the opener what changed.
	/// </summary>
	internal partial class TraceInfoWindow : Form
	{
		/// <summary>
		/// Internal so the opener can read the change flags after the window has closed.
		/// </summary>
		internal TraceInfoWindow_Logic m_logic = new TraceInfoWindow_Logic();
		private bool m_isFunction;
		private bool m_filling;

		public TraceInfoWindow (Trace t, ushort index)
		{
			InitializeComponent();
			// Any data that is not TraceData_ArrayData counts as a function here, including null
			// data.
			m_isFunction = null == t.data as TraceData_ArrayData;
			m_logic.SetTrace(t);
			Text = "Trace " + Trace.GetLetterStringFromIndex(index) + " information";
		}

		void TraceInfoWindow_Load (object sender, EventArgs e)
		{
			// Setting the Text properties below raises TextChanged. The flag makes those handlers
			// ignore it.
			m_filling = true;
			tbName.Text = m_logic.GetTraceName();
			tbComment.Text = m_logic.GetTraceComment();
			lblUpdate.Text = m_logic.GetTraceUpdateString();
			// Setup comes before Update because Update writes values into the lines that Setup
			// creates.
			m_logic.SetupTracePropertiesList(propertiesList);
			m_logic.UpdateTracePropertiesList(propertiesList);
			m_filling = false;
		}

		void tbName_TextChanged (object sender, EventArgs e)
		{
			if (m_filling) return;
			// Only one flag of each pair is ever set by this window, depending on the trace kind
			// fixed in the constructor.
			if (m_isFunction) m_logic.m_userChangedFunctionName = true;
			else m_logic.m_userChangedTraceName = true;
		}

		void tbComment_TextChanged (object sender, EventArgs e)
		{
			if (m_filling) return;
			if (m_isFunction) m_logic.m_userChangedFunctionComment = true;
			else m_logic.m_userChangedTraceComment = true;
		}

		void TraceInfoWindow_FormClosing (object sender, FormClosingEventArgs e)
		{
			// Both flags of each pair are tested, so an edit is written back whichever kind of
			// trace it was.
			if (m_logic.m_userChangedTraceName || m_logic.m_userChangedFunctionName) m_logic.SetTraceName(tbName.Text);
			if (m_logic.m_userChangedTraceComment || m_logic.m_userChangedFunctionComment) m_logic.SetTraceComment(tbComment.Text);
		}

		#region DESIGNER
		private void InitializeComponent ()
		{
			this.layout = new System.Windows.Forms.TableLayoutPanel();
			this.tbName = new System.Windows.Forms.TextBox();
			this.tbComment = new System.Windows.Forms.TextBox();
			this.lblUpdate = new System.Windows.Forms.Label();
			this.propertiesList = new System.Windows.Forms.ListView();
			this.layout.SuspendLayout();
			this.SuspendLayout();
			// 
			// layout
			// 
			this.layout.ColumnCount = 2;
			// The first column sizes itself to the labels, and the second takes the rest of the
			// width.
			this.layout.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.AutoSize));
			this.layout.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this.layout.Controls.Add(new System.Windows.Forms.Label { Text = "Name", AutoSize = true, Anchor = System.Windows.Forms.AnchorStyles.Left }, 0, 0);
			this.layout.Controls.Add(this.tbName, 1, 0);
			this.layout.Controls.Add(new System.Windows.Forms.Label { Text = "Comment", AutoSize = true, Anchor = System.Windows.Forms.AnchorStyles.Left }, 0, 1);
			this.layout.Controls.Add(this.tbComment, 1, 1);
			// The update label and the property list span both columns. The list sits in the last
			// row, whose 100 percent style gives it all the height left over.
			this.layout.Controls.Add(this.lblUpdate, 0, 2);
			this.layout.SetColumnSpan(this.lblUpdate, 2);
			this.layout.Controls.Add(this.propertiesList, 0, 3);
			this.layout.SetColumnSpan(this.propertiesList, 2);
			this.layout.Dock = System.Windows.Forms.DockStyle.Fill;
			this.layout.RowCount = 4;
			this.layout.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.AutoSize));
			this.layout.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.AutoSize));
			this.layout.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.AutoSize));
			this.layout.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this.tbName.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tbName.TextChanged += new System.EventHandler(this.tbName_TextChanged);
			this.tbComment.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tbComment.TextChanged += new System.EventHandler(this.tbComment_TextChanged);
			this.lblUpdate.AutoSize = true;
			this.propertiesList.Dock = System.Windows.Forms.DockStyle.Fill;
			// 
			// TraceInfoWindow
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(320, 460);
			this.Controls.Add(this.layout);
			// A resizable tool window that stays out of the taskbar.
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
			this.Name = "TraceInfoWindow";
			this.ShowInTaskbar = false;
			this.Load += new System.EventHandler(this.TraceInfoWindow_Load);
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.TraceInfoWindow_FormClosing);
			this.layout.ResumeLayout(false);
			this.layout.PerformLayout();
			this.ResumeLayout(false);
		}

		private System.Windows.Forms.TableLayoutPanel layout;
		private System.Windows.Forms.TextBox tbName;
		private System.Windows.Forms.TextBox tbComment;
		private System.Windows.Forms.Label lblUpdate;
		private System.Windows.Forms.ListView propertiesList;
		#endregion
	}
}
