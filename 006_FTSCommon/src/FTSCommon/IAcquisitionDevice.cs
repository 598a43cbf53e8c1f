using System.Runtime.InteropServices;

namespace FTSCommon
{
    /// <summary>
    /// Abstract class rather than interface; DeviceManager detects support with an as-cast.
    /// </summary>
    public abstract class IAcquisitionDevice
    {
        public DeviceException OnTemporaryAcquisitionError;
        public DeviceException OnFatalAcquisitionError;
        #region STATUS
        //check if any (S or C) acquisition is currently running
        [return: MarshalAs(UnmanagedType.U1)]
        public abstract bool IsRunningAcquisition();
        //check if single acquisition is running
        [return: MarshalAs(UnmanagedType.U1)]
        public abstract bool IsRunningSingleAcquisition();
        //check if cont acquisition is running
        [return: MarshalAs(UnmanagedType.U1)]
        public abstract bool IsRunningContinuousAcquisition();
        #endregion
        //
        #region CONTROL
        public abstract int StartSingleAcquisition();
        public abstract int StartContinuousAcquisition();
        public abstract int CancelAcquisition();
        //
        #endregion
        //
        #region DATA RETRIEVAL
        public abstract double GetAcquisitionProgress(); //in Percent 0 - 100
        #endregion
    }
}
