/*
 * Carries the column collection for the column-selection dialog.
 */
using FTSCommon;

namespace FTSGUI
{
    class SelectColumnsDialog_Logic : DialogLogic
    {
        public DataTableColumnCollection columnCollection;

        public SelectColumnsDialog_Logic()
	    {
		
	    }
    }
}
