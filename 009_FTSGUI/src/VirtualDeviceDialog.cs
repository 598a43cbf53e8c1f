/*
 * A modal dialog for picking a virtual device model and, if the model has any, a source, then
 * asking the logic object to add that instrument. The rows set in the designer are cleared on
 * Load. The device list is rebuilt from the logic's model types with their wavelength ranges, and
 * its first row is preselected. The source list is rebuilt for the current model on Load and again
 * whenever a device row becomes selected. Add sends only the model when there is no source, and
 * otherwise the model plus the source's type and wavelength text.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DortaTo;

namespace FTSGUI
{
	public class VirtualDeviceDialog : Form
	{
		private GroupBox gbDeviceType;

		private GroupBox gbSourceType;

		private Button buttonAdd;

		private Button buttonCancel;

		private ListView lvDevices;

		private ColumnHeader colType;

		private ColumnHeader colWavelRange;

		private ListView lvSources;

		private ColumnHeader columnHeader1;

		private ColumnHeader columnHeader2;

		private Container components;

		private VirtualDeviceDialog_Logic m_logic;

		public VirtualDeviceDialog()
		{
			InitializeComponent();
			// Taken in the constructor, so the logic is ready before the Load handler fills the
			// lists.
			m_logic = (VirtualDeviceDialog_Logic)(DialogStateFactory.Instance().GetVirtualDeviceDialogLogic());
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			ListViewItem listViewItem1 = new ListViewItem(new string[] { "OSA201", "350 - 1100" }, -1);
			ListViewItem listViewItem2 = new ListViewItem(new string[] { "OSA203", "900 - 2500" }, -1);
			ListViewItem listViewItem3 = new ListViewItem(new string[] { "Laser", "543.0" }, -1);
			ComponentResourceManager resources = new ComponentResourceManager(typeof(VirtualDeviceDialog));
			gbDeviceType = new GroupBox();
			lvDevices = new ListView();
			colType = new ColumnHeader();
			colWavelRange = new ColumnHeader();
			gbSourceType = new GroupBox();
			lvSources = new ListView();
			columnHeader1 = new ColumnHeader();
			columnHeader2 = new ColumnHeader();
			buttonAdd = new Button();
			buttonCancel = new Button();
			gbDeviceType.SuspendLayout();
			gbSourceType.SuspendLayout();
			SuspendLayout();
			// 
			// gbDeviceType
			// 
			gbDeviceType.Controls.Add(lvDevices);
			gbDeviceType.Location = new Point(12, 12);
			gbDeviceType.Name = "gbDeviceType";
			gbDeviceType.Size = new Size(251, 188);
			gbDeviceType.TabIndex = 0;
			gbDeviceType.TabStop = false;
			gbDeviceType.Text = "Device Type";
			// 
			// lvDevices
			// 
			lvDevices.Columns.AddRange(new ColumnHeader[] { colType, colWavelRange });
			lvDevices.FullRowSelect = true;
			lvDevices.HideSelection = false;
			listViewItem1.StateImageIndex = 0;
			listViewItem2.StateImageIndex = 0;
			lvDevices.Items.AddRange(new ListViewItem[] { listViewItem1, listViewItem2 });
			lvDevices.Location = new Point(13, 18);
			lvDevices.MultiSelect = false;
			lvDevices.Name = "lvDevices";
			lvDevices.Size = new Size(232, 155);
			lvDevices.TabIndex = 0;
			lvDevices.UseCompatibleStateImageBehavior = false;
			lvDevices.View = View.Details;
			lvDevices.ItemSelectionChanged += new ListViewItemSelectionChangedEventHandler(lvDevices_SelectedItemChanged);
			// 
			// colType
			// 
			colType.Text = "Type";
			colType.Width = 115;
			// 
			// colWavelRange
			// 
			colWavelRange.Text = "Wavelength Range";
			colWavelRange.Width = 100;
			// 
			// gbSourceType
			// 
			gbSourceType.Controls.Add(lvSources);
			gbSourceType.Location = new Point(269, 12);
			gbSourceType.Name = "gbSourceType";
			gbSourceType.Size = new Size(224, 188);
			gbSourceType.TabIndex = 1;
			gbSourceType.TabStop = false;
			gbSourceType.Text = "Source Type";
			// 
			// lvSources
			// 
			lvSources.Columns.AddRange(new ColumnHeader[] { columnHeader1, columnHeader2 });
			lvSources.HideSelection = false;
			lvSources.Items.AddRange(new ListViewItem[] { listViewItem3 });
			lvSources.Location = new Point(6, 18);
			lvSources.Name = "lvSources";
			lvSources.Size = new Size(212, 155);
			lvSources.TabIndex = 1;
			lvSources.UseCompatibleStateImageBehavior = false;
			lvSources.View = View.Details;
			lvSources.SelectedIndexChanged += new EventHandler(lvSources_SelectedIndexChanged);
			// 
			// columnHeader1
			// 
			columnHeader1.Text = "Type";
			columnHeader1.Width = 62;
			// 
			// columnHeader2
			// 
			columnHeader2.Text = "Wavelength";
			columnHeader2.Width = 107;
			// 
			// buttonAdd
			// 
			buttonAdd.Location = new Point(337, 205);
			buttonAdd.Name = "buttonAdd";
			buttonAdd.Size = new Size(75, 23);
			buttonAdd.TabIndex = 2;
			buttonAdd.Text = "Add";
			buttonAdd.UseVisualStyleBackColor = true;
			buttonAdd.Click += new EventHandler(buttonAdd_Click);
			// 
			// buttonCancel
			// 
			buttonCancel.DialogResult = DialogResult.Cancel;
			buttonCancel.Location = new Point(418, 205);
			buttonCancel.Name = "buttonCancel";
			buttonCancel.Size = new Size(75, 23);
			buttonCancel.TabIndex = 3;
			buttonCancel.Text = "Cancel";
			buttonCancel.UseVisualStyleBackColor = true;
			buttonCancel.Click += new EventHandler(buttonCancel_Click);
			// 
			// VirtualDeviceDialog
			// 
			AcceptButton = buttonAdd;
			AutoScaleDimensions = new SizeF(6f, 13f);
			AutoScaleMode = AutoScaleMode.Font;
			CancelButton = buttonCancel;
			ClientSize = new Size(505, 242);
			Controls.Add(buttonCancel);
			Controls.Add(buttonAdd);
			Controls.Add(gbSourceType);
			Controls.Add(gbDeviceType);
			FormBorderStyle = FormBorderStyle.FixedSingle;
			Icon = (Icon)resources.GetObject("$this.Icon");
			Name = "VirtualDeviceDialog";
			Text = "Configure Virtual Device";
			Load += new EventHandler(VirtualDeviceDialog_Load);
			gbDeviceType.ResumeLayout(false);
			gbSourceType.ResumeLayout(false);
			ResumeLayout(false);
		}

		private void lvDevices_SelectedItemChanged(object sender, ListViewItemSelectionChangedEventArgs e)
		{
			// This event also fires for the row being deselected. Rebuilding only on selection
			// avoids querying sources for the old model.
			if (e.IsSelected)
			{
				PopulateSourceList();
			}
		}

		private void lvSources_SelectedIndexChanged(object sender, EventArgs e)
		{
		}

		private void buttonAdd_Click(object sender, EventArgs e)
		{
			if (GetSelectedSource() == null)
			{
				// With no source row, only the model is added.
				m_logic.AddVirtualInstrument(GetSelectedModel());
			}
			else
			{
				// The second column of a source row holds its wavelength text, which is passed
				// along with the source type.
				m_logic.AddOSAVirtualInstrument(GetSelectedModel(), GetSelectedSource().Text, GetSelectedSource().SubItems[1].Text);
			}
			Close();
		}

		private void buttonCancel_Click(object sender, EventArgs e)
		{
			Close();
		}

		private void VirtualDeviceDialog_Load(object sender, EventArgs e)
		{
			// The device list must be filled first, because PopulateSourceList reads the selected
			// model from it.
			PopulateDeviceList();
			PopulateSourceList();
		}

		private void PopulateDeviceList()
		{
			lvDevices.Items.Clear();
			string[] virtualDeviceTypes = m_logic.GetVirtualDeviceTypes();
			for (int i = 0; i < virtualDeviceTypes.Length; i++)
			{
				string text = virtualDeviceTypes[i];
				ListViewItem listViewItem = new ListViewItem(text);
				listViewItem.SubItems.Add(m_logic.GetWavelengthRange(text));
				lvDevices.Items.Add(listViewItem);
			}
			lvDevices.MultiSelect = false;
			lvDevices.FullRowSelect = true;
			lvDevices.Items[0].Selected = true;
			// Preselecting the first row keeps a model chosen, and Select moves focus to the list.
			lvDevices.Select();
		}

		private void PopulateSourceList()
		{
			lvSources.Items.Clear();
			ListViewItem[] availableSources = m_logic.GetAvailableSources(GetSelectedModel());
			// The source list is disabled when the model has no sources, whether the result is
			// null or empty.
			lvSources.Enabled = (availableSources != null && 0 < availableSources.Length) ? true : false;
			if (availableSources != null)
			{
				lvSources.Items.AddRange(availableSources);
				lvSources.FullRowSelect = true;
				if (0 < lvSources.Items.Count)
				{
					lvSources.Items[0].Selected = true;
				}
			}
		}

		private string GetSelectedModel()
		{
			ListView.SelectedListViewItemCollection selectedItems = lvDevices.SelectedItems;
			if (0 != selectedItems.Count)
			{
				return selectedItems[0].Text;
			}
			// This falls back to the first row when nothing is selected, so a model is still
			// returned.
			return lvDevices.Items[0].Text;
		}

		private ListViewItem GetSelectedSource()
		{
			ListView.SelectedListViewItemCollection selectedItems = lvSources.SelectedItems;
			if (0 != selectedItems.Count)
			{
				return selectedItems[0];
			}
			// This returns null only when the list has no rows. That null sends the Add handler
			// down the model-only path.
			if (0 >= lvSources.Items.Count)
			{
				return null;
			}
			return lvSources.Items[0];
		}
	}
}
