using System.Collections.Generic;
using System.Windows.Forms;

namespace FTSGUI
{
	partial class DeviceDialog_Logic
	{
		/// <summary>
		/// Populates the device tree with one node per spectrum device type, holding a node per
		/// connected device of that type. The device nodes are tagged with their SpectrumDevice.
		/// </summary>
		/// <param name="treeView">The tree view to populate</param>
		private void PopulateDeviceListWithSpectrumDevices( TreeView treeView )
		{
			if ( null == m_specDevices ) return;
			for (ushort iType = 0; iType < m_deviceManager.SpectrumDeviceTypeNum; iType ++ ) {
				FTSCommon.ISpectrumDevicePlugin deviceType = m_deviceManager.GetSpectrumDeviceType( iType );
				List<TreeNode> devices = new List<TreeNode>();
				foreach ( SpectrumDevice device in m_specDevices ) {
					if ( null == device || device.type != deviceType ) continue;
					this.SetIconOfDevice( device, treeView );
					TreeNode node			= new TreeNode( device.device.GetDeviceModel() );
					node.Tag				= device;
					node.ImageIndex			= device.iconIndex;
					node.SelectedImageIndex	= device.iconIndex;
					devices.Add( node );
				}
				TreeNode typeNode	= new TreeNode( deviceType.Name, devices.ToArray() );
				typeNode.Name		= "Node_" + deviceType.Name;
				typeNode.ExpandAll();
				treeView.Nodes.Add( typeNode );
			}
		}
	}
}
