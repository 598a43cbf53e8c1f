using System;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Resources;
using FTSCommon;

namespace FTSGUI
{
	partial class DeviceDialog_Logic : DialogLogic
	{
		//-------------------------------------------------
		// Private Members.
		//-------------------------------------------------
		SpectrumDevice[]			m_specDevices;
		/// <summary>
		/// Used only by the constructor. The device list is rebuilt from the manager on every
		/// refresh.
		/// </summary>
		UserSettings				m_userSettings;
		DeviceManager				m_deviceManager;
		System.Drawing.Image		m_defaultDeviceIcon;


		//-------------------------------------------------
		// Constructor.
		//-------------------------------------------------

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="userSettings">The device settings to use.</param>
        /// <param name="deviceManager">Managing all devices.</param>
		public DeviceDialog_Logic( UserSettings userSettings, DeviceManager deviceManager)
		{
			m_userSettings	= userSettings;
			m_deviceManager	= deviceManager;
			// The device array is a snapshot; it must be rebuilt after the manager re-initializes
			// devices.
			this.RebuildSpectrumDeviceList();
		}
		

		//-------------------------------------------------
		// Initialization.
		//-------------------------------------------------

		/// <summary>
		/// Sets default icon for devices, that do not supply one.
		/// </summary>
		/// <param name="image">The icon to use.</param>
		public void SetDefaultIcon( System.Drawing.Image image ) {
			this.m_defaultDeviceIcon = image;
		}


		//-------------------------------------------------
		// Querying Methods.
		//-------------------------------------------------

		public int GetSpectrumDeviceNum() {
			SpectrumDevice[] specDevices = this.m_specDevices;
			if ( null != specDevices ) {
				return specDevices.Length;
			}
			return 0;
		}


		//-------------------------
		// Public.
		//-------------------------

		/// <summary>
		/// Tries to initialize all devices.
		/// </summary>
		public void InitializeDevices() 
		{
			// Uses the global plugin settings, not m_userSettings.
			m_deviceManager.InitializeDeviceList( GlobalData.UserSettings().pluginsSettings );
			this.RebuildSpectrumDeviceList();
		}


		/// <summary>
		/// Populates the device tree.
		/// </summary>
		/// <param name="deviceTree">The device tree to populate.</param>
		public void PopulateDeviceList( TreeView deviceTree )
		{
			// Spectrum devices are added before sensors, so the sensor group comes last in the
			// tree.
			deviceTree.Nodes.Clear();
			// Devices added since the last rebuild, such as a new virtual device, are listed too.
			this.RebuildSpectrumDeviceList();
			this.PopulateDeviceListWithSpectrumDevices( deviceTree );
			this.PopulateDeviceListWithSVDevices( deviceTree );
		}


		/// <summary>
		/// Marks the active device.
		/// </summary>
		/// <param name="deviceTree">The device tree to mark the device in.</param>
		public void MarkActiveDevice( TreeView deviceTree ) {
		ISpectrumDevice activeDevice;
			// With no spectrum devices, no node is marked.
			if (! ((null == m_specDevices) || (0 == m_specDevices.Length))) {
				activeDevice = this.m_deviceManager.GetActiveISpectrumDevice();
				if ( null != activeDevice )
					this.MarkDevice( deviceTree.Nodes, activeDevice );
			}
		}



		/// <summary>
		/// Sets the given device as the active device.
		/// </summary>
		/// <param name="device">The device to activate.</param>
		public void SelectThisDevice( SpectrumDevice device ) 
		{
		ISpectrumDevice thisDevice;

			if( null != device ) {
				thisDevice	= device.device;
				// A device is activated only when it has both a live device and a plugin type;
				// otherwise the call does nothing.
				if ( (null != thisDevice) && ( null != ((device.type)) ) ) {
					this.m_deviceManager.SetActiveInstrument( thisDevice );
				}
			}
		}



		/// <summary>
		/// Checks if the device selected in the tree can be selected. This is the case, if...
		/// ... there is at least one device in the tree;
		/// ... a node is selected in the tree;
		/// ... the selected node leads to a spectrum device.
		/// </summary>
		/// <param name="node">The tree holding the selected node.</param>
		/// <returns>"true" if a spectrum device is selected and there is at least one device connected.</returns>
		public bool CanSelectDeviceSelectedInTree( TreeView node ) {
		
			// return false, if there are no devices in the tree.
			if ( node.GetNodeCount(true) <= 1 ) return false;
			// The node count includes nested nodes, so a tree holding only a root node counts as
			// having no devices.
			if ( null == node.SelectedNode ) return false;
		
			return ( null != GetSelectedSpectrumDevice(node) );
		}



