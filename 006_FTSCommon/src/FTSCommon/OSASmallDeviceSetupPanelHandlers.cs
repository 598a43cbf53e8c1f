using System;
using System.Windows.Forms;

namespace FTSCommon
{
	partial class OSASmallDeviceSetupPanel
	{
		// The menu items carry the device's type or mode code as a boxed UInt32 in Tag.

		private void UserChangeApodizationType(object sender, EventArgs e)
		{
			if (m_device == null)
				return;
			uint newType = (uint)((ToolStripMenuItem)sender).Tag;
			Module1.FTS_SetAcquisitionOption_ApodisationType(m_device.SpecIndex, (byte)newType);
			Update_Apodization();
		}

		private void OnUserChangeSensitivityMode(object sender, EventArgs e)
		{
			SetSensitivityMode((UInt16)(uint)((ToolStripMenuItem)sender).Tag);
			Update_SensitivityMode();
		}

		private void OnUserChangeResolutionMode(object sender, EventArgs e)
		{
			SetResolutionMode((UInt16)(uint)((ToolStripMenuItem)sender).Tag);
			Update_ResolutionMode();
		}
	}
}
