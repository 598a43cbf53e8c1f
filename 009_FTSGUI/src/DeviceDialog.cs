/*
 * A dialog that lists attached spectrometers in a tree and lets the user rescan the bus, mark one
 * device as active, open an info window, or add a virtual instrument. All device work goes through
 * a logic object that the Load handler takes from the dialog-state factory, so every handler
 * expects Load to have run first. ScanUSB is the shared refresh path: it optionally reinitializes
 * devices, then refills the tree, marks the active device and enables the toolbar buttons by
 * device count. The Add Virtual handler reuses it once the modal virtual-device dialog closes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace FTSGUI
{
	public class DeviceDialog : Form
	{
		private GroupBox groupBox1;

		private TreeView deviceList;

		private Button btn_Close;

		private ContextMenuStrip deviceListContextMenu;

		private ToolStripMenuItem viewInfoToolStripMenuItem;

		private ToolStripMenuItem selectThisDeviceToolStripMenuItem;

		private ImageList deviceListImages;

		private ToolStripContainer toolStripContainer;

		private ToolStrip toolStrip;

		private TouchScreenMenuButton tsbScanUSB;

		private TouchScreenMenuButton tsbViewInfo;

		private TouchScreenMenuButton tsbSelectActive;

		private TouchScreenMenuButton tsbAddVirtual;

		private IContainer components;

		/// <summary>
		/// Set in the Load handler rather than the constructor, so it is null until the form has
		/// loaded.
		/// </summary>
		private DeviceDialog_Logic m_logic;

		public DeviceDialog()
		{
			InitializeComponent();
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
			components = new Container();
			ComponentResourceManager resources = new ComponentResourceManager(typeof(DeviceDialog));
			groupBox1 = new GroupBox();
			deviceList = new TreeView();
			deviceListContextMenu = new ContextMenuStrip(components);
			selectThisDeviceToolStripMenuItem = new ToolStripMenuItem();
			viewInfoToolStripMenuItem = new ToolStripMenuItem();
			deviceListImages = new ImageList(components);
			btn_Close = new Button();
			toolStripContainer = new ToolStripContainer();
			toolStrip = new ToolStrip();
			tsbScanUSB = new TouchScreenMenuButton();
			tsbSelectActive = new TouchScreenMenuButton();
			tsbViewInfo = new TouchScreenMenuButton();
			tsbAddVirtual = new TouchScreenMenuButton();
			groupBox1.SuspendLayout();
			deviceListContextMenu.SuspendLayout();
			toolStripContainer.ContentPanel.SuspendLayout();
			toolStripContainer.SuspendLayout();
			toolStrip.SuspendLayout();
			SuspendLayout();
			int buttonHeight = TouchScreenMenuButton.DefaultSize().Height;
			// 
			// groupBox1
			// 
			groupBox1.Controls.Add(deviceList);
			groupBox1.Location = new Point(12, buttonHeight + 10);
			groupBox1.Name = "groupBox1";
			groupBox1.Padding = new Padding(7);
			groupBox1.Size = new Size(503, 270);
			groupBox1.TabIndex = 0;
			groupBox1.TabStop = false;
			groupBox1.Text = "Attached Devices";
			// 
			// deviceList
			// 
			deviceList.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			deviceList.ContextMenuStrip = deviceListContextMenu;
			deviceList.Dock = DockStyle.Fill;
			deviceList.ImageIndex = 0;
			deviceList.ImageList = deviceListImages;
			deviceList.Padding = new Padding(7);
			deviceList.Location = new Point(6, 19);
			deviceList.Name = "deviceList";
			deviceList.SelectedImageIndex = 0;
			deviceList.Size = new Size(478, 250);
			deviceList.TabIndex = 0;
			deviceList.AfterSelect += new TreeViewEventHandler(deviceList_AfterSelect);
			// 
			// deviceListContextMenu
			// 
			deviceListContextMenu.Items.AddRange(new ToolStripItem[] { selectThisDeviceToolStripMenuItem, viewInfoToolStripMenuItem });
			deviceListContextMenu.Name = "deviceListContextMenu";
			deviceListContextMenu.Size = new Size(169, 48);
			deviceListContextMenu.Opening += new CancelEventHandler(deviceListContextMenu_Opening);
			// 
			// selectThisDeviceToolStripMenuItem
			// 
			selectThisDeviceToolStripMenuItem.Name = "selectThisDeviceToolStripMenuItem";
			selectThisDeviceToolStripMenuItem.Size = new Size(168, 22);
			selectThisDeviceToolStripMenuItem.Text = "Select This Device";
			selectThisDeviceToolStripMenuItem.Click += new EventHandler(selectThisDeviceToolStripMenuItem_Click);
			// 
			// viewInfoToolStripMenuItem
			// 
			viewInfoToolStripMenuItem.Name = "viewInfoToolStripMenuItem";
			viewInfoToolStripMenuItem.Size = new Size(168, 22);
			viewInfoToolStripMenuItem.Text = "View Info";
			viewInfoToolStripMenuItem.Click += new EventHandler(viewInfoToolStripMenuItem_Click);
			// 
			// deviceListImages
			// 
			deviceListImages.ImageStream = (ImageListStreamer)resources.GetObject("deviceListImages.ImageStream");
			deviceListImages.TransparentColor = Color.Silver;
			deviceListImages.Images.SetKeyName(0, "USBLogo.bmp");
			deviceListImages.Images.SetKeyName(1, "M_CheckMark_Green.png");
			// 
			// btn_Close
			// 
			btn_Close.DialogResult = DialogResult.Cancel;
			btn_Close.Location = new Point(440, 349);
			btn_Close.Name = "btn_Close";
			btn_Close.Size = new Size(75, 45);
			btn_Close.TabIndex = 1;
			btn_Close.Text = "Close";
			btn_Close.UseVisualStyleBackColor = true;
			btn_Close.Click += new EventHandler(btn_Close_Click);
			// 
			// toolStripContainer
			// 
			toolStripContainer.BottomToolStripPanelVisible = false;
			toolStripContainer.ContentPanel.AutoScroll = true;
			toolStripContainer.ContentPanel.Controls.Add(toolStrip);
			toolStripContainer.ContentPanel.Controls.Add(btn_Close);
			toolStripContainer.ContentPanel.Controls.Add(groupBox1);
			toolStripContainer.ContentPanel.Size = new Size(524, 383);
			toolStripContainer.Dock = DockStyle.Fill;
			toolStripContainer.LeftToolStripPanelVisible = false;
			toolStripContainer.Location = new Point(0, 0);
			toolStripContainer.Name = "toolStripContainer";
			toolStripContainer.RightToolStripPanelVisible = false;
			toolStripContainer.Size = new Size(524, 408);
			toolStripContainer.TabIndex = 2;
			toolStripContainer.Text = "toolStripContainer1";
			// 
			// toolStrip
			// 
			toolStrip.AutoSize = false;
			toolStrip.GripStyle = ToolStripGripStyle.Hidden;
			toolStrip.Items.AddRange(new ToolStripItem[] { tsbScanUSB, tsbSelectActive, tsbViewInfo, tsbAddVirtual });
			toolStrip.Location = new Point(0, 0);
			toolStrip.Name = "toolStrip";
			toolStrip.Size = new Size(524, buttonHeight + 7);
			toolStrip.RenderMode = ToolStripRenderMode.System;
			toolStrip.TabIndex = 2;
			toolStrip.Text = ".";
			// 
			// tsbScanUSB
			// 
			tsbScanUSB.AutoSize = false;
			tsbScanUSB.Image = (Image)resources.GetObject("tsbScanUSB.Image");
			tsbScanUSB.ImageTransparentColor = Color.Silver;
			tsbScanUSB.Name = "tsbScanUSB";
			tsbScanUSB.Text = "Scan USB";
			tsbScanUSB.TextImageRelation = TextImageRelation.ImageAboveText;
			tsbScanUSB.ToolTipText = "Scan the USB bus for Instruments";
			tsbScanUSB.Click += new EventHandler(btn_ScanUSB_Click);
			// 
			// tsbSelectActive
			// 
			tsbSelectActive.AutoSize = false;
			tsbSelectActive.Image = (Image)resources.GetObject("tsbSelectActive.Image");
			tsbSelectActive.ImageTransparentColor = Color.Silver;
			tsbSelectActive.Name = "tsbSelectActive";
			tsbSelectActive.Text = "Select ";
			tsbSelectActive.TextImageRelation = TextImageRelation.ImageAboveText;
			tsbSelectActive.ToolTipText = "Select the Marked Instrument as Active";
			tsbSelectActive.Click += new EventHandler(btn_Select_Click);
			// 
			// tsbViewInfo
			// 
			tsbViewInfo.AutoSize = false;
			tsbViewInfo.Image = (Image)resources.GetObject("tsbViewInfo.Image");
			tsbViewInfo.ImageTransparentColor = Color.Silver;
			tsbViewInfo.Name = "tsbViewInfo";
			tsbViewInfo.Text = "View Info";
			tsbViewInfo.TextImageRelation = TextImageRelation.ImageAboveText;
			tsbViewInfo.ToolTipText = "View Info on the Currently Selected Instrument";
			tsbViewInfo.Click += new EventHandler(btn_ViewInfo_Click);
			// 
			// tsbAddVirtual
			// 
			tsbAddVirtual.AutoSize = false;
			tsbAddVirtual.Image = (Image)resources.GetObject("tsbAddVirtual.Image");
			tsbAddVirtual.ImageTransparentColor = Color.Silver;
			tsbAddVirtual.Name = "tsbAddVirtual";
			tsbAddVirtual.Text = "Virtual";
			tsbAddVirtual.TextImageRelation = TextImageRelation.ImageAboveText;
			tsbAddVirtual.ToolTipText = "Add a Virtual Instrument";
			tsbAddVirtual.Click += new EventHandler(tsbAddVirtual_Click);
			// 
			// DeviceDialog
			// 
			AcceptButton = btn_Close;
			AutoScaleDimensions = new SizeF(6f, 13f);
			AutoScaleMode = AutoScaleMode.Font;
			CancelButton = btn_Close;
			ClientSize = new Size(524, 408);
			Controls.Add(toolStripContainer);
			FormBorderStyle = FormBorderStyle.FixedDialog;
			Icon = (Icon)resources.GetObject("$this.Icon");
			MaximizeBox = false;
			MinimizeBox = false;
			Name = "DeviceDialog";
			SizeGripStyle = SizeGripStyle.Hide;
			Text = "Devices";
			Load += new EventHandler(DeviceDialog_Load);
			groupBox1.ResumeLayout(false);
			deviceListContextMenu.ResumeLayout(false);
			toolStripContainer.ContentPanel.ResumeLayout(false);
			toolStripContainer.ResumeLayout(false);
			toolStripContainer.PerformLayout();
			toolStrip.ResumeLayout(false);
			toolStrip.PerformLayout();
			ResumeLayout(false);
		}

		private void DeviceDialog_Load(object sender, EventArgs e)
		{
			m_logic = (DeviceDialog_Logic)(DialogStateFactory.Instance().GetDeviceDialogLogic());
			ComponentResourceManager resources = new ComponentResourceManager(typeof(DeviceDialog));
			// The default device icon comes from this form's own resources and is passed to the
			// logic before the tree is first filled.
			m_logic.SetDefaultIcon((Image)resources.GetObject("DefaultDeviceIcon"));
			// Passing false fills the tree from the devices already known, without reinitializing
			// them.
			ScanUSB(doInitialize: false);
		}

		private void btn_ScanUSB_Click(object sender, EventArgs e)
		{
			// Passing true reinitializes devices first. The count is returned even after an
			// exception, so a failed scan can show the error box and then this message.
			uint num = ScanUSB(doInitialize: true);
			if (0 == num)
			{
				MessageBox.Show("No spectrometer found. Please check the USB connection and try again", "No Spectrometer", MessageBoxButtons.OK, MessageBoxIcon.Hand);
			}
		}

		private void btn_ViewInfo_Click(object sender, EventArgs e)
		{
			SpectrumDevice spectrumDevice = m_logic.GetSelectedSpectrumDevice(deviceList);
			if (null != spectrumDevice)
			{
				ViewInfoOnSpectrometer(spectrumDevice);
			}
		}

		private void btn_Select_Click(object sender, EventArgs e)
		{
			// The toolbar Select button and the context-menu item share one code path.
			selectThisDeviceToolStripMenuItem_Click(null, null);
		}

		private void btn_Close_Click(object sender, EventArgs e)
		{
			Close();
		}

		private void deviceList_AfterSelect(object sender, TreeViewEventArgs e)
		{
			tsbSelectActive.Enabled = m_logic.CanSelectDeviceSelectedInTree(deviceList);
		}

		private void selectThisDeviceToolStripMenuItem_Click(object sender, EventArgs e)
		{
			SpectrumDevice spectrumDevice = m_logic.GetSelectedSpectrumDevice(deviceList);
			m_logic.SelectThisDevice(spectrumDevice);
			// Re-marking after the selection changes keeps the tree's active-device marking in
			// step with the new choice.
			m_logic.MarkActiveDevice(deviceList);
		}

		private void viewInfoToolStripMenuItem_Click(object sender, EventArgs e)
		{
			btn_ViewInfo_Click(null, null);
		}

		private void deviceListContextMenu_Opening(object sender, CancelEventArgs e)
		{
			// Both menu items are enabled only when the selected node resolves to a device.
			bool enabled = ((null != m_logic.GetSelectedSpectrumDevice(deviceList)) ? true : false);
			selectThisDeviceToolStripMenuItem.Enabled = enabled;
			viewInfoToolStripMenuItem.Enabled = enabled;
		}

		private void ViewInfoOnSpectrometer(SpectrumDevice device)
		{
			// The info dialog receives every device and opens on the chosen one. Show is modeless,
			// so this dialog stays usable.
			SpectrumDeviceInfoDialog spectrumDeviceInfoDialog = new SpectrumDeviceInfoDialog(m_logic.GetAllSpectrumDevices());
			spectrumDeviceInfoDialog.InitialSelection = device;
			spectrumDeviceInfoDialog.Show();
		}

		private void tsbAddVirtual_Click(object sender, EventArgs e)
		{
			// ShowDialog blocks until the virtual dialog closes. A rescan without reinitializing
			// then brings any added instrument into the tree.
			new VirtualDeviceDialog().ShowDialog();
			ScanUSB(doInitialize: false);
		}

		private uint ScanUSB(bool doInitialize)
		{
			try
			{
				if (doInitialize)
				{
					m_logic.InitializeDevices();
				}
				m_logic.PopulateDeviceList(deviceList);
				m_logic.MarkActiveDevice(deviceList);
				// Both buttons depend only on the device count here. Later selections in the tree
				// refine the Select button through the AfterSelect handler.
				tsbViewInfo.Enabled = 0 < m_logic.GetSpectrumDeviceNum() ? true : false;
				tsbSelectActive.Enabled = 0 < m_logic.GetSpectrumDeviceNum() ? true : false;
			}
			catch (System.Exception ex)
			{
				MessageBox.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
			}
			return (uint)m_logic.GetSpectrumDeviceNum();
		}
	}
}
