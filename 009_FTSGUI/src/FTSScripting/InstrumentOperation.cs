namespace FTSScripting
{
    /// <summary>
    /// Script command that works on one spectrum device.
    /// </summary>
    public abstract class InstrumentOperation : VirtualScript
    {
        protected FTSCommon.ISpectrumDevice m_device;

        protected InstrumentOperation(FTSCommon.ISpectrumDevice device)
        {
            m_device = device;
        }
    }
}