		/// <summary>
		/// Nodes without a Tag are followed down only through single-child chains until a tagged
		/// node is found. A node with zero or several children gives null.
		/// </summary>
		private SpectrumDevice GetSelectedSpectrumDevice( TreeNode node ) {
			if ( null == node.Tag ) {
				while (1 == node.GetNodeCount(false)) {
					node = node.FirstNode;
					if (null != node.Tag) {
						return node.Tag as SpectrumDevice;
					}
				}
				return null;
			}
			
			return node.Tag as SpectrumDevice;
		}



		/// <summary>
		/// Gets the selected device.
		/// </summary>
		/// <param name="deviceTree">The device tree from which to draw the device.</param>
		/// <returns>The selected instrument.</returns>
		public SpectrumDevice GetSelectedSpectrumDevice( TreeView deviceTree ) 
		{
		SpectrumDevice selectedDevice;

            // No device in the tree.
			if ( deviceTree.GetNodeCount(true) <= 1 ) {
				return null;
            }
		   	
			// Get the only spectrum device
			if ( null != m_specDevices ) {
				// With exactly one spectrum device, that device is returned whatever node is
				// selected.
				if ( 1 == m_specDevices.Length )
		            return m_specDevices[0];
			}
			
			// No node selected.
			if ( null == deviceTree.SelectedNode ) {
				return null;
			}

			selectedDevice = this.GetSelectedSpectrumDevice( deviceTree.SelectedNode );
			return selectedDevice;
		}


		/// <summary>
		/// Gets all spectrum devices the program knows.
		/// </summary>
		/// <returns>All spectrum devices.</returns>
		public SpectrumDevice[] GetAllSpectrumDevices() {
			return m_specDevices;
		}

//--------------------

		protected virtual void SetIconOfDevice( SpectrumDevice device, TreeView treeView ) {
		System.Drawing.Image icon = device.type.Icon;
		
			if ( null == icon ) {
				icon = this.m_defaultDeviceIcon;
			}
			// The index is recorded before adding the image, so it points at the new image.
			// Requires the tree to have an ImageList.
			device.iconIndex = treeView.ImageList.Images.Count;
			treeView.ImageList.Images.Add( icon );
		}


		//-------------------------------------------------
		// Private Methods.
		//-------------------------------------------------

		/// <summary>
		/// Populates the device tree with single value devices (sensors).
		/// </summary>
		/// <param name="treeView">The tree view to populate</param>
		private void PopulateDeviceListWithSVDevices( TreeView treeView )
		{
		
			// The sensor group is added only when at least one sensor is connected. Types are
			// still listed even if their own list is empty.
			if ( m_deviceManager.SingleValueDeviceNum > 0 ) {
				TreeNode[]				devices;
				ISingleValueDevicePlugin singleValueDevice;
				uint					iType;
				TreeNode				singleValueNode;
				int						imageIdx;
				System.Drawing.Image	deviceIcon; 
		
				// Preset tree structure. one node per device type holding device of same type. 
				devices = new TreeNode[m_deviceManager.SingleValueDeviceTypeNum];
				for (iType = 0; iType < m_deviceManager.SingleValueDeviceTypeNum; iType ++ ) {
					singleValueDevice		= m_deviceManager.GetSingleValueDeviceType( (ushort)iType );
					deviceIcon				= singleValueDevice.Icon;
					if ( null == deviceIcon ) {
						deviceIcon = this.m_defaultDeviceIcon;
					}
					
					imageIdx				= treeView.ImageList.Images.Count;
					// One image is added per sensor type and shared by all of that type's nodes.
					treeView.ImageList.Images.Add( deviceIcon );
					
					devices[iType]			= new TreeNode( singleValueDevice.Name, BuildSingleValueDeviceTree( singleValueDevice, imageIdx ) );
					devices[iType].Name		= "Node_" + singleValueDevice.Name;
					devices[iType].Text		= singleValueDevice.Name;
					devices[iType].SelectedImageIndex	= imageIdx;
					devices[iType].ImageIndex			= imageIdx;
				}
				
				// Base Node holds the single value devices.
				singleValueNode			= new TreeNode( "Additional Devices", devices );
				singleValueNode.Name	= "AdditionalNode";
				singleValueNode.Text	= "Additional Devices";
				singleValueNode.ExpandAll();
				
				// add node to model tree holding the single value devices.
				treeView.Nodes.AddRange( new TreeNode[] {singleValueNode} );
			}
		}


