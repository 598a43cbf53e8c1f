/*
 * Shows read-only details of one spectrum device, chosen from a fixed array, in a two-column
 * Parameter/Value list. RegisterPropertiesListView has to come first: it lays out the columns and
 * adds one row per label. Choosing a device through SelectedDevice or SelectedDeviceIndex then
 * rewrites every value row from the device's model, serial, wavelength range, calibration date,
 * firmware and label. Rows are found by their label text, so the labels here and the rows in the
 * list stay in step. ListDevices gives display names in array order for picking a device by index.
 */
using System;
using System.Windows.Forms;
using FTSCommon;

namespace FTSGUI
{
	class SpectrumDeviceInfoDialogController : DialogLogic
	{
		//-------------------------------------------------
		// Protected Members.
		//-------------------------------------------------
		protected ListViewController m_listViewManager;
		
		protected SpectrumDevice	m_selectedDevice;
		protected ListView			m_propertiesList;
		protected SpectrumDevice[]	m_devices;
		
		/// <summary>
		/// Each label is both the row text and its lookup key: UpdatePropertyList finds the row by
		/// this text, while the array position decides which device value goes there (position 0
		/// gets the model, position 1 the serial, and so on).
		/// </summary>
		protected string[] m_listDescription_parameter =
		{
			"Model","Serial","Minimum Wavelength", "Maximum Wavelength",
			"Calibration Date","Firmware Version", "Device Label" 
		};



		//-------------------------------------------------
		// Constructor.
		//-------------------------------------------------
		public SpectrumDeviceInfoDialogController( SpectrumDevice[] devices ) {
			m_devices			= devices;
			m_listViewManager	= new ListViewController();
			// Without a unit column, the value and unit text share the Value cell, as
			// UpdatePropertyList builds it.
			m_listViewManager.m_showUnitColumn = false;
			
			m_selectedDevice = null;
		}


		//-------------------------------------------------
		// Public Properties.
		//-------------------------------------------------
		public SpectrumDevice SelectedDevice
		{
			get { return m_selectedDevice; }
			set {
				m_selectedDevice = value;
				// Setting a device rewrites all value rows at once, so the properties list must
				// already be registered and the value must not be null.
				this.UpdatePropertyList();
			}
		}

		public uint SelectedDeviceIndex
		{
			get {
				// The search compares references. A selection that is not in the array, or no
				// selection, also gives 0, the same result as for the first device.
				uint unIndex = 0;
				foreach ( SpectrumDevice device in m_devices ) {
					if ( device == m_selectedDevice )
						return unIndex;
					unIndex++;
				}
				return 0;
			}
			set {
				// There is no bounds check here: an index of Length or more throws
				// IndexOutOfRangeException.
				this.m_selectedDevice = m_devices[value];
				this.UpdatePropertyList();
			}
		}


		//-------------------------------------------------
		// Public Methods.
		//-------------------------------------------------
		public void RegisterPropertiesListView(ListView listView) {
			this.m_propertiesList = listView;
			this.InitializePropertyList();
		}

		
		public void RebootInstrument() {
			// Needs a selected device and acts only on that device.
			m_selectedDevice.device.ResetDevice();
		}


		public String[] ListDevices()
		{
			uint deviceNum = (uint)m_devices.Length;
			String[] deviceList = new String[deviceNum];
			
			int listIdx = 0;
			foreach ( SpectrumDevice device in m_devices ) {
				// Entries read like Model(Serial) and follow m_devices order, so a list position
				// can be passed straight to SelectedDeviceIndex.
				deviceList[listIdx] = device.device.GetDeviceModel() + "(" + device.device.GetSerial() + ")";
				listIdx++;
			}
			
			return deviceList;
		}
		
		
		//-------------------------------------------------
		// Protected Methods.
		//-------------------------------------------------
		protected void InitializePropertyList() {
			this.m_listViewManager.InitializePropertiesList( this.m_propertiesList );

			ListViewItem[] items = new ListViewItem[m_listDescription_parameter.Length];
			int idx = 0;
			foreach ( String description in m_listDescription_parameter ) {
				// idx doubles as the row number, which gives the alternating row backgrounds.
				items[idx] = this.m_listViewManager.GetNewListViewItem( description, idx );
				idx++;
			}
			this.m_propertiesList.Items.AddRange( items );			
		}



		protected void UpdatePropertyList() {
			ISpectrumDevice device = this.m_selectedDevice.device;
			Unit unit_x_nm = new Unit_X_nm_air();
			// Both ends of the range are formatted in one call in nm (air). Row i of x_strings
			// holds the number at [i,0] and the unit at [i,1], and the two are joined with a space
			// for the single Value cell below.
			double[] minmaxValues = new double[2] { device.MinimumWavelength(), device.MaximumWavelength() };

			// Format x value string.
			string[,] x_strings	= NumberFormat.FormatValues_SeparateUnit( minmaxValues, unit_x_nm );
			
			m_listViewManager.SetDisplayedValue( m_propertiesList,
				                                 m_listViewManager.GetIndexOfProperty( m_propertiesList, m_listDescription_parameter[0] ),
			                                     device.GetDeviceModel() );
			
			m_listViewManager.SetDisplayedValue( m_propertiesList,
				                                 m_listViewManager.GetIndexOfProperty( m_propertiesList, m_listDescription_parameter[1] ),
			                                     device.GetSerial() );				
			    
			m_listViewManager.SetDisplayedValue( m_propertiesList,
													m_listViewManager.GetIndexOfProperty( m_propertiesList, m_listDescription_parameter[2] ),
			                                    x_strings[0,0] + " " + x_strings[0,1] );
			
			m_listViewManager.SetDisplayedValue( m_propertiesList,
												m_listViewManager.GetIndexOfProperty( m_propertiesList, m_listDescription_parameter[3] ),
			                                    x_strings[1,0] + " " + x_strings[1,1] );
			
			m_listViewManager.SetDisplayedValue( m_propertiesList,
			                                    m_listViewManager.GetIndexOfProperty( m_propertiesList, m_listDescription_parameter[4] ),
			                                    device.GetCalibrationDate().ToString() );
			
			m_listViewManager.SetDisplayedValue( m_propertiesList,
			                                    m_listViewManager.GetIndexOfProperty( m_propertiesList, m_listDescription_parameter[5] ),
			                                    device.GetFirmwareRevision() );
			
			m_listViewManager.SetDisplayedValue( m_propertiesList,
			                                    m_listViewManager.GetIndexOfProperty( m_propertiesList, m_listDescription_parameter[6] ),
			                                    device.GetDeviceLabel() );
		}		
	}
}
