using System.Windows.Forms;

using DataPlot;

namespace FTSGUI
{
    /// <summary>
    /// Which pair of movable markers: line markers 1 and 2 (vertical bars) or level markers 3 and
    /// 4 (horizontal bars).
    /// </summary>
    public enum MARKER_IDENTIFIER
    {
        LINE_MARKER = 0,
        LEVEL_MARKER = 1
    }

    /// <summary>
    /// The display component of the cursor module.
    /// </summary>
    public abstract class CursorView : UserControl
    {
        /// <summary>
        /// Subclasses provide the UI. This base holds only the dialog events and the controller
        /// contract.
        /// </summary>
        public CursorView()
        {
        }

        /// <summary>
        /// Raised when the user clicks a button to adjust a line marker.
        /// </summary>
        public event ShowCursorDialogHandler ShowLineMarkerDialog;

        /// <summary>
        /// Raises the ShowLineMarkerDialog event.
        /// </summary>
        /// <param name="value"></param>
        protected void OnShowLineMarkerDialog(int value)
        {
            // The event is raised only when a handler is attached; value is passed through as
            // given.
            if (ShowLineMarkerDialog != null)
                ShowLineMarkerDialog(value);
        }

        /// <summary>
        /// Raised when the user clicks a button to adjust a level marker.
        /// </summary>
        public event ShowCursorDialogHandler ShowLevelMarkerDialog;

        /// <summary>
        /// Raise the ShowLevelMarkerDialog event.
        /// </summary>
        /// <param name="value"></param>
        protected void OnShowLevelMarkerDialog(int value)
        {
            if (ShowLevelMarkerDialog != null)
                ShowLevelMarkerDialog(value);
        }

        /// <summary>
        /// Updates the UI to reflect the current state of the controller.
        /// </summary>
        public abstract void UpdateDisplay();
        
        /// <summary>
        /// Applies the UI information to an existing cursor display controller.
        /// </summary>
        /// <param name="A_0"></param>
        public abstract void RegisterController(CursorDisplayController A_0);
    }
}
