/*
 * Defines the abstract contract that a spectrometer driver fulfils. Apart from GetInstrumentNum
 * and InitializeSpectrometers, every member takes a specIndex that picks the attached instrument
 * to act on. The members read results of the latest acquisition, status flags, fixed instrument
 * properties, environment sensors, and wavelength-meter and coherence-length readings, and they
 * issue a few commands. No int result has a meaning fixed here; each implementation decides it.
 * Two members take raw pointers and are declared unsafe, so implementers and callers need an
 * unsafe context.
 */
using System;
using System.Windows.Forms;

namespace FTSCommon
{
    public abstract class DeviceInterface
    {
        #region instrument communication and command handling      
        public abstract uint GetInstrumentNum();
        /// <summary>
        /// Brings up the attached spectrometers. The int result is whatever status the implementing
        /// driver defines.
        /// </summary>
        public abstract int InitializeSpectrometers();
        public abstract int CloseSpectrometer(ushort specIndex);
        #endregion


        #region Start / stop acquisistion
        //Ued by Point Measurement and DAQ
        public abstract int StopContinuousAcquisition(ushort specIndex);
        #endregion

        #region UPDATED BY DEVICE MANAGER ON ACTIVE INSTRMENT CHANGE
        //-genreal acquisition options not changeable in FTS1600 Device & Spectral settings Dialog, but used e.g. in IA
        public abstract ushort GetAcquisitionOption_ResolutionMode(ushort specIndex);
        public abstract ushort GetAcquisitionOption_SensitivityMode(ushort specIndex);
        
        //Used by Point Measurement Dialog
        public abstract int GetLastInterferogram(ushort specIndex, Spectrum spec);
        /// <summary>
        /// Length of the latest interferogram. A caller can read it before GetLastInterferogram to
        /// know how many points to expect.
        /// </summary>
        public abstract uint GetLastInterferogramLength(ushort specIndex);
        public abstract DateTime GetLastInterferogramTimeStamp(ushort specIndex);
        public abstract double GetLastInterferogramGainLevel(ushort specIndex);
        /// <summary>
        /// Takes the caller's Spectrum object as an argument and returns only an int, so the data
        /// reaches the caller through that object, which the caller owns.
        /// </summary>
        public abstract int GetLastSpectrum(ushort specIndex, Spectrum spec);
        public abstract uint GetLastSpectrumLength(ushort specIndex);
        public abstract DateTime GetLastSpectrumTimeStamp(ushort specIndex);
        //Read the Device Status flags and errors
        public abstract uint GetCommunicationStatusFlag(ushort specIndex);
        public abstract uint GetInstrumentStatusFlag(ushort specIndex);
        /// <summary>
        /// flag is a raw pointer to a UInt32 supplied by the caller, for example &amp;localFlag
        /// inside an unsafe block. It must point at live storage for the duration of the call.
        /// </summary>
        public abstract unsafe uint ReadVSEStatus(ushort specIndex, UInt32 *flag);

        //Used in Acquisition Control Wizard
        public abstract bool IsLastInterferogramSaturated(ushort specIndex);
        public abstract bool IsLastInterferogramBroadBand(ushort specIndex);
        public abstract bool IsLastInterferogramMonochromatic(ushort specIndex);
        public abstract double GetLastInterferogramMaxPeakToPeakSignal(ushort specIndex);
        public abstract double GetLastInterferogramMaxPeakToPeakPosition(ushort specIndex);
        /// <summary>
        /// Returns void and takes a caller-supplied OSADeviceStatistics, so the statistics can only
        /// come back through that object.
        /// </summary>
        public abstract void GetAcquisitionStatistics(ushort specIndex, OSADeviceStatistics st);

        //return the attached spectrometer's measured resolution parameters
        public abstract uint GetResolutionModeNum(ushort specIndex); //currently returns number of modes with legacy = 1
        #endregion
        //
        #region Spectrometer properties (these should NOT change between initializations/power cycles)
        public abstract string GetSerial(ushort specIndex);
        public abstract ushort GetInstrumentModel(ushort specIndex);
        #region INSTRUMENT PROPERTIES
        public abstract ushort GetInstrumentProperty_ADCBits(ushort specIndex);
        public abstract float GetInstrumentProperty_MinWavenumber(ushort specIndex);
        public abstract float GetInstrumentProperty_MaxWavenumber(ushort specIndex);        
        public abstract double GetInstrumentProperty_ReferenceWavelength(ushort specIndex);
        public abstract string GetInstrumentProperty_FirmwareVersion(ushort specIndex);
        /// <summary>
        /// The fully qualified System.DateTime is the same type as the DateTime used by the other
        /// members.
        /// </summary>
        public abstract System.DateTime GetInstrumentProperty_PowerCalibrationDate(ushort specIndex);
        #endregion

        /// <summary>
        /// The three environment readings come back as plain floats with no unit or status
        /// attached.
        /// </summary>
        public abstract float Read_Pressure(ushort specIndex);
        public abstract float Read_Temperature(ushort specIndex);
        public abstract float Read_RelativeHumidity(ushort specIndex);



        //motor travel is a constant which does not depend on spectral resolution mode anymore
        //--in old dialog, this was used during verification (VSE_CGD, VSE_VCGD,...)
        public abstract float GetMotorTravel(ushort specIndex, uint resolutionMode);
        #endregion

        #region WAVELENGTH METER / COHERENCE LENGTH       
        /// <summary>
        /// The latest wavelength-meter result is split into four separate calls for value, error,
        /// status flag and time stamp. The coherence-length group below follows the same pattern.
        /// </summary>
        public abstract double GetLastWavelengthMeterValue(ushort specIndex);
        public abstract double GetLastWavelengthMeterError(ushort specIndex);
        public abstract uint GetLastWavelengthMeterStatus(ushort specIndex);
        public abstract DateTime GetLastWavelengthMeterTimeStamp(ushort specIndex);

        public abstract double GetLastCoherenceLengthValue(ushort specIndex);
        public abstract double GetLastCoherenceLengthError(ushort specIndex);
        public abstract uint GetLastCoherenceLengthStatus(ushort specIndex);
        public abstract DateTime GetLastCoherenceLengthTimeStamp(ushort specIndex);

        #endregion

        #region FOR VERIFICATION ONLY

        /// <summary>
        /// wavenumberArray and cCoeff are raw float pointers, and arrayLength is their shared
        /// element count. For example, arrayLength 256 needs two buffers of at least 256 floats
        /// each, pinned with fixed if they are managed arrays.
        /// </summary>
        public abstract unsafe int GetPowerCalibrationAt(ushort specIndex, float* wavenumberArray, float* cCoeff, uint arrayLength);
        #endregion

        #region COMMANDS
        /// <summary>
        /// Returns void, so a failure can only surface as an exception or in a later status read.
        /// </summary>
        public abstract void RebootDevice(ushort specIndex);

        #endregion


        
    }
}
