/*
 * Implements IPrintableUserControl with an empty PrintDisplay, so printing through it draws
 * nothing.
 */
using System.Drawing;

internal class NonsensePrintableControl : FTSCommon.IPrintableUserControl
{
    public NonsensePrintableControl()
    {
    }

    public virtual void PrintDisplay( Graphics g, uint plotWidth, uint plotHeight )
    {
    }
}
