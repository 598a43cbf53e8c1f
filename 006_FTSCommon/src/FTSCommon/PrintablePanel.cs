/*
 * Abstract WinForms control that subclasses complete by drawing themselves into a Graphics at a
 * given plot width and height.
 */
using System.Drawing;
using System.Windows.Forms;

namespace FTSCommon
{
    public abstract class PrintablePanel : UserControl, IPrintableUserControl
    {
        public PrintablePanel()
        {
        }

        public abstract void PrintDisplay( Graphics g, uint plotWidth, uint plotHeight );

    }
}
