using System;
using System.Windows.Forms;


namespace FTSGUI
{
    /// <summary>
    /// Builds one menu item per apodization type, in the order the library numbers them; a count of
    /// zero gives an empty array.
    /// </summary>
    class SettingsRow_ApodizationTypes
    {
        /// <summary>
        /// Create a list of apodization types as tool strip menu items.
        /// </summary>
        /// <param name="evHandler">The event handler to trigger when an item in the list is selected.</param>
        /// <returns>The menu list.</returns>
        public ToolStripMenuItem[] GetToolStripMenuItems(EventHandler evHandler)
        {
            uint i;
            uint count = FTSCommon.ApodisationTypes.GetApodizationTypeNum();
            var retArray = new System.Windows.Forms.ToolStripMenuItem[count];

            // Build a list of all the apodisation types
            for (i = 0; i < count; i++)
            {
                string aName = FTSCommon.ApodisationTypes.GetApodizationTypeName(i);
                
                retArray[i] = new ToolStripMenuItem();
                retArray[i].Name = "tsbd_QuickSelectApodisation_" + aName;
                retArray[i].Text = aName;
                // The handler reads this boxed uint index, not the display text, to know which
                // type was picked.
                retArray[i].Tag = i;
                retArray[i].Click += evHandler;
            }

            return retArray;
        }
    }
}
