/*
 * Defines a two-state panel made of a top-docked title button and a fill-docked content panel.
 * Clicking the title toggles the state, sets the height and notifies listeners. The expanded
 * height is kept separately, so expanding restores it, and width fitting follows the parent's
 * resizes.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace FTSGUI
{
    public enum PanelStateOptions { Collapsed, Expanded }

    /// <summary>
    /// Panel with a title bar above ContentPanel. Clicking the title collapses the panel to the
    /// bar (CollapsedHeight) or expands it to ExpandedHeight, and raises StateChanged. With
    /// FitToParent the panel keeps the width of its parent's client area.
    /// </summary>
    public class CollapsiblePanel : Panel
    {
        public event DelegateStateChanged StateChanged;
        public Panel ContentPanel = new Panel();
        private Button m_title = new Button();
        private PanelStateOptions m_state = PanelStateOptions.Expanded;
        private int m_expandedHeight = 100;
        private bool m_fitToParent;

        public CollapsiblePanel()
        {
            m_title.Dock = DockStyle.Top;
            m_title.Height = 25;
            m_title.FlatStyle = FlatStyle.Flat;
            m_title.TextAlign = ContentAlignment.MiddleLeft;
            m_title.Click += new EventHandler(this.OnTitleClick);
            ContentPanel.Dock = DockStyle.Fill;
            this.Controls.Add(ContentPanel);
            // The content is added first and the title second, so docking places the title at the
            // top and lets the content fill only the area beneath it.
            this.Controls.Add(m_title);
            this.Height = m_expandedHeight;
        }

        public string PanelTitle
        {
            get { return m_title.Text; }
            set { m_title.Text = value; }
        }

        public int CollapsedHeight
        {
            // This is the title height of 25 pixels, so a collapsed panel shows just the bar.
            get { return m_title.Height; }
        }

        public int ExpandedHeight
        {
            get { return m_expandedHeight; }
            // While the panel is collapsed, only the stored value changes, and it takes effect at
            // the next expand.
            set { m_expandedHeight = value; if (PanelStateOptions.Expanded == m_state) this.Height = value; }
        }

        public PanelStateOptions PanelState
        {
            get { return m_state; }
        }

        public bool FitToParent
        {
            get { return m_fitToParent; }
            set { m_fitToParent = value; FitWidth(this, EventArgs.Empty); }
        }

        protected override void OnParentChanged(EventArgs e)
        {
            base.OnParentChanged(e);
            if (null != this.Parent) this.Parent.Resize += new EventHandler(this.FitWidth);
        }

        private void FitWidth(object sender, EventArgs e)
        {
            if (m_fitToParent && null != this.Parent) this.Width = this.Parent.ClientSize.Width;
        }

        private void OnTitleClick(object sender, EventArgs e)
        {
            m_state = (PanelStateOptions.Expanded == m_state) ? PanelStateOptions.Collapsed : PanelStateOptions.Expanded;
            // For example, with ExpandedHeight 100, one click collapses the panel to 25 and the
            // next click restores 100.
            this.Height = (PanelStateOptions.Expanded == m_state) ? m_expandedHeight : CollapsedHeight;
            if (null != StateChanged) StateChanged();
        }
    }
}
