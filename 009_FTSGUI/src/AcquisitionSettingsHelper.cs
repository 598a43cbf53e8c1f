/*
 * Builds a read-only summary of the serialized user settings in a WinForms TreeView, and names
 * saved settings files. SetupTreeView serializes the settings to XML once. It then adds one
 * display section, spectrum or interferogram depending on the current view, followed by one
 * top-level node per instrument found under the Plugins element. Settings are recognized by a
 * Category attribute rather than by element name: DisplaySetting inside the display section and
 * InstrumentSetting inside an instrument. Instruments the device manager does not report are
 * either skipped and reported back through a caller-supplied list, or shown grey, unchecked and
 * collapsed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Xml.Linq;
using System.Drawing;

namespace FTSGUI
{
    internal class AcquisitionSettingsHelper
    {
        /// <summary>
        /// Name of an acquisition settings file saved at the given time, to the second.
        /// </summary>
        public static string GenerateSmlFilename( DateTime time )
        {
            // Uses the shared file-name time format with the invariant culture, so the name does
            // not vary with the machine's regional settings.
            return "AcquisitionSettings_" + time.ToString( FTSCommon.AcquisitionSettingsLibraryItem.FileNameTimeFormat, System.Globalization.CultureInfo.InvariantCulture ) + ".sml";
        }

        // Add a settings tree view, updating all settings
        public static void SetupTreeView( TreeView treeview, FTSCommon.UserSettings pUserSettings, Boolean bDoShowNotConnectedDevices, LinkedList<String> pNotShownDevicesList )
        {
            // A null tree view or null settings leaves the tree untouched; existing nodes are not
            // even cleared.
            if ( null != treeview && null != pUserSettings )
            {
                // The tree is rebuilt from scratch on every call, so repeated calls do not
                // duplicate nodes, but any expand/collapse state the user set is lost.
                treeview.Nodes.Clear();

                TreeNode node;
                // Serialized once; the same element feeds both the display section and the
                // instrument section.
                XElement element = pUserSettings.Serialize();
                // Only the display section for the trace kind currently shown is added; the other
                // one is not shown at all.
                if ( pUserSettings.IsShowingSpectrum )
                {
                    node = GetDisplaySection( element, "spec_DisplaySettings" );
                    // Replaces the raw element name that GetDisplaySection used as the node
                    // caption.
                    node.Text = "Spectrum Display Settings";
                }
                else
                {
                    node = GetDisplaySection( element, "int_DisplaySettings" );
                    node.Text = "Interferogram Display Settings";
                }
                treeview.Nodes.Add( node );
                node.Expand();

                // pNotShownDevicesList is only appended to, never cleared, so the caller decides
                // whether it starts empty.
                AddInstrumentsSection( treeview, element, bDoShowNotConnectedDevices, pNotShownDevicesList );
            }
        }

        // returns a tree node containing a section
        private static TreeNode GetDisplaySection( XElement userSettings, String sectionString )
        {
            String userSettingsIdentifier = "Category"; // the identifier for the category section
            String settingsIdentifier     = "DisplaySetting";

            // The section node is returned even when no matching element exists, so callers get an
            // empty node rather than null.
            TreeNode sectionNode = new TreeNode( sectionString ); // the actual mid node in the tree; see below
            sectionNode.Name     = "Node_" + sectionString;
            sectionNode.Checked  = true;
            // Tag keeps the raw section element name after the caller overwrites Text.
            sectionNode.Tag      = sectionString;

            // Descendants searches at any depth, so every element with this name anywhere in the
            // settings contributes to this one node.
            foreach ( XElement element in userSettings.Descendants( sectionString ) )
            {
                // Also walks all depths, so a marked setting nested inside another marked setting
                // yields a node for each.
                foreach ( XElement setting in element.Descendants() )
                {
                    XAttribute attribute = setting.Attribute( userSettingsIdentifier );

                    if ( ( null != attribute ) && ( attribute.Value.Equals( settingsIdentifier ) ) ) // it is what we are looking for
                    {
                        TreeNode settingNode = GetSetting_AsTreeNode( setting );

                        if ( null != settingNode )
                        {
                            sectionNode.Nodes.Add( settingNode );
                        }
                    }
                }
            }
            return sectionNode;
        }

        // returns a tree node containing the setting in a human readable way
        private static TreeNode GetSetting_AsTreeNode( XElement element )
        {
            String settingName = element.Name.ToString();
            // This caption is replaced below; only Name keeps the form Parameter_ followed by the
            // element name.
            TreeNode node      = new TreeNode( "  " + settingName );
            node.Name          = "Parameter_" + settingName;

            StringBuilder builder = new StringBuilder( 20 );
            Int32 inRow           = 0;

            // section could contain more data, this is the intended way to handle that
            foreach ( XElement subElement in element.Descendants() )
            {
                String subElementName = subElement.Name.ToString();
                // The separator goes only before the second and later parts, e.g. children min=1
                // and max=5 give "min:  1; max:  5". Descendants includes grandchildren, so a
                // nested child appears both inside its parent's Value text and as its own part.
                if ( 0 == inRow )
                {
                    builder.Append( subElementName + ":  " + subElement.Value );
                }
                else
                {
                    builder.Append( "; " + subElementName + ":  " + subElement.Value );
                }
                inRow++;
            }
            // if there are subelements, present these in the tree
            if ( inRow > 0 )
            {
                // With child elements the text becomes "Name:  a:  1; b:  2"; without them the
                // element's own text is shown.
                node.Text      = settingName + ":  " + builder.ToString();
            }
            else
            {
                node.Text      = settingName + ":  " + element.Value;
            }
            return node;
        }

        // adds a tree node for each instrument found in the settings
        private static void AddInstrumentsSection( TreeView treeview, XElement userSettings, Boolean bDoShowNotConnectedDevices, LinkedList<String> pNotShownDevicesList )
        {
            // Only direct Plugins children of the settings root are searched; everything below
            // them is scanned at every depth.
            String nodeTagAttribute = "Plugins"; // <Plugins> tag is handling instruments
            String nodeTagName      = "InstrumentModel";

            foreach ( XElement element1 in userSettings.Elements( nodeTagAttribute ) )
            {
                foreach ( XElement element2 in element1.Descendants() )
                {
                    // An element counts as an instrument solely because it carries an
                    // InstrumentModel attribute.
                    XAttribute attr = element2.Attribute( nodeTagName );

                    if ( null != attr ) // is instrument
                    {
                        String model    = element2.Attribute( "InstrumentModel" ).Value.ToString();
                        String name     = element2.Name.ToString();
                        // Presence is looked up by both model and element name through the global
                        // device manager.
                        Boolean bIsConnected = GlobalData.DeviceManager().IsSpectrumDeviceInList( model, name );

                        // Absent devices are dropped only when the caller asked to hide them, and
                        // their element names are then collected for the caller.
                        if ( ( false == bIsConnected ) && ( false == bDoShowNotConnectedDevices ) )
                        {
                            if ( null != pNotShownDevicesList )
                            {
                                pNotShownDevicesList.AddLast( name );
                            }
                            continue; // skip instrument
                        }

                        TreeNode node = GetInstrumentSettings_AsTreeNode( element2, bIsConnected );
                        
                        if ( null != node )
                        {
                            treeview.Nodes.Add( node );
                            // Present devices start checked and expanded; absent ones start
                            // unchecked and collapsed, so they stay visible but out of the way.
                            if ( true == bIsConnected )
                            {
                                node.Checked = true;
                                node.Expand(); // benefit: show all devices, but non connected ones only collapsed
                            }
                            else
                            {
                                node.Checked = false;
                                node.Collapse();
                            }
                        }
                    }
                }
            }
        }

        // returns a tree node containing the setting in a human readable way
        private static TreeNode GetInstrumentSettings_AsTreeNode( XElement element, Boolean bDeviceIsConnected )
        {
            String model = element.Attribute( "InstrumentModel").Value.ToString();
            String name  = element.Name.ToString();
            // The caption is the model followed by the element name in parentheses, with no space
            // between; Tag keeps the element name.
            TreeNode node       = new TreeNode( model + "(" + name + ")" );
            node.Name           = "Node_" + name;
            node.Text           = model + "(" + name + ")";
            node.Tag            = name;
            
            // inactive devices are displayed in a greyish color to let the user know of change
            // on the next start
            if ( false == bDeviceIsConnected )
            {
                var color       = System.Drawing.SystemColors.ControlDark;
                node.ForeColor  = color;
            }

            String settingIdentifier = "InstrumentSetting";
            String userSettingsIdentifier = "Category";

            // Settings are found at any depth below the instrument element, by their Category
            // attribute.
            foreach ( XElement setting in element.Descendants() )
            {
                XAttribute attribute = setting.Attribute( userSettingsIdentifier );
                if ( ( null != attribute ) && ( attribute.Value.Equals( settingIdentifier ) ) ) // it is a valid setting
                {
                    TreeNode subNode = new TreeNode( "  " + setting.Name.ToString() );
                    subNode.Name     = "Parameter_" + name;
                    // Value concatenates all nested text if the setting has child elements, unlike
                    // GetSetting_AsTreeNode, which splits children into named parts.
                    subNode.Text     = setting.Name.ToString() + ":  " + setting.Value;

                    // Settings of an absent device get the same grey as their parent node.
                    if ( false == bDeviceIsConnected )
                    {
                        var color       = System.Drawing.SystemColors.ControlDark;
                        subNode.ForeColor  = color;
                    }
                    node.Nodes.Add( subNode );
                }
            }

            return node;
        }
    }
}
