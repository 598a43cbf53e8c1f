/*
 * Keeps a settings row in step with the device manager and the display settings. It maintains a
 * tool-strip drop-down of spectrum devices, reports the user's pick back to the manager, and
 * passes display mode, scaling, power mode and x-axis unit changes to the row view, which then
 * redraws. GetInstrumentList creates the drop-down button lazily and must run before
 * UpdateInstrumentControls, which reads that button. UpdateInstrumentControls rebuilds the menu
 * items only when the device list changed. It then checks the active device's item and swaps in
 * that device's small setup panel when the active device differs from the one last seen.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.Drawing;

using FTSCommon;

namespace FTSGUI
{
    class SettingsRowController : DataDependentUIController
    {
        /// <summary>
        /// The device manager is registered before the view receives this controller, so it is
        /// already in place when the view starts building.
        /// </summary>
        public SettingsRowController(SettingsRow view, DeviceManager deviceMgr)
        {
            m_view = view;
            RegisterDeviceManager(deviceMgr);
            // The row builds its controls only once it has its controller.
            view.RegisterController(this);
        }

        public void Update()
        {
            m_view.Update();
        }

        /// <summary>
        /// Rebuilding is skipped when NeedToUpdateInstrumentList finds the items still match the
        /// manager's devices in count and serial order.
        /// </summary>
        public void UpdateInstrumentControls()
        {
            bool needUpdate = NeedToUpdateInstrumentList();
            if (needUpdate)
            {
                // Items are cleared before the zero-device check, so an empty manager leaves an
                // empty, disabled button and the active-device step below never runs.
                tsdb_InstrumentQuickSelect.DropDownItems.Clear();

                if (0 == m_deviceMgr.SpectrumDeviceNum)
                {
                    tsdb_InstrumentQuickSelect.Enabled = false;
                    return;
                }

                if( false == tsdb_InstrumentQuickSelect.Enabled )
                {
                    tsdb_InstrumentQuickSelect.Enabled = true;
                }

                // Each item keeps its device in Tag, which UserChangeInstrument and the check-mark
                // loop read back. A model M with serial 7 is shown as "M(7)".
                ToolStripMenuItem[] newItems 
                    = new ToolStripMenuItem[m_deviceMgr.SpectrumDeviceNum];

                uint index = 0;
                string model, serial;
                EventHandler eventHandler = this.UserChangeInstrument;
                foreach (ISpectrumDevice sd in m_deviceMgr.GetAllSpectrumDevices())
                {
                    serial = sd.GetSerial();
                    model = sd.GetDeviceModel();
                    newItems[index] = new ToolStripMenuItem();
                    newItems[index].Name = "tsdb_InstrumentQuickSelect_" + serial;
                    newItems[index].Text = model + "(" + serial + ")";
                    newItems[index].Tag = sd;
                    newItems[index].Click += eventHandler;
                    index++;
                }

                tsdb_InstrumentQuickSelect.DropDownItems.AddRange(newItems);
            }

            ISpectrumDevice activeDevice = m_deviceMgr.GetActiveISpectrumDevice();

            if (null == activeDevice)
                return;

            // A freshly rebuilt list has no checked items, so the check marks are redone even when
            // the active device has not changed.
            if (!needUpdate
                && null != m_activeDeviceOnLastUpdate
                && activeDevice.Equals( m_activeDeviceOnLastUpdate))
            {
                //just return, because no changes needed.
                return;
            }

            foreach (ToolStripMenuItem item in tsdb_InstrumentQuickSelect.DropDownItems)
            {
                ISpectrumDevice comparingDevice = item.Tag as ISpectrumDevice;

                if (null != comparingDevice && activeDevice.Equals(comparingDevice))
                {
                    item.Checked = true;
                    tsdb_InstrumentQuickSelect.Text = item.Text;
                }
                else
                {
                    item.Checked = false;
                }
            }

            //update small device setup panel

            if (null == m_activeDeviceOnLastUpdate
                || activeDevice.Equals(m_activeDeviceOnLastUpdate) == false)
            {
                // The device is recorded before the panel null check, so a device with no small
                // panel is not asked again until another device becomes active.
                m_activeDeviceOnLastUpdate = activeDevice;

                DeviceSetupPanel panel = activeDevice.GetSmallDeviceSetupPanel();
                if (null != panel)
                {
                    panel.RegisterUserSettings(m_settings);
                    m_view.SetSmallDeviceSetupPanel(panel);
                }
            }
        }

        public uint GetInstrumentNum()
        {
            return m_deviceMgr.SpectrumDeviceNum;
        }

        public ToolStripDropDownButton GetInstrumentList()
        {
            if (null == tsdb_InstrumentQuickSelect)
            {
                tsdb_InstrumentQuickSelect = new ToolStripDropDownButton();

                tsdb_InstrumentQuickSelect.DisplayStyle = ToolStripItemDisplayStyle.Text;
                tsdb_InstrumentQuickSelect.ImageTransparentColor = System.Drawing.Color.Magenta;
                tsdb_InstrumentQuickSelect.Name = "tsdb_InstrumentQuickSelect";
                tsdb_InstrumentQuickSelect.Size = new System.Drawing.Size(164, 20);
                tsdb_InstrumentQuickSelect.Text = "None";
                tsdb_InstrumentQuickSelect.ToolTipText = "Switch Instrument";
                tsdb_InstrumentQuickSelect.Enabled = false;
                
                UpdateInstrumentControls();
            }
            return tsdb_InstrumentQuickSelect;
        }

        /// <summary>
        /// Only an actual switch away from spectrum mode changes the settings and notifies the
        /// view.
        /// </summary>
        public void SelectInterferogramMode()
        {
            if (!m_settings.IsShowingInterferogram)
            {
                m_settings.ShowInterferogram();
                m_view.OnSwitchIntSpecMode();
            }
        }

        public void SelectSpectrumMode()
        {
            if (m_settings.IsShowingSpectrum == false)
            {
                m_settings.ShowSpectrum();
                m_view.OnSwitchIntSpecMode();
            }
        }

        /// <summary>
        /// SQRT scaling is refused while the interferogram is shown. Any other mode, or SQRT in
        /// spectrum view, is passed to the view and followed by a redraw.
        /// </summary>
        public void SetDisplayScaling(AXIS_SCALING newScalingMode)
        {
            if (m_settings.IsShowingInterferogram == false
                || newScalingMode != AXIS_SCALING.SQRT)
            {
                m_view.OnSwitchDisplayScaling(newScalingMode);
                m_view.Update();
            }
        }

        public void SetDisplayPowerMode(AXIS_POWER_MODE newScalingMode)
        {
            m_view.OnChangePowerMode(newScalingMode);
            m_view.Update();
        }

        public void SetXAxisUnit(int newXAxisUnit)
        {
            m_view.OnChangeXAxisUnit(newXAxisUnit);
            m_view.Update();
        }

        /// <summary>
        /// The result is marshaled as a single byte for native callers.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        public bool ShouldEnable_PowerModeToggle()
        {
            // The power-mode toggle stays disabled while the interferogram is displayed; otherwise
            // it follows ShouldEnable_InterferogramView.
            if (m_settings != null && m_settings.IsShowingInterferogram)
            {
                return false;
            }

            return ShouldEnable_InterferogramView();
        }



        /// <summary>
        /// The sender is a drop-down item built in UpdateInstrumentControls, whose Tag holds the
        /// device to activate.
        /// </summary>
        private void UserChangeInstrument(object sender, EventArgs e)
        {
            ISpectrumDevice sdevice
                = ((ToolStripMenuItem)sender).Tag as ISpectrumDevice;

            m_deviceMgr.SetActiveInstrument(sdevice);
        }

        /// <summary>
        /// Holds the device whose small setup panel was last handed to the view; it is null until
        /// an active device is first seen.
        /// </summary>
        private ISpectrumDevice m_activeDeviceOnLastUpdate;

        /// <summary>
        /// Compares items to devices position by position. For example, manager devices A,B against
        /// items A,B gives false, while items B,A or only one item gives true, as does an item
        /// without a device Tag.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        private bool NeedToUpdateInstrumentList()
        {
            if (m_deviceMgr.SpectrumDeviceNum
                != tsdb_InstrumentQuickSelect.DropDownItems.Count)
            {
                return true;
            }

            // Equal counts of zero leave nothing to compare, so the empty list is current.
            if (m_deviceMgr.SpectrumDeviceNum == 0)
            {
                return false;
            }

            ToolStripItemCollection listMenuItems
                = tsdb_InstrumentQuickSelect.DropDownItems;

            int listIndex = 0;
            foreach (ISpectrumDevice dev in m_deviceMgr.GetAllSpectrumDevices())
            {
                ISpectrumDevice devOnList = listMenuItems[listIndex].Tag as ISpectrumDevice;

                if (null == devOnList)
                {
                    return true;
                }

                if (false == devOnList.GetSerial().Equals(dev.GetSerial()))
                {
                    return true;
                }

                listIndex++;
            }
            
            return false;
        }

        private void ClearInstrumentDropDownList()
        {
            tsdb_InstrumentQuickSelect.DropDownItems.Clear();
        }
        
        SettingsRow m_view;

        /// <summary>
        /// Created by GetInstrumentList and null until that call.
        /// </summary>
        private ToolStripDropDownButton tsdb_InstrumentQuickSelect;
    }
}