		/// <summary>
		/// Walks the tree recursively. The active device shows image index 1 and all others show
		/// their own icon; descent happens only through untagged nodes.
		/// </summary>
		private void MarkDevice( TreeNodeCollection nodes, ISpectrumDevice activeDevice ) {
			foreach ( TreeNode node in nodes ) {
				SpectrumDevice nodeDevice = node.Tag as SpectrumDevice;
				if ( null != nodeDevice ) {
					ISpectrumDevice liveDevice = nodeDevice.device;
					if ( activeDevice != liveDevice ) {
						node.SelectedImageIndex	= nodeDevice.iconIndex;
						node.ImageIndex			= nodeDevice.iconIndex;
					} else {
						node.SelectedImageIndex	= 1;
						node.ImageIndex			= 1;
					}
				} else {
					if ( null != node.Nodes && node.Nodes.Count > 0 )
						this.MarkDevice( node.Nodes, activeDevice );
				}
			}
		}
		

		private void RebuildSpectrumDeviceList()
		{
		uint globalDeviceCount	= 0;
		uint nType				= 0;
		
			// Sized by the manager's total device count. If the connected lists of the plugins add
			// up to more than this, the loop overruns the array; if fewer, the trailing slots stay
			// null.
			m_specDevices			= new SpectrumDevice[m_deviceManager.SpectrumDeviceNum];
			while ( nType < m_deviceManager.SpectrumDeviceTypeNum ) {
				ushort deviceType				= (ushort)nType;
				ISpectrumDevice device;
				// The plugin type is looked up again for each device; each device gets the same
				// plugin object as its type.
				List<ISpectrumDevice>.Enumerator enumerator	= m_deviceManager.GetSpectrumDeviceType( deviceType ).GetAllConnectedDevices().GetEnumerator();
				if ( enumerator.MoveNext() ) {
					do {
						device		= enumerator.Current;
						

						m_specDevices[globalDeviceCount]			= new SpectrumDevice();
						m_specDevices[globalDeviceCount].type		= m_deviceManager.GetSpectrumDeviceType( deviceType );
						m_specDevices[globalDeviceCount].device		= device;
				
						
						globalDeviceCount ++;
		
		
					} while ( enumerator.MoveNext() );
				}
				nType ++;
			}
		}


		private TreeNode[] BuildModelTree( string[] serials ) {
			int serialIdx;
			int serialNum = serials.Length;
			TreeNode[] serialTree;
			serialTree = new TreeNode[serialNum];
			for (serialIdx = 0; serialIdx < serials.Length; serialIdx ++) {
				serialTree[serialIdx]		= new TreeNode(serials[serialIdx]);
				serialTree[serialIdx].Name	= serials[serialIdx];
				serialTree[serialIdx].Text	= serials[serialIdx];
			}
			return serialTree;
		}


		private TreeNode[] BuildSpectrumDeviceTree( ISpectrumDevicePlugin deviceType, int imageIdx ) {
			int serialIdx;
			List<ISpectrumDevice> deviceList = deviceType.GetAllConnectedDevices();
			int serialNum = deviceList.Count;
			String serial;
			TreeNode[] serialTree;
			serialTree = new TreeNode[serialNum];

			for (serialIdx = 0; serialIdx < deviceList.Count; serialIdx ++) {
				serial						= deviceList[serialIdx].GetDeviceModel();
				serialTree[serialIdx]		= new TreeNode(serial);
				serialTree[serialIdx].Name	= serial;
				serialTree[serialIdx].Text	= serial;
			
				serialTree[serialIdx].SelectedImageIndex = imageIdx;
				serialTree[serialIdx].ImageIndex = imageIdx;
			}
			return serialTree;
		}


		private TreeNode[] BuildSingleValueDeviceTree( ISingleValueDevicePlugin deviceType, int imageIdx ) {
			int serialIdx;
			ISingleValueDevice[] deviceList = deviceType.GetAllConnectedDevices();
			int serialNum = deviceList.Length;
			TreeNode[] serialTree;
			serialTree = new TreeNode[serialNum];
			String serial;
			for (serialIdx = 0; serialIdx < deviceList.Length; serialIdx ++) {
				serial						= deviceList[serialIdx].GetDeviceName();
				serialTree[serialIdx]		= new TreeNode(serial);
				serialTree[serialIdx].Name	= serial;
				serialTree[serialIdx].Text	= serial;
				
				serialTree[serialIdx].SelectedImageIndex = imageIdx;
				serialTree[serialIdx].ImageIndex = imageIdx;
			}
			return serialTree;
		}
	}
}
