/*
 * Shows one panel per connected single-value device in a grid, with the grid inside an
 * auto-scrolling panel. On load it counts the devices, sizes the grid and creates a panel for each
 * connected device of every type. Each device receives its panel through SetPanel to draw into. On
 * every resize the layout is recomputed. The grid fills the window while each cell can stay at
 * least 100×100 pixels; otherwise it is given a fixed larger size, so the surrounding panel
 * scrolls. Closing the form raises CloseCallback.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Security.Permissions;

using System.Windows.Forms;
using System.Drawing;
using System.Runtime.ExceptionServices;
using System.Security;

using FTSCommon;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;

namespace FTSGUI
{
    public class SingleValueDeviceDialog : Form
    {
        #region events

        /// <summary>
        /// Raised from On_FormClosed, and only when a handler is attached.
        /// </summary>
        [Category("Action")]
        public event WindowClosingCallback CloseCallback;
        #endregion

        #region members
        /// <summary>
        /// Minimum cell size. When the window would make cells smaller than this, CalculateLayout
        /// stops docking the grid and enlarges it so it scrolls instead.
        /// </summary>
        public static int   MIN_PLOT_WIDTH  = 100;
        public static int   MIN_PLOT_HEIGHT = 100;
        #endregion

        #region Construction/Destruction
        public SingleValueDeviceDialog()
        {
            InitializeComponent();
        }
        #endregion

        #region UI part
        private void setupButton_Click(object sender, EventArgs e)
        {

        }

        private void SingleValueDeviceDialog_Load(object sender, EventArgs e)
        {
            //fill here the display panel
            tableLayoutPanel.SuspendLayout();

            var sdNum = GlobalData.DeviceManager().SingleValueDeviceNum;

            // For example, 7 devices give floor(7/3) = 2 columns, while 2 devices give floor(0.67)
            // = 0, which Math.Max raises to 1.
            tableLayoutPanel.MaxColumnNum = (uint)Math.Max(1,Math.Floor(sdNum/3.0));
            tableLayoutPanel.SetupRowsAndColumns(sdNum);

            // With no devices, only the suspended layout is resumed and no display array is
            // created.
            if(0 == sdNum)
            {
                tableLayoutPanel.ResumeLayout();
            }
            else
            {
                displays = new Panel[sdNum];

                // deviceIdx runs across all device types, so panels fill the array in type order,
                // followed by connection order within each type.
                int deviceIdx = 0;
                for (ushort deviceTypeIdx = 0; deviceTypeIdx < GlobalData.DeviceManager().SingleValueDeviceTypeNum; deviceTypeIdx++)
                {
                    var svd_arr = GlobalData.DeviceManager().GetSingleValueDeviceType(deviceTypeIdx).GetAllConnectedDevices();
                    for (int jx = 0; jx < svd_arr.Length; jx++)
                    {
                        var svd = svd_arr[jx];
                        displays[deviceIdx] = new Panel();
                        svd.SetPanel(displays[deviceIdx]);
                        displays[deviceIdx].Dock = DockStyle.Fill;
                        tableLayoutPanel.Controls.Add(displays[deviceIdx]);
                        deviceIdx++;
                    }
                }

                // Sizing happens before ResumeLayout, so the first layout pass already uses the
                // computed grid size.
                CalculateLayout();
                tableLayoutPanel.ResumeLayout();
            }
        }
        #endregion

        #region private members
        /// <summary>
        /// The finally block makes sure the base form is disposed even if disposing the components
        /// throws.
        /// </summary>
        protected override void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (disposing)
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
                    base.Dispose(true);
                }
            }
            else
            {
                base.Dispose(false);
            }
        }

        private void OnResize(object sender, EventArgs e)
        {
            CalculateLayout();
        }

        private void CalculateLayout()
        {
            // The checks guard the divisions below against zero rows or columns.
            if (this.Height != 0 && this.Width != 0 && 0 != tableLayoutPanel.RowCount && 0 != tableLayoutPanel.ColumnCount)
            {
                // For example, a 300-pixel-high form with 4 rows gives h = 75, which is below 100.
                // The grid is then undocked and made 4 × 100 = 400 high, and the auto-scrolling
                // panel shows a scrollbar.
                int h = this.Height / tableLayoutPanel.RowCount;
                int w = this.Width / tableLayoutPanel.ColumnCount;
                if (h >= MIN_PLOT_HEIGHT && w >= MIN_PLOT_WIDTH)
                {
                    tableLayoutPanel.Dock = DockStyle.Fill;
                }
                else
                {
                    tableLayoutPanel.SuspendLayout();
                    tableLayoutPanel.Dock = DockStyle.None;
                    tableLayoutPanel.Location = new Point(0, 0);
                    // Math.Max leaves a dimension at its current cell size when that size already
                    // meets the minimum.
                    tableLayoutPanel.Height = tableLayoutPanel.RowCount * Math.Max(MIN_PLOT_HEIGHT, h);
                    tableLayoutPanel.Width = tableLayoutPanel.ColumnCount * Math.Max(MIN_PLOT_WIDTH, w);
                    tableLayoutPanel.ResumeLayout();
                }
            }

        }
        #endregion

        #region private UI members
        private Panel                   scrollPanel;
        private ThorlabsTableLayoutPanel   tableLayoutPanel;
        private ToolStripContainer      toolStripContainer;
        private ToolStrip               toolStrip;
        private System.ComponentModel.IContainer    components = null;
        private ToolStripButton         setupButton;

        /// <summary>
        /// Holds one panel per connected device; the array is created and filled on load.
        /// </summary>
        private Panel[] displays;

        /// <summary>
        /// Nests the grid in the auto-scrolling panel, places that in the tool strip container's
        /// content area, and wires the Load, FormClosed and Resize handlers.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SingleValueDeviceDialog));
            this.scrollPanel = new System.Windows.Forms.Panel();
            this.tableLayoutPanel = new ThorlabsTableLayoutPanel();
            this.toolStripContainer = new System.Windows.Forms.ToolStripContainer();
            this.toolStrip = new System.Windows.Forms.ToolStrip();
            this.setupButton = new System.Windows.Forms.ToolStripButton();
            this.toolStripContainer.ContentPanel.SuspendLayout();
            this.toolStripContainer.TopToolStripPanel.SuspendLayout();
            this.toolStripContainer.SuspendLayout();
            this.toolStrip.SuspendLayout();
            this.SuspendLayout();
            // 
            // tableLayoutPanel
            // 
            this.tableLayoutPanel.ColumnCount = 1;
            this.tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel.Location = new System.Drawing.Point(0, 63);
            this.tableLayoutPanel.Margin = new System.Windows.Forms.Padding(1);
            this.tableLayoutPanel.Name = "tableLayoutPanel";
            this.tableLayoutPanel.RowCount = 1;
            this.tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutPanel.Size = new System.Drawing.Size(576, 298);
            this.tableLayoutPanel.TabIndex = 1;
            // 
            // scrollPanel
            // 
            this.scrollPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.scrollPanel.Location = new System.Drawing.Point(0, 0);
            this.scrollPanel.Name = "scrollPanel";
            this.scrollPanel.Size = new System.Drawing.Size(801, 264);
            this.scrollPanel.TabIndex = 0;
            this.scrollPanel.Controls.Add(this.tableLayoutPanel);
            this.scrollPanel.AutoScroll = true;
            // 
            // toolStripContainer
            // 
            this.toolStripContainer.BottomToolStripPanelVisible = false;
            // 
            // toolStripContainer.ContentPanel
            // 
            this.toolStripContainer.ContentPanel.Controls.Add(this.scrollPanel);
            this.toolStripContainer.ContentPanel.Size = new System.Drawing.Size(801, 264);
            this.toolStripContainer.Dock = System.Windows.Forms.DockStyle.Fill;
            this.toolStripContainer.LeftToolStripPanelVisible = false;
            this.toolStripContainer.Location = new System.Drawing.Point(0, 0);
            this.toolStripContainer.Name = "toolStripContainer";
            this.toolStripContainer.RightToolStripPanelVisible = false;
            this.toolStripContainer.Size = new System.Drawing.Size(801, 327);
            this.toolStripContainer.TabIndex = 1;
            this.toolStripContainer.Text = "toolStripContainer1";
            // 
            // toolStripContainer.TopToolStripPanel
            // 
            this.toolStripContainer.TopToolStripPanel.Controls.Add(this.toolStrip);
            // 
            // toolStrip
            // 
            this.toolStrip.Dock = System.Windows.Forms.DockStyle.None;
            this.toolStrip.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.setupButton});
            this.toolStrip.Location = new System.Drawing.Point(3, 0);
            this.toolStrip.Name = "toolStrip";
            this.toolStrip.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
            this.toolStrip.Size = new System.Drawing.Size(63, 63);
            this.toolStrip.TabIndex = 0;
            // 
            // setupButton
            // 
            this.setupButton.AutoSize = false;
            this.setupButton.Enabled = false;
            this.setupButton.Image = ((System.Drawing.Image)(resources.GetObject("setupButton.Image")));
            this.setupButton.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.setupButton.ImageTransparentColor = System.Drawing.Color.Silver;
            this.setupButton.Name = "setupButton";
            this.setupButton.Size = new System.Drawing.Size(60, 60);
            this.setupButton.Text = " Setup";
            this.setupButton.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.setupButton.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.setupButton.Click += new System.EventHandler(this.setupButton_Click);
            // 
            // SingleValueDeviceDialog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(300, 300);
            this.Controls.Add(this.toolStripContainer);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "SingleValueDeviceDialog";
            this.Text = "Additional Devices";
            this.Load += new System.EventHandler(this.SingleValueDeviceDialog_Load);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.On_FormClosed);
            this.Resize += new System.EventHandler(this.OnResize);
            this.toolStripContainer.ContentPanel.ResumeLayout(false);
            this.toolStripContainer.TopToolStripPanel.ResumeLayout(false);
            this.toolStripContainer.TopToolStripPanel.PerformLayout();
            this.toolStripContainer.ResumeLayout(false);
            this.toolStripContainer.PerformLayout();
            this.toolStrip.ResumeLayout(false);
            this.toolStrip.PerformLayout();
            this.ResumeLayout(false);

        }

        private void On_FormClosed(object sender, FormClosedEventArgs e)
        {
            if (null != CloseCallback)
            {
                CloseCallback();
            }
        }

        #endregion

    }
}
