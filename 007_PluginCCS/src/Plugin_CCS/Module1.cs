/*
 * Declares the native entry points of visa32.dll and TLCCS_64.dll, and small helpers for the
 * native memory they need. CCSDevice opens a device with tlccs_init, which writes the session into
 * a cell allocated with @new. It passes that session by value to every later tlccs_ call and
 * checks each returned status. Buffers handed to the driver are either fixed managed arrays or
 * blocks from @new, which must be released with delete or yy.
 */
using System;
using System.Runtime.InteropServices;

namespace Plugin_CCS
{
    /// <summary>
    /// Native calls of the plug-in: the VISA library (resource manager, resource search, close)
    /// and the CCS spectrometer driver. Status codes follow VISA: 0 ok, &gt; 0 warning, &lt; 0 error.
    /// ViBoolean arguments are 16 bit.
    /// </summary>
    internal static unsafe class Module1
    {
        /// <summary>
        /// DllImport loads a library at the first call into it, so a missing DLL only shows up
        /// then, as DllNotFoundException.
        /// </summary>
        const string VISA = "visa32.dll";
        const string TLCCS = "TLCCS_64.dll";

        [DllImport(VISA)]
        public static extern int viOpenDefaultRM(uint* vi);
        [DllImport(VISA)]
        public static extern int viFindRsrc(uint sesn, sbyte* expr, uint* findList, uint* retCnt, sbyte* desc);
        [DllImport(VISA)]
        public static extern int viFindNext(uint findList, sbyte* desc);
        [DllImport(VISA)]
        public static extern int viClose(uint vi);

        [DllImport(TLCCS)]
        public static extern int tlccs_init(sbyte* resourceName, ushort idQuery, ushort resetDevice, uint* vi);
        [DllImport(TLCCS)]
        public static extern int tlccs_identificationQuery(uint vi, sbyte* manufacturerName, sbyte* deviceName, sbyte* serialNumber, sbyte* firmwareRevision, sbyte* instrumentDriverRevision);
        [DllImport(TLCCS)]
        public static extern int tlccs_error_message(uint vi, int statusCode, sbyte* description);
        [DllImport(TLCCS)]
        public static extern int tlccs_reset(uint vi);
        [DllImport(TLCCS)]
        public static extern int tlccs_setIntegrationTime(uint vi, double integrationTime_s);
        [DllImport(TLCCS)]
        public static extern int tlccs_getIntegrationTime(uint vi, double* integrationTime_s);
        [DllImport(TLCCS)]
        public static extern int tlccs_startScan(uint vi);
        [DllImport(TLCCS)]
        public static extern int tlccs_startScanCont(uint vi);
        [DllImport(TLCCS)]
        public static extern int tlccs_startScanExtTrg(uint vi);
        [DllImport(TLCCS)]
        public static extern int tlccs_startScanContExtTrg(uint vi);
        /// <summary>
        /// deviceStatus receives bit flags; CCSDevice treats bit 0x0010 as "scan ready for
        /// transfer" before it calls tlccs_getScanData.
        /// </summary>
        [DllImport(TLCCS)]
        public static extern int tlccs_getDeviceStatus(uint vi, int* deviceStatus);
        /// <summary>
        /// data must hold one value per pixel; CCSDevice passes a native block of 3648 doubles.
        /// </summary>
        [DllImport(TLCCS)]
        public static extern int tlccs_getScanData(uint vi, double* data);
        /// <summary>
        /// wavelengthData receives one wavelength per pixel, and the two pointers receive the
        /// range; CCSDevice passes m_WavelengthCalibrationMode as dataSet.
        /// </summary>
        [DllImport(TLCCS)]
        public static extern int tlccs_getWavelengthData(uint vi, short dataSet, double* wavelengthData, double* minimumWavelength, double* maximumWavelength);
        /// <summary>
        /// CCSDevice passes a count of 0 through bufferLength and reads back the number of points
        /// written.
        /// </summary>
        [DllImport(TLCCS)]
        public static extern int tlccs_getUserCalibrationPoints(uint vi, int* pixelDataArray, double* wavelengthDataArray, int* bufferLength);
        /// <summary>
        /// bufferLength is the number of pixel/wavelength pairs in the two arrays.
        /// </summary>
        [DllImport(TLCCS)]
        public static extern int tlccs_setWavelengthData(uint vi, int* pixelDataArray, double* wavelengthDataArray, int bufferLength);
        /// <summary>
        /// CCSDevice reads from offset 0 for all 3648 pixels with mode 1, the non-volatile memory.
        /// </summary>
        [DllImport(TLCCS)]
        public static extern int tlccs_getAmplitudeData(uint vi, double* amplitudeCorrectionFactors, int offset, int bufferLength, int mode);

        /// <summary>
        /// operator new: native memory for a driver cell or buffer, released by delete or yy.
        /// </summary>
        public static void* @new(int size)
        {
            // AllocHGlobal memory is neither zeroed nor managed by the garbage collector, and a
            // failed allocation throws OutOfMemoryException instead of returning null.
            return (void*)Marshal.AllocHGlobal(size);
        }

        /// <summary>
        /// operator delete
        /// </summary>
        public static void delete(void* p)
        {
            // FreeHGlobal does nothing for a null pointer.
            Marshal.FreeHGlobal((IntPtr)p);
        }

        /// <summary>
        /// operator delete[]
        /// </summary>
        public static void yy(void* p)
        {
            // This does exactly what delete does, so either one can release any block from @new.
            Marshal.FreeHGlobal((IntPtr)p);
        }
    }
}
