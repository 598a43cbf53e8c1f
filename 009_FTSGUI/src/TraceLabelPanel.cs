/*
 * Shows a grid of trace label controls, one per index of a shared trace collection, followed by an
 * Add button, and relays their events outward. ChangeTraceLabelNum rebuilds the labels and wires
 * each one's events to private handlers. Most handlers refresh every label and then re-raise the
 * same event with the sender's trace index. Resizing recomputes how many labels fit per row and
 * resizes the table. Dragging a label onto another slot moves that trace within the collection
 * while the labels stay in place. ChangeTraceLabelNum and the Add button read m_traces, so
 * SetTraceCollection has to run first.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace FTSGUI
{
    public partial class TraceLabelPanel : UserControl
    {
        /// <summary>
        /// If construction fails, the base control is disposed before the exception is rethrown to
        /// the caller.
        /// </summary>
        public TraceLabelPanel()
        {
            try
            {
                InitializeComponent();
                m_marginLeft = 0;
                // Eight per row holds only until the first real resize recomputes the value from
                // the width.
                m_tracesPerRow = 8;
                m_currentDisplayWidth = 0;
                m_labelWidth = 175;
                // The label height scales 32 pixels at 96 DPI to the user's DPI, so 144 DPI gives
                // 48 and 120 DPI gives 40.
                m_labelHeight = (int)(GlobalData.UserSettings().screenResolution_DPI * 32.0 / 96.0);
            }
            catch (Exception)
            {
                base.Dispose(true);
                throw;
            }
        }

        //EVENTS
        #region EVENTS

        public event TraceChangeHandler TraceChange;
        /// <summary>
        /// Each raise helper fires its event only when a handler is attached; with no subscribers
        /// the call does nothing.
        /// </summary>
        protected void raise_TraceChange(System.UInt16 value0,bool value1)
        {
            //Body:
            if ((TraceChange != null))
            {
                //Fire event
                TraceChange(value0,value1);
            }
        }

        /// <summary>
        /// The two arguments are the sender's trace index and its redraw flag, passed through
        /// unchanged from the label.
        /// </summary>
        public event TraceChangeHandler OnTraceAxisChange;
        protected void raise_OnTraceAxisChange(System.UInt16 value0,bool value1)
        {
            //Body:
            if ((OnTraceAxisChange != null))
            {
                //Fire event
                OnTraceAxisChange(value0,value1);
            }
        }

        public event TraceChangeHandler OnTraceVisibilityChange;
        protected void raise_OnTraceVisibilityChange(System.UInt16 value0,bool value1)
        {
            //Body:
            if ((OnTraceVisibilityChange != null))
            {
                //Fire event
                OnTraceVisibilityChange(value0,value1);
            }
        }

        /// <summary>
        /// The panel forwards this event without refreshing its labels; clearing a trace is left to
        /// the subscriber.
        /// </summary>
        public event TraceChangeHandler OnRequestClearTrace;
        protected void raise_OnRequestClearTrace(System.UInt16 value0,bool value1)
        {
            //Body:
            if ((OnRequestClearTrace != null))
            {
                //Fire event
                OnRequestClearTrace(value0,value1);
            }
        }

        public event TraceUpdateOptionChangeHandler OnTraceUpdateOptionChange;
        protected void raise_OnTraceUpdateOptionChange(System.UInt16 value0)
        {
            //Body:
            if ((OnTraceUpdateOptionChange != null))
            {
                //Fire event
                OnTraceUpdateOptionChange(value0);
            }
        }

        /// <summary>
        /// The int argument is the label's load flag, forwarded as is.
        /// </summary>
        public event LoadSaveTraceHandler LoadSaveTrace;
        protected void raise_LoadSaveTrace(System.UInt16 value0,int value1)
        {
            //Body:
            if ((LoadSaveTrace != null))
            {
                //Fire event
                LoadSaveTrace(value0,value1);
            }
        }

        /// <summary>
        /// The bool argument is true for an add request from the Add button and false for a removal
        /// from a label.
        /// </summary>
        public event AddRemoveTraceHandler AddRemoveTrace;
        protected void raise_AddRemoveTrace(System.UInt16 value0,bool value1)
        {
            //Body:
            if ((AddRemoveTrace != null))
            {
                //Fire event
                AddRemoveTrace(value0,value1);
            }
        }

        public event ActiveTraceChangeHandler OnChangeActiveTrace;
        protected void raise_OnChangeActiveTrace()
        {
            //Body:
            if ((OnChangeActiveTrace != null))
            {
                //Fire event
                OnChangeActiveTrace();
            }
        }

        public event ChangeInstrumentSettingsHandler RevertInstrumentSettings;
        protected void raise_RevertInstrumentSettings(System.UInt16 value0)
        {
            //Body:
            if ((RevertInstrumentSettings != null))
            {
                //Fire event
                RevertInstrumentSettings(value0);
            }
        }

        public event TracePropertyChangeHandle OnTraceCommentChanged;
        protected void raise_OnTraceCommentChanged(System.UInt16 value0)
        {
            //Body:
            if ((OnTraceCommentChanged != null))
            {
                //Fire event
                OnTraceCommentChanged(value0);
            }
        }

        public event TracePropertyChangeHandle OnTraceNameChanged;
        protected void raise_OnTraceNameChanged(System.UInt16 value0)
        {
            //Body:
            if ((OnTraceNameChanged != null))
            {
                //Fire event
                OnTraceNameChanged(value0);
            }
        }
        #endregion /* EVENTS */


        //METHODS
        #region METHODS

        //Change the number of labels that this control deals with
        public void ChangeTraceLabelNum(System.UInt16 labelNum)
        {
            //Body:
            //..setup the new labels
            m_traceLabel = new TraceLabelControl[labelNum];
            // The old labels and the Add button are removed before the array is rebuilt;
            // SetupColumnsAndRows then sizes the grid for the new count plus one button cell.
            tableLayoutPanel.Controls.Clear();
            SetupColumnsAndRows();
            for (System.UInt16 k = 0; k < labelNum; k++)
            {
                m_traceLabel[k] = new TraceLabelControl();
                m_traceLabel[k].BackColor = System.Drawing.SystemColors.Control;
                m_traceLabel[k].Location = new System.Drawing.Point(0, 0);
                // Every label gets this same literal name; the index is not substituted into it.
                m_traceLabel[k].Name = "traceCtrl_k";
                m_traceLabel[k].Size = new System.Drawing.Size(m_labelWidth, m_labelHeight);
                m_traceLabel[k].TabIndex = 14;
                m_traceLabel[k].Visible = true;
                
                //Connect the label to the relevant trace
                m_traceLabel[k].ConnectToTrace(m_traces,k);
    
                //Register event handler for this trace label
                m_traceLabel[k].OnChangeActiveTrace += On_ChangeActiveTrace;
                m_traceLabel[k].TraceChange += On_TraceChange;
                m_traceLabel[k].OnTraceVisibilityChange += On_TraceVisibilityChange;
                m_traceLabel[k].OnTraceAxisChange += On_TraceAxisChanged;
                m_traceLabel[k].OnRequestClearTrace += On_RequestClearTrace;
                m_traceLabel[k].OnTraceUpdateOptionChange += On_TraceUpdateOptionChange;
                // A label starting a drag hands its own index to BeginDragAndDropReorder, which
                // starts the panel-level drag and drop.
                m_traceLabel[k].OnDragBegin += BeginDragAndDropReorder;
                m_traceLabel[k].LoadSaveTrace += On_LoadSaveTrace;
                m_traceLabel[k].OnTraceCommentChanged += On_TraceCommentChange;
                m_traceLabel[k].OnTraceNameChanged += On_TraceNameChange;
                // A label's remove request is turned into AddRemoveTrace with add set to false,
                // whatever flag the label passed.
                m_traceLabel[k].OnRemoveTrace += On_RemoveTrace;
                m_traceLabel[k].RevertInstrumentSettings += On_RevertSettings;
            }//for

            //Enable this extra feature when spectral results are displayed
            EnableAverage(GlobalData.UserSettings().IsShowingSpectrum);

            // Labels are added in index order and the button last, so the table's child order
            // matches trace indices; GetDragDestinationLabel counts cells in this order.
            tableLayoutPanel.Controls.AddRange(m_traceLabel);
            AddTraceBtn.Size = new System.Drawing.Size(m_labelWidth, m_labelHeight);
            tableLayoutPanel.Controls.Add(AddTraceBtn);
            // The button is disabled once the collection already holds MAX_CHANNELS traces.
            AddTraceBtn.Enabled = CanAddMoreTraces();
        }

        /// <summary>
        /// The setter also resizes the first column of MainLayoutPanel, so the margin takes effect
        /// at once; Load applies the stored value again.
        /// </summary>
        public int LeftMargin
        {
            get { return m_marginLeft; }
            set
            {
                m_marginLeft = value;
                MainLayoutPanel.ColumnStyles[0].Width = value;
            }
        }

        //Update display of the specified trace
        public void UpdateDisplay(System.UInt16 traceNumber)
        {
            //Preconditions:
            if ( !(traceNumber < m_traces.Count()))
                return;

            //Body:
            m_traceLabel[traceNumber].UpdateDisplay();
        }

        //Update display of all trace labels in the collection
        public void UpdateDisplay()
        {
            //Preconditions:
            if (m_traceLabel == null || m_traceLabel.Length == 0 || m_traceLabel[0] == null)
                return;

            //Body:
            for (System.UInt32 k = 0; k < m_traces.Count(); k++)
            {
                // The loop runs over the trace count and indexes labels by the same number, so
                // each trace's label is refreshed.
                m_traceLabel[k].UpdateDisplay();
            }
        }

        /// <summary>
        /// Replacing the collection rebinds each existing label k to trace k of the new collection
        /// and refreshes it.
        /// </summary>
        public void SetTraceCollection(FTSCommon.TraceCollection c)
        {
            //Body:
            m_traces = c;
            if (m_traceLabel != null)
            {
                for (System.UInt16 k = 0; k < c.Count(); k++)
                {
                    m_traceLabel[k].ConnectToTrace(m_traces, k);
                    m_traceLabel[k].UpdateDisplay();
                }
            }

            //Enable/disable the 'add' trace button
            AddTraceBtn.Enabled = CanAddMoreTraces();
        }

        public void ShowTraceInfo(System.UInt16 traceNumber)
        {
            //Preconditions:
            if (!(traceNumber < m_traces.Count()))
                return;

            //Body:
            m_traceLabel[traceNumber].ShowInfoWindow();
        }

        //Turn on/off display of average button
        public void EnableAverage(Boolean enable)
        {
            //Body:
            if(m_traceLabel!= null)
            {
                // The flag is pushed to every label, including those without a trace.
                for(int k=0;k<m_traceLabel.Length;k++)
                {
                    m_traceLabel[k].EnableAverage(enable);
                }
            }
        }
        #endregion /* METHODS */

        //PRIVATE STUFF
        #region PRIVATE

        private Boolean CanAddMoreTraces()
        {
            // Adding is allowed only while the count is below MAX_CHANNELS; the Add button's
            // Enabled state is set from this.
            return (m_traces.Count() < FTSCommon.TraceCollection.MAX_CHANNELS);
        }

        /// <summary>
        /// Every label is refreshed, but the change is forwarded only when the label asks for a
        /// redraw.
        /// </summary>
        private void On_TraceChange(ushort numberOfSender, bool redrawRequired)
        {
            UpdateDisplay();
            if(redrawRequired)
                raise_TraceChange(numberOfSender,redrawRequired);
        }
        /// <summary>
        /// Axis and visibility changes are always forwarded, after all labels are refreshed.
        /// </summary>
        private void On_TraceAxisChanged(ushort numberOfSender, bool redrawRequired)
        {
            UpdateDisplay();
            raise_OnTraceAxisChange(numberOfSender, redrawRequired);
        }
        private void On_TraceVisibilityChange(ushort numberOfSender, bool redrawRequired)
        {
            UpdateDisplay();
            raise_OnTraceVisibilityChange(numberOfSender, redrawRequired);
        }
        private void On_RequestClearTrace(ushort numberOfSender, bool redrawRequired)
        {
            raise_OnRequestClearTrace(numberOfSender, redrawRequired);
        }
        /// <summary>
        /// Update option changes refresh all labels and then pass on the sender's index.
        /// </summary>
        private void On_TraceUpdateOptionChange(ushort numberOfSender)
        {
            UpdateDisplay();
            raise_OnTraceUpdateOptionChange(numberOfSender);
        }
        private void On_RevertSettings(ushort numberOfSender)
        {
            raise_RevertInstrumentSettings(numberOfSender);
        }
        private void On_LoadSaveTrace(ushort numberOfSender,int load)
        {
            raise_LoadSaveTrace(numberOfSender, load);
        }
        private void On_TraceNameChange(ushort numberOfSender)
        {
            raise_OnTraceNameChanged(numberOfSender);
        }
        private void On_TraceCommentChange(ushort numberOfSender)
        {
            raise_OnTraceCommentChanged(numberOfSender);
        }
        /// <summary>
        /// All labels are redrawn so that each shows whether it is now the active trace.
        /// </summary>
        private void On_ChangeActiveTrace()
        {
            UpdateDisplay();
            raise_OnChangeActiveTrace();
        }
        /// <summary>
        /// The add argument is ignored; a remove request is always forwarded with false.
        /// </summary>
        private void On_RemoveTrace(ushort numberOfSender, bool add)
        {
            raise_AddRemoveTrace(numberOfSender,false);
        }
        #endregion /* PRIVATE */

        /// <summary>
        /// -1 marks that no drag is in progress; DragEnter refuses drops while it holds this value.
        /// </summary>
        void TraceLabelPanel_Load(object sender, EventArgs e)
        {
            m_traceLabelBeingDragged = -1;
            MainLayoutPanel.ColumnStyles[0].Width = m_marginLeft;
        }

        /// <summary>
        /// The layout is rebuilt only for a non-zero width that differs from the last one handled,
        /// and only once labels exist.
        /// </summary>
        void TraceLabelPanel_Resize(object sender, EventArgs e)
        {
            if (this.Width != 0 && m_currentDisplayWidth != this.Width && m_traceLabel != null)
            {
                m_currentDisplayWidth = this.Width;

                //Work out how many traces should be displayed in each row to fill the width
                int tpr = (Int32)Math.Floor((this.Width - m_marginLeft) / (Double)m_labelWidth);
                m_tracesPerRow = tpr;

                // A panel narrower than one label gives zero, so at least one per row is kept.
                if (m_tracesPerRow < 1 )
                    m_tracesPerRow = 1;

                SetupColumnsAndRows();
                UpdateDisplay();
            }
        }

        /// <summary>
        /// Sizes the table to hold all labels plus the Add button, wrapping after m_tracesPerRow
        /// cells per row.
        /// </summary>
        private void SetupColumnsAndRows()
        {
            if (m_traceLabel != null)
            {
                //Retrieve the number of traces to display
                Int32 numTraces = m_traceLabel.Length + 1; //including button

                //Work out the number of rows and columns
                Int32 rows = (Int32)Math.Ceiling(numTraces / (Double)m_tracesPerRow);
                Int32 cols = m_tracesPerRow;
                if (numTraces < m_tracesPerRow)
                    cols = numTraces;

                //Only re-draw if something has changed
                if (rows != tableLayoutPanel.RowCount || cols != tableLayoutPanel.ColumnCount)
                {
                    // The panel grows to fit all rows, so 2 rows of 32-pixel labels make it 64
                    // pixels high.
                    this.Height = m_labelHeight * rows;

                    //Setup new number of columns and rows
                    tableLayoutPanel.RowCount = (Int32)rows;
                    tableLayoutPanel.ColumnCount = (Int32)cols;

                    //Clear the column and row styles
                    float height = (float)(100.0 / (float)rows);
                    tableLayoutPanel.RowStyles.Clear();
                    for (Int32 row = rows; row > 0; row--)
                    {
                        RowStyle rs = new RowStyle();
                        rs.SizeType = SizeType.Percent;
                        rs.Height = height;
                        tableLayoutPanel.RowStyles.Add(rs);
                    }

                    tableLayoutPanel.ColumnStyles.Clear();
                    for (Int32 col = cols; col > 0; col--)
                    {
                        ColumnStyle cs = new ColumnStyle();
                        cs.SizeType = SizeType.Absolute;
                        cs.Width = m_labelWidth;
                        tableLayoutPanel.ColumnStyles.Add(cs);
                    }
                }
            }
        }

        /// <summary>
        /// The count is checked again at click time; at the limit the button is disabled and no
        /// request is raised.
        /// </summary>
        void AddTraceBtn_Click(object sender, EventArgs e)
        {
            if (m_traces.Count() == FTSCommon.TraceCollection.MAX_CHANNELS)
            {
                //Can't add more traces, so disable button
                AddTraceBtn.Enabled = false;
                return;
            }

            // An add request carries index 0 and true; the subscriber decides where the new trace
            // goes.
            raise_AddRemoveTrace(0, true);
        }

        /// <summary>
        /// The dragged index is sent as a decimal string, which TraceLabelPanel_DragDrop parses
        /// back; DoDragDrop returns only once the drag ends.
        /// </summary>
        void BeginDragAndDropReorder(System.UInt16 traceLabelBeingDragged, bool unusedParam)
        {
            m_traceLabelBeingDragged = traceLabelBeingDragged;
            m_traceLabelDraggedTo = traceLabelBeingDragged;

            DoDragDrop(String.Format("{0:D}", traceLabelBeingDragged), DragDropEffects.Move);
        }

        void TraceLabelPanel_DragLeave(object sender, EventArgs e)
        {
        }

        void TraceLabelPanel_DragEnter(object sender, DragEventArgs e)
        {
            // Only a label of this panel, sent by BeginDragAndDropReorder, can be dropped.
            e.Effect = (m_traceLabelBeingDragged >= 0 && e.Data.GetDataPresent(DataFormats.StringFormat)) ? DragDropEffects.Move : DragDropEffects.None;
        }

        /// <summary>
        /// When no valid slot lies under the pointer, for example over the Add button, the effect
        /// becomes None and the cursor shows that no drop is possible.
        /// </summary>
        void TraceLabelPanel_DragOver(object sender, DragEventArgs e)
        {
            try
            {
                m_traceLabelDraggedTo = GetDragDestinationLabel(e.X, e.Y);
                e.Effect = DragDropEffects.Move;
            }
            catch (Exception)
            {
                e.Effect = DragDropEffects.None;
            }
        }

        /// <summary>
        /// Moves the dragged trace to the slot under the pointer; the labels keep their places and
        /// show the traces in the new order.
        /// </summary>
        void TraceLabelPanel_DragDrop(object sender, DragEventArgs e)
        {
            // The source index comes from the drag data, not from m_traceLabelBeingDragged.
            ushort from = UInt16.Parse((string)e.Data.GetData(DataFormats.StringFormat));
            int to;
            try
            {
                to = GetDragDestinationLabel(e.X, e.Y);
            }
            catch (Exception)
            {
                return;
            }
            finally
            {
                // The drag marker is reset here so it also happens when no slot is found and the
                // method returns early.
                m_traceLabelBeingDragged = -1;
            }
            // Dropping a trace on its own slot changes nothing and raises no event.
            if (to != from)
            {
                // MoveTrace takes the destination index first and the source second.
                m_traces.MoveTrace((ushort)to, from);
                UpdateDisplay();
                // The destination index is reported with redraw set to true so that subscribers
                // redraw the reordered traces.
                raise_TraceChange((ushort)to, true);
            }
        }

        /// <summary>
        /// Maps screen coordinates to a slot index by walking the table's children in order. Cells
        /// in other rows, and cells in this row lying left of the pointer, each add one. The walk
        /// stops at the first cell the pointer is left of, or inside; it takes one away if the
        /// pointer is left of that cell or in its left half. For example, with 4 per row and the
        /// pointer in the right half of cell 2 of row 0, this gives 2, and in its left half it
        /// gives 1.
        /// </summary>
        int GetDragDestinationLabel(int x, int y)
        {
            Int32 result = 0;
            Point pt = new Point(x,y);

            // DragEventArgs coordinates are in screen space, so they are converted into the
            // table's client space, where the cell locations are measured.
            Point ClientCoord = m_traceLabel[0].Parent.PointToClient(pt);

            foreach (Control c in tableLayoutPanel.Controls)
            {
                if (ClientCoord.Y >= c.Location.Y && ClientCoord.Y <= (c.Height + c.Location.Y))
                {
                    if (ClientCoord.X < c.Location.X)
                    {
                        result--; break;
                    }
                    else if (ClientCoord.X >= c.Location.X && ClientCoord.X <= (c.Width + c.Location.X))
                    {
                        if (ClientCoord.X * 2 < (c.Location.X * 2 + c.Width))
                        {
                            result--; break;
                        }

                        break;
                    }
                    else
                    {
                        result++; continue;
                    }
                }
                else
                {
                    result++; continue;
                }
            }

            // When dragging from a higher index, one is added back. For example, dragging label 5
            // to the left half of cell 2 gives 1 + 1 = 2.
            if (m_traceLabelBeingDragged > result)
            {
                result++;
            }

            //Check that the result makes sense
            if (result >= 0 && result <= (m_traceLabel.Length - 1))
            {
                return result;
            }

            //Result not correct so throw exception
            throw new Exception("Could not locate destination");
        }

        //DESIGNER
        #region DESIGNER
        private void InitializeComponent()
        {
            this.MainLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this.tableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this.leftMarginPanel = new System.Windows.Forms.Panel();
            this.AddTraceBtn = new System.Windows.Forms.Button();
            this.MainLayoutPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // MainLayoutPanel
            // 
            this.MainLayoutPanel.ColumnCount = 2;
            this.MainLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 111F));
            this.MainLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.MainLayoutPanel.Controls.Add(this.leftMarginPanel, 0, 0);
            this.MainLayoutPanel.Controls.Add(this.tableLayoutPanel, 1, 0);
            this.MainLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.MainLayoutPanel.Location = new System.Drawing.Point(0, 0);
            this.MainLayoutPanel.Name = "MainLayoutPanel";
            this.MainLayoutPanel.RowCount = 1;
            this.MainLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.MainLayoutPanel.Size = new System.Drawing.Size(814, 37);
            this.MainLayoutPanel.TabIndex = 1;
            // 
            // tableLayoutPanel
            // 
            this.tableLayoutPanel.BackColor = System.Drawing.SystemColors.Control;
            this.tableLayoutPanel.ColumnCount = 1;
            this.tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel.Location = new System.Drawing.Point(3, 3);
            this.tableLayoutPanel.Name = "tableLayoutPanel";
            this.tableLayoutPanel.RowCount = 1;
            this.tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel.Size = new System.Drawing.Size(105, 31);
            this.tableLayoutPanel.TabIndex = 2;
            // 
            // leftMarginPanel
            // 
            this.leftMarginPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.leftMarginPanel.Location = new System.Drawing.Point(114, 3);
            this.leftMarginPanel.Name = "leftMarginPanel";
            this.leftMarginPanel.Size = new System.Drawing.Size(697, 31);
            this.leftMarginPanel.TabIndex = 0;
            // 
            // AddTraceBtn
            // 
            this.AddTraceBtn.ForeColor = System.Drawing.SystemColors.ControlText;
            this.AddTraceBtn.Location = new System.Drawing.Point(0, 0);
            this.AddTraceBtn.Name = "AddTraceBtn";
            this.AddTraceBtn.Size = new System.Drawing.Size(0, 0);
            this.AddTraceBtn.TabIndex = 5;
            this.AddTraceBtn.Text = "Add";
            this.AddTraceBtn.Click += new System.EventHandler(this.AddTraceBtn_Click);
            // 
            // TraceLabelPanel
            // 
            this.AllowDrop = true;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.MainLayoutPanel);
            this.Name = "TraceLabelPanel";
            this.Size = new System.Drawing.Size(814, 37);
            this.Load += new System.EventHandler(this.TraceLabelPanel_Load);
            this.DragDrop += new System.Windows.Forms.DragEventHandler(this.TraceLabelPanel_DragDrop);
            this.DragEnter += new System.Windows.Forms.DragEventHandler(this.TraceLabelPanel_DragEnter);
            this.DragOver += new System.Windows.Forms.DragEventHandler(this.TraceLabelPanel_DragOver);
            this.DragLeave += new System.EventHandler(this.TraceLabelPanel_DragLeave);
            this.Resize += new System.EventHandler(this.TraceLabelPanel_Resize);
            this.MainLayoutPanel.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        private System.ComponentModel.Container components;
        private System.Windows.Forms.TableLayoutPanel MainLayoutPanel;
        private System.Windows.Forms.Panel leftMarginPanel;
        private System.Windows.Forms.Button AddTraceBtn;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel;
        #endregion /* DESIGNER */

        //DATA
        #region DATA
        private TraceLabelControl[] m_traceLabel;
        /// <summary>
        /// The shared trace collection; each label is bound to it by index, and reordering moves
        /// traces inside it.
        /// </summary>
        private FTSCommon.TraceCollection m_traces;
        private int m_marginLeft;
        /// <summary>
        /// Cells per table row, at least 1 after any resize.
        /// </summary>
        private int m_tracesPerRow;
        private int m_labelWidth;
        private int m_labelHeight;
        /// <summary>
        /// The width last laid out, so repeated Resize events of the same width do no work.
        /// </summary>
        private int m_currentDisplayWidth;
        /// <summary>
        /// Index of the label being dragged, or -1 while no drag is in progress;
        /// GetDragDestinationLabel also uses it to adjust the slot.
        /// </summary>
        private int m_traceLabelBeingDragged;
        private int m_traceLabelDraggedTo;
        #endregion /* DATA */

        //DISPOSE
        #region DISPOSE
        [System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
        protected override void Dispose(bool disposing)
        {
            // The base dispose sits in finally, so it still runs if disposing components throws.
            if (disposing)
            {
                try
                {
                    // Always call the parent to release it's resources.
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
        #endregion /* DISPOSE */
    }
}
