/*
 * Declares the abstract base for main menu controls: the sub-menus it offers, plus operations to
 * show one sub-menu and to follow the plot's displayed region and vertical scale given as
 * rectangles.
 */
using System.Drawing;
using System.Windows.Forms;

namespace FTSGUI
{
    internal abstract class MainMenuView : UserControl
    {
        public enum SubMenus
        {
            SUB_MENU_FILE,
            SUB_MENU_SWEEP,
            SUB_MENU_DISPLAY,
            SUB_MENU_LEVEL,
            SUB_MENU_MARKER,
            SUB_MENU_ANALYSIS,
            SUB_MENU_MATH,
            SUB_MENU_HELP
        }

        public MainMenuView ()
        {
        }

        public abstract void UpdateCurrentlyDisplayedRegion (RectangleF newRegion);
        public abstract void UpdateCurrentlyDisplayedVerticalScale (RectangleF newRegion);
        public abstract void ShowSubMenu (SubMenus newSubMenu);
    }
}
