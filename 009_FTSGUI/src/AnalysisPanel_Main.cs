using System;
using System.Drawing;
using System.Windows.Forms;

namespace FTSGUI
{
    /// <summary>
    /// Base of the analysis panels: a title bar with a close button above MainArea, which each
    /// panel fills with its own controls. Closing the panel asks the owner to quit the analysis.
    /// </summary>
    public abstract class AnalysisPanel_Main : UserControl, FTSCommon.IPrintableUserControl
    {
        protected Panel MainArea;
        private Label lbl_Title;
        private Button btn_Close;

        public event OnAnalysisQuit OnQuitAnalysis;

        public AnalysisPanel_Main()
        {
            this.MainArea = new Panel();
            this.lbl_Title = new Label();
            this.btn_Close = new Button();
            this.SuspendLayout();
            this.btn_Close.Dock = DockStyle.Right;
            this.btn_Close.FlatStyle = FlatStyle.Flat;
            this.btn_Close.Size = new Size(20, 20);
            this.btn_Close.Text = "x";
            this.btn_Close.Click += new EventHandler(this.btn_Close_Click);
            this.lbl_Title.Dock = DockStyle.Top;
            this.lbl_Title.Font = new Font(this.Font, FontStyle.Bold);
            this.lbl_Title.Height = 20;
            this.lbl_Title.TextAlign = ContentAlignment.MiddleLeft;
            this.lbl_Title.Controls.Add(this.btn_Close);
            this.MainArea.Dock = DockStyle.Fill;
            this.Controls.Add(this.MainArea);
            this.Controls.Add(this.lbl_Title);
            this.Size = new Size(300, 200);
            this.ResumeLayout(false);
        }

        public string Title
        {
            get { return lbl_Title.Text; }
            set { lbl_Title.Text = value; }
        }

        protected virtual void btn_Close_Click(object sender, EventArgs e)
        {
        }

        protected void raise_OnQuitAnalysis(Type analysisType)
        {
            OnAnalysisQuit handler = OnQuitAnalysis;
            if (handler != null) handler(analysisType);
        }

        public abstract void PrintDisplay(Graphics g, uint plotWidth, uint plotHeight);

        /// <summary>
        /// Writes the title into the top tenth of a print area of the given size.
        /// </summary>
        protected void DrawTitle(Graphics g, uint plotWidth, uint plotHeight)
        {
            float bandHeight = plotHeight * 0.1f;
            using (Font font = new Font(this.Font.FontFamily, Math.Max(1f, bandHeight * 0.5f), FontStyle.Bold, GraphicsUnit.Pixel))
            {
                g.DrawString(Title, font, Brushes.Black, new RectangleF(0, 0, plotWidth, bandHeight),
                    new StringFormat { Alignment = StringAlignment.Center, LineAlignment = StringAlignment.Center });
            }
        }
    }
}
