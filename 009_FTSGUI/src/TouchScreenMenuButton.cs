/*
 * A ToolStripButton for touch-screen menus, drawn with its image above bottom-centred text and no
 * text of its own. Its size comes from the user's screen DPI, scaled from 63 px squares, or 80×63
 * for the wide variant, at 96 DPI. The two height helpers return fixed pixel counts that are not
 * scaled.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.Runtime.ExceptionServices;

namespace FTSGUI {
    public class TouchScreenMenuButton : ToolStripButton {

        private Container components;

        #region Constructor

        /// <summary>
        /// Class 'TouchScreenMenuButton' CONSTRUCTOR.
        /// </summary>
        public TouchScreenMenuButton()
            : base() {
                InitializeComponent();
        }

        #endregion Constructor

        #region Static Functions

        public static int ExpandedButtonHeight() {
            return 63;
        }

        public static int CollapsedButtonHeight() {
            return 24;
        }

        public static Size DefaultSize() {
            // Scales the 63 px base by DPI/96 and truncates, e.g. 144 DPI gives 94.5, which
            // becomes 94 × 94.
            float side = (float)(GlobalData.UserSettings().screenResolution_DPI * 63.0 / 96.0);
            Size size = new Size((int)side, (int)side);

            return size;
        }

        public static Size WideSize() {
            // Same scaling as DefaultSize with an 80 px base width, e.g. 120 DPI gives 100 × 78
            // (78.75 truncated).
            float width = (float)(GlobalData.UserSettings().screenResolution_DPI * 80.0 / 96.0);
            float height = (float)(GlobalData.UserSettings().screenResolution_DPI * 63.0 / 96.0);
            Size size = new Size((int)width, (int)height);

            return size;
        }

        #endregion Static Functions

        #region Methods

        private void DisposeComponents() {
            Container container = components;
            if (container != null) {
                ((IDisposable)container).Dispose();
            }
        }

        private void InitializeComponent() {
            this.AutoSize = false;
            this.Text = String.Empty;
            this.Size = DefaultSize();
            this.DisplayStyle = ToolStripItemDisplayStyle.ImageAndText;
            this.ImageTransparentColor = Color.Silver;
            this.TextAlign = ContentAlignment.BottomCenter;
            this.TextImageRelation = TextImageRelation.ImageAboveText;
        }

        #endregion methods

        # region Clean up any resources being used

        [HandleProcessCorruptedStateExceptions]
        protected override void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing) {
            // The finally block ensures base.Dispose(true) runs even if disposing the container
            // throws.
            if (disposing) {
                // release my resources
                try {
                    DisposeComponents();
                }
                finally {
                    base.Dispose(true);
                }
            }
            else {
                base.Dispose(false);
            }
        }
        #endregion Clean up any resources being used
    }
}
