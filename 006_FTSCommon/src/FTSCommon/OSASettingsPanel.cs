/*
 * Abstract WinForms base for settings panels: a public read-only flag plus two transfer methods
 * that each subclass supplies.
 */
using System.Windows.Forms;

namespace FTSCommon
{
    public abstract class OSASettingsPanel : UserControl
    {
        public bool m_IsReadOnly;

        public abstract void ReadValuesFromDialog();

        public abstract void StoreValuesToDialog();
    }
}
