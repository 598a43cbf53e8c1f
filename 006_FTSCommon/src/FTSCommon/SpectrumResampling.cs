using System;


using System.Runtime.InteropServices;

namespace FTSCommon
{
    /// <summary>
    /// Holds no resources, so Dispose does nothing and exists only to fit the IDisposable pattern.
    /// </summary>
    public class SpectrumResampling : IDisposable
    {
        public SpectrumResampling()
            {}

        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool bDisposing)
        {
        }

        #region IDisposable Members

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        #endregion
    }
}
