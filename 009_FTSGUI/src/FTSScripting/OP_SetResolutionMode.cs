/*
 * Sets an OSA device's resolution mode as a script step and blocks until the device reports the
 * change or about 30 seconds pass.
 */
using System;
using FTSCommon;
using System.Threading;

namespace FTSScripting
{
    public class OP_SetResolutionMode : OP_SetIntrumentMode
    {
        public OP_SetResolutionMode(ISpectrumDevice device, ushort newMode)
            : base(device, newMode)
        {

        }

        public override void Run()
        {
            m_successfullySetMode = false;
            // The device must be an OSADevice, or the next line throws on null.
            OSADevice osaDevice = m_device as OSADevice;
            // Subscribed before the request so a change event raised during SetResolutionMode is
            // not missed.
            osaDevice.OnResolutionChanged += new DeviceEvent(OnModeChanged);
            osaDevice.SetResolutionMode(m_modeToSet);
            uint counter = 0;
            // 300 polls of 100 ms is about 30 s; on timeout Run just returns with the flag still
            // false.
            while (!m_successfullySetMode)
            {
                counter += 1;
                Thread.Sleep(100);
                // 30 second timeout
                if (counter >= 300)
                {
                    break;
                }
            }
            osaDevice.OnResolutionChanged -= new DeviceEvent(OnModeChanged);
        }

        public override string GetDescription()
        {
            return String.Format("Setting instrument {0:D} to resolution mode {1:D} ", m_device, m_modeToSet );
        }

        protected override ushort MaxAllowedModeValue()
        {
            return 1;
        }
    }
}
