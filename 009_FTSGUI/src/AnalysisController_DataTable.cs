using System;

namespace FTSGUI
{
    /// <summary>
    /// Contract for analysis views that fill a ThorlabsGridView result table. With no access
    /// modifier it is internal, so it is usable only inside this assembly, unlike the public view
    /// and controller interfaces. HasNoDataToShow returns true when empty. MaxColumnNum is
    /// unsigned, so the column limit can never be negative.
    /// </summary>
    interface AnalysisController_DataTable
    {
        /// <summary>
        /// Update the datatable
        /// </summary>
        /// <param name="dataTable">dataTable bind to the datagridview</param>
        void UpdateTable(ThorlabsGridView dataTable);

        /// <summary>
        /// Get the datatable controller
        /// </summary>
        /// <returns>Controller bind to the datatable</returns>
        DataTableController GetDataTableController();

        /// <summary>
        /// Set up the columns of the datatable
        /// </summary>
        /// <param name="dataTable">bind to the datagridview</param>
        void SetupColumns(ThorlabsGridView dataTable);

        /// <summary>
        /// To check whether there is data to show 
        /// or not
        /// </summary>
        /// <returns>true if there is nothing to show</returns>
        bool HasNoDataToShow();

        /// <summary>
        /// Set the limit on the number of columns of the data table
        /// </summary>
        /// <returns>Maximum number of columns</returns>
        UInt32 MaxColumnNum();

        /// <summary>
        /// Setup the datatable contents
        /// </summary>
        /// <param name="dataTable">data table bind to the datagridview</param>
        void SetupDataTableContents(ThorlabsGridView dataTable);
    }
}
