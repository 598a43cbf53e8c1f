/*
 * Base for script steps that switch an instrument mode. It rejects modes above the subclass's
 * limit and gives subclasses a handler that raises a success flag for the matching device.
 */
using System;

namespace FTSScripting
{
    public abstract class OP_SetIntrumentMode : InstrumentOperation
    {
        protected UInt16 m_modeToSet;
        protected bool m_successfullySetMode = false;
        protected abstract UInt16 MaxAllowedModeValue();        

        protected OP_SetIntrumentMode(FTSCommon.ISpectrumDevice device, UInt16 modeToSet)
            : base(device)
        {
            // MaxAllowedModeValue runs here, before the subclass constructor body, so overrides
            // must not rely on subclass fields.
            if (modeToSet > MaxAllowedModeValue())
            {
                throw new ArgumentOutOfRangeException("modeToSet");
            }
            m_modeToSet = modeToSet;
        }
       
        protected void OnModeChanged(FTSCommon.ISpectrumDevice device)
        {
            if (device.Equals(this.m_device) == true)
            {
                this.m_successfullySetMode = true;
            }
        }
    }
}
