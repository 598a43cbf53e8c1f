/*
 * Links each legend entry's color button to a color picker: clicking the button opens a
 * ColorDialog preset to the button's ForeColor, and choosing OK stores the picked color back on
 * the button. LegendManager builds one LegendColumnManager per check box and button pair passed to
 * addList and keeps them in a list. Every pair shares the group box given to the LegendManager
 * constructor.
 */
using System;
using System.Collections;
using System.Windows.Forms;

namespace DataPlot
{
    public class LegendColumnManager
    {
        Legend m_legend;
        GroupBox m_ownGroupBox;          // this control belongs this group box.
        public Button m_columnButton;   // tell this button the color column
        public Button m_colorButton;      // this button belongs this column group;
        public CheckBox m_checkBox;       // check box belongs this column

        private void ColorButton_OnClick(object sender, EventArgs e)
        {
            // Custom colors are allowed and open at once, and only solid colors can be picked.
            ColorDialog colDlg = new ColorDialog();

            colDlg.FullOpen = true;
            colDlg.AnyColor = true;
            colDlg.SolidColorOnly = true;
            colDlg.Color = m_colorButton.ForeColor;

            DialogResult res = colDlg.ShowDialog();
            if (res == System.Windows.Forms.DialogResult.OK)
            {
                m_colorButton.ForeColor = colDlg.Color;
            }
        }


        private void SetData(CheckBox checkBox, Button colorButton, GroupBox ownGroupBox)
        {
            m_checkBox = checkBox;
            m_colorButton = colorButton;
            m_ownGroupBox = ownGroupBox;
            // The legend is read from the main form when each entry is created, not passed in.
            m_legend = Program.mainForm.m_legend;

        }

        public LegendColumnManager(CheckBox checkBox, Button colorButton, GroupBox ownGroupBox)
        {
            SetData(checkBox, colorButton, ownGroupBox);

            //
            // Prepare for button click events and wire them into our routine
            //
            m_colorButton.Click += new EventHandler(ColorButton_OnClick);

        }

    }


    //--------------



    public class LegendManager
    {
        /// <summary>
        /// Keeps every LegendColumnManager created by addList.
        /// </summary>
        ArrayList columnManager;
        GroupBox groupBox;


        public void addList(CheckBox checkBox, Button colorButton)
        {
            // Each new entry gets the group box supplied to the constructor.
            LegendColumnManager temp = new LegendColumnManager(checkBox, colorButton, groupBox);
            columnManager.Add(temp);
        }

        public LegendManager(GroupBox box)
        {
            columnManager = new ArrayList();
            groupBox = box;
        }
    }


}
