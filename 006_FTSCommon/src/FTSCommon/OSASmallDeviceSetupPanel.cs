/*
 * A Windows Forms panel that shows a tool strip with three drop-down buttons for an OSADevice's
 * apodization type, resolution mode and sensitivity mode. InitializeComponent builds the menu
 * items once, and each item's Tag holds the uint mode value it stands for. Update reads the
 * device's current modes and checks the matching item, but only when a mode differs from the value
 * cached at the last refresh. RegisterDevice must come before Update, because Update throws while
 * no device is set. OnSettingsChanged routes a refresh onto the GUI thread when it is called from
 * another thread.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;

using System.Runtime.InteropServices;
using System.Runtime.ExceptionServices;

namespace FTSCommon
{
	partial class OSASmallDeviceSetupPanel : DeviceSetupPanel
	{
		// COMPONENTS -----------------------------------------------------------
		private ToolStrip ts_DeviceControls;
		/// <summary>
		/// These drop-downs show the current mode as their text, and their items are checked by
		/// matching Tag values in the Update_* methods.
		/// </summary>
		private ToolStripDropDownButton combo_Apodization;
		private ToolStripDropDownButton combo_Sensitivity;
		private ToolStripDropDownButton combo_Resolution;

		// Required designer variable.
		private System.ComponentModel.Container components = null;
		/// <summary>
		/// Stays null until RegisterDevice succeeds; Update and the Set*Mode methods throw while it
		/// is null.
		/// </summary>
		private OSADevice m_device = null;
		private UserSettings m_settings = null;
		/// <summary>
		/// Only stored and returned by the ReadOnly property.
		/// </summary>
		private bool m_isReadOnly = false;


		// Cash last apodization type, resolution mode and sensitivity mode to avoid
		// unnecessary updates
		private uint m_lastUpdatedApodizationType;
		private uint m_lastUpdatedResolutionMode;
		private uint m_lastUpdatedSensitivityMode;


		public OSASmallDeviceSetupPanel()
		{
			// UInt32.MaxValue serves as a "never shown" marker. No menu Tag can equal it, since
			// sensitivity tags are 0–3, resolution tags 0–1 and apodization tags run below the
			// type count. The first Update therefore always refreshes every drop-down.
			m_lastUpdatedApodizationType = UInt32.MaxValue;
			m_lastUpdatedSensitivityMode = UInt32.MaxValue;
			m_lastUpdatedResolutionMode  = UInt32.MaxValue;	
			
			// The cache markers are set before the controls are built, so the first refresh is not
			// skipped.
			this.InitializeComponent();

		}
		
		// ----------------------------------------------------------------

		public override void RegisterDevice(ISpectrumDevice device)
		{ 
			if (device == null)
			{
				throw new ArgumentNullException("OSASmallDeviceSetupPanel::RegisterDevice called with a null device. ");
			}
				
			// The 'as' cast gives null for any device that is not an OSADevice, so the wrong type
			// is reported with the same exception type as a null device.
			this.m_device = device as OSADevice;
			if (this.m_device == null)
			{
				throw new ArgumentNullException("OSASmallDeviceSetupPanel::RegisterDevice called with a device which is not an OSADevice. ");
			}
			
			// Refreshes right away so the drop-downs show the newly registered device's modes.
			this.Update();
		}
		
		// ----------------------------------------------------------------

		public override void RegisterUserSettings(UserSettings settings)
		{ 
			if (settings == null)
			{
				throw new ArgumentNullException("OSASmallDeviceSetupPanel::RegisterUserSettings called with a null device. ");
			}

			// Only stored here; no code in this class reads it.
			this.m_settings = settings;
		}
		
		// ----------------------------------------------------------------

		public override void Update()
		{ 
			// Update device related controls
			if (m_device == null)
			{
				throw new ArgumentNullException("OSASmallDeviceSetupPanel::Update called with a null device (m_device). ");
			} 

			// The three refreshes are independent of each other, and each one skips its work when
			// its mode matches the cached value.
			this.Update_Apodization();
			this.Update_SensitivityMode();
			this.Update_ResolutionMode();
		}
		
		// ----------------------------------------------------------------

		public override void ApplySettings()
		{
		}

		// ----------------------------------------------------------------

		public override void ToggleUserXPMode()
		{
		}
		
		// ----------------------------------------------------------------

		public override bool ReadOnly
		{ 
			// Marshals the bool as a single byte on both get and set.
			[return: MarshalAs(UnmanagedType.U1)]
			get
			{
				return this.m_isReadOnly;
			}

			[param: MarshalAs(UnmanagedType.U1)]
			set
			{
				m_isReadOnly = value;
			}
		}

		// --------------------------------------------------------------------
		
		public void OnSettingsChanged(ISpectrumDevice device)
		{
			// Notifications are matched by device serial number; a notification for any other
			// device only writes a debug message.
			if ((device != null) && m_device.GetSerial().Equals(device.GetSerial()))
			{
				// Need to update the GUI
				if (this.InvokeRequired)
				{
					// We are in a different thread, send a message to the GUI thread
					// to update the settings of this control
					try
					{
						// BeginInvoke queues Update on the thread that owns the control's handle
						// and returns without waiting for it.
						MethodInvoker invoker = new MethodInvoker(this.Update);
						// Control.BeginInvoke throws when the control has no window handle, for
						// example before it is shown or after it is disposed. Such failures are
						// swallowed by the empty catch.
						this.BeginInvoke(invoker);
					}
					catch (Exception) {} // Expected to fail in some ocation
				}
				else // called from the GUI thread, update directly
				{
					// On the owning thread, no refresh happens when the current thread is named
					// "MainGUI".
					if (Thread.CurrentThread.Name != "MainGUI")
					{
						this.Update();
					}
				}
			}
			else
			{
				Debug.WriteLine("A different device was passed to OSASmallDeviceSetupPanel::OnSettingsChanged");
			}
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		[HandleProcessCorruptedStateExceptions]
		protected override void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
		{
			// When disposing, the container's components are released first. The finally block
			// makes sure base.Dispose still runs even if that step throws.
			if (disposing)
			{
				try
				{
					if (components != null)
					{
						components.Dispose();
					}
				}
				finally
				{
					base.Dispose(true);
				}
			}
			else
			{
				// On the finalizer path, managed components are left alone and only the base class
				// cleans up.
				base.Dispose(false);
			}
		}

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.ts_DeviceControls = new ToolStrip();
			this.combo_Apodization = new ToolStripDropDownButton();
			this.combo_Sensitivity = new ToolStripDropDownButton();
			this.combo_Resolution  = new ToolStripDropDownButton();
			this.SuspendLayout();

			// APODIZATION TYPE --------------------------------------------
			//
			this.combo_Apodization.DisplayStyle = ToolStripItemDisplayStyle.Text;
			this.combo_Apodization.DropDownItems.AddRange(
										this.GetApodizationList(
												new EventHandler(this.UserChangeApodizationType)));
			this.combo_Apodization.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.combo_Apodization.Name = "tsdb_ModeQuickSelect";
			this.combo_Apodization.Size = new System.Drawing.Size(164, 20);
			this.combo_Apodization.Text = "";
			this.combo_Apodization.ToolTipText = "Switch Type of Apodization Applied Interferograms";
			
			// SENSITIVITY MODE --------------------------------------------
			//
			this.combo_Sensitivity.DisplayStyle = ToolStripItemDisplayStyle.Text;			
			this.combo_Sensitivity.DropDownItems.AddRange(
										this.GetSensitivityList(
												new EventHandler(this.OnUserChangeSensitivityMode)));
			this.combo_Sensitivity.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.combo_Sensitivity.Name = "tsdb_ModeQuickSelect";
			this.combo_Sensitivity.Size = new System.Drawing.Size(164, 20);
			this.combo_Sensitivity.Text = "";
			this.combo_Sensitivity.ToolTipText = "Sensitivity Mode.\r\nLow Sensitivity means high update rate and low maximum detector gain.\r\nHigh Sensitivity means lower update rate and high maximum detector gain.";

			// RESOLUTION MODE ---------------------------------------------
			//
			this.combo_Resolution.DisplayStyle = ToolStripItemDisplayStyle.Text;			
			this.combo_Resolution.DropDownItems.AddRange(
										this.GetResolutionList(
												new EventHandler(this.OnUserChangeResolutionMode)));
			this.combo_Resolution.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.combo_Resolution.Name = "tsdb_ModeQuickSelect";
			this.combo_Resolution.Size = new System.Drawing.Size(164, 20);
			this.combo_Resolution.Text = "";
			this.combo_Resolution.ToolTipText = "Change Resolution Mode of the Instrument";


            ts_DeviceControls.Padding   = new Padding(0);
            ts_DeviceControls.Margin    = new Padding(0);
            ts_DeviceControls.RenderMode = ToolStripRenderMode.System;
			ts_DeviceControls.GripStyle = ToolStripGripStyle.Hidden;
			ts_DeviceControls.Stretch   = true;
			ts_DeviceControls.LayoutStyle = ToolStripLayoutStyle.HorizontalStackWithOverflow;
			ts_DeviceControls.Dock      = DockStyle.Fill;
			ts_DeviceControls.Name      = "InstrumentList";
			ts_DeviceControls.AutoSize  = true;
			ts_DeviceControls.Size      = new System.Drawing.Size(200, 20);
			ts_DeviceControls.Items.AddRange(new ToolStripItem[] { 
				this.combo_Apodization,
				this.combo_Resolution,
				this.combo_Sensitivity
				});

			// OSASmallDeviceSetupPanel --------------------------------------
			//
			this.AutoScaleDimensions = new System.Drawing.SizeF(200F, 20F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.ts_DeviceControls);
			this.Name = "OSASmallDeviceSetupPanel";
			this.Text = "OSASmallDeviceSetupPanel";
			this.AutoSize = true;
			this.ResumeLayout(false);
		}

		// ----------------------------------------------------------------
		private void Update_Apodization()
		{ 
			if (m_device == null)
			{
				combo_Apodization.Enabled = false;
				combo_Apodization.Text    = " ";
			}
			else
			{
				combo_Apodization.Enabled   = true;
				// The apodization type is read through Module1 using the device's SpecIndex, not
				// from a property on the device.
				uint currApodizationType = (uint) Module1.FTS_GetAcquisitionOption_ApodisationType(m_device.SpecIndex);
				
				// Only update if different from last update
				if (m_lastUpdatedApodizationType != currApodizationType)
				{
					m_lastUpdatedApodizationType = currApodizationType;
					foreach (ToolStripMenuItem currTSDButton in combo_Apodization.DropDownItems)
					{
						// uint.Equals(object) is true only when the Tag is a boxed uint with the
						// same value, which is why GetApodizationList stores the loop counter as a
						// uint.
						if (currApodizationType.Equals(currTSDButton.Tag))
						{
							currTSDButton.Checked = true;
							// If no item matches, every item is unchecked and the text keeps its
							// old value, but the cache still records the new type.
							combo_Apodization.Text    = "Apodization: " + currTSDButton.Text;
						}
						else
						{
							currTSDButton.Checked = false;
						}
					}
				}
			}
		}
		
		// --------------------------------------------------------------------
		
		private void Update_SensitivityMode()
		{ 
			// Any exception thrown while reading the mode is swallowed, so the drop-down keeps its
			// previous state.
			try
			{
				if (m_device == null)
				{
					combo_Sensitivity.Enabled = false;
					combo_Sensitivity.Text    = " ";
				}
				else
				{
					combo_Sensitivity.Enabled   = true;
					// The mode is cast to uint so it compares equal to the boxed UInt32 tags set
					// in GetSensitivityList.
					uint newSensitivityMode = (uint)m_device.SensitivityMode;

					// Check so that sensitivity mode has changed
					if (m_lastUpdatedSensitivityMode != newSensitivityMode)
					{
						m_lastUpdatedSensitivityMode = newSensitivityMode;
						foreach (ToolStripMenuItem currTSDButton in combo_Sensitivity.DropDownItems)
						{
							if (newSensitivityMode.Equals(currTSDButton.Tag))
							{
								currTSDButton.Checked = true;
								combo_Sensitivity.Text = currTSDButton.Text;
							}
							else
							{
								currTSDButton.Checked = false;
							}
						}
					}
				}
			}
			catch (Exception)
			{
			}
		}
		
		// --------------------------------------------------------------------
		
		private void Update_ResolutionMode()
		{ 
			try
			{
				if (m_device == null)
				{
					combo_Resolution.Enabled = false;
					combo_Resolution.Text    = " ";
				}
				else
				{
					combo_Resolution.Enabled = true;
					// The mode is cast to uint so it compares equal to the UInt32 tags from
					// GetResolutionList, where 0 means Low and 1 means High.
					uint newResolutionMode   = (uint)m_device.ResolutionMode;

					// Check so that resolution mode has changed
					if (m_lastUpdatedResolutionMode != newResolutionMode)
					{
						m_lastUpdatedResolutionMode = newResolutionMode;
						foreach (ToolStripMenuItem currTSDButton in combo_Resolution.DropDownItems)
						{
							if (newResolutionMode.Equals(currTSDButton.Tag))
							{
								currTSDButton.Checked    = true;
								combo_Resolution.Text    = currTSDButton.Text;
							}
							else
							{
								currTSDButton.Checked = false;
							}
						}
					}
				}
			}
			catch (Exception)
			{
			}
		}

		// ----------------------------------------------------------------
		private ToolStripMenuItem[] GetApodizationList(EventHandler evHandler)
		{
			uint currApodizationType;
			ToolStripMenuItem[] dynamicMenuItemList;

			// Each item's position equals its apodization type value, and that value is stored as
			// its Tag. For example, item 2 is tagged 2u and is checked when the device reports
			// type 2.
			uint nrOfApodAlternatives = ApodisationTypes.GetApodizationTypeNum();
			dynamicMenuItemList = new ToolStripMenuItem[nrOfApodAlternatives];
			for (currApodizationType = 0; 
				 currApodizationType < nrOfApodAlternatives; 
				 currApodizationType++)
			{
				string currText = ApodisationTypes.GetApodizationTypeName(currApodizationType);
				dynamicMenuItemList[currApodizationType] = new ToolStripMenuItem();
				// The item name is built from the type name, so two types with the same name would
				// get the same item name.
				dynamicMenuItemList[currApodizationType].Name = "tsbd_QuickSelectApodisation_" + currText;
				dynamicMenuItemList[currApodizationType].Text = currText;
				dynamicMenuItemList[currApodizationType].Click += evHandler;
				dynamicMenuItemList[currApodizationType].Tag  = currApodizationType;
			}
			return dynamicMenuItemList;
		}
		
		// ----------------------------------------------------------------
		private ToolStripMenuItem[] GetSensitivityList(EventHandler evHandler)
		{
			// Display order is not tag order: Low is 1, Medium Low is 0, Medium High is 2 and High
			// is 3. A device SensitivityMode of 0 therefore checks "Medium Low Sensitivity".
			const int NR_OF_SENS_ALTERNATIVES = 4;

			ToolStripMenuItem[] dynamicMenuItemList = new ToolStripMenuItem[NR_OF_SENS_ALTERNATIVES];
			for (int currItem = 0; currItem < NR_OF_SENS_ALTERNATIVES; currItem++)
			{
				dynamicMenuItemList[currItem] = new ToolStripMenuItem();
				dynamicMenuItemList[currItem].Click += evHandler;
			}

			// Set properies
			dynamicMenuItemList[0].Name = "tsbd_QuickSelectSensitivity_Low";
			dynamicMenuItemList[0].Text = "Low Sensitivity";
			dynamicMenuItemList[0].Tag  = (UInt32) 1;

			dynamicMenuItemList[1].Name = "tsbd_QuickSelectSensitivity_Medium_Low";
			dynamicMenuItemList[1].Text = "Medium Low Sensitivity";
			dynamicMenuItemList[1].Tag  = (UInt32) 0;

			dynamicMenuItemList[2].Name = "tsbd_QuickSelectSensitivity_Medium_High";
			dynamicMenuItemList[2].Text = "Medium High Sensitivity";
			dynamicMenuItemList[2].Tag  = (UInt32) 2;

			dynamicMenuItemList[3].Name = "tsbd_QuickSelectSensitivity_High";
			dynamicMenuItemList[3].Text = "High Sensitivity";
			dynamicMenuItemList[3].Tag  = (UInt32) 3;

			return dynamicMenuItemList;
		}
		
		// ----------------------------------------------------------------
		private ToolStripMenuItem[] GetResolutionList(EventHandler evHandler)
		{
			const int NR_OF_RES_ALTERNATIVES = 2;

			ToolStripMenuItem[] dynamicMenuItemList = new ToolStripMenuItem[NR_OF_RES_ALTERNATIVES];
			for (int currItem = 0; currItem < NR_OF_RES_ALTERNATIVES; currItem++)
			{
				dynamicMenuItemList[currItem] = new ToolStripMenuItem();
				// The Tag equals the item index, so item 0 (Low) is tagged 0u and item 1 (High) is
				// tagged 1u.
				dynamicMenuItemList[currItem].Tag = (UInt32) currItem;
				dynamicMenuItemList[currItem].Click += evHandler;
			}

			// Set properies
			dynamicMenuItemList[0].Name = "tsbd_QuickSelectResolution_Low";
			dynamicMenuItemList[0].Text = "Low Resolution";
			
			dynamicMenuItemList[1].Name = "tsbd_QuickSelectResolution_High";
			dynamicMenuItemList[1].Text = "High Resolution";
			

			return dynamicMenuItemList;
		}

		// --------------------------------------------------------------------

		private void SetResolutionMode(UInt16 newMode)
		{
			// Check so device still is alive
			OSADevice fastScanDevice  = this.m_device;
			// The field is read once into a local and checked, and the method throws if no device
			// is registered.
			if (fastScanDevice == null)
			{
				throw new ArgumentNullException("m_device has become nullptr when calling OSASmallDeviceSetupPanel::SetResolutionMode.");
			}
			
			// Make sure the new mode is different before sending the request
			if (newMode != fastScanDevice.ResolutionMode)
			{
				this.m_device.SetResolutionMode( newMode );
			}
		}

		// ----------------------------------------------------------------

		private void SetSensitivityMode(UInt16 newMode)
		{
			// Check so device still is alive
			OSADevice fastScanDevice  = this.m_device;
			// Same guard as SetResolutionMode: the method throws while no device is registered.
			if (fastScanDevice == null)
			{
				throw new ArgumentNullException("m_device has become nullptr when calling OSASmallDeviceSetupPanel::SetSensitivityMode.");
			}
			
			// Make sure the new mode is different before sending the request
			if (newMode != fastScanDevice.SensitivityMode)
			{
				// The mode is sent only when it differs from the device's current SensitivityMode.
				this.m_device.SetSensitivityMode(newMode);
			}

			return;
		}

	}
}
