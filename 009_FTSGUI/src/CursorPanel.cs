/*
 * A WinForms panel that shows two marker pairs: line markers 1 and 2 with a difference label, and
 * level markers 3 and 4 with a ratio label. It hands every user action to a
 * CursorDisplayController. RegisterController must run before UpdateDisplay, printing or any
 * handler, because each of them dereferences m_controller without a null check. The controller
 * fills the labels and lock checkboxes. When it reports a change, the panel redraws the lock icon
 * and its menu text. Clicking a marker label either opens a marker dialog or shows a context menu
 * whose only item copies that marker's value through the controller.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace FTSGUI
{
    public partial class CursorPanel : CursorView, FTSCommon.IPrintableUserControl
    {
        #region Designer Members

        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.LinkLabel lbl_Marker2Pos;
        private System.Windows.Forms.LinkLabel lbl_Marker1Pos;
        private System.Windows.Forms.Label lbl_Marker12Delta;
        private System.Windows.Forms.Label lbl_Marker34Ratio;
        private System.Windows.Forms.LinkLabel lbl_Marker3Pos;
        private System.Windows.Forms.LinkLabel lbl_Marker4Pos;
        private System.Windows.Forms.CheckBox cbLockLevelMarkers;
        private System.Windows.Forms.CheckBox cbLockLineMarkers;
        private System.Windows.Forms.MenuStrip menuStrip1;
        private System.Windows.Forms.ToolStripMenuItem optionsToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem lockLineMarkersToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem lockLevelMarkersToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem menu_LockLineMarkers;
        private System.Windows.Forms.ToolStripMenuItem menu_SwitchLineDiffQuotient;
        private System.Windows.Forms.ToolStripMenuItem menu_lockLevelMarkers;
        private System.Windows.Forms.ToolStripMenuItem menu_SwitchLevelDiffQuotient;
        private System.Windows.Forms.ToolStripMenuItem menu_DecimalNum;
        private System.Windows.Forms.ToolStripMenuItem menu_Decimal_Auto;
        private System.Windows.Forms.ToolStripMenuItem menu_Decimal_1;
        private System.Windows.Forms.ToolStripMenuItem menu_Decimal_3;
        private System.Windows.Forms.ToolStripMenuItem menu_Decimal_5;
        private System.Windows.Forms.ToolStripMenuItem menu_Decimal_7;
        private System.Windows.Forms.ToolStripMenuItem menu_Decimal_9;
        private System.Windows.Forms.ToolStripMenuItem menu_Decimal_11;
        private System.Windows.Forms.ContextMenuStrip contextMenuStrip;
        private System.Windows.Forms.ToolStripMenuItem tsm_CopyValueToClipboard;
        private System.ComponentModel.IContainer components;

        #endregion

        #region Protected Members

        /// <summary>
        /// Set only by RegisterController, and null until then; every handler and update below goes
        /// through it.
        /// </summary>
        protected CursorDisplayController m_controller;

        /// <summary>If true, differences between line markers will be displayed.</summary>
        protected bool m_showLineMarkerDifference;

        /// <summary>If true, differences between level markers will be displayed.</summary>
        protected bool m_showLevelMarkerDifference;

        #endregion



        #region Construction

        public CursorPanel()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The context menu strip is created with the components container, so disposing components
        /// also releases that menu.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
                components.Dispose();
            base.Dispose(disposing);
        }

        #endregion Construction



        #region Methods called by FTSApplications

        /// <summary>
        /// Only stores the reference; the panel fills no labels until UpdateDisplay is called.
        /// </summary>
        public override void RegisterController(CursorDisplayController controller)
        {
            m_controller = controller;
        }

        /// <summary>Prints information for each cursor.</summary>
        public virtual void PrintDisplay(System.Drawing.Graphics g, uint plotWidth, uint plotHeight)
        {
            // Rows are one seventh of plotHeight apart, starting one twentieth down. For
            // plotHeight 700, dy is 35 and the rows sit at y = 35, 135, 235, 335, 435 and 535, all
            // at x = 10. A hidden label leaves its slot blank instead of moving later rows up.
            int dy = (int)(plotHeight / 20.0);
            g.TextRenderingHint = System.Drawing.Text.TextRenderingHint.ClearTypeGridFit;
            //lbl_Marker1Pos
            if (true == lbl_Marker1Pos.Visible)
                Print_Marker(g, lbl_Marker1Pos, (int)plotWidth, 10, dy);
            //lbl_Marker2Pos
            if (true == lbl_Marker2Pos.Visible)
                Print_Marker(g, lbl_Marker2Pos, (int)plotWidth, 10, dy + (int)(plotHeight / 7.0));
            //lbl_Marker12Delta
            if (true == lbl_Marker12Delta.Visible)
                Print_Marker(g, lbl_Marker12Delta, (int)plotWidth, 10, dy + (int)(plotHeight * 2.0 / 7.0));
            //lbl_Marker3Pos
            if (true == lbl_Marker3Pos.Visible)
                Print_Marker(g, lbl_Marker3Pos, (int)plotWidth, 10, dy + (int)(plotHeight * 3.0 / 7.0));
            //lbl_Marker4Pos
            if (true == lbl_Marker4Pos.Visible)
                Print_Marker(g, lbl_Marker4Pos, (int)plotWidth, 10, dy + (int)(plotHeight * 4.0 / 7.0));
            //lbl_Marker34Ratio
            if (true == lbl_Marker34Ratio.Visible)
                Print_Marker(g, lbl_Marker34Ratio, (int)plotWidth, 10, dy + (int)(plotHeight * 5.0 / 7.0));
        }

        /// <summary>
        /// Refreshes the line pair first, then the level pair; each pair may refresh its own lock
        /// button.
        /// </summary>
        public override void UpdateDisplay()
        {
            UpdateLineMarkers();
            UpdateLevelMarkers();
        }

        #endregion



        #region Component Designer generated code

        /// <summary>
        /// Designer layout. The decimal menu items carry uint Tags (1u, 3u and so on), which
        /// menu_Decimal_Num_Click unboxes with a (uint) cast, so an int Tag there would throw
        /// InvalidCastException.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CursorPanel));
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.cbLockLineMarkers = new System.Windows.Forms.CheckBox();
            this.lbl_Marker12Delta = new System.Windows.Forms.Label();
            this.lbl_Marker2Pos = new System.Windows.Forms.LinkLabel();
            this.lbl_Marker1Pos = new System.Windows.Forms.LinkLabel();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.cbLockLevelMarkers = new System.Windows.Forms.CheckBox();
            this.lbl_Marker34Ratio = new System.Windows.Forms.Label();
            this.lbl_Marker3Pos = new System.Windows.Forms.LinkLabel();
            this.lbl_Marker4Pos = new System.Windows.Forms.LinkLabel();
            this.menuStrip1 = new System.Windows.Forms.MenuStrip();
            this.optionsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.menu_LockLineMarkers = new System.Windows.Forms.ToolStripMenuItem();
            this.menu_SwitchLineDiffQuotient = new System.Windows.Forms.ToolStripMenuItem();
            this.lockLineMarkersToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.lockLevelMarkersToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.menu_DecimalNum = new System.Windows.Forms.ToolStripMenuItem();
            this.menu_Decimal_Auto = new System.Windows.Forms.ToolStripMenuItem();
            this.menu_Decimal_1 = new System.Windows.Forms.ToolStripMenuItem();
            this.menu_Decimal_3 = new System.Windows.Forms.ToolStripMenuItem();
            this.menu_Decimal_5 = new System.Windows.Forms.ToolStripMenuItem();
            this.menu_Decimal_7 = new System.Windows.Forms.ToolStripMenuItem();
            this.menu_Decimal_9 = new System.Windows.Forms.ToolStripMenuItem();
            this.menu_Decimal_11 = new System.Windows.Forms.ToolStripMenuItem();
            this.menu_lockLevelMarkers = new System.Windows.Forms.ToolStripMenuItem();
            this.menu_SwitchLevelDiffQuotient = new System.Windows.Forms.ToolStripMenuItem();
            this.contextMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.tsm_CopyValueToClipboard = new System.Windows.Forms.ToolStripMenuItem();
            this.groupBox1.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.menuStrip1.SuspendLayout();
            this.contextMenuStrip.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBox1
            // 
            this.groupBox1.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.groupBox1.Controls.Add(this.cbLockLineMarkers);
            this.groupBox1.Controls.Add(this.lbl_Marker12Delta);
            this.groupBox1.Controls.Add(this.lbl_Marker2Pos);
            this.groupBox1.Controls.Add(this.lbl_Marker1Pos);
            this.groupBox1.Location = new System.Drawing.Point(3, 36);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(163, 197);
            this.groupBox1.TabIndex = 0;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Line Markers";
            // 
            // cbLockLineMarkers
            // 
            this.cbLockLineMarkers.Appearance = System.Windows.Forms.Appearance.Button;
            this.cbLockLineMarkers.Image = (System.Drawing.Image)(resources.GetObject("cbLockLineMarkers.Image"));
            this.cbLockLineMarkers.ImageAlign = System.Drawing.ContentAlignment.BottomRight;
            this.cbLockLineMarkers.Location = new System.Drawing.Point(3, 139);
            this.cbLockLineMarkers.Margin = new System.Windows.Forms.Padding(0);
            this.cbLockLineMarkers.Name = "cbLockLineMarkers";
            this.cbLockLineMarkers.Size = new System.Drawing.Size(25, 25);
            this.cbLockLineMarkers.TabIndex = 8;
            this.cbLockLineMarkers.UseVisualStyleBackColor = true;
            this.cbLockLineMarkers.Click += new System.EventHandler(this.cbLockLineMarkers_Click);
            // 
            // lbl_Marker12Delta
            // 
            this.lbl_Marker12Delta.AutoSize = true;
            this.lbl_Marker12Delta.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lbl_Marker12Delta.Location = new System.Drawing.Point(29, 144);
            this.lbl_Marker12Delta.Name = "lbl_Marker12Delta";
            this.lbl_Marker12Delta.Size = new System.Drawing.Size(29, 16);
            this.lbl_Marker12Delta.TabIndex = 2;
            this.lbl_Marker12Delta.Text = "2-1:";
            this.lbl_Marker12Delta.ForeColor = System.Drawing.SystemColors.ControlText;
            // 
            // lbl_Marker2Pos
            // 
            this.lbl_Marker2Pos.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.lbl_Marker2Pos.AutoSize = true;
            this.lbl_Marker2Pos.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lbl_Marker2Pos.LinkBehavior = System.Windows.Forms.LinkBehavior.HoverUnderline;
            this.lbl_Marker2Pos.LinkColor = System.Drawing.SystemColors.ControlText;
            this.lbl_Marker2Pos.Location = new System.Drawing.Point(5, 88);
            this.lbl_Marker2Pos.Name = "lbl_Marker2Pos";
            this.lbl_Marker2Pos.Size = new System.Drawing.Size(30, 16);
            this.lbl_Marker2Pos.TabIndex = 1;
            this.lbl_Marker2Pos.TabStop = true;
            this.lbl_Marker2Pos.Text = "2: ...";
            this.lbl_Marker2Pos.MouseClick += new System.Windows.Forms.MouseEventHandler(this.lbl_Marker2Pos_Click);
            // 
            // lbl_Marker1Pos
            // 
            this.lbl_Marker1Pos.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.lbl_Marker1Pos.AutoSize = true;
            this.lbl_Marker1Pos.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lbl_Marker1Pos.LinkBehavior = System.Windows.Forms.LinkBehavior.HoverUnderline;
            this.lbl_Marker1Pos.LinkColor = System.Drawing.SystemColors.ControlText;
            this.lbl_Marker1Pos.Location = new System.Drawing.Point(5, 32);
            this.lbl_Marker1Pos.Name = "lbl_Marker1Pos";
            this.lbl_Marker1Pos.Size = new System.Drawing.Size(30, 16);
            this.lbl_Marker1Pos.TabIndex = 0;
            this.lbl_Marker1Pos.TabStop = true;
            this.lbl_Marker1Pos.Text = "1: ...";
            this.lbl_Marker1Pos.MouseClick += new System.Windows.Forms.MouseEventHandler(this.lbl_Marker1Pos_Click);
            // 
            // groupBox2
            // 
            this.groupBox2.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.groupBox2.Controls.Add(this.cbLockLevelMarkers);
            this.groupBox2.Controls.Add(this.lbl_Marker34Ratio);
            this.groupBox2.Controls.Add(this.lbl_Marker3Pos);
            this.groupBox2.Controls.Add(this.lbl_Marker4Pos);
            this.groupBox2.Location = new System.Drawing.Point(3, 250);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(163, 221);
            this.groupBox2.TabIndex = 1;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Level Markers";
            // 
            // cbLockLevelMarkers
            // 
            this.cbLockLevelMarkers.Appearance = System.Windows.Forms.Appearance.Button;
            this.cbLockLevelMarkers.Image = (System.Drawing.Image)(resources.GetObject("cbLockLevelMarkers.Image"));
            this.cbLockLevelMarkers.ImageAlign = System.Drawing.ContentAlignment.BottomRight;
            this.cbLockLevelMarkers.Location = new System.Drawing.Point(3, 136);
            this.cbLockLevelMarkers.Margin = new System.Windows.Forms.Padding(0);
            this.cbLockLevelMarkers.Name = "cbLockLevelMarkers";
            this.cbLockLevelMarkers.Size = new System.Drawing.Size(25, 25);
            this.cbLockLevelMarkers.TabIndex = 7;
            this.cbLockLevelMarkers.UseVisualStyleBackColor = true;
            this.cbLockLevelMarkers.Click += new System.EventHandler(this.cbLockLevelMarkers_Click);
            // 
            // lbl_Marker34Ratio
            // 
            this.lbl_Marker34Ratio.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.lbl_Marker34Ratio.AutoSize = true;
            this.lbl_Marker34Ratio.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lbl_Marker34Ratio.Location = new System.Drawing.Point(29, 141);
            this.lbl_Marker34Ratio.Name = "lbl_Marker34Ratio";
            this.lbl_Marker34Ratio.Size = new System.Drawing.Size(41, 16);
            this.lbl_Marker34Ratio.TabIndex = 5;
            this.lbl_Marker34Ratio.Text = "4/3: ...";
            this.lbl_Marker34Ratio.ForeColor = System.Drawing.SystemColors.ControlText;
            // 
            // lbl_Marker3Pos
            // 
            this.lbl_Marker3Pos.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.lbl_Marker3Pos.AutoSize = true;
            this.lbl_Marker3Pos.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lbl_Marker3Pos.LinkBehavior = System.Windows.Forms.LinkBehavior.HoverUnderline;
            this.lbl_Marker3Pos.LinkColor = System.Drawing.SystemColors.ControlText;
            this.lbl_Marker3Pos.Location = new System.Drawing.Point(5, 29);
            this.lbl_Marker3Pos.Name = "lbl_Marker3Pos";
            this.lbl_Marker3Pos.Size = new System.Drawing.Size(30, 16);
            this.lbl_Marker3Pos.TabIndex = 3;
            this.lbl_Marker3Pos.TabStop = true;
            this.lbl_Marker3Pos.Text = "3: ...";
            this.lbl_Marker3Pos.MouseClick += new System.Windows.Forms.MouseEventHandler(this.lbl_Marker3Pos_Click);
            // 
            // lbl_Marker4Pos
            // 
            this.lbl_Marker4Pos.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.lbl_Marker4Pos.AutoSize = true;
            this.lbl_Marker4Pos.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lbl_Marker4Pos.LinkBehavior = System.Windows.Forms.LinkBehavior.HoverUnderline;
            this.lbl_Marker4Pos.LinkColor = System.Drawing.SystemColors.ControlText;
            this.lbl_Marker4Pos.Location = new System.Drawing.Point(5, 85);
            this.lbl_Marker4Pos.Name = "lbl_Marker4Pos";
            this.lbl_Marker4Pos.Size = new System.Drawing.Size(30, 16);
            this.lbl_Marker4Pos.TabIndex = 4;
            this.lbl_Marker4Pos.TabStop = true;
            this.lbl_Marker4Pos.Text = "4: ...";
            this.lbl_Marker4Pos.MouseClick += new System.Windows.Forms.MouseEventHandler(this.lbl_Marker4Pos_Click);
            // 
            // menuStrip1
            // 
            this.menuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
                this.optionsToolStripMenuItem});
            this.menuStrip1.Location = new System.Drawing.Point(0, 0);
            this.menuStrip1.Name = "menuStrip1";
            this.menuStrip1.Size = new System.Drawing.Size(169, 24);
            this.menuStrip1.TabIndex = 2;
            this.menuStrip1.Text = "menuStrip1";
            // 
            // optionsToolStripMenuItem
            // 
            this.optionsToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
                this.lockLineMarkersToolStripMenuItem,
                this.lockLevelMarkersToolStripMenuItem,
                this.menu_DecimalNum});
            this.optionsToolStripMenuItem.Name = "optionsToolStripMenuItem";
            this.optionsToolStripMenuItem.Size = new System.Drawing.Size(101, 20);
            this.optionsToolStripMenuItem.Text = "Marker Options";
            // 
            // lockLineMarkersToolStripMenuItem
            // 
            this.lockLineMarkersToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
                this.menu_LockLineMarkers,
                this.menu_SwitchLineDiffQuotient});
            this.lockLineMarkersToolStripMenuItem.Name = "lockLineMarkersToolStripMenuItem";
            this.lockLineMarkersToolStripMenuItem.Size = new System.Drawing.Size(146, 22);
            this.lockLineMarkersToolStripMenuItem.Text = "Line Markers";
            // 
            // menu_LockLineMarkers
            // 
            this.menu_LockLineMarkers.Name = "menu_LockLineMarkers";
            this.menu_LockLineMarkers.Size = new System.Drawing.Size(153, 22);
            this.menu_LockLineMarkers.Text = "Lock";
            this.menu_LockLineMarkers.Click += new System.EventHandler(this.menu_LockLineMarkers_Click);
            // 
            // menu_SwitchLineDiffQuotient
            // 
            this.menu_SwitchLineDiffQuotient.Name = "menu_SwitchLineDiffQuotient";
            this.menu_SwitchLineDiffQuotient.Size = new System.Drawing.Size(153, 22);
            this.menu_SwitchLineDiffQuotient.Text = "Show Quotient";
            this.menu_SwitchLineDiffQuotient.Click += new System.EventHandler(this.menu_SwitchLineDiffQuotient_Click);
            // 
            // lockLevelMarkersToolStripMenuItem
            // 
            this.lockLevelMarkersToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
                this.menu_lockLevelMarkers,
                this.menu_SwitchLevelDiffQuotient});
            this.lockLevelMarkersToolStripMenuItem.Name = "lockLevelMarkersToolStripMenuItem";
            this.lockLevelMarkersToolStripMenuItem.Size = new System.Drawing.Size(146, 22);
            this.lockLevelMarkersToolStripMenuItem.Text = "Level Markers";
            // 
            // menu_lockLevelMarkers
            // 
            this.menu_lockLevelMarkers.Name = "menu_lockLevelMarkers";
            this.menu_lockLevelMarkers.Size = new System.Drawing.Size(153, 22);
            this.menu_lockLevelMarkers.Text = "Lock";
            this.menu_lockLevelMarkers.Click += new System.EventHandler(this.menu_lockLevelMarkers_Click);
            // 
            // menu_SwitchLevelDiffQuotient
            // 
            this.menu_SwitchLevelDiffQuotient.Name = "menu_SwitchLevelDiffQuotient";
            this.menu_SwitchLevelDiffQuotient.Size = new System.Drawing.Size(153, 22);
            this.menu_SwitchLevelDiffQuotient.Text = "Show Quotient";
            this.menu_SwitchLevelDiffQuotient.Click += new System.EventHandler(this.menu_SwitchLevelDiffQuotient_Click);
            // 
            // menu_Decimal_Auto
            // 
            this.menu_Decimal_Auto.Name = "menu_Decimal_Auto";
            this.menu_Decimal_Auto.Size = new System.Drawing.Size(146, 22);
            this.menu_Decimal_Auto.Text = "Automatic";
            this.menu_Decimal_Auto.Click += new System.EventHandler(this.menu_Decimal_Auto_Click);
            // 
            // menu_Decimal_1
            // 
            this.menu_Decimal_1.Name = "menu_Decimal_1";
            this.menu_Decimal_1.Size = new System.Drawing.Size(146, 22);
            this.menu_Decimal_1.Text = "1";
            this.menu_Decimal_1.Tag = 1u;
            this.menu_Decimal_1.Click += new System.EventHandler(this.menu_Decimal_Num_Click);
            // 
            // menu_Decimal_3
            // 
            this.menu_Decimal_3.Name = "menu_Decimal_3";
            this.menu_Decimal_3.Size = new System.Drawing.Size(146, 22);
            this.menu_Decimal_3.Text = "3";
            this.menu_Decimal_3.Tag = 3u;
            this.menu_Decimal_3.Click += new System.EventHandler(this.menu_Decimal_Num_Click);
            // 
            // menu_Decimal_5
            // 
            this.menu_Decimal_5.Name = "menu_Decimal_5";
            this.menu_Decimal_5.Size = new System.Drawing.Size(146, 22);
            this.menu_Decimal_5.Text = "5";
            this.menu_Decimal_5.Tag = 5u;
            this.menu_Decimal_5.Click += new System.EventHandler(this.menu_Decimal_Num_Click);
            // 
            // menu_Decimal_7
            // 
            this.menu_Decimal_7.Name = "menu_Decimal_7";
            this.menu_Decimal_7.Size = new System.Drawing.Size(146, 22);
            this.menu_Decimal_7.Text = "7";
            this.menu_Decimal_7.Tag = 7u;
            this.menu_Decimal_7.Click += new System.EventHandler(this.menu_Decimal_Num_Click);
            // 
            // menu_Decimal_9
            // 
            this.menu_Decimal_9.Name = "menu_Decimal_9";
            this.menu_Decimal_9.Size = new System.Drawing.Size(146, 22);
            this.menu_Decimal_9.Text = "9";
            this.menu_Decimal_9.Tag = 9u;
            this.menu_Decimal_9.Click += new System.EventHandler(this.menu_Decimal_Num_Click);
            // 
            // menu_Decimal_11
            // 
            this.menu_Decimal_11.Name = "menu_Decimal_11";
            this.menu_Decimal_11.Size = new System.Drawing.Size(146, 22);
            this.menu_Decimal_11.Text = "11";
            this.menu_Decimal_11.Tag = 11u;
            this.menu_Decimal_11.Click += new System.EventHandler(this.menu_Decimal_Num_Click);
            // 
            // menu_DecimalNum
            // 
            this.menu_DecimalNum.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
                this.menu_Decimal_Auto,
                this.menu_Decimal_1,
                this.menu_Decimal_3,
                this.menu_Decimal_5,
                this.menu_Decimal_7,
                this.menu_Decimal_9,
                this.menu_Decimal_11});
            this.menu_DecimalNum.Name = "menu_DecimalNum";
            this.menu_DecimalNum.Size = new System.Drawing.Size(146, 22);
            this.menu_DecimalNum.Text = "Decimals Displayed";
            this.menu_DecimalNum.DropDownOpening += new System.EventHandler(this.menu_DecimalNum_Show);
            // 
            // contextMenuStrip
            // 
            this.contextMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
                this.tsm_CopyValueToClipboard});
            this.contextMenuStrip.Name = "contextMenuStrip";
            this.contextMenuStrip.Size = new System.Drawing.Size(172, 26);
            // 
            // tsm_CopyValueToClipboard
            // 
            this.tsm_CopyValueToClipboard.Image = (System.Drawing.Image)(resources.GetObject("tsm_CopyValueToClipboard.Image"));
            this.tsm_CopyValueToClipboard.Name = "tsm_CopyValueToClipboard";
            this.tsm_CopyValueToClipboard.Size = new System.Drawing.Size(171, 22);
            this.tsm_CopyValueToClipboard.Text = "Copy to Clipboard";
            this.tsm_CopyValueToClipboard.Click += new System.EventHandler(this.tsm_CopyValueToClipboard_Click);
            // 
            // CursorPanel
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.menuStrip1);
            this.Name = "CursorPanel";
            this.Size = new System.Drawing.Size(169, 483);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.menuStrip1.ResumeLayout(false);
            this.menuStrip1.PerformLayout();
            this.contextMenuStrip.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion



        private void UpdateLineMarkers()
        {
            // The controller writes into the two position labels, the delta label and the lock
            // checkbox. A true result means the lock state may differ from what is drawn, so the
            // icon and the menu text are brought back in line with cbLockLineMarkers.Checked.
            if (m_controller.UpdateMarkers(MARKER_IDENTIFIER.LINE_MARKER, lbl_Marker1Pos, lbl_Marker2Pos, lbl_Marker12Delta, cbLockLineMarkers))
                UpdateLockButtons(MARKER_IDENTIFIER.LINE_MARKER);
        }

        /// <summary>
        /// Same as UpdateLineMarkers for markers 3 and 4. Here the third label shows the ratio
        /// between the two markers.
        /// </summary>
        private void UpdateLevelMarkers()
        {
            if (m_controller.UpdateMarkers(MARKER_IDENTIFIER.LEVEL_MARKER, lbl_Marker3Pos, lbl_Marker4Pos, lbl_Marker34Ratio, cbLockLevelMarkers))
                UpdateLockButtons(MARKER_IDENTIFIER.LEVEL_MARKER);
        }

        /// <summary>
        /// Shared by every fixed-count item. Both pairs are redrawn because the decimal setting
        /// applies to all four markers.
        /// </summary>
        private void menu_Decimal_Num_Click(object sender, EventArgs e)
        {
            // Each item's Tag holds its number of decimals.
            m_controller.SetDisplayDecimals((uint)((ToolStripMenuItem)sender).Tag);
            UpdateDisplay();
        }

        /// <summary>
        /// MouseClick fires for any button. The left button opens the line-marker dialog for index
        /// 0 of the pair. Any other button shows the context menu and records the label in Tag, so
        /// tsm_CopyValueToClipboard_Click knows which value to copy.
        /// </summary>
        private void lbl_Marker1Pos_Click(object _, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
                OnShowLineMarkerDialog(0);
            else
            {
                contextMenuStrip.Tag = lbl_Marker1Pos;
                contextMenuStrip.Show(lbl_Marker1Pos, e.X, e.Y);
            }
        }

        /// <summary>
        /// As for marker 1, but uses index 1 within the line pair.
        /// </summary>
        private void lbl_Marker2Pos_Click(object _, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
                OnShowLineMarkerDialog(1);
            else
            {
                contextMenuStrip.Tag = lbl_Marker2Pos;
                contextMenuStrip.Show(lbl_Marker2Pos, e.X, e.Y);
            }
        }

        /// <summary>
        /// Level markers use their own dialog, and their indices restart at 0, so label 3 maps to
        /// 0.
        /// </summary>
        private void lbl_Marker3Pos_Click(object _, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
                OnShowLevelMarkerDialog(0);
            else
            {
                contextMenuStrip.Tag = lbl_Marker3Pos;
                contextMenuStrip.Show(lbl_Marker3Pos, e.X, e.Y);
            }
        }

        /// <summary>
        /// Label 4 is index 1 within the level pair.
        /// </summary>
        private void lbl_Marker4Pos_Click(object _, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
                OnShowLevelMarkerDialog(1);
            else
            {
                contextMenuStrip.Tag = lbl_Marker4Pos;
                contextMenuStrip.Show(lbl_Marker4Pos, e.X, e.Y);
            }
        }

        /// <summary>
        /// With AutoCheck, the CheckBox flips Checked before raising Click, so the new lock state
        /// is already set when this runs.
        /// </summary>
        private void cbLockLevelMarkers_Click(object _, EventArgs __)
        {
            SwitchLevelMarkerLock();
        }

        private void cbLockLineMarkers_Click(object _, EventArgs __)
        {
            SwitchLineMarkerLock();
        }

        /// <summary>
        /// Loads the icon from the panel's resources on every call. The menu text names the action
        /// that would reverse the current state: "Unlock" while locked, "Lock" while unlocked.
        /// </summary>
        private void UpdateLockButtons(CheckBox checkBox, ToolStripMenuItem menuItem)
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CursorPanel));
            if (true == checkBox.Checked) {
                checkBox.Image = (System.Drawing.Image)(resources.GetObject("locked.Image"));
                menuItem.Text = "Unlock";
            } else {
                checkBox.Image = (System.Drawing.Image)(resources.GetObject("unlocked.Image"));
                menuItem.Text = "Lock";
            }
        }

        /// <summary>
        /// Any value other than LINE_MARKER is treated as the level pair.
        /// </summary>
        private void UpdateLockButtons(MARKER_IDENTIFIER markers)
        {
            if (markers == MARKER_IDENTIFIER.LINE_MARKER)
                UpdateLockButtons(this.cbLockLineMarkers, this.menu_LockLineMarkers);
            else
                UpdateLockButtons(this.cbLockLevelMarkers, this.menu_lockLevelMarkers);
        }

        /// <summary>
        /// Starts at a 12 px font and steps it one pixel at a time until the text width falls
        /// inside a band of 80% to 95% of plotWidth. For plotWidth 400 the band is 320 to 380. Too
        /// wide text shrinks until it is at most 380, too narrow text grows until it is at least
        /// 320, and text already inside the band keeps 12 px.
        /// </summary>
        private System.Drawing.SizeF Print_Marker(System.Drawing.Graphics g, Label label, int plotWidth,
            int xPosition, int yPosition)
        {
            float high = plotWidth * 0.95f;
            float low = plotWidth * 0.8f;
            float fontSize = 12;
            System.Drawing.Font printFont = new System.Drawing.Font("MS Reference Sans Serif", fontSize, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            System.Drawing.SizeF size = g.MeasureString(label.Text, printFont, new System.Drawing.PointF(0, 0), new System.Drawing.StringFormat(System.Drawing.StringFormatFlags.NoClip));
            if (size.Width > high)
                while (size.Width > high)
                {
                    fontSize--;
                    printFont = new System.Drawing.Font("MS Reference Sans Serif", fontSize, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
                    size = g.MeasureString(label.Text, printFont, new System.Drawing.PointF(0, 0), new System.Drawing.StringFormat(System.Drawing.StringFormatFlags.NoClip));
                }
            else
                if (size.Width < low)
                    while (size.Width < low)
                    {
                        fontSize++;
                        printFont = new System.Drawing.Font("MS Reference Sans Serif", fontSize, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
                        size = g.MeasureString(label.Text, printFont, new System.Drawing.PointF(0, 0), new System.Drawing.StringFormat(System.Drawing.StringFormatFlags.NoClip));
                    }

            // Printing always uses black, whatever colour the on-screen label has.
            System.Drawing.Color color = System.Drawing.Color.Black;
            g.DrawString(label.Text, printFont, new System.Drawing.SolidBrush(color), xPosition, yPosition);
            return size;
        }

        /// <summary>
        /// The menu item holds no check state, so the checkbox is flipped by hand to stay the
        /// single record of the lock. The same path as a checkbox click follows.
        /// </summary>
        private void menu_LockLineMarkers_Click(object _, EventArgs __)
        {
            cbLockLineMarkers.Checked = !cbLockLineMarkers.Checked;
            SwitchLineMarkerLock();
        }

        /// <summary>
        /// The controller owns the difference/quotient flag and supplies the menu caption for its
        /// new state. Only the line pair is redrawn.
        /// </summary>
        private void menu_SwitchLineDiffQuotient_Click(object _, EventArgs __)
        {
            m_controller.ToggleShowLineMarkerDifference();
            menu_SwitchLineDiffQuotient.Text = m_controller.GetSwitchLineDiffQuotientText();
            UpdateLineMarkers();
        }

        /// <summary>
        /// Mirrors menu_LockLineMarkers_Click for the level pair.
        /// </summary>
        private void menu_lockLevelMarkers_Click(object _, EventArgs __)
        {
            cbLockLevelMarkers.Checked = !cbLockLevelMarkers.Checked;
            SwitchLevelMarkerLock();
        }

        /// <summary>
        /// Mirrors menu_SwitchLineDiffQuotient_Click for the level pair.
        /// </summary>
        private void menu_SwitchLevelDiffQuotient_Click(object _, EventArgs __)
        {
            m_controller.ToggleShowLevelMarkerDifference();
            menu_SwitchLevelDiffQuotient.Text = m_controller.GetSwitchLevelDiffQuotientText();
            UpdateLevelMarkers();
        }

        /// <summary>
        /// Clears any fixed decimal count and redraws both pairs.
        /// </summary>
        private void menu_Decimal_Auto_Click(object _, EventArgs __)
        {
            m_controller.SetAutoDecimals();
            UpdateDisplay();
        }

        /// <summary>
        /// Re-syncs the check marks each time the submenu opens. A negative count means automatic,
        /// and a count other than 1, 3, 5, 7, 9 or 11 leaves every item unchecked.
        /// </summary>
        private void menu_DecimalNum_Show(object _, EventArgs __)
        {
            int displayDecimals = m_controller.GetDisplayDecimals();
            menu_Decimal_Auto.Checked = (displayDecimals < 0);
            menu_Decimal_1.Checked = (displayDecimals == 1);
            menu_Decimal_3.Checked = (displayDecimals == 3);
            menu_Decimal_5.Checked = (displayDecimals == 5);
            menu_Decimal_7.Checked = (displayDecimals == 7);
            menu_Decimal_9.Checked = (displayDecimals == 9);
            menu_Decimal_11.Checked = (displayDecimals == 11);
        }

        /// <summary>
        /// The enum is passed as an int together with the checkbox state. The controller is updated
        /// before the icon, so the button redraws the state the controller now holds.
        /// </summary>
        private void SwitchLineMarkerLock()
        {
            m_controller.LockCursorDistance((int)MARKER_IDENTIFIER.LINE_MARKER, cbLockLineMarkers.Checked);

            UpdateLockButtons(MARKER_IDENTIFIER.LINE_MARKER);
        }

        /// <summary>
        /// Same order as SwitchLineMarkerLock, for markers 3 and 4.
        /// </summary>
        private void SwitchLevelMarkerLock()
        {
            m_controller.LockCursorDistance((int)MARKER_IDENTIFIER.LEVEL_MARKER, cbLockLevelMarkers.Checked);

            UpdateLockButtons(MARKER_IDENTIFIER.LEVEL_MARKER);
        }

        private void tsm_CopyValueToClipboard_Click(object sender, EventArgs e)
        {
            // SourceControl is the label that opened the context menu. Values 1 to 4 match marker
            // labels 1 to 4. A different source, or none, copies nothing. Mono's Show(control, x, y)
            // leaves SourceControl empty, so the label that opened the menu is also kept in Tag.
            Control source = contextMenuStrip.SourceControl ?? contextMenuStrip.Tag as Control;
            if (source == lbl_Marker1Pos)
                m_controller.CopyValueToClipboard(1);
            else if (source == lbl_Marker2Pos)
                m_controller.CopyValueToClipboard(2);
            else if (source == lbl_Marker3Pos)
                m_controller.CopyValueToClipboard(3);
            else if (source == lbl_Marker4Pos)
                m_controller.CopyValueToClipboard(4);
        }
    }
}
