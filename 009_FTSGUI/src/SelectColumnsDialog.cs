/*
 * Lets the user choose which columns of a DataTableColumnCollection are shown. SetColumnCollection
 * must be called before the form loads. Load lists each column by name, checked if it is showing,
 * and Ok writes the checked states back into the same column objects before closing with OK.
 * Cancel, or having no collection, closes with Cancel and changes nothing.
 */
using System;
using System.Linq;
using System.Windows.Forms;

namespace FTSGUI
{
    public partial class SelectColumnsDialog : Form
    {
        private SelectColumnsDialog_Logic m_logic;

        public SelectColumnsDialog() 
        {
            InitializeComponent();

            // The logic object comes from the shared DialogStateFactory and is cast to its
            // concrete type, so the cast throws if the factory returns another type.
            m_logic = (SelectColumnsDialog_Logic)DialogStateFactory.Instance().GetSelectColumnsDialogLogic();
        }

        public void SetColumnCollection(DataTableColumnCollection c) {
            m_logic.columnCollection = c;
        }

        private void SelectColumnsDialog_Load(object sender, EventArgs e){
            int cnt = 0;
            SelectColumnsDialog_Logic dpFCD = m_logic;
            DataTableColumn curCol;

            // With no collection the list stays empty, and Ok will then close with Cancel.
            if (dpFCD.columnCollection == null)
                return;
            while (cnt < dpFCD.columnCollection.Columns.Length) {
                curCol = dpFCD.columnCollection.Columns[cnt];
                if (curCol.showing) {
                    clb_Columns.Items.Add(curCol.name, CheckState.Checked);
                }
                else {
                    clb_Columns.Items.Add(curCol.name, CheckState.Unchecked);
                }
                cnt = cnt + 1;
                dpFCD = m_logic;
            }
        }

        private void btn_Ok_Click(object sender, EventArgs e) {
            int cnt = 0;
            SelectColumnsDialog_Logic dpFCD = m_logic;
            DataTableColumnCollection dpFCDC;

            dpFCDC = dpFCD.columnCollection;
            if (dpFCDC == null) {
                this.DialogResult = System.Windows.Forms.DialogResult.Cancel;
                this.Close();
                return;
            }
            while (cnt < dpFCDC.Columns.Length) {
                // Columns are matched by name, so if two columns share a name, checking either one
                // makes both showing.
                if (clb_Columns.CheckedItems.Contains(m_logic.columnCollection.Columns[cnt].name))
                {
                    m_logic.columnCollection.Columns[cnt].showing = true;
                }
                else
                {
                    m_logic.columnCollection.Columns[cnt].showing = false;
                }
                cnt = cnt + 1;
                dpFCD = m_logic;
                dpFCDC = dpFCD.columnCollection;
            }
            this.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.Close();
            return;
        }

        private void btn_Cancel_Click(object sender, EventArgs e)
        {
            this.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.Close();
            return;
        }
    }
}
