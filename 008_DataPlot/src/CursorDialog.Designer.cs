using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.Runtime.ExceptionServices;
using FTSCommon;


namespace DataPlot
{
    /// <summary>
    /// This is the class that holds all UI related logic.  And also has all the messages
    /// for the dialog. 
    /// </summary>
    public class CursorDialog : System.Windows.Forms.Form
    {
        #region "Data Members"

        private System.Windows.Forms.Label lbl_XUnit2;
        private System.Windows.Forms.NumericUpDown nud_RelativePosition;
        private System.Windows.Forms.Label lbl_RelativePosition;
        private System.Windows.Forms.NumericUpDown nud_RelativeSecondary;
        private System.Windows.Forms.NumericUpDown nud_RelativePrimary;
        private System.Windows.Forms.Label lbl_RelativeLevel;
        private Label label1;
        public CursorDialog_Logic m_logic; // The logical model of the UI.
        public CursorDialog.Mode m_mode;
        public DialogResult result;
        private Label lbl_PrimaryAxis;
        private NumericUpDown nudPrimary;
        private NumericUpDown nudSecondary;
        private Label lbl_SecondaryAxis;
        private Button btn_Set;
        private Button btn_Cancel;
        private GroupBox gb_LevelMarkers;
        private Label lbl_Y2Unit;
        private Label lbl_Y1Unit;
        private GroupBox gb_LineMarkers;
        private Label lbl_XUnit;
        private NumericUpDown nud_Position;
        private Label lbl_AbsolutePosition;

        private Container components;

        /*
         * This is here to prevent the generation of events when the user programmatically modifies
         * the value of the nud controls.  If this dialog did generate the events then it would
         * wind up with a bunch of events that it is not required to, or should, handle.
         */
        private bool m_fUpdatingNud;

        #endregion


        #region "Enumerations"
        public enum Mode
        {
            LEVEL_MARKER_MODE,
            LINE_MARKER_MODE
        };
        #endregion
        #region "Constructors"


        public CursorDialog(CursorDialog.Mode mode)
        {
            bool derived = false;

            try
            {
                this.InitializeComponent();
                this.m_mode = mode;

                if ((mode == CursorDialog.Mode.LEVEL_MARKER_MODE))
                {
                    this.m_logic = new CursorDialog_Logic_LevelMarkerMode();
                }
                else if ((mode == CursorDialog.Mode.LINE_MARKER_MODE))
                {
                    this.m_logic = new CursorDialog_Logic_LineMarkerMode();
                }

                this.m_fUpdatingNud = false;
                derived = true;
            }

            finally
            {
                if (derived == false) 
                {
                    base.Dispose(/* dummy */ true);
                }
            }
        }
        #endregion

        #region "X1 - CursorDlg_UnitHandling "
        /// <summary>
        /// This uses the logic sub class to set the value of the units.
        /// </summary>
        public void SetUnits(Unit XAxisUnit, Unit Y1AxisUnit, Unit Y2AxisUnit)
        {
            this.m_logic.XAxisUnit = XAxisUnit;
            this.m_logic.Y1AxisUnit = Y1AxisUnit;
            this.m_logic.Y2AxisUnit = Y2AxisUnit;

        }

        /// <summary>
        /// This uses the logic sub class to set the value of the display area to the
        /// full display area rectangle.
        /// 
        /// First is this is for the primary axis, second the rectangle for the secondary
        /// axis.
        /// </summary>
        public void SetFullDisplayArea(System.Drawing.RectangleF FullDisplayArea1, System.Drawing.RectangleF FullDisplayArea2)
        {
            this.m_logic.FullDisplayArea1 = FullDisplayArea1;
            this.m_logic.FullDisplayArea2 = FullDisplayArea2;
        }

        /// <summary>
        /// This uses the logic sub class to set the value of the display area to the
        /// zoom display area rectangle.
        /// 
        /// First is this is for the primary axis, second the rectangle for the secondary
        /// axis.
        /// </summary>
        public void SetZoomDisplayArea(System.Drawing.RectangleF ZoomDisplayArea1, System.Drawing.RectangleF ZoomDisplayArea2)
        {
            this.m_logic.ZoomDisplayArea1 = ZoomDisplayArea1;
            this.m_logic.ZoomDisplayArea2 = ZoomDisplayArea2;
        }

