/*
 * A WinForms control that plots a CCS device's amplitude data against pixel index and lets the
 * user build a list of pixel/wavelength calibration points. SetCCSDevice must come first: without
 * a device, Update, RefreshChart, Load and Save do nothing. RefreshChart copies the amplitude
 * array into the red series and into m_pAmplitudeData; a right-click picks a pixel on that data,
 * and Chart_Paint draws a blue cross there. The grid is bound to m_PixelWavelengthData, which
 * Add/Update keeps sorted by pixel, Load replaces from the device and Save writes back to it. The
 * Check* helpers enable the buttons from the list size and the device's minimum and maximum point
 * counts.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms.DataVisualization.Charting;
using System.Threading;
using System.Globalization;

namespace Plugin_CCS
{
    public partial class WavelengthCalibrationView : UserControl
    {
        private System.Windows.Forms.DataVisualization.Charting.Chart WavelengthCalibration_Chart;
        /// <summary>
        /// The red line series, refilled point by point on every RefreshChart.
        /// </summary>
        private System.Windows.Forms.DataVisualization.Charting.Series m_Dataseries;

        private System.Windows.Forms.Button Refresh_Button;
        private System.Windows.Forms.Button Save_Button;
        private System.Windows.Forms.Button ZoomReset_Button;
        private System.Windows.Forms.DataGridView CalPoints_DataGridView;
        private System.Windows.Forms.GroupBox EditCalPoints_GroupBox;
        private System.Windows.Forms.Button Remove_Button;
        private System.Windows.Forms.Button Add_Update_Button;
        private System.Windows.Forms.TextBox Wavelength_TextBox;
        private System.Windows.Forms.Label Wavelength_Label;
        private System.Windows.Forms.TextBox Pixel_TextBox;
        private System.Windows.Forms.Label Pixel_Label;
        private System.Windows.Forms.CheckBox EnableWavelengthCal_CheckBox;
        private System.Windows.Forms.Label LeftMouseZoom_Label;
        private System.Windows.Forms.Button Load_Button;
        private System.Windows.Forms.Label CondCalibrationPoints_Label;
        private System.Windows.Forms.Label RightMouseSet_Label;
        private System.Windows.Forms.Label Status_Label;

        private System.ComponentModel.Container components = null;

        /// <summary>
        /// Kept in a field so Update can detach and reattach the same delegate.
        /// </summary>
        private EventHandler m_EnableWavelengthCal_Handler;
        private CCSDeviceBase m_CCSDevice;

        /// <summary>
        /// Boxed Point of the last right-click.
        /// </summary>
        private ValueType m_MouseLocation;
        /// <summary>
        /// X and Y hold boxed doubles in data coordinates for the cross; null until RefreshChart or
        /// a right-click sets them. Chart_Paint unboxes them with a double cast, so they must stay
        /// doubles.
        /// </summary>
        private ValueType PointOnDataseries_X;
        private ValueType PointOnDataseries_Y;
        /// <summary>
        /// Boxed Point of the cross's last screen position, written by Chart_Paint.
        /// </summary>
        private ValueType m_PointOnDataseries_PixelCoords;
        private Pen m_BluePen;
        private ChartArea m_ChartArea;
        /// <summary>
        /// Length of the last amplitude array. It stays 0 until RefreshChart runs, which disables
        /// Add/Update and makes right-clicks do nothing.
        /// </summary>
        private uint NUM_PIXELS;
        /// <summary>
        /// Copy of the plotted amplitudes indexed by pixel; supplies the cross's Y value.
        /// </summary>
        private double[] m_pAmplitudeData;
        /// <summary>
        /// Fixed '.' decimal separator, so wavelength text is parsed and formatted the same under
        /// any culture.
        /// </summary>
        private NumberFormatInfo m_NumberFormatInfo;
        /// <summary>
        /// Set on a left mouse down and cleared on the matching mouse up, once the axis intervals
        /// have been recalculated.
        /// </summary>
        private bool m_IsZooming;

        /// <summary>
        /// Bound to the grid, so grid row index equals list index. Add/Update keeps pixels unique
        /// and in ascending order.
        /// </summary>
        private BindingList<PixelWavelengthData> m_PixelWavelengthData;

        public WavelengthCalibrationView()
        {
            // If any step below throws, the finally block disposes what has been built so far, and
            // the exception still propagates.
            bool constructed = false;
            try
            {

            // Changes the culture of the calling thread for all later formatting. This includes
            // the provider-less int.TryParse in CheckAddUpdateButtonStatus and the grid's "n2"
            // column.
            Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");
            
            //
            // Required for Windows Form Designer support
            //
            this.InitializeComponent();

            //
            //DEFAULTS
            //

            // Wavelength 
            m_EnableWavelengthCal_Handler += new EventHandler(this.EnableWavelengthCal_CheckBox_CheckedChanged);
            EnableWavelengthCal_CheckBox.CheckedChanged+=m_EnableWavelengthCal_Handler;

            //create datapoints

            m_Dataseries = new Series();
            // Must match the chart area name set in InitializeComponent.
            m_Dataseries.ChartArea = "ChartArea1";
            m_Dataseries.ChartType = System.Windows.Forms.DataVisualization.Charting.SeriesChartType.Line;
            m_Dataseries.Name = "m_Dataseries";
            m_Dataseries.Color = Color.Red;
            this.WavelengthCalibration_Chart.Series.Add(m_Dataseries);

            m_BluePen = new Pen(Color.Blue);
            m_BluePen.Width = 2.0F;

            this.m_ChartArea = this.WavelengthCalibration_Chart.ChartAreas["ChartArea1"];

            // X-Axis
            m_ChartArea.AxisX.ScaleView.Zoomable = true;
            // Cursor selection lets a left-drag zoom. MinSize 0 allows any zoom width, and the X
            // selection snaps to steps of 2.
            m_ChartArea.CursorX.IsUserSelectionEnabled = true;
            m_ChartArea.AxisX.ScaleView.MinSize = 0.0D;
            m_ChartArea.CursorX.Interval = 2.0D;
            // With the scroll bars off, a zoomed view cannot be panned; Zoom Reset returns to the
            // full range.
            m_ChartArea.AxisX.ScrollBar.Enabled = false;

            // Y-Axis
            m_ChartArea.AxisY.ScaleView.Zoomable = true;
            m_ChartArea.CursorY.IsUserSelectionEnabled = true;
            m_ChartArea.AxisY.ScaleView.MinSize = 0.0D;
            m_ChartArea.CursorY.Interval = 0.01D;
            m_ChartArea.AxisY.ScrollBar.Enabled = false;
            m_IsZooming = false;

            // Registered after the chart is built, so the cross is drawn on top of each rendered
            // frame.
            this.WavelengthCalibration_Chart.Paint += new PaintEventHandler(this.Chart_Paint);

            // Only the two columns below are shown; each is bound by property name to
            // PixelWavelengthData.
            CalPoints_DataGridView.AutoGenerateColumns = false;

            DataGridViewTextBoxColumn pixel_Column = new DataGridViewTextBoxColumn();
            pixel_Column.DataPropertyName = "Pixel";
            pixel_Column.HeaderText = "Pixel";

            DataGridViewTextBoxColumn wavelength_Column = new DataGridViewTextBoxColumn();
            wavelength_Column.DataPropertyName = "Wavelength";
            wavelength_Column.HeaderText = "Wavelength";

            CalPoints_DataGridView.Columns.Add(pixel_Column);
            CalPoints_DataGridView.Columns.Add(wavelength_Column);

            CalPoints_DataGridView.Columns[0].Width = 50;
            CalPoints_DataGridView.Columns[1].Width = 120;
            // Display only, under the thread culture: 1234.567 shows as "1,234.57" while the
            // stored value is unchanged.
            CalPoints_DataGridView.Columns[1].DefaultCellStyle.Format = "n2";

            m_PixelWavelengthData = new BindingList<PixelWavelengthData>();
            CalPoints_DataGridView.DataSource = m_PixelWavelengthData;

            // The list starts empty, so Remove and Save are off. Add/Update also ends up off
            // because the empty pixel box fails to parse.
            Remove_Button.Enabled = false;
            Save_Button.Enabled = false;
            this.CheckAddUpdateButtonStatus();

            Wavelength_TextBox.Text = "0.0";

            m_NumberFormatInfo = new NumberFormatInfo();
            m_NumberFormatInfo.NumberDecimalSeparator = ".";
            m_NumberFormatInfo.NumberGroupSeparator = ",";
            constructed = true;
            }
            finally
            {
                if (!constructed)
                {
                    // Runs only when construction failed.
                    base.Dispose(true);
                }
            }
            
           
        }

        #region PublicMethods

        /// <summary>
		/// Set the CCS Device
		/// </summary>
		/// <param name="CCSDevice">CCSDevice</param>
		public void SetCCSDevice(CCSDeviceBase CCSDevice)
        {
			// Stores the device only; the chart stays as it is until Update or RefreshChart is
			// called.
			m_CCSDevice = CCSDevice;
		}

		/// <summary>
		/// Has the same signature as Control.Update, so it hides it. Calls through a
		/// WavelengthCalibrationView reference reach this method, while calls through Control reach
		/// the base.
		/// </summary>
		public void Update()
        {
            if (null != m_CCSDevice)
			{
                // Detached so that copying the device state into the box does not write it
                // straight back or overwrite the status text.
                EnableWavelengthCal_CheckBox.CheckedChanged -= m_EnableWavelengthCal_Handler;
				EnableWavelengthCal_CheckBox.Checked = m_CCSDevice.EnableUserWavelengthCalibration;
				EnableWavelengthCal_CheckBox.CheckedChanged += m_EnableWavelengthCal_Handler;
			}

            this.RefreshChart();
		}

        /// <summary>
        /// Re-reads the device amplitudes and plots each one at x = its index. It sets the X axis
        /// to 0..N-1 and keeps the cross on the same pixel while moving its Y to the new data. For
        /// example, 100 pixels give an axis of 0..99.
        /// </summary>
        public void RefreshChart()
        {
            if (null != m_CCSDevice)
            {
                //Clear points
                this.m_Dataseries.Points.Clear();
                // get new data and add points to dataseries
                uint i;
                double[] pDataAmplitude = m_CCSDevice.GetAmplitudeData();
                NUM_PIXELS = (uint)pDataAmplitude.Length;
                this.m_pAmplitudeData = null;
                this.m_pAmplitudeData = new double[NUM_PIXELS];
                for (i = 0; i < NUM_PIXELS; i++)
                {
                    this.m_Dataseries.Points.AddXY(i, pDataAmplitude[i]);
                    this.m_pAmplitudeData[i] = pDataAmplitude[i];
                }

                // set x axis
                this.m_ChartArea.AxisX.Minimum = 0;
                this.m_ChartArea.AxisX.Maximum = NUM_PIXELS - 1;

                // set crossing point in middle of x axis to first position

                if (null == PointOnDataseries_X)
                {
                    PointOnDataseries_X = 0.0D;
                    // Happens only on the first refresh, putting the cross at the middle pixel:
                    // 100 pixels give X = 50. Later refreshes keep the pixel chosen by a
                    // right-click.
                    PointOnDataseries_X = Convert.ToDouble((int)(NUM_PIXELS / 2));
                }
                if (null == PointOnDataseries_Y)
                {
                    PointOnDataseries_Y = 0.0D;
                }
                // Re-read on every refresh so the cross sits on the current curve.
                PointOnDataseries_Y = Convert.ToDouble(this.m_pAmplitudeData[Convert.ToInt32(this.PointOnDataseries_X)]);
                if (null == this.m_PointOnDataseries_PixelCoords)
                {
                    // Placeholder at (0,0) until Chart_Paint stores real coordinates.
                    this.m_PointOnDataseries_PixelCoords = new Point();
                }
            }
        }

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            try
            {
                if (disposing)
                {
                    if (components != null)
                    {
                        components.Dispose();
                    }
                }
            }
            finally
            {
                // In a finally block so base disposal still runs if disposing components throws.
                base.Dispose(disposing);
            }
        }
        #endregion

        #region Private Methods

        /// <summary>
        /// Clamps value into [min, max] and returns true only if it was already inside. When min
        /// &gt;= max it returns false and leaves value unchanged. Example: -3 with 0..99 becomes 0
        /// and returns false.
        /// </summary>
        private bool Range<T>(ref T value, T min, T max) where T : IComparable<T>
        {
            if (min.CompareTo(max) >= 0)
            {
                return false;
            }
            if (value.CompareTo(min) < 0)
            {
                value = min;
                return false;
            }
            if (value.CompareTo(max) > 0)
            {
                value = max;
                return false;
            }
            return true;
        }

        /// <summary>
        /// Builds the designer layout and names the chart area "ChartArea1". It wires the mouse,
        /// click and text handlers; the checkbox handler is attached in the constructor instead.
        /// </summary>
        private void InitializeComponent()
        {
            System.Windows.Forms.DataVisualization.Charting.ChartArea chartArea1 = new System.Windows.Forms.DataVisualization.Charting.ChartArea();
            System.Windows.Forms.DataVisualization.Charting.Title title1 = new System.Windows.Forms.DataVisualization.Charting.Title();
            this.WavelengthCalibration_Chart = new System.Windows.Forms.DataVisualization.Charting.Chart();
            this.Refresh_Button = new System.Windows.Forms.Button();
            this.Save_Button = new System.Windows.Forms.Button();
            this.ZoomReset_Button = new System.Windows.Forms.Button();
            this.CalPoints_DataGridView = new System.Windows.Forms.DataGridView();
            this.EditCalPoints_GroupBox = new System.Windows.Forms.GroupBox();
            this.Remove_Button = new System.Windows.Forms.Button();
            this.Add_Update_Button = new System.Windows.Forms.Button();
            this.Wavelength_TextBox = new System.Windows.Forms.TextBox();
            this.Wavelength_Label = new System.Windows.Forms.Label();
            this.Pixel_TextBox = new System.Windows.Forms.TextBox();
            this.Pixel_Label = new System.Windows.Forms.Label();
            this.EnableWavelengthCal_CheckBox = new System.Windows.Forms.CheckBox();
            this.LeftMouseZoom_Label = new System.Windows.Forms.Label();
            this.Load_Button = new System.Windows.Forms.Button();
            this.CondCalibrationPoints_Label = new System.Windows.Forms.Label();
            this.RightMouseSet_Label = new System.Windows.Forms.Label();
            this.Status_Label = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.WavelengthCalibration_Chart)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.CalPoints_DataGridView)).BeginInit();
            this.EditCalPoints_GroupBox.SuspendLayout();
            this.SuspendLayout();
            // 
            // WavelengthCalibration_Chart
            // 
            chartArea1.AxisX.IntervalAutoMode = System.Windows.Forms.DataVisualization.Charting.IntervalAutoMode.VariableCount;
            chartArea1.AxisX.IntervalType = System.Windows.Forms.DataVisualization.Charting.DateTimeIntervalType.Number;
            chartArea1.AxisX.MajorGrid.LineDashStyle = System.Windows.Forms.DataVisualization.Charting.ChartDashStyle.Dash;
            chartArea1.AxisX.Title = "Pixel";
            chartArea1.AxisY.MajorGrid.LineDashStyle = System.Windows.Forms.DataVisualization.Charting.ChartDashStyle.Dash;
            chartArea1.AxisY.Title = "Intensity";
            chartArea1.Name = "ChartArea1";
            this.WavelengthCalibration_Chart.ChartAreas.Add(chartArea1);
            this.WavelengthCalibration_Chart.Location = new System.Drawing.Point(-1, 29);
            this.WavelengthCalibration_Chart.Name = "WavelengthCalibration_Chart";
            this.WavelengthCalibration_Chart.Size = new System.Drawing.Size(421, 228);
            this.WavelengthCalibration_Chart.TabIndex = 0;
            this.WavelengthCalibration_Chart.Text = "Chart";
            title1.Name = "Pixel";
            this.WavelengthCalibration_Chart.Titles.Add(title1);
            this.WavelengthCalibration_Chart.MouseDown += new System.Windows.Forms.MouseEventHandler(this.WavelengthCalibration_Chart_MouseDown);
            this.WavelengthCalibration_Chart.MouseUp += new System.Windows.Forms.MouseEventHandler(this.WavelengthCalibration_Chart_MouseUp);
            // 
            // Refresh_Button
            // 
            this.Refresh_Button.Location = new System.Drawing.Point(168, 263);
            this.Refresh_Button.Name = "Refresh_Button";
            this.Refresh_Button.Size = new System.Drawing.Size(83, 23);
            this.Refresh_Button.TabIndex = 1;
            this.Refresh_Button.Text = "Refresh";
            this.Refresh_Button.UseVisualStyleBackColor = true;
            this.Refresh_Button.Click += new System.EventHandler(this.Refresh_Button_Click);
            // 
            // Save_Button
            // 
            this.Save_Button.Location = new System.Drawing.Point(432, 260);
            this.Save_Button.Name = "Save_Button";
            this.Save_Button.Size = new System.Drawing.Size(70, 23);
            this.Save_Button.TabIndex = 3;
            this.Save_Button.Text = "Save";
            this.Save_Button.UseVisualStyleBackColor = true;
            this.Save_Button.Click += new System.EventHandler(this.Save_Button_Click);
            // 
            // ZoomReset_Button
            // 
            this.ZoomReset_Button.Location = new System.Drawing.Point(263, 263);
            this.ZoomReset_Button.Name = "ZoomReset_Button";
            this.ZoomReset_Button.Size = new System.Drawing.Size(83, 23);
            this.ZoomReset_Button.TabIndex = 4;
            this.ZoomReset_Button.Text = "Zoom Reset";
            this.ZoomReset_Button.UseVisualStyleBackColor = true;
            this.ZoomReset_Button.Click += new System.EventHandler(this.ZoomReset_Button_Click);
            // 
            // CalPoints_DataGridView
            // 
            this.CalPoints_DataGridView.AllowUserToAddRows = false;
            this.CalPoints_DataGridView.AllowUserToOrderColumns = true;
            this.CalPoints_DataGridView.AllowUserToResizeColumns = false;
            this.CalPoints_DataGridView.AllowUserToResizeRows = false;
            this.CalPoints_DataGridView.BackgroundColor = System.Drawing.SystemColors.Window;
            this.CalPoints_DataGridView.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.CalPoints_DataGridView.Location = new System.Drawing.Point(426, 29);
            this.CalPoints_DataGridView.MultiSelect = false;
            this.CalPoints_DataGridView.Name = "CalPoints_DataGridView";
            this.CalPoints_DataGridView.ReadOnly = true;
            this.CalPoints_DataGridView.RowHeadersVisible = false;
            this.CalPoints_DataGridView.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.CalPoints_DataGridView.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.CalPoints_DataGridView.Size = new System.Drawing.Size(158, 127);
            this.CalPoints_DataGridView.TabIndex = 5;
            this.CalPoints_DataGridView.CellClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.CalPoints_DataGridView_CellClick);
            // 
            // EditCalPoints_GroupBox
            // 
            this.EditCalPoints_GroupBox.Controls.Add(this.Remove_Button);
            this.EditCalPoints_GroupBox.Controls.Add(this.Add_Update_Button);
            this.EditCalPoints_GroupBox.Controls.Add(this.Wavelength_TextBox);
            this.EditCalPoints_GroupBox.Controls.Add(this.Wavelength_Label);
            this.EditCalPoints_GroupBox.Controls.Add(this.Pixel_TextBox);
            this.EditCalPoints_GroupBox.Controls.Add(this.Pixel_Label);
            this.EditCalPoints_GroupBox.Location = new System.Drawing.Point(426, 164);
            this.EditCalPoints_GroupBox.Name = "EditCalPoints_GroupBox";
            this.EditCalPoints_GroupBox.Size = new System.Drawing.Size(158, 93);
            this.EditCalPoints_GroupBox.TabIndex = 6;
            this.EditCalPoints_GroupBox.TabStop = false;
            this.EditCalPoints_GroupBox.Text = "Calibration Point";
            // 
            // Remove_Button
            // 
            this.Remove_Button.Location = new System.Drawing.Point(84, 59);
            this.Remove_Button.Name = "Remove_Button";
            this.Remove_Button.Size = new System.Drawing.Size(70, 23);
            this.Remove_Button.TabIndex = 13;
            this.Remove_Button.Text = "Remove";
            this.Remove_Button.UseVisualStyleBackColor = true;
            this.Remove_Button.Click += new System.EventHandler(this.Remove_Button_Click);
            // 
            // Add_Update_Button
            // 
            this.Add_Update_Button.Location = new System.Drawing.Point(6, 59);
            this.Add_Update_Button.Name = "Add_Update_Button";
            this.Add_Update_Button.Size = new System.Drawing.Size(70, 23);
            this.Add_Update_Button.TabIndex = 12;
            this.Add_Update_Button.Text = "Add/Update";
            this.Add_Update_Button.UseVisualStyleBackColor = true;
            this.Add_Update_Button.Click += new System.EventHandler(this.Add_Update_Button_Click);
            // 
            // Wavelength_TextBox
            // 
            this.Wavelength_TextBox.Location = new System.Drawing.Point(84, 32);
            this.Wavelength_TextBox.Name = "Wavelength_TextBox";
            this.Wavelength_TextBox.Size = new System.Drawing.Size(62, 20);
            this.Wavelength_TextBox.TabIndex = 11;
            // 
            // Wavelength_Label
            // 
            this.Wavelength_Label.AutoSize = true;
            this.Wavelength_Label.Location = new System.Drawing.Point(81, 16);
            this.Wavelength_Label.Name = "Wavelength_Label";
            this.Wavelength_Label.Size = new System.Drawing.Size(65, 13);
            this.Wavelength_Label.TabIndex = 10;
            this.Wavelength_Label.Text = "Wavelength";
            // 
            // Pixel_TextBox
            // 
            this.Pixel_TextBox.Location = new System.Drawing.Point(6, 33);
            this.Pixel_TextBox.Name = "Pixel_TextBox";
            this.Pixel_TextBox.Size = new System.Drawing.Size(72, 20);
            this.Pixel_TextBox.TabIndex = 9;
            this.Pixel_TextBox.TextChanged += new System.EventHandler(this.Pixel_TextBox_TextChanged);
            // 
            // Pixel_Label
            // 
            this.Pixel_Label.AutoSize = true;
            this.Pixel_Label.Location = new System.Drawing.Point(6, 17);
            this.Pixel_Label.Name = "Pixel_Label";
            this.Pixel_Label.Size = new System.Drawing.Size(29, 13);
            this.Pixel_Label.TabIndex = 8;
            this.Pixel_Label.Text = "Pixel";
            // 
            // EnableWavelengthCal_CheckBox
            // 
            this.EnableWavelengthCal_CheckBox.AutoSize = true;
            this.EnableWavelengthCal_CheckBox.Location = new System.Drawing.Point(4, 4);
            this.EnableWavelengthCal_CheckBox.Name = "EnableWavelengthCal_CheckBox";
            this.EnableWavelengthCal_CheckBox.Size = new System.Drawing.Size(197, 17);
            this.EnableWavelengthCal_CheckBox.TabIndex = 7;
            this.EnableWavelengthCal_CheckBox.Text = "Enable User Wavelength Calibration";
            this.EnableWavelengthCal_CheckBox.UseVisualStyleBackColor = true;
            // 
            // LeftMouseZoom_Label
            // 
            this.LeftMouseZoom_Label.AutoSize = true;
            this.LeftMouseZoom_Label.Font = new System.Drawing.Font("Microsoft Sans Serif", 7F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.LeftMouseZoom_Label.Location = new System.Drawing.Point(3, 260);
            this.LeftMouseZoom_Label.Name = "LeftMouseZoom_Label";
            this.LeftMouseZoom_Label.Size = new System.Drawing.Size(132, 13);
            this.LeftMouseZoom_Label.TabIndex = 8;
            this.LeftMouseZoom_Label.Text = "Left Mouse Button = Zoom";
            // 
            // Load_Button
            // 
            this.Load_Button.Location = new System.Drawing.Point(510, 260);
            this.Load_Button.Name = "Load_Button";
            this.Load_Button.Size = new System.Drawing.Size(70, 23);
            this.Load_Button.TabIndex = 9;
            this.Load_Button.Text = "Load";
            this.Load_Button.UseVisualStyleBackColor = true;
            this.Load_Button.Click += new System.EventHandler(this.Load_Button_Click);
            // 
            // CondCalibrationPoints_Label
            // 
            this.CondCalibrationPoints_Label.AutoSize = true;
            this.CondCalibrationPoints_Label.Location = new System.Drawing.Point(344, 8);
            this.CondCalibrationPoints_Label.Name = "CondCalibrationPoints_Label";
            this.CondCalibrationPoints_Label.Size = new System.Drawing.Size(240, 13);
            this.CondCalibrationPoints_Label.TabIndex = 10;
            this.CondCalibrationPoints_Label.Text = "Please enter between 4 and 10 calibration points.";
            // 
            // RightMouseSet_Label
            // 
            this.RightMouseSet_Label.AutoSize = true;
            this.RightMouseSet_Label.Font = new System.Drawing.Font("Microsoft Sans Serif", 7F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.RightMouseSet_Label.Location = new System.Drawing.Point(3, 273);
            this.RightMouseSet_Label.Name = "RightMouseSet_Label";
            this.RightMouseSet_Label.Size = new System.Drawing.Size(155, 13);
            this.RightMouseSet_Label.TabIndex = 11;
            this.RightMouseSet_Label.Text = "Right Mouse Button = Set cross";
            // 
            // Status_Label
            // 
            this.Status_Label.AutoSize = true;
            this.Status_Label.Font = new System.Drawing.Font("Microsoft Sans Serif", 7F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Status_Label.Location = new System.Drawing.Point(3, 290);
            this.Status_Label.Name = "Status_Label";
            this.Status_Label.Size = new System.Drawing.Size(0, 13);
            this.Status_Label.TabIndex = 12;
            // 
            // WavelengthCalibrationView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.Status_Label);
            this.Controls.Add(this.RightMouseSet_Label);
            this.Controls.Add(this.CondCalibrationPoints_Label);
            this.Controls.Add(this.Load_Button);
            this.Controls.Add(this.LeftMouseZoom_Label);
            this.Controls.Add(this.EnableWavelengthCal_CheckBox);
            this.Controls.Add(this.EditCalPoints_GroupBox);
            this.Controls.Add(this.CalPoints_DataGridView);
            this.Controls.Add(this.ZoomReset_Button);
            this.Controls.Add(this.Save_Button);
            this.Controls.Add(this.Refresh_Button);
            this.Controls.Add(this.WavelengthCalibration_Chart);
            this.DoubleBuffered = true;
            this.Name = "WavelengthCalibrationView";
            this.Size = new System.Drawing.Size(595, 320);
            ((System.ComponentModel.ISupportInitialize)(this.WavelengthCalibration_Chart)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.CalPoints_DataGridView)).EndInit();
            this.EditCalPoints_GroupBox.ResumeLayout(false);
            this.EditCalPoints_GroupBox.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #region Event Handlers

        private void Refresh_Button_Click(object sender, EventArgs e)
        {
            this.RefreshChart();
        }

        /// <summary>
        /// A left press turns cursor selection on so the drag becomes a zoom. A right press turns
        /// it off, so only MouseUp acts and places the cross.
        /// </summary>
        private void WavelengthCalibration_Chart_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                m_ChartArea.CursorX.IsUserSelectionEnabled = true;
                m_ChartArea.CursorY.IsUserSelectionEnabled = true;
                m_IsZooming = true;
            }
            else if (e.Button == MouseButtons.Right)
            {
                m_ChartArea.CursorX.IsUserSelectionEnabled = false;
                m_ChartArea.CursorY.IsUserSelectionEnabled = false;
                m_IsZooming = false;
            }
        }

        private void ZoomReset_Button_Click(object sender, EventArgs e)
        {
            // X zooms to the axis bounds set by RefreshChart; ZoomReset(0) clears every stored Y
            // zoom level.
            m_ChartArea.AxisX.ScaleView.Zoom(m_ChartArea.AxisX.Minimum, m_ChartArea.AxisX.Maximum);
            m_ChartArea.AxisY.ScaleView.ZoomReset(0);
            // Same interval calls as after a left-button zoom, so the axes are labelled the same
            // way after either action.
            IntervalCalculator.CalculateInterval(m_ChartArea.AxisX, 6u);
            IntervalCalculator.CalculateInterval(m_ChartArea.AxisY, 5u);
        }

        private void Remove_Button_Click(object sender, EventArgs e)
        {
            if (CalPoints_DataGridView.SelectedRows.Count > 0)
            {
                // Grid row index equals list index because the grid is bound to the list.
                int selectedIndex = CalPoints_DataGridView.SelectedRows[0].Index;
                m_PixelWavelengthData.RemoveAt(selectedIndex);
                int rowCount = CalPoints_DataGridView.Rows.Count;
                // True only when the removed row was the last one. For example, removing row 4 of
                // 5 leaves 4 rows, and row 3 is selected.
                if (selectedIndex == rowCount && selectedIndex > 0)
                {
                    CalPoints_DataGridView.Rows[rowCount - 1].Selected = true;
                }
                this.CheckAddUpdateButtonStatus();
                this.CheckSaveButtonStatus();
                this.CheckRemoveButtonStatus();
            }
        }

        private void Load_Button_Click(object sender, EventArgs e)
        {
            if (null != m_CCSDevice)
            {
                // Asks only when there is something to lose; answering No leaves the list
                // untouched.
                if (m_PixelWavelengthData.Count > 0 &&
                    MessageBox.Show("All current data will be cleared before loading from device. Continue?", "Load calibration point from device", MessageBoxButtons.YesNo) == DialogResult.No)
                {
                    return;
                }

                List<PixelWavelengthData> devicePoints = m_CCSDevice.GetWavelengthCalibrationPoints();
                // A null result keeps the current list.
                if (null != devicePoints)
                {
                    m_PixelWavelengthData.Clear();
                    foreach (PixelWavelengthData point in devicePoints)
                    {
                        // New objects, so edits made here change only these copies.
                        m_PixelWavelengthData.Add(new PixelWavelengthData(point.Pixel, point.Wavelength));
                    }
                }
                this.CheckAddUpdateButtonStatus();
                this.CheckSaveButtonStatus();
                this.CheckRemoveButtonStatus();
            }
        }

        private void Save_Button_Click(object sender, EventArgs e)
        {
            if (null != m_CCSDevice)
            {
                // Disabled while the device call runs, then re-enabled whatever the outcome.
                Save_Button.Enabled = false;
                List<PixelWavelengthData> points = new List<PixelWavelengthData>();
                foreach (PixelWavelengthData point in m_PixelWavelengthData)
                {
                    points.Add(new PixelWavelengthData(point.Pixel, point.Wavelength));
                }
                m_CCSDevice.SetWavelengthCalibrationPoints(points);
                // The health level read after the call decides which message is shown.
                if (FTSCommon.DeviceHealthLevel.Good != m_CCSDevice.GetInstrumentHealth())
                {
                    Status_Label.Text = "Can't save the user wavelength calibration points in the device. " + m_CCSDevice.GetErrorMessage();
                    MessageBox.Show(m_CCSDevice.GetErrorMessage(), "Can't save calibration points.", MessageBoxButtons.OK);
                }
                else
                {
                    Status_Label.Text = "User wavelength calibration points saved in the device.";
                }
                Save_Button.Enabled = true;
            }
        }

        private void EnableWavelengthCal_CheckBox_CheckedChanged(object sender, EventArgs e)
        {
            // The message is chosen by reading the flag back from the device, so the label
            // reflects the device's state.
            m_CCSDevice.EnableUserWavelengthCalibration = EnableWavelengthCal_CheckBox.Checked;
            if (FTSCommon.DeviceHealthLevel.Good != m_CCSDevice.GetInstrumentHealth())
            {
                Status_Label.Text = m_CCSDevice.GetErrorMessage();
            }
            else if (m_CCSDevice.EnableUserWavelengthCalibration)
            {
                Status_Label.Text = "User Wavelength Calibration set.";
            }
            else
            {
                Status_Label.Text = "Factory Wavelength Calibration set.";
            }
        }

        /// <summary>
        /// Draws the blue cross at the point set with the right mouse button.
        /// </summary>
        private void Chart_Paint(object sender, PaintEventArgs e)
        {
            if (null == PointOnDataseries_X || null == PointOnDataseries_Y)
            {
                return;
            }
            double x = (double)PointOnDataseries_X;
            double y = (double)PointOnDataseries_Y;
            // Nothing is drawn when the point lies outside the zoomed view.
            if (x < m_ChartArea.AxisX.ScaleView.ViewMinimum || x > m_ChartArea.AxisX.ScaleView.ViewMaximum ||
                y < m_ChartArea.AxisY.ScaleView.ViewMinimum || y > m_ChartArea.AxisY.ScaleView.ViewMaximum)
            {
                return;
            }
            // Converts data values to control pixels; the cross reaches 8 pixels to each side.
            Point p = new Point((int)m_ChartArea.AxisX.ValueToPixelPosition(x), (int)m_ChartArea.AxisY.ValueToPixelPosition(y));
            m_PointOnDataseries_PixelCoords = p;
            e.Graphics.DrawLine(m_BluePen, p.X - 8, p.Y, p.X + 8, p.Y);
            e.Graphics.DrawLine(m_BluePen, p.X, p.Y - 8, p.X, p.Y + 8);
        }

        /// <summary>
        /// Right button: sets the cross to the clicked pixel and copies the pixel into the edit box.
        /// Left button: ends a zoom and adapts the axis intervals to the new view.
        /// </summary>
        private void WavelengthCalibration_Chart_MouseUp(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right && null != m_pAmplitudeData && NUM_PIXELS > 0)
            {
                m_MouseLocation = e.Location;
                // Rounds to the nearest pixel (41.6 becomes 42), and Range pulls clicks beyond the
                // data into 0..N-1.
                int pixel = (int)Math.Round(m_ChartArea.AxisX.PixelPositionToValue(e.X));
                Range(ref pixel, 0, (int)NUM_PIXELS - 1);
                PointOnDataseries_X = (double)pixel;
                PointOnDataseries_Y = m_pAmplitudeData[pixel];
                // Setting the text raises TextChanged, which re-evaluates Add/Update.
                Pixel_TextBox.Text = pixel.ToString();
                // Forces a repaint so Chart_Paint draws the cross at its new place.
                WavelengthCalibration_Chart.Invalidate();
            }
            else if (e.Button == MouseButtons.Left && m_IsZooming)
            {
                m_IsZooming = false;
                IntervalCalculator.CalculateInterval(m_ChartArea.AxisX, 6u);
                IntervalCalculator.CalculateInterval(m_ChartArea.AxisY, 5u);
            }
        }

        /// <summary>
        /// Copies the clicked point into the edit boxes.
        /// </summary>
        private void CalPoints_DataGridView_CellClick(object sender, DataGridViewCellEventArgs e)
        {
            // A header click gives RowIndex -1 and is ignored here.
            if (e.RowIndex >= 0 && e.RowIndex < m_PixelWavelengthData.Count)
            {
                Pixel_TextBox.Text = m_PixelWavelengthData[e.RowIndex].Pixel.ToString();
                // Formatted with '.' so Add/Update parses the same text back.
                Wavelength_TextBox.Text = m_PixelWavelengthData[e.RowIndex].Wavelength.ToString(m_NumberFormatInfo);
            }
            this.CheckRemoveButtonStatus();
        }

        /// <summary>
        /// Replaces the wavelength of a point with the same pixel, or inserts a new point so that
        /// the list stays sorted by pixel.
        /// </summary>
        private void Add_Update_Button_Click(object sender, EventArgs e)
        {
            int pixel;
            double wavelength;
            // Both values are parsed with the fixed '.' format; on failure, only the status text
            // changes.
            if (!int.TryParse(Pixel_TextBox.Text, NumberStyles.Integer, m_NumberFormatInfo, out pixel) ||
                !double.TryParse(Wavelength_TextBox.Text, NumberStyles.Float, m_NumberFormatInfo, out wavelength))
            {
                Status_Label.Text = "Please enter a valid pixel and wavelength.";
                return;
            }
            int index = FindAtPixelInList(pixel);
            if (index >= 0)
            {
                m_PixelWavelengthData[index].Wavelength = wavelength;
            }
            else
            {
                index = 0;
                // The first pixel greater than the new one marks the slot. For example, with
                // pixels 10, 50 and 90, pixel 60 goes to index 2. Equality cannot occur here
                // because FindAtPixelInList found no match.
                while (index < m_PixelWavelengthData.Count && m_PixelWavelengthData[index].Pixel < pixel)
                {
                    index++;
                }
                m_PixelWavelengthData.Insert(index, new PixelWavelengthData(pixel, wavelength));
            }
            this.CheckAddUpdateButtonStatus();
            this.CheckSaveButtonStatus();
            this.CheckRemoveButtonStatus();
        }

        private void Pixel_TextBox_TextChanged(object sender, EventArgs e)
        {
            this.CheckAddUpdateButtonStatus();
        }

        #endregion

        #region GUI Updating

        private void CheckSaveButtonStatus()
        {
            // Both bounds are inclusive and come from the device.
            if (m_PixelWavelengthData.Count >= m_CCSDevice.GetMinimumNumberOfCalibrationPoints() && m_PixelWavelengthData.Count <= m_CCSDevice.GetMaximumNumberOfCalibrationPoints())
            {
                Save_Button.Enabled = true;
            }
            else
            {
                Save_Button.Enabled = false;
            }
        }

        /// <summary>
        /// Add/Update needs a pixel of the detector; a new pixel also needs room in the list, an
        /// existing one can always be updated.
        /// </summary>
        private void CheckAddUpdateButtonStatus()
        {
            int pixel;
            // Parsed with the thread culture. Valid pixels are 0..NUM_PIXELS-1, so nothing
            // qualifies before the first refresh.
            bool isPixel = int.TryParse(Pixel_TextBox.Text, out pixel) && pixel >= 0 && pixel < NUM_PIXELS;
            // With a maximum of 10 and 10 points stored, an existing pixel can still be updated
            // but a new one cannot be added; without a device, any valid pixel is accepted.
            Add_Update_Button.Enabled = isPixel && (FindAtPixelInList(pixel) >= 0 || null == m_CCSDevice ||
                m_PixelWavelengthData.Count < m_CCSDevice.GetMaximumNumberOfCalibrationPoints());
        }

        private void CheckRemoveButtonStatus()
        {
            // Depends only on the list being non-empty, not on a row being selected.
            if (m_PixelWavelengthData.Count > 0)
            {
                Remove_Button.Enabled = true;
            }
            else
            {
                Remove_Button.Enabled = false;
            }
        }       

        /// <summary>
        /// Linear search returning the first index with that pixel, or -1 if there is none.
        /// </summary>
        private int FindAtPixelInList(int pixelValue)
        {
            for (int i = 0; i < m_PixelWavelengthData.Count; i++)
            {
                if (m_PixelWavelengthData[i].Pixel == pixelValue)
                {
                    return i;
                }
            }
            return -1;
        }

        #endregion

        #endregion
    }
}
