/*
 * Pairs a connected spectrum device with its plugin and tree-icon index.
 */
using FTSCommon;

namespace FTSGUI
{
    class SpectrumDevice
    {
        public ISpectrumDevice          device;
        public ISpectrumDevicePlugin    type;
        public int                      iconIndex;
    }
}
