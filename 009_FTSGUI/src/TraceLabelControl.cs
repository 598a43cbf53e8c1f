/*
 * A trace label that draws itself and turns user actions into events for its container.
 * ConnectToTrace creates the TraceLabelControl_Logic, which every other member uses; before that,
 * painting, updating and the menu do nothing. UpdateDisplay repaints only when the logic reports a
 * change or a reconnect forces it. The context menu is filled each time it opens, from the trace's
 * current option and the available devices and traces. Each menu action changes the trace through
 * the logic or the trace collection first, then raises the matching event with the trace number.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace FTSGUI
{
    /// <summary>
    /// One label of the trace label bar: shows the trace letter, colour, axis and update mode.
    /// Click makes the trace active, double click shows or hides it, dragging starts a reorder,
    /// and the context menu sets the update mode and the other trace operations. The decisions
    /// are made by TraceLabelControl_Logic; this control only draws and raises the events the
    /// TraceLabelPanel forwards.
    /// </summary>
    public partial class TraceLabelControl : UserControl
    {
        /// <summary>
        /// Average counts offered in both average submenus. The item Tag is read back as UInt32 on
        /// click and when setting the checks.
        /// </summary>
        static readonly UInt32[] AverageNumbers = { 2, 4, 8, 16, 32, 64, 128, 256 };

        public TraceLabelControl()
        {
            InitializeComponent();
            // Double buffering avoids flicker, and ResizeRedraw repaints the whole label on resize
            // because the drawing depends on Height.
            SetStyle(ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw, true);
        }

        //EVENTS
        #region EVENTS
        public event ActiveTraceChangeHandler OnChangeActiveTrace;
        public event TraceChangeHandler TraceChange;
        public event TraceChangeHandler OnTraceVisibilityChange;
        public event TraceChangeHandler OnTraceAxisChange;
        public event TraceChangeHandler OnRequestClearTrace;
        public event TraceUpdateOptionChangeHandler OnTraceUpdateOptionChange;
        /// <summary>Raised with the trace number when the mouse is dragged off the label.</summary>
        public event TraceChangeHandler OnDragBegin;
        public event LoadSaveTraceHandler LoadSaveTrace;
        public event TracePropertyChangeHandle OnTraceCommentChanged;
        public event TracePropertyChangeHandle OnTraceNameChanged;
        public event AddRemoveTraceHandler OnRemoveTrace;
        public event ChangeInstrumentSettingsHandler RevertInstrumentSettings;
        #endregion /* EVENTS */

        //METHODS
        #region METHODS
        public void ConnectToTrace(FTSCommon.TraceCollection traces, System.UInt16 number)
        {
            // A reconnect replaces the logic. The average and envelope flags are copied because
            // EnableAverage may have been called before connecting. The forced redraw makes the
            // next UpdateDisplay repaint even if the logic reports no change.
            m_logic = new TraceLabelControl_Logic(traces, number);
            m_logic.m_averageEnabled = m_averageEnabled;
            m_logic.m_envelopeEnabled = !m_averageEnabled;
            m_forceRedraw = true;
        }

        /// <summary>
        /// Redraws only when the logic reports a change, then takes its snapshot.
        /// </summary>
        public void UpdateDisplay()
        {
            // Nothing is done when unconnected or when the trace number is no longer inside the
            // collection, for example after traces were removed.
            if (m_logic == null || m_logic.GetTraceCollection().Count() <= m_logic.Number)
                return;
            if (!m_forceRedraw && !m_logic.NeedsUpdate())
                return;
            m_forceRedraw = false;
            toolTip.SetToolTip(this, m_logic.GetToolTipString());
            // The logic records the state just shown, so NeedsUpdate compares against it next
            // time.
            m_logic.NotifyOfUpdate();
            Invalidate();
        }

        public void ShowInfoWindow()
        {
            TraceInfoWindow window = new TraceInfoWindow(m_logic.GetTrace(), m_logic.Number);
            // The flags are read after the window closes, so one name or comment event is raised
            // per closed window, not per keystroke.
            window.FormClosed += delegate
            {
                if (window.m_logic.m_userChangedTraceName || window.m_logic.m_userChangedFunctionName)
                    OnTraceNameChanged?.Invoke(m_logic.Number);
                if (window.m_logic.m_userChangedTraceComment || window.m_logic.m_userChangedFunctionComment)
                    OnTraceCommentChanged?.Invoke(m_logic.Number);
            };
            // Shown modeless and owned by the containing form.
            window.Show(FindForm());
        }

        /// <summary>
        /// Averages are offered for spectra, the envelope for interferograms.
        /// </summary>
        public void EnableAverage(bool enable)
        {
            // Kept in the control so a later ConnectToTrace passes the same choice to a new logic.
            m_averageEnabled = enable;
            if (m_logic != null)
            {
                m_logic.m_averageEnabled = enable;
                m_logic.m_envelopeEnabled = !enable;
            }
        }
        #endregion /* METHODS */

        //PRIVATE
        #region PRIVATE
        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            if (m_logic == null || m_logic.GetTraceCollection().Count() <= m_logic.Number)
                return;
            Graphics g = e.Graphics;
            // Inset by one pixel and three pixels smaller, so the 2-pixel edge pen stays inside
            // the control.
            Rectangle box = new Rectangle(1, 1, Width - 3, Height - 3);
            using (Brush fill = new SolidBrush(m_logic.GetFillColor()))
                g.FillRectangle(fill, box);
            using (Pen edge = new Pen(m_logic.GetEdgeColor(), 2))
                g.DrawRectangle(edge, box);

            // Colour swatch of the trace, hollow when the trace is hidden.
            int side = Height / 2;
            // A square half the label's height, centred vertically and 6 pixels from the left.
            Rectangle swatch = new Rectangle(6, (Height - side) / 2, side, side);
            using (Pen pen = new Pen(m_logic.GetTraceCollection().GetColor(m_logic.Number), 2))
            {
                if (m_logic.IsShown())
                    using (Brush b = new SolidBrush(pen.Color)) g.FillRectangle(b, swatch);
                g.DrawRectangle(pen, swatch);
            }

            string text = m_logic.Letter;
            if (m_logic.NeedAxisArrow())
                text += " " + m_logic.GetAxisArrow();
            // The text is the letter, the axis arrow when needed, then the compact form of the
            // update option.
            text += ": " + m_logic.GetTrace().UpdateOption().ToString_Compact();
            if (m_logic.WasAveragedNowFixedTrace())
                text += String.Format(" (avg {0:D})", m_logic.GetTrace().data is FTSCommon.TraceData_Spectrum s ? s.GetDisplayedSpectrum().AverageNum : 0);
            Rectangle textArea = new Rectangle(swatch.Right + 4, 0, Width - swatch.Right - 6, Height);
            // Hidden traces get grey text. EndEllipsis shortens text that does not fit beside the
            // swatch.
            TextRenderer.DrawText(g, text, Font, textArea, m_logic.IsShown() ? ForeColor : SystemColors.GrayText,
                TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis);
        }

        void TraceLabelControl_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
                m_dragStart = e.Location;
        }

        void TraceLabelControl_MouseMove(object sender, MouseEventArgs e)
        {
            if (e.Button != MouseButtons.Left || m_logic == null)
                return;
            Size drag = SystemInformation.DragSize;
            // Dragging starts once the movement exceeds the system drag size on either axis. The
            // event is raised on every further move while the left button stays down.
            if (Math.Abs(e.X - m_dragStart.X) > drag.Width || Math.Abs(e.Y - m_dragStart.Y) > drag.Height)
                OnDragBegin?.Invoke(m_logic.Number, false);
        }

        void TraceLabelControl_MouseClick(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left && m_logic != null)
            {
                // The trace is made active before the event, so handlers already see the new
                // active trace.
                m_logic.SetToActive();
                OnChangeActiveTrace?.Invoke();
            }
        }

        void TraceLabelControl_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left && m_logic != null)
            {
                m_logic.ToggleShow();
                OnTraceVisibilityChange?.Invoke(m_logic.Number, true);
            }
        }

        /// <summary>
        /// Fills the parts of the menu that depend on the trace: device lists, checks and the
        /// items that apply only to some traces.
        /// </summary>
        void contextMenu_Opening(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (m_logic == null)
            {
                // Without a connected trace there is nothing to act on, so the menu is not shown.
                e.Cancel = true;
                return;
            }
            // The average submenus are built only on the first opening; their items and tags stay
            // the same afterwards.
            if (menu_Average.DropDownItems.Count == 0)
            {
                foreach (UInt32 number in AverageNumbers)
                {
                    ToolStripMenuItem item = new ToolStripMenuItem(null, null, menu_Average_Click);
                    m_logic.SetupAverageMenuItem(item, number);
                    menu_Average.DropDownItems.Add(item);
                    item = new ToolStripMenuItem(null, null, menu_AverageAndStop_Click);
                    m_logic.SetupAverageAndStopMenuItem(item, number);
                    menu_AverageAndStop.DropDownItems.Add(item);
                }
            }
            FTSCommon.TraceCollection traces = m_logic.GetTraceCollection();
            ushort n = m_logic.Number;
            FTSCommon.TraceCalculationOption option = traces.GetOption(n);

            menu_Show.Checked = m_logic.IsShown();
            menu_RightAxis.Checked = m_logic.NeedAxisArrow();
            // The Write submenu is rebuilt on every opening because the device list can change
            // between openings.
            menu_Write.DropDownItems.Clear();
            // Which device list is used depends on whether spectra or interferograms are being
            // shown.
            LinkedList<FTSCommon.ISpectrumDevice> devices = GlobalData.UserSettings().IsShowingSpectrum
                ? m_logic.ListAllSpectrumDevices() : m_logic.ListAllInterferogramDevices();
            // With one device or none the item itself sets the mode; with more, one entry per device.
            if (devices.Count > 1)
                menu_Write.DropDownItems.AddRange(m_logic.BuildDeviceMenu(devices, menu_WriteDevice_Click));
            // Each mode item is checked by comparing the trace's current calculation option with
            // that mode.
            menu_Write.Checked = option == FTSCommon.TraceCalculationOption.TraceCalculation_Write;
            menu_Min.Checked = option == FTSCommon.TraceCalculationOption.TraceCalculation_Min;
            menu_Max.Checked = option == FTSCommon.TraceCalculationOption.TraceCalculation_Max;
            // The Envelope item and the average items are shown according to the two opposite
            // flags set by EnableAverage.
            menu_Envelope.Visible = m_logic.m_envelopeEnabled;
            menu_Envelope.Checked = option == FTSCommon.TraceCalculationOption.TraceCalculation_Envelope;
            menu_Fix.Checked = option == FTSCommon.TraceCalculationOption.TraceCalculation_None;
            menu_Average.Visible = menu_AverageAndStop.Visible = m_logic.m_averageEnabled;
            // Averaging is offered when the current operation can be averaged or the trace is
            // already averaged.
            menu_Average.Enabled = menu_AverageAndStop.Enabled = m_logic.CanAverageCurrentOperation() || m_logic.IsAveragedTrace();
            uint averageNum = m_logic.GetAverageNum();
            bool autoStop = m_logic.IsAutoStop();
            // Auto-stop decides which of the two average menus is checked. Inside it, only the
            // item whose count equals the current average number gets a check.
            menu_Average.Checked = m_logic.IsAveragedTrace() && !autoStop;
            menu_AverageAndStop.Checked = m_logic.IsAveragedTrace() && autoStop;
            foreach (ToolStripMenuItem item in menu_Average.DropDownItems)
                item.Checked = menu_Average.Checked && (UInt32)item.Tag == averageNum;
            foreach (ToolStripMenuItem item in menu_AverageAndStop.DropDownItems)
                item.Checked = menu_AverageAndStop.Checked && (UInt32)item.Tag == averageNum;
            FillCalculationMenu(menu_Transmission, FTSCommon.TraceCalculationOption.TRACE_OPTION_TRANSMISSION, "T");
            FillCalculationMenu(menu_Absorbance, FTSCommon.TraceCalculationOption.TRACE_OPTION_ABSORBANCE, "A");
            // Reverting instrument settings is offered only for traces that came from an OSA.
            menu_RevertSettings.Visible = m_logic.IsTraceFromOSA();
            // Copy and Save need data, so both are disabled on an empty trace.
            menu_CopyData.Enabled = menu_Save.Enabled = !traces.IsEmpty(n);
        }

        /// <summary>
        /// One item per (sample, reference) pair of the other traces; it makes this trace that
        /// calculation of the pair.
        /// </summary>
        void FillCalculationMenu(ToolStripMenuItem menu, FTSCommon.TraceCalculationOption option, string symbol)
        {
            // Lists every ordered pair of two different traces other than this one. With four
            // traces that gives 3 × 2 = 6 items; with fewer than three traces there is none, and
            // the menu is disabled.
            FTSCommon.TraceCollection traces = m_logic.GetTraceCollection();
            ushort n = m_logic.Number;
            menu.DropDownItems.Clear();
            for (ushort sample = 0; sample < traces.Count(); sample++)
                for (ushort reference = 0; reference < traces.Count(); reference++)
                {
                    if (sample == n || reference == n || sample == reference)
                        continue;
                    // Copies into locals so each delegate captures its own pair. Capturing the
                    // shared loop variables would give every item the values left after the loops
                    // end.
                    ushort s = sample, r = reference;
                    string text = String.Format("{0}({1}, {2})", symbol, FTSCommon.Trace.GetLetterStringFromIndex(s), FTSCommon.Trace.GetLetterStringFromIndex(r));
                    menu.DropDownItems.Add(text, null, delegate
                    {
                        // Sets the option, makes the trace visible, then raises the change event.
                        traces.SetCalculateAsBinaryOp(n, option, s, r);
                        traces.Show(n);
                        UpdateOptionChanged();
                    });
                }
            menu.Enabled = menu.DropDownItems.Count > 0;
        }

        /// <summary>
        /// The trace is calculated from an expression over the other traces, again on each
        /// new spectrum.
        /// </summary>
        void menu_Calculate_Click(object sender, EventArgs e)
        {
            FTSCommon.TraceCollection traces = m_logic.GetTraceCollection();
            // The output trace is fixed to this label's trace. The option is applied only when Run
            // returns true and the controller provides a non-null option.
            AdvancedRealTimeTraceMathController calculation = new AdvancedRealTimeTraceMathController(traces);
            calculation.RegisterTraces(traces);
            calculation.RegisterSettings(GlobalData.UserSettings());
            calculation.FixOutputTrace(m_logic.Number);
            if (calculation.Run() && null != calculation.GetUserSetOption())
            {
                m_logic.GetTrace().SetOption(calculation.GetUserSetOption());
                traces.Show(m_logic.Number);
                UpdateOptionChanged();
            }
        }

        void UpdateOptionChanged()
        {
            OnTraceUpdateOptionChange?.Invoke(m_logic.Number);
        }

        void menu_Show_Click(object sender, EventArgs e)
        {
            m_logic.ToggleShow();
            OnTraceVisibilityChange?.Invoke(m_logic.Number, true);
        }

        void menu_HideOthers_Click(object sender, EventArgs e)
        {
            m_logic.HideOtherTraces();
            OnTraceVisibilityChange?.Invoke(m_logic.Number, true);
        }

        void menu_RightAxis_Click(object sender, EventArgs e)
        {
            m_logic.ToggleAxis();
            OnTraceAxisChange?.Invoke(m_logic.Number, true);
        }

        void menu_Write_Click(object sender, EventArgs e)
        {
            // When the device submenu exists, clicking the parent does nothing; the device items
            // set the mode instead.
            if (menu_Write.DropDownItems.Count > 0)
                return;
            m_logic.SetToWrite();
            UpdateOptionChanged();
        }

        void menu_WriteDevice_Click(object sender, EventArgs e)
        {
            // Each device item carries its device identifier as a string in Tag.
            m_logic.SetToWrite((string)((ToolStripItem)sender).Tag);
            UpdateOptionChanged();
        }

        void menu_Min_Click(object sender, EventArgs e) { m_logic.SetToMin(); UpdateOptionChanged(); }
        void menu_Max_Click(object sender, EventArgs e) { m_logic.SetToMax(); UpdateOptionChanged(); }
        void menu_Envelope_Click(object sender, EventArgs e) { m_logic.SetToEnvelope(); UpdateOptionChanged(); }
        void menu_Fix_Click(object sender, EventArgs e) { m_logic.SetToFix(); UpdateOptionChanged(); }

        void menu_Average_Click(object sender, EventArgs e)
        {
            m_logic.SetToAverage((UInt32)((ToolStripItem)sender).Tag, false);
            UpdateOptionChanged();
        }

        void menu_AverageAndStop_Click(object sender, EventArgs e)
        {
            m_logic.SetToAverage((UInt32)((ToolStripItem)sender).Tag, true);
            UpdateOptionChanged();
        }

        void menu_Clear_Click(object sender, EventArgs e)
        {
            OnRequestClearTrace?.Invoke(m_logic.Number, true);
        }

        void menu_Remove_Click(object sender, EventArgs e)
        {
            // Removal needs a Yes in the warning box. The event's second argument is false here,
            // while Clear passes true.
            if (MessageBox.Show(m_logic.GetClearTraceWarning(), "Remove trace", MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.Yes)
                OnRemoveTrace?.Invoke(m_logic.Number, false);
        }

        /// <summary>
        /// Load passes 1 and Save passes 0 as the second argument of the same event.
        /// </summary>
        void menu_Load_Click(object sender, EventArgs e) { LoadSaveTrace?.Invoke(m_logic.Number, 1); }
        void menu_Save_Click(object sender, EventArgs e) { LoadSaveTrace?.Invoke(m_logic.Number, 0); }
        void menu_Info_Click(object sender, EventArgs e) { ShowInfoWindow(); }
        void menu_RevertSettings_Click(object sender, EventArgs e) { RevertInstrumentSettings?.Invoke(m_logic.Number); }

        void menu_CopyData_Click(object sender, EventArgs e)
        {
            // The trace data is copied to the clipboard as tab-separated text.
            Clipboard.SetText(m_logic.GetTraceDataText(m_logic.GetTraceCollection().GetTraceData(m_logic.Number), "\t"));
        }
        #endregion /* PRIVATE */

        //DESIGNER
        #region DESIGNER
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.contextMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.menu_Show = new System.Windows.Forms.ToolStripMenuItem("Show", null, this.menu_Show_Click);
            this.menu_HideOthers = new System.Windows.Forms.ToolStripMenuItem("Hide other traces", null, this.menu_HideOthers_Click);
            this.menu_RightAxis = new System.Windows.Forms.ToolStripMenuItem("Secondary (right) axis", null, this.menu_RightAxis_Click);
            this.menu_Write = new System.Windows.Forms.ToolStripMenuItem("Write", null, this.menu_Write_Click);
            this.menu_Min = new System.Windows.Forms.ToolStripMenuItem("Min hold", null, this.menu_Min_Click);
            this.menu_Max = new System.Windows.Forms.ToolStripMenuItem("Max hold", null, this.menu_Max_Click);
            this.menu_Envelope = new System.Windows.Forms.ToolStripMenuItem("Envelope", null, this.menu_Envelope_Click);
            this.menu_Average = new System.Windows.Forms.ToolStripMenuItem("Average");
            this.menu_AverageAndStop = new System.Windows.Forms.ToolStripMenuItem("Average and stop");
            this.menu_Fix = new System.Windows.Forms.ToolStripMenuItem("Fix", null, this.menu_Fix_Click);
            this.menu_Calculate = new System.Windows.Forms.ToolStripMenuItem("Calculate...", null, this.menu_Calculate_Click);
            this.menu_Transmission = new System.Windows.Forms.ToolStripMenuItem("Transmission");
            this.menu_Absorbance = new System.Windows.Forms.ToolStripMenuItem("Absorbance");
            this.menu_Clear = new System.Windows.Forms.ToolStripMenuItem("Clear", null, this.menu_Clear_Click);
            this.menu_Remove = new System.Windows.Forms.ToolStripMenuItem("Remove trace", null, this.menu_Remove_Click);
            this.menu_Load = new System.Windows.Forms.ToolStripMenuItem("Load...", null, this.menu_Load_Click);
            this.menu_Save = new System.Windows.Forms.ToolStripMenuItem("Save...", null, this.menu_Save_Click);
            this.menu_CopyData = new System.Windows.Forms.ToolStripMenuItem("Copy data as text", null, this.menu_CopyData_Click);
            this.menu_RevertSettings = new System.Windows.Forms.ToolStripMenuItem("Revert instrument settings", null, this.menu_RevertSettings_Click);
            this.menu_Info = new System.Windows.Forms.ToolStripMenuItem("Information...", null, this.menu_Info_Click);
            this.contextMenu.SuspendLayout();
            this.SuspendLayout();
            // 
            // contextMenu
            // 
            this.contextMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
                this.menu_Show, this.menu_HideOthers, this.menu_RightAxis, new System.Windows.Forms.ToolStripSeparator(),
                this.menu_Write, this.menu_Min, this.menu_Max, this.menu_Envelope, this.menu_Average, this.menu_AverageAndStop,
                this.menu_Fix, this.menu_Calculate, this.menu_Transmission, this.menu_Absorbance, new System.Windows.Forms.ToolStripSeparator(),
                this.menu_Clear, this.menu_Remove, this.menu_Load, this.menu_Save, this.menu_CopyData, this.menu_RevertSettings,
                new System.Windows.Forms.ToolStripSeparator(), this.menu_Info});
            this.contextMenu.Name = "contextMenu";
            this.contextMenu.Opening += new System.ComponentModel.CancelEventHandler(this.contextMenu_Opening);
            // 
            // TraceLabelControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ContextMenuStrip = this.contextMenu;
            this.Name = "TraceLabelControl";
            this.Size = new System.Drawing.Size(175, 32);
            this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.TraceLabelControl_MouseDown);
            this.MouseMove += new System.Windows.Forms.MouseEventHandler(this.TraceLabelControl_MouseMove);
            this.MouseClick += new System.Windows.Forms.MouseEventHandler(this.TraceLabelControl_MouseClick);
            this.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.TraceLabelControl_MouseDoubleClick);
            this.contextMenu.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.ToolTip toolTip;
        private System.Windows.Forms.ContextMenuStrip contextMenu;
        private System.Windows.Forms.ToolStripMenuItem menu_Show;
        private System.Windows.Forms.ToolStripMenuItem menu_HideOthers;
        private System.Windows.Forms.ToolStripMenuItem menu_RightAxis;
        private System.Windows.Forms.ToolStripMenuItem menu_Write;
        private System.Windows.Forms.ToolStripMenuItem menu_Min;
        private System.Windows.Forms.ToolStripMenuItem menu_Max;
        private System.Windows.Forms.ToolStripMenuItem menu_Envelope;
        private System.Windows.Forms.ToolStripMenuItem menu_Average;
        private System.Windows.Forms.ToolStripMenuItem menu_AverageAndStop;
        private System.Windows.Forms.ToolStripMenuItem menu_Fix;
        private System.Windows.Forms.ToolStripMenuItem menu_Calculate;
        private System.Windows.Forms.ToolStripMenuItem menu_Transmission;
        private System.Windows.Forms.ToolStripMenuItem menu_Absorbance;
        private System.Windows.Forms.ToolStripMenuItem menu_Clear;
        private System.Windows.Forms.ToolStripMenuItem menu_Remove;
        private System.Windows.Forms.ToolStripMenuItem menu_Load;
        private System.Windows.Forms.ToolStripMenuItem menu_Save;
        private System.Windows.Forms.ToolStripMenuItem menu_CopyData;
        private System.Windows.Forms.ToolStripMenuItem menu_RevertSettings;
        private System.Windows.Forms.ToolStripMenuItem menu_Info;
        #endregion /* DESIGNER */

        //DATA
        #region DATA
        private TraceLabelControl_Logic m_logic;
        /// <summary>
        /// Averaging is the default until EnableAverage says otherwise.
        /// </summary>
        private bool m_averageEnabled = true;
        private bool m_forceRedraw;
        /// <summary>
        /// Where the left button went down; MouseMove measures the drag distance from here.
        /// </summary>
        private Point m_dragStart;
        #endregion /* DATA */

        protected override void Dispose(bool disposing)
        {
            // components owns the tooltip and the context menu.
            if (disposing && components != null)
                components.Dispose();
            base.Dispose(disposing);
        }
    }
}
