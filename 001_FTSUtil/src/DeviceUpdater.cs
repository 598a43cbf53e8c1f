/*
 * Holds a device manager, device index and firmware file name so that a background worker's
 * RunThread can flash that file onto the chosen device.
 */
using System;
using System.ComponentModel;

namespace FTSUtil
{
    class DeviceUpdater
    {
        public DeviceUpdater (DeviceManager d, UInt16 index, String filename)
        {
            m_devices = d;
            m_selectedIndex = index;
            m_elfFileName = filename;
        }

        public void RunThread(BackgroundWorker worker, DoWorkEventArgs e)
        {
            // An exception thrown here reaches DeviceUpdater_Done as e.Error.
            m_devices.UpdateFirmware(m_selectedIndex, m_elfFileName);
        }

        #region Private Fields

        private UInt16 m_selectedIndex;
        private String m_elfFileName;
        private DeviceManager m_devices;

        #endregion Private Fields
    }
}
