/*
 * Builds and fills the Parameter/Value(/Unit) ListView used by property dialogs.
 * InitializePropertiesList lays out the columns. GetNewListViewItem and GetNewListViewHeaderItem
 * create rows with alternating backgrounds. GetIndexOfProperty finds a row by its first-column
 * text, and the SetDisplayedValue overloads write into that row. The public m_showUnitColumn flag
 * is shared state that all of these read, so it has to be set before the list is initialized and
 * rows are created. Rows built without the Unit sub-item make the unit writes index past the
 * sub-items.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using FTSCommon;


namespace FTSGUI
{
	/// <summary>
	/// This class encapsulates methods to control the standard behaviour of ListView controls.
	/// </summary>
	class ListViewController : DialogLogic
	{
		//-------------------------------------------------
        // Public Members.
		//-------------------------------------------------
        public bool m_showUnitColumn = false;

        
        //-------------------------------------------------
		// Constructor.
		//-------------------------------------------------
		public ListViewController()
		{
		}


        //-------------------------------------------------
        // Public Methods.
        //-------------------------------------------------
        public int GetIndexOfProperty( ListView propertiesList, string propertyToLookFor )
        {
            // Linear search by exact, case-sensitive text of the first column. When no row
            // matches, index ends equal to Items.Count, and an empty list returns 0.
            int index = 0;
            if ( propertiesList.Items.Count > 0 ) {
		        while ( false == propertiesList.Items[index].SubItems[0].Text.Equals(propertyToLookFor) ) {
			        index ++;
                    if ( index >= propertiesList.Items.Count )
                        break;
                }
            }
            return index;
        }



		public ListViewItem GetNewListViewItem( string label, int index )
		{
			System.Drawing.Color color;
			// Even indices get white and odd ones the system menu colour, giving striped rows:
			// rows 0, 1 and 2 are white, menu and white.
			if ( ( index % 2) == 0 ) {
				color = Color.White;
			} else {
				color = SystemColors.Menu;
			}
			// Image index -1 shows no image and Color.Empty keeps the default text colour.
			// GetLabelArray supplies the blank sub-items that the value and unit setters write
			// into later.
			return new ListViewItem( GetLabelArray(label), -1, System.Drawing.Color.Empty, color, null );
		}


		
		public ListViewItem GetNewListViewHeaderItem( string label, int index )
		{
			System.Drawing.Color color;
			if ( (index % 2) == 0 ) {
				color = Color.White;
			} else {
				color = SystemColors.Menu;
			}
			// A new bold 10-point sans-serif font is created for each header row.
			Font boldFont = new Font( FontFamily.GenericSansSerif, 10, System.Drawing.FontStyle.Bold );
			return new ListViewItem( GetLabelArray(label), -1, System.Drawing.Color.Empty, color, boldFont );
		}



        public void InitializePropertiesList( ListView propertiesList )
        {
		    ColumnHeader columnParameter	= new ColumnHeader();
			ColumnHeader columnValue		= new ColumnHeader();
		    ColumnHeader columnUnit			= new ColumnHeader();
		    int columnWidth;

            // The list width is split evenly: a 300-pixel list gives 100-pixel columns with the
            // unit column and 150-pixel columns without. The width read is the one the list has
            // now, before Size is set below.
            if (m_showUnitColumn) {
			    columnWidth = propertiesList.Width / 3;
            } else {
                columnWidth = propertiesList.Width / 2;
            }

		    columnParameter.Text = "Parameter";
		    columnParameter.Width = columnWidth;
		    columnValue.Text = "Value";
		    columnValue.Width = columnWidth;
		    columnUnit.Text = "Unit";
		    columnUnit.Width = columnWidth;

            // One-click activation, full-row selection and single selection make a click pick
            // exactly one whole row.
            propertiesList.Activation = ItemActivation.OneClick;
            if ( m_showUnitColumn ) {
                propertiesList.Columns.AddRange( new ColumnHeader[] {columnParameter, columnValue, columnUnit} );
            } else {
                propertiesList.Columns.AddRange( new ColumnHeader[] {columnParameter, columnValue} );
            }
            propertiesList.FullRowSelect = true;
		    propertiesList.HoverSelection = false;
		    propertiesList.Location = new System.Drawing.Point( 3, 16 );
		    propertiesList.MultiSelect = false;
		    propertiesList.Name = "propertiesList";
            propertiesList.Size = new System.Drawing.Size( 298, 345 );
		    propertiesList.TabIndex = 12;
		    propertiesList.View = View.Details;
            propertiesList.UseCompatibleStateImageBehavior = false;
        }



        public void SetDisplayedValue( System.Windows.Forms.ListView propertiesList,
                                                 int rowIndex, string valueStr, string unitStr )
        {
            // Column 1 holds the value and column 2 the unit. The row must already carry those
            // sub-items, as rows from GetNewListViewItem do.
            propertiesList.Items[rowIndex].SubItems[1].Text	= valueStr;
            if ( m_showUnitColumn ) {
                propertiesList.Items[rowIndex].SubItems[2].Text	= unitStr;
            }
        }


        public void SetDisplayedValue( System.Windows.Forms.ListView propertiesList,
                                                int rowIndex, string value )
        {
		    // The unit cell is emptied so that a unit left from an earlier value is not shown next
		    // to this one.
		    propertiesList.Items[rowIndex].SubItems[1].Text	= value;
            if ( m_showUnitColumn ) {
		        propertiesList.Items[rowIndex].SubItems[2].Text	= "";
            }
        }

		public void SetDisplayedValue( System.Windows.Forms.ListView propertiesList,
		                               int rowIndex, bool value )
		{
			string boolText;
			if (value) boolText = "True";
			else boolText = "False";
		    propertiesList.Items[rowIndex].SubItems[1].Text	= boolText;
			if ( m_showUnitColumn ) {
		        propertiesList.Items[rowIndex].SubItems[2].Text	= "";
			}
		}

		public void SetDisplayedValue( System.Windows.Forms.ListView propertiesList,
		                               int rowIndex, double value, Unit unit )
		{
			// The value is narrowed to float before formatting. The result holds the number text
			// at index 0 and the unit text at index 1.
			string[] dataStr	= NumberFormat.FormatValue_SeparateUnit( (float)value, unit, 7u );
		    propertiesList.Items[rowIndex].SubItems[1].Text	= dataStr[0];
			if ( m_showUnitColumn ) {
				propertiesList.Items[rowIndex].SubItems[2].Text	= dataStr[1];
			}
		}



		/// <summary>
		/// One label plus a blank per extra column: {label, " ", " "} with the unit column and
		/// {label, " "} without, matching the column count set in InitializePropertiesList.
		/// </summary>
		protected string[] GetLabelArray( string label )
		{
			if ( m_showUnitColumn ) {
				string[] arr = {label , " ", " "};
				return arr;
			} else {
				string[] arr = {label , " "};
				return arr;
			}
		}
	}
}