        /// <summary>
        /// This uses the logic model to set the show secondary to the given value.
        /// </summary>
        public void SetShowSecondaryY([MarshalAs(UnmanagedType.U1)] bool show)
        {
            this.m_logic.m_fShowY2 = show;
        }

        /// <summary>
        /// This registers a other marker value on teh logic sub class that this class uses.
        ///
        /// This does not have a return value.   It will side affect the logic class.
        /// </summary>
        public void RegisterOtherMarker(double otherMarkerValue, double otherMarkerValue2)
        {
            CursorDialog_Logic temp_logic = this.m_logic;

            temp_logic.m_otherMarkerPosition = otherMarkerValue;
            temp_logic.m_otherMarkerPosition2 = otherMarkerValue2;
            temp_logic.m_otherMarkerEnabled = true;
        }
        #endregion

        #region "Accessors"
        public double MarkerPosition
        {
            set
            {
                this.m_logic.m_markerPosition = value;
            }
            get
            {
                return this.m_logic.m_markerPosition;
            }
        }

        public uint MarkerIndex
        {
            set
            {
                this.m_logic.m_markerIndex = value;
            }
            get
            {
                return this.m_logic.m_markerIndex;
            }
        }
        #endregion

        #region "Other Marker"


        public void RegisterOtherMarker(double otherMarkerValue)
        {
            CursorDialog_Logic temp_logic = this.m_logic;

            temp_logic.m_otherMarkerPosition = otherMarkerValue;
            temp_logic.m_otherMarkerEnabled = true;

        }
        #endregion
        #region "Windows Form Designer generated code "
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CursorDialog));
            this.lbl_PrimaryAxis = new System.Windows.Forms.Label();
            this.nudPrimary = new System.Windows.Forms.NumericUpDown();
            this.nudSecondary = new System.Windows.Forms.NumericUpDown();
            this.lbl_SecondaryAxis = new System.Windows.Forms.Label();
            this.btn_Set = new System.Windows.Forms.Button();
            this.gb_LevelMarkers = new System.Windows.Forms.GroupBox();
            this.nud_RelativeSecondary = new System.Windows.Forms.NumericUpDown();
            this.nud_RelativePrimary = new System.Windows.Forms.NumericUpDown();
            this.lbl_RelativeLevel = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.lbl_Y2Unit = new System.Windows.Forms.Label();
            this.lbl_Y1Unit = new System.Windows.Forms.Label();
            this.gb_LineMarkers = new System.Windows.Forms.GroupBox();
            this.lbl_XUnit2 = new System.Windows.Forms.Label();
            this.nud_RelativePosition = new System.Windows.Forms.NumericUpDown();
            this.lbl_RelativePosition = new System.Windows.Forms.Label();
            this.lbl_XUnit = new System.Windows.Forms.Label();
            this.nud_Position = new System.Windows.Forms.NumericUpDown();
            this.lbl_AbsolutePosition = new System.Windows.Forms.Label();
            this.btn_Cancel = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.nudPrimary)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudSecondary)).BeginInit();
            this.gb_LevelMarkers.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nud_RelativeSecondary)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nud_RelativePrimary)).BeginInit();
            this.gb_LineMarkers.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nud_RelativePosition)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nud_Position)).BeginInit();
            this.SuspendLayout();
            this.lbl_PrimaryAxis.AutoSize = true;
            this.lbl_PrimaryAxis.Location = new System.Drawing.Point(148, 25);
            this.lbl_PrimaryAxis.Name = "lbl_PrimaryAxis";
            this.lbl_PrimaryAxis.Size = new System.Drawing.Size(63, 13);
            this.lbl_PrimaryAxis.TabIndex = 0;
            this.lbl_PrimaryAxis.Text = "Primary Axis";
            this.nudPrimary.DecimalPlaces = 5;
            this.nudPrimary.Location = new System.Drawing.Point(150, 51);
            this.nudPrimary.Name = "nudPrimary";
            this.nudPrimary.Size = new System.Drawing.Size(97, 20);
            this.nudPrimary.TabIndex = 0;
            this.nudPrimary.ValueChanged += new EventHandler(this.nudPrimary_ValueChanged);
            this.nudSecondary.DecimalPlaces = 5;
            this.nudSecondary.Location = new System.Drawing.Point(283, 51);
            this.nudSecondary.Name = "nudSecondary";
            this.nudSecondary.Size = new System.Drawing.Size(97, 20);
            this.nudSecondary.TabIndex = 1;
            this.nudSecondary.Visible = false;
            this.nudSecondary.ValueChanged += new EventHandler(this.nudSecondary_ValueChanged);
            this.lbl_SecondaryAxis.AutoSize = true;
            this.lbl_SecondaryAxis.Location = new System.Drawing.Point(280, 25);
            this.lbl_SecondaryAxis.Name = "lbl_SecondaryAxis";
            this.lbl_SecondaryAxis.Size = new System.Drawing.Size(80, 13);
            this.lbl_SecondaryAxis.TabIndex = 3;
            this.lbl_SecondaryAxis.Text = "Secondary Axis";
            this.lbl_SecondaryAxis.Visible = false;
            this.btn_Set.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.btn_Set.Location = new System.Drawing.Point(260, 270);
            this.btn_Set.Name = "btn_Set";
            this.btn_Set.Size = new System.Drawing.Size(75, 23);
            this.btn_Set.TabIndex = 0;
            this.btn_Set.Text = "Set";
            this.btn_Set.UseVisualStyleBackColor = true;
            this.btn_Set.Click += new EventHandler(this.btn_Set_Click);
            this.gb_LevelMarkers.Controls.Add(this.nud_RelativeSecondary);
            this.gb_LevelMarkers.Controls.Add(this.nud_RelativePrimary);
            this.gb_LevelMarkers.Controls.Add(this.lbl_RelativeLevel);
            this.gb_LevelMarkers.Controls.Add(this.label1);
            this.gb_LevelMarkers.Controls.Add(this.lbl_Y2Unit);
            this.gb_LevelMarkers.Controls.Add(this.lbl_Y1Unit);
            this.gb_LevelMarkers.Controls.Add(this.lbl_SecondaryAxis);
            this.gb_LevelMarkers.Controls.Add(this.nudSecondary);
            this.gb_LevelMarkers.Controls.Add(this.nudPrimary);
            this.gb_LevelMarkers.Controls.Add(this.lbl_PrimaryAxis);
            this.gb_LevelMarkers.Location = new System.Drawing.Point(5, 8);
            this.gb_LevelMarkers.Name = "gb_LevelMarkers";
            this.gb_LevelMarkers.Size = new System.Drawing.Size(411, 138);
            this.gb_LevelMarkers.TabIndex = 5;
            this.gb_LevelMarkers.TabStop = false;
            this.gb_LevelMarkers.Text = "Set Position";
            this.nud_RelativeSecondary.DecimalPlaces = 5;
            this.nud_RelativeSecondary.Location = new System.Drawing.Point(283, 88);
            this.nud_RelativeSecondary.Name = "nud_RelativeSecondary";
            this.nud_RelativeSecondary.Size = new System.Drawing.Size(97, 20);
            this.nud_RelativeSecondary.TabIndex = 8;
            this.nud_RelativeSecondary.Visible = false;
            this.nud_RelativeSecondary.ValueChanged += new EventHandler(this.nud_RelativeSecondary_ValueChanged);
            this.nud_RelativePrimary.DecimalPlaces = 5;
            this.nud_RelativePrimary.Location = new System.Drawing.Point(150, 88);
            this.nud_RelativePrimary.Name = "nud_RelativePrimary";
            this.nud_RelativePrimary.Size = new System.Drawing.Size(97, 20);
            this.nud_RelativePrimary.TabIndex = 7;
            this.nud_RelativePrimary.ValueChanged += new EventHandler(this.nud_RelativePrimary_ValueChanged);
            this.lbl_RelativeLevel.AutoSize = true;
            this.lbl_RelativeLevel.Location = new System.Drawing.Point(7, 95);
            this.lbl_RelativeLevel.Name = "lbl_RelativeLevel";
            this.lbl_RelativeLevel.Size = new System.Drawing.Size(121, 13);
            this.lbl_RelativeLevel.TabIndex = 6;
            this.lbl_RelativeLevel.Text = "Level Relative Marker #";
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(7, 53);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(77, 13);
            this.label1.TabIndex = 6;
            this.label1.Text = "Absolute Level";
            this.lbl_Y2Unit.AutoSize = true;
            this.lbl_Y2Unit.Location = new System.Drawing.Point(366, 25);
            this.lbl_Y2Unit.Name = "lbl_Y2Unit";
            this.lbl_Y2Unit.Size = new System.Drawing.Size(39, 13);
            this.lbl_Y2Unit.TabIndex = 5;
            this.lbl_Y2Unit.Text = "Y2Unit";
            this.lbl_Y2Unit.Visible = false;
            this.lbl_Y1Unit.AutoSize = true;
            this.lbl_Y1Unit.Location = new System.Drawing.Point(217, 25);
            this.lbl_Y1Unit.Name = "lbl_Y1Unit";
            this.lbl_Y1Unit.Size = new System.Drawing.Size(39, 13);
            this.lbl_Y1Unit.TabIndex = 4;
            this.lbl_Y1Unit.Text = "Y1Unit";
            this.gb_LineMarkers.Controls.Add(this.lbl_XUnit2);
            this.gb_LineMarkers.Controls.Add(this.nud_RelativePosition);
            this.gb_LineMarkers.Controls.Add(this.lbl_RelativePosition);
            this.gb_LineMarkers.Controls.Add(this.lbl_XUnit);
            this.gb_LineMarkers.Controls.Add(this.nud_Position);
            this.gb_LineMarkers.Controls.Add(this.lbl_AbsolutePosition);
            this.gb_LineMarkers.Location = new System.Drawing.Point(6, 160);
            this.gb_LineMarkers.Name = "gb_LineMarkers";
            this.gb_LineMarkers.Size = new System.Drawing.Size(410, 94);
            this.gb_LineMarkers.TabIndex = 6;
            this.gb_LineMarkers.TabStop = false;
            this.gb_LineMarkers.Text = "Set Position";
            this.lbl_XUnit2.AutoSize = true;
            this.lbl_XUnit2.Location = new System.Drawing.Point(312, 61);
            this.lbl_XUnit2.Name = "lbl_XUnit2";
            this.lbl_XUnit2.Size = new System.Drawing.Size(31, 13);
            this.lbl_XUnit2.TabIndex = 5;
            this.lbl_XUnit2.Text = "Xunit";
            this.nud_RelativePosition.DecimalPlaces = 5;
            this.nud_RelativePosition.Location = new System.Drawing.Point(201, 57);
            this.nud_RelativePosition.Name = "nud_RelativePosition";
            this.nud_RelativePosition.Size = new System.Drawing.Size(105, 20);
            this.nud_RelativePosition.TabIndex = 1;
            this.nud_RelativePosition.ValueChanged += new EventHandler(this.nud_RelativePosition_ValueChanged);
            this.lbl_RelativePosition.AutoSize = true;
            this.lbl_RelativePosition.Location = new System.Drawing.Point(33, 59);
            this.lbl_RelativePosition.Name = "lbl_RelativePosition";
            this.lbl_RelativePosition.Size = new System.Drawing.Size(132, 13);
            this.lbl_RelativePosition.TabIndex = 3;
            this.lbl_RelativePosition.Text = "Position Relative Marker #";
            this.lbl_XUnit.AutoSize = true;
            this.lbl_XUnit.Location = new System.Drawing.Point(312, 26);
            this.lbl_XUnit.Name = "lbl_XUnit";
            this.lbl_XUnit.Size = new System.Drawing.Size(31, 13);
            this.lbl_XUnit.TabIndex = 2;
            this.lbl_XUnit.Text = "Xunit";
            this.nud_Position.DecimalPlaces = 5;
            this.nud_Position.Location = new System.Drawing.Point(201, 22);
            this.nud_Position.Name = "nud_Position";
            this.nud_Position.Size = new System.Drawing.Size(105, 20);
            this.nud_Position.TabIndex = 0;
            this.nud_Position.ValueChanged += new EventHandler(this.nud_Position_ValueChanged);
            this.lbl_AbsolutePosition.AutoSize = true;
            this.lbl_AbsolutePosition.Location = new System.Drawing.Point(33, 29);
            this.lbl_AbsolutePosition.Name = "lbl_AbsolutePosition";
            this.lbl_AbsolutePosition.Size = new System.Drawing.Size(88, 13);
            this.lbl_AbsolutePosition.TabIndex = 0;
            this.lbl_AbsolutePosition.Text = "Absolute Position";
            this.btn_Cancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.btn_Cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btn_Cancel.Location = new System.Drawing.Point(345, 270);
            this.btn_Cancel.Name = "btn_Cancel";
            this.btn_Cancel.Size = new System.Drawing.Size(75, 23);
            this.btn_Cancel.TabIndex = 1;
            this.btn_Cancel.Text = "Cancel";
            this.btn_Cancel.UseVisualStyleBackColor = true;
            this.btn_Cancel.Click += new EventHandler(this.btn_Cancel_Click);
            this.AcceptButton = this.btn_Set;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.CancelButton = this.btn_Cancel;
            this.ClientSize = new System.Drawing.Size(428, 300);
            this.Controls.Add(this.btn_Cancel);
            this.Controls.Add(this.gb_LineMarkers);
            this.Controls.Add(this.gb_LevelMarkers);
            this.Controls.Add(this.btn_Set);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "CursorDialog";
            this.Text = "Set cursor position";
            this.Load += new EventHandler(this.CursorDialog_Load);
            ((System.ComponentModel.ISupportInitialize)(this.nudPrimary)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudSecondary)).EndInit();
            this.gb_LevelMarkers.ResumeLayout(false);
            this.gb_LevelMarkers.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nud_RelativeSecondary)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nud_RelativePrimary)).EndInit();
            this.gb_LineMarkers.ResumeLayout(false);
            this.gb_LineMarkers.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nud_RelativePosition)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nud_Position)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion
        #region "Message Handlers"
        private void CursorDialog_Load(object sender, EventArgs e)
        {
            Point buttonSetLocation = this.btn_Set.Location;
            Point buttonCancelLocation = this.btn_Cancel.Location;
            int windowWidth = this.Size.Width;
            int windowHeight = this.Size.Height;

            this.m_logic.SetWindowSize(windowWidth, windowHeight);

            this.m_logic.InitControl_LineMarkersGroupBox(this.gb_LineMarkers);
            this.m_logic.InitControl_LevelMarkersGroupBox(this.gb_LevelMarkers);

            this.m_fUpdatingNud = true;

            this.m_logic.InitControls_PrimaryAxis(this.nudPrimary, this.lbl_Y1Unit, this.lbl_PrimaryAxis);
            this.m_logic.InitControls_SecondaryAxis(this.nudSecondary, this.lbl_Y2Unit, this.lbl_SecondaryAxis);
            this.m_logic.InitSecondaryValue(this.nudPrimary, this.nudSecondary);
            this.m_logic.InitControls_RelativeLevel(this.nud_RelativePrimary, this.nud_RelativeSecondary, this.lbl_RelativeLevel);

            this.m_logic.InitControls_AbsolutePosition(this.nud_Position, this.lbl_XUnit);
            this.m_logic.InitControls_RelativePosition(this.nud_RelativePosition, this.lbl_RelativePosition, this.lbl_XUnit2);

            this.m_fUpdatingNud = false;

            if ((this.m_mode == CursorDialog.Mode.LEVEL_MARKER_MODE))
            {
                System.Drawing.Size newSize = new System.Drawing.Size(this.Size.Width, (this.Size.Height - this.gb_LineMarkers.Size.Height));
                this.Size = newSize;
            }
            else
            {
                this.gb_LineMarkers.Location = this.gb_LevelMarkers.Location;
                System.Drawing.Size newSize = new System.Drawing.Size(this.Size.Width, (this.Size.Height - this.gb_LevelMarkers.Size.Height));
                this.Size = newSize;
            }
            return;
        }

        private void btn_Set_Click(System.Object sender, EventArgs e)
        {
            this.btn_Set.Focus();
            if ((this.m_mode == CursorDialog.Mode.LEVEL_MARKER_MODE))
            {
                this.m_logic.UpdateMarkerPosition(this.nudPrimary);
            }
            else 
            {
                this.m_logic.UpdateMarkerPosition(this.nud_Position);
            }

            this.result = System.Windows.Forms.DialogResult.OK;
            this.Close();
            return;
        }

        private void btn_Cancel_Click(System.Object sender, EventArgs e)
        {
            this.result = System.Windows.Forms.DialogResult.Cancel;
            this.Close();
        }

        private void nudPrimary_ValueChanged(System.Object sender, EventArgs e)
        {
            if ((this.m_fUpdatingNud == true))
            {
                /* Cannot log this message */
            }
            else
            {
                this.m_fUpdatingNud = true;

                decimal resultDecimal;
                decimal offsetDecimal;
                decimal rangeDecimal;
                decimal offsetValue;
                decimal rangeValue;
                decimal scaleValue;

                offsetDecimal = this.nudPrimary.Minimum;
                rangeDecimal = (this.nudPrimary.Maximum - offsetDecimal);
                offsetValue = this.nudPrimary.Minimum;
                scaleValue = ((this.nudPrimary.Value - offsetValue) 
                                                / rangeDecimal);

                CursorDialog_Logic tempLogic = this.m_logic;
                if (tempLogic.m_fShowY2 == true)
                {
                    tempLogic.InitSecondaryValue(this.nudPrimary, this.nudSecondary);
                }

                if (this.nud_RelativePrimary.Enabled == true)
                {
                    rangeValue = (this.nud_RelativePrimary.Maximum 
                                - this.nud_RelativePrimary.Minimum);
                    resultDecimal = (this.nud_RelativePrimary.Minimum 
                                 + (scaleValue * rangeValue));
                    this.nud_RelativePrimary.Value = resultDecimal;
                    tempLogic = this.m_logic;
                    if (tempLogic.m_fShowY2 == true)
                    {
                        tempLogic.InitSecondaryValue(this.nud_RelativePrimary, this.nud_RelativeSecondary);
                    }
                }

                this.m_fUpdatingNud = false;
            }
        }

        private void nudSecondary_ValueChanged(System.Object sender, EventArgs e)
        {
            if ((this.m_fUpdatingNud == true))
            {
                /* Cannot log this message */
            }
            else
            {
                this.m_fUpdatingNud = true;

                decimal scale;
                decimal offsetPrimary;
                decimal rangePrimary;
                decimal offsetSecondary;
                decimal rangeSecondary;
                decimal resultDecimal;

                offsetSecondary = this.nudSecondary.Minimum;
                rangeSecondary = (this.nudSecondary.Maximum - offsetSecondary);
                scale = (this.nudSecondary.Value - offsetSecondary) / rangeSecondary;

                offsetPrimary = this.nudPrimary.Minimum;
                rangePrimary = (this.nudPrimary.Maximum - offsetPrimary);
                resultDecimal = this.nudPrimary.Minimum + (scale * (rangePrimary));
                this.nudPrimary.Value = resultDecimal;

                if (this.nud_RelativePrimary.Enabled == true)
                {
                    rangePrimary = (this.nud_RelativePrimary.Maximum 
                                        - this.nud_RelativePrimary.Minimum);
                    resultDecimal = (this.nud_RelativePrimary.Minimum 
                                        + (scale * rangePrimary));
                    this.nud_RelativePrimary.Value = resultDecimal;

                    offsetSecondary = this.nud_RelativeSecondary.Minimum;
                    rangeSecondary = (this.nud_RelativeSecondary.Maximum 
                                        - this.nud_RelativeSecondary.Minimum);
                    resultDecimal = this.nud_RelativeSecondary.Minimum 
                                    + (scale * rangeSecondary);
                    this.nud_RelativeSecondary.Value = resultDecimal;
                }
                this.m_fUpdatingNud = false;
            }
        }

        [return: MarshalAs(UnmanagedType.U1)]
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            if (keyData == Keys.Escape) 
            {
                this.Close();
                return true;
            }
            else
            {
                return base.ProcessCmdKey(ref msg, keyData);
            }
        }

        private void nud_Position_ValueChanged(System.Object sender, System.EventArgs e)
        {
            if ((this.m_fUpdatingNud == true)) 
            {
                /* Cannot log this message */ 
            }
            else if ((this.nud_RelativePosition.Enabled == false)) 
            {
                /* Cannot log this message */ 
            }
            else
            {
                this.m_fUpdatingNud = true;

                decimal relativeValue;
                relativeValue = ((decimal)((double)this.nud_Position.Value 
                                        - this.m_logic.m_otherMarkerPosition));
                this.m_logic.SetNudValue(this.nud_RelativePosition, relativeValue);

                this.m_fUpdatingNud = false;
            }
            return;
        }

        private void nud_RelativePosition_ValueChanged(System.Object sender, System.EventArgs e)
        {
            if ((this.m_fUpdatingNud == true)) 
            {
                /* Cannot log this message */ 
            }
            else
            {
                this.m_fUpdatingNud = true;

                CursorDialog_Logic tempLogic;

                decimal relativeValue = this.nud_RelativePosition.Value;

                decimal absoluteValue;
                tempLogic = this.m_logic;
                absoluteValue = ((decimal)((double)relativeValue 
                                    + tempLogic.m_otherMarkerPosition));
                this.m_logic.SetNudValue(this.nud_Position, absoluteValue);

                this.m_fUpdatingNud = false;
            }
            return;
        }

        private void nud_RelativePrimary_ValueChanged(System.Object sender, System.EventArgs e)
        {
            if ((this.m_fUpdatingNud == true)) 
            {
                /* Cannot log this message */ 
            }
            else
            {
                this.m_fUpdatingNud = true;

                decimal scale;
                decimal offsetPrimary;
                decimal rangePrimary;
                decimal offsetSecondary;
                decimal rangeSecondary;
                decimal resultDecimal;

                offsetPrimary = this.nud_RelativePrimary.Minimum;
                rangePrimary = (this.nud_RelativePrimary.Maximum 
                                - this.nud_RelativePrimary.Minimum);
                scale = (this.nud_RelativePrimary.Value - offsetPrimary) 
                / rangePrimary;

                offsetPrimary = this.nudPrimary.Minimum;
                rangePrimary = (this.nudPrimary.Maximum - offsetPrimary);
                resultDecimal = this.nudPrimary.Minimum + (scale * rangePrimary);
                this.nudPrimary.Value = resultDecimal;

                if (this.m_logic.m_fShowY2 == true)
                {
                    rangeSecondary = (this.nud_RelativeSecondary.Maximum 
                                        - this.nud_RelativeSecondary.Minimum);
                    resultDecimal = (this.nud_RelativeSecondary.Minimum 
                                     + (scale * rangeSecondary));
                    this.nud_RelativeSecondary.Value = resultDecimal;

                    offsetSecondary = this.nudSecondary.Minimum;
                    rangeSecondary = (this.nudSecondary.Maximum - this.nudSecondary.Minimum);
                    resultDecimal = (this.nudSecondary.Minimum + (scale * rangeSecondary));
                    this.nudSecondary.Value = resultDecimal;
                }

                this.m_fUpdatingNud = false;
            }
        }

        private void nud_RelativeSecondary_ValueChanged(System.Object sender, System.EventArgs e)
        {
            if ((this.m_fUpdatingNud == true)) 
            {
                /* Cannot log this message */ 
            }
            else
            {
                this.m_fUpdatingNud = true;

                decimal scale;
                decimal offsetPrimary;
                decimal rangePrimary;
                decimal offsetSecondary;
                decimal rangeSecondary;
                decimal resultDecimal;

                offsetSecondary = this.nud_RelativeSecondary.Minimum;
                rangeSecondary = (this.nud_RelativeSecondary.Maximum - offsetSecondary);
                scale = (this.nud_RelativeSecondary.Value - offsetSecondary) / rangeSecondary;

                offsetPrimary = this.nud_RelativePrimary.Minimum;
                rangePrimary = (this.nud_RelativePrimary.Maximum - offsetPrimary);
                resultDecimal = (this.nud_RelativePrimary.Minimum + (scale * rangePrimary));

                this.nud_RelativePrimary.Value = resultDecimal;

                offsetPrimary = this.nudPrimary.Minimum;
                rangePrimary = (this.nudPrimary.Maximum - offsetPrimary);
                resultDecimal = (this.nudPrimary.Minimum + (scale * rangePrimary));

                this.nudPrimary.Value = resultDecimal;

                offsetSecondary = this.nudSecondary.Minimum;
                rangeSecondary = (this.nudSecondary.Maximum - offsetSecondary);
                resultDecimal = (this.nudSecondary.Minimum + (scale * rangeSecondary));

                this.nudSecondary.Value = resultDecimal;

                this.m_fUpdatingNud = false;
            }
        }
        #endregion
        #region "Dispose"
        [HandleProcessCorruptedStateExceptions]
        protected override void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (disposing) {
                try
                {
                    Disposing();
                }
                finally
                {
                    base.Dispose(/* dummy */ true);
                }
            }
            else
            {
                base.Dispose(false);
            }
        }

        private void Disposing()
        {
            System.ComponentModel.Container tempComponents = this.components;
            if (tempComponents != null)
            {
                tempComponents.Dispose();
            }
        }
        #endregion
    }
}
