/*
 * Writes the current user settings to an XML settings file, leaving out the parts the user
 * unchecked in a tree view. SetupParameterList fills the tree and records the devices it did not
 * show. UpdateIgnoredNodesList then collects the tags of unchecked top-level nodes plus those
 * unshown devices. SaveSettings serializes the settings, removes those elements and writes the
 * file. The calls must run in that order, because SaveSettings iterates the ignored list, which is
 * null until UpdateIgnoredNodesList has run.
 */
using System;
using System.Collections.Generic;
using System.Xml.Linq;
using System.Windows.Forms;
using FTSCommon;

namespace FTSGUI
{
    class SaveAcquisitionSettingsDialog_Logic : DialogLogic
    {
        private UserSettings        m_settings;

        private LinkedList<string>  m_pNotShownDevices;
        private LinkedList<string>  m_pIgnoredNodes;

        public SaveAcquisitionSettingsDialog_Logic( UserSettings settings )
        {
            m_settings = new UserSettings( settings );
            m_settings.spectrumDisplay.serializeZoomArea = true;
            m_settings.interferogramDisplay.serializeZoomArea = true;

            m_pIgnoredNodes = null;
            m_pNotShownDevices = null;
        }

        public void SetupParameterList( TreeView treeview,
                                        bool     bDoShowNotConnectedDevices )
        {
            LinkedList< string > notShownDevices = new LinkedList<string>();
            // The list is kept so that UpdateIgnoredNodesList can add the devices the tree left
            // out.
            m_pNotShownDevices = notShownDevices;
            AcquisitionSettingsHelper.SetupTreeView( treeview, m_settings, bDoShowNotConnectedDevices, notShownDevices );
        }

        public void UpdateIgnoredNodesList( TreeView treeview )
        {
            m_pIgnoredNodes = new LinkedList<string>();

            // Only top-level nodes are examined; an unchecked node's Tag string is later used as
            // an element name to remove, and nodes without a string tag are skipped.
            foreach(TreeNode node in treeview.Nodes)
            {
                if(!node.Checked)
                {
                    string xpath = node.Tag as string;
                    if( null != xpath )
                    {
                        m_pIgnoredNodes.AddLast( xpath );
                    }
                }
            }

            // Add the settings of all not attached hardware devices to the ignored devices list.
            // This ensures that all ignored settings will be written to the file.
            LinkedList< string > notShownDevices = m_pNotShownDevices;
            if (null != notShownDevices)
            {
                foreach (string xpath in notShownDevices)
                {
                    m_pIgnoredNodes.AddLast(xpath);
                }
            }
        }

        public void SaveSettings( string decription,
                                  string settingsFilePath )
        {
            XElement setEl = m_settings.Serialize();

            foreach( string xpath in m_pIgnoredNodes )
            {
                // Only the first descendant with that name is removed; any later elements with the
                // same name stay in the written file.
                var ele = setEl.Descendants( xpath ).GetEnumerator();
                if( ele.MoveNext() )
                {
                    ele.Current.Remove();
                }
            }

            UserSettingsFileHandler fileHandler = new UserSettingsFileHandler( null, settingsFilePath );
            fileHandler.WriteSettings( setEl, decription );
        }

        public void SaveSettings( string decription )
        {
            string settingsFilePath;
            string path = FTSCommon.ApplicationData.GetApplicationDataFolder();

            // The file name is built from the current time and joined to the application data
            // folder by plain concatenation, with no separator added.
            string settingsFileName = AcquisitionSettingsHelper.GenerateSmlFilename( DateTime.Now );
            settingsFilePath = string.Format("{0}{1}", path, settingsFileName );

            SaveSettings( decription, settingsFilePath );
        }
    }
}
