/*
 * Sets an OSA's sensitivity mode, from 0 to 3, and waits for the device to confirm the change.
 */
using System;
using FTSCommon;
using System.Threading;

namespace FTSScripting
{
    public class OP_SetSensitivityMode : OP_SetIntrumentMode
    {
        public OP_SetSensitivityMode(FTSCommon.ISpectrumDevice device, UInt16 newMode) :
            base(device, newMode)
        {

        }
        public override void Run()
        {

            // Cleared so that a confirmation from an earlier run can't end this wait.
            this.m_successfullySetMode = false;

            OSADevice osa = m_device as OSADevice;
            osa.OnSensitivityChanged += OnModeChanged;
            osa.SetSensitivityMode(m_modeToSet);
            UInt32 timeout = 0;
            // Polls every 100 ms for up to 300 turns, about 30 seconds. On timeout, Run returns
            // without an error and the handler is still removed.
            while (this.m_successfullySetMode == false)
            {
                timeout++;
                Thread.Sleep(100);
                if (timeout >= 300) break;
            }
            osa.OnSensitivityChanged -= OnModeChanged;
        }
        public override string GetDescription()
        {
            return String.Format("Setting instrument {0:D} to sensitivity mode {1:D} ", this.m_device, this.m_modeToSet);
        }

        protected override UInt16 MaxAllowedModeValue()
        {
            return 3;
        }
    }
}
