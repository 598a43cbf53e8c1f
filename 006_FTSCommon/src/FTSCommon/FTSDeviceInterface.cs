/*
 * Implements DeviceInterface for the FTS spectrometers by forwarding queries and commands for a
 * spectrometer index, mostly straight to the native Module1 FTS_ functions, and returning their
 * results or error codes. The only state it keeps is the date, time and gain copied from the last
 * spectrum or interferogram the driver returned with code 0. The timestamp and gain getters report
 * that cache without calling the driver again. Length queries call the same fetch functions with
 * no destination buffer. The wavelength-meter and coherence-length getters each make a full result
 * call and keep one field. Explicit disposal or the finalizer clears the driver callbacks.
 */
using FTSCommon;
using System;
using System.Runtime.InteropServices;

namespace FTSCommon
{
    public class FTSDeviceInterface : DeviceInterface, IDisposable
    {
        /// <summary>
        /// Raw date and time of the last interferogram fetched with code 0, later passed to
        /// DateTime_SpectrumFormat.ConvertToDateTime; zero until one succeeds.
        /// </summary>
        private uint lastInterferogram_Date;
        private uint lastInterferogram_Time;
        /// <summary>
        /// Raw date and time of the last spectrum fetched with code 0; only GetLastSpectrum updates
        /// them.
        /// </summary>
        private uint lastSpectrum_Date;
        private uint lastSpectrum_Time;
        /// <summary>
        /// GetGain(0) of the last successful interferogram, or 0.0 when that spectrum was not an
        /// FTSpectrum.
        /// </summary>
        private double lastInterferogramGainLevel;
        #region Dispose
        /// <summary>
        /// Calls the driver's parameterless callback clear; both Dispose and the finalizer end up
        /// here.
        /// </summary>
        private void DisposeHelper()
        {
            Module1.FTS_ClearCallbacks();
        }

        ~FTSDeviceInterface()
        {
            DisposeHelper();
        }

        public override int InitializeSpectrometers()
        {
            return Module1.FTS_InitializeSpectrometers();
        }

        public override int CloseSpectrometer(UInt16 specIndex)
        {
            return Module1.FTS_CloseSpectrometer(specIndex);
        }

        public override int StopContinuousAcquisition(UInt16 specIndex)
        {
            return Module1.FTS_StopContinuousAcquisition(specIndex);
        }

        public override UInt16 GetAcquisitionOption_ResolutionMode(UInt16 specIndex)
        {
            return (UInt16)Module1.FTS_GetAcquisitionOption_ResolutionMode(specIndex);
        }

        public override UInt16 GetAcquisitionOption_SensitivityMode(UInt16 specIndex)
        {
            return (UInt16)Module1.FTS_GetAcquisitionOption_SensitivityMode(specIndex);
        }

        /// <summary>
        /// Returns the cached interferogram date and time of the last successful
        /// GetLastInterferogram; zero before one succeeds.
        /// </summary>
        public override DateTime GetLastInterferogramTimeStamp(UInt16 specIndex)
        {
            return DateTime_SpectrumFormat.ConvertToDateTime(lastInterferogram_Date, lastInterferogram_Time);
        }

        /// <summary>
        /// Returns the gain level cached by the last successful GetLastInterferogram.
        /// </summary>
        public override double GetLastInterferogramGainLevel(UInt16 specIndex)
        {
            return lastInterferogramGainLevel;
        }

        public unsafe override int GetLastSpectrum(UInt16 specIndex, Spectrum spec)
        {
            // The length argument is null here; GetLastSpectrumLength makes the same call the
            // other way round, with a null buffer and a length pointer.
            Int32 error = Module1.FTS_GetLastSpectrum(specIndex, spec.GetRawData(), null);

            //If successful, store the timestamp of the last spectrum received.
            if (0 == error)
            {
                // Date and Time are read from spec after the driver has filled it, so the cache
                // matches the data just copied.
                lastSpectrum_Date = spec.Date;
                lastSpectrum_Time = spec.Time;
            }

            return error;
        }

        public override DateTime GetLastSpectrumTimeStamp(UInt16 specIndex)
        {
            // Before any successful GetLastSpectrum, both cached fields are 0 and are still passed
            // to the converter.
            return DateTime_SpectrumFormat.ConvertToDateTime(lastSpectrum_Date, lastSpectrum_Time);
        }

        public override UInt32 GetCommunicationStatusFlag(UInt16 specIndex)
        {
            return Module1.FTS_GetInstrumentProperty_CommunicationStatus(specIndex);
        }

        public override UInt32 GetInstrumentStatusFlag(UInt16 specIndex)
        {
            return Module1.FTS_GetInstrumentProperty_InstrumentStatus(specIndex);
        }

        public unsafe override UInt32 ReadVSEStatus(UInt16 specIndex, UInt32* flag)
        {
            return Module1.FTS_ReadVSEStatus(specIndex, flag);
        }

        public override bool IsLastInterferogramSaturated(UInt16 specIndex)
        {
            return Module1.FTS_GetLastInterferogramProperty_IsSaturated(specIndex);
        }

        public override bool IsLastInterferogramBroadBand(UInt16 specIndex)
        {
            return Module1.FTS_GetLastInterferogramProperty_IsBroadBand(specIndex);
        }

        public override bool IsLastInterferogramMonochromatic(UInt16 specIndex)
        {
            return Module1.FTS_GetLastInterferogramProperty_IsMonochromatic(specIndex);
        }

        public override double GetLastInterferogramMaxPeakToPeakSignal(UInt16 specIndex)
        {
            return Module1.FTS_GetLastInterferogramProperty_MaxPeakToPeakSignal(specIndex);
        }

        public override double GetLastInterferogramMaxPeakToPeakPosition(UInt16 specIndex)
        {
            return Module1.FTS_GetLastInterferogramProperty_MaxPeakToPeakPosition(specIndex);
        }

        public override UInt16 GetInstrumentModel(UInt16 specIndex)
        {
            return Module1.FTS_GetInstrumentProperty_Model(specIndex);
        }

        public override UInt16 GetInstrumentProperty_ADCBits(UInt16 specIndex)
        {
            return Module1.FTS_GetInstrumentProperty_ADCBits(specIndex);
        }

        public override float GetInstrumentProperty_MinWavenumber(UInt16 specIndex)
        {
            return Module1.FTS_GetInstrumentProperty_MinWavenumber(specIndex);
        }

        public override float GetInstrumentProperty_MaxWavenumber(UInt16 specIndex)
        {
            return Module1.FTS_GetInstrumentProperty_MaxWavenumber(specIndex);
        }

        public override double GetInstrumentProperty_ReferenceWavelength(UInt16 specIndex)
        {
            return Module1.FTS_GetInstrumentProperty_ReferenceWavelength(specIndex);
        }

        public override float Read_Pressure(UInt16 specIndex)
        {
            return Module1.FTS_GetInstrumentProperty_AtmosphericPressure(specIndex);
        }

        public override float Read_Temperature(UInt16 specIndex)
        {
            return Module1.FTS_GetInstrumentProperty_Temperature(specIndex);
        }

        public override float Read_RelativeHumidity(UInt16 specIndex)
        {
            return Module1.FTS_GetInstrumentProperty_RelativeHumidity(specIndex);
        }

        public unsafe override uint GetInstrumentNum()
        {
            // Takes no index; it dereferences the structure pointer returned by FTS_GetFTSData and
            // reads its spectrometerNum field.
            return Module1.FTS_GetFTSData()->spectrometerNum;
        }

        public override string GetSerial(UInt16 specIndex)
        {
            // A new FTSInstrument is created on every call, and its Serial result is returned.
            return new FTSInstrument(specIndex).Serial();
        }

        public override uint GetResolutionModeNum(UInt16 specIndex)
        {
            return Module1.FTS_GetInstrumentProperty_ResolutionModeNum(specIndex);
        }

        /// <summary>
        /// Like GetLastSpectrum; on success the interferogram's timestamp and gain are cached.
        /// </summary>
        public unsafe override int GetLastInterferogram(UInt16 specIndex, Spectrum spec)
        {
            Int32 error = Module1.FTS_GetLastInterferogram(specIndex, spec.GetRawData(), null);
            if (0 == error)
            {
                lastInterferogram_Date = spec.Date;
                lastInterferogram_Time = spec.Time;
                // spec may be any Spectrum subtype, but only an FTSpectrum supplies a gain. A
                // plain Spectrum therefore updates the timestamp but caches a gain of 0.0.
                FTSpectrum ftSpec = spec as FTSpectrum;
                lastInterferogramGainLevel = (null == ftSpec) ? 0.0 : ftSpec.GetGain(0);
            }
            return error;
        }

        /// <summary>
        /// The length of the last interferogram/spectrum, which the driver returns when no
        /// spectrum is passed to copy into.
        /// </summary>
        public unsafe override uint GetLastInterferogramLength(UInt16 specIndex)
        {
            // length starts at 0, so if the driver writes nothing the method returns 0; the
            // driver's return code is discarded.
            uint length = 0;
            Module1.FTS_GetLastInterferogram(specIndex, null, &length);
            return length;
        }

        public unsafe override uint GetLastSpectrumLength(UInt16 specIndex)
        {
            uint length = 0;
            Module1.FTS_GetLastSpectrum(specIndex, null, &length);
            return length;
        }

        /// <summary>
        /// On a nonzero driver result, st is left as it was, so callers see its previous values.
        /// </summary>
        public unsafe override void GetAcquisitionStatistics(UInt16 specIndex, OSADeviceStatistics st)
        {
            uint totalTimeouts, consecutiveTimeouts, interferograms;
            double time_s, data_MB;
            if (0 == Module1.FTS_GetAcquisitionStatistics(specIndex, &totalTimeouts, &consecutiveTimeouts, &interferograms, &time_s, &data_MB))
            {
                st.totalTimeoutNum = totalTimeouts;
                st.consecutiveTimeoutNum = consecutiveTimeouts;
                st.totalInterferogramsAcquired = interferograms;
                st.totalInterferogramAcquisitionTime_s = time_s;
                st.totalDataAcquired_MBytes = data_MB;
            }
        }

        public unsafe override string GetInstrumentProperty_FirmwareVersion(UInt16 specIndex)
        {
            // A 64-byte stack buffer whose first byte is zeroed, so the string is empty if the
            // driver writes nothing. new string(sbyte*) reads up to the first zero byte, so the
            // text must end within the 64 bytes passed as the size.
            sbyte* version = stackalloc sbyte[64];
            version[0] = 0;
            Module1.FTS_GetInstrumentProperty_FirmwareVersion(specIndex, version, 64);
            return new string(version);
        }

        public override DateTime GetInstrumentProperty_PowerCalibrationDate(UInt16 specIndex)
        {
            // The calibration date comes with no time of day, so 0 is passed as the time part.
            return DateTime_SpectrumFormat.ConvertToDateTime(Module1.FTS_GetInstrumentProperty_PowerCalibrationDate(specIndex), 0);
        }

        public override float GetMotorTravel(UInt16 specIndex, uint resolutionMode)
        {
            return Module1.FTS_GetInstrumentProperty_MotorTravel(specIndex, resolutionMode);
        }

        public unsafe override double GetLastWavelengthMeterValue(UInt16 specIndex)
        {
            // One FTS_GetLastWavelengthMeterResult call fills value, error, status, date and time,
            // but only value is returned. The three sibling getters repeat the call, so reading
            // all four fields takes four separate driver calls.
            double value, error; uint status, date, time;
            Module1.FTS_GetLastWavelengthMeterResult(specIndex, &value, &error, &status, &date, &time);
            return value;
        }

        public unsafe override double GetLastWavelengthMeterError(UInt16 specIndex)
        {
            double value, error; uint status, date, time;
            Module1.FTS_GetLastWavelengthMeterResult(specIndex, &value, &error, &status, &date, &time);
            return error;
        }

        public unsafe override uint GetLastWavelengthMeterStatus(UInt16 specIndex)
        {
            double value, error; uint status, date, time;
            Module1.FTS_GetLastWavelengthMeterResult(specIndex, &value, &error, &status, &date, &time);
            return status;
        }

        public unsafe override DateTime GetLastWavelengthMeterTimeStamp(UInt16 specIndex)
        {
            double value, error; uint status, date, time;
            Module1.FTS_GetLastWavelengthMeterResult(specIndex, &value, &error, &status, &date, &time);
            return DateTime_SpectrumFormat.ConvertToDateTime(date, time);
        }

        public unsafe override double GetLastCoherenceLengthValue(UInt16 specIndex)
        {
            // Same pattern as the wavelength-meter getters, using
            // FTS_GetLastCoherenceLengthResult; each getter keeps one field.
            double value, error; uint status, date, time;
            Module1.FTS_GetLastCoherenceLengthResult(specIndex, &value, &error, &status, &date, &time);
            return value;
        }

        public unsafe override double GetLastCoherenceLengthError(UInt16 specIndex)
        {
            double value, error; uint status, date, time;
            Module1.FTS_GetLastCoherenceLengthResult(specIndex, &value, &error, &status, &date, &time);
            return error;
        }

        public unsafe override uint GetLastCoherenceLengthStatus(UInt16 specIndex)
        {
            double value, error; uint status, date, time;
            Module1.FTS_GetLastCoherenceLengthResult(specIndex, &value, &error, &status, &date, &time);
            return status;
        }

        public unsafe override DateTime GetLastCoherenceLengthTimeStamp(UInt16 specIndex)
        {
            double value, error; uint status, date, time;
            Module1.FTS_GetLastCoherenceLengthResult(specIndex, &value, &error, &status, &date, &time);
            return DateTime_SpectrumFormat.ConvertToDateTime(date, time);
        }

        public unsafe override Int32 GetPowerCalibrationAt(UInt16 specIndex, float* wavenumberArray,
            float* cCoeff, UInt32 arrayLength)
        {
            return Module1.FTS_GetPowerCalibrationAt(specIndex, wavenumberArray, 
                cCoeff, (UInt32)arrayLength);
        }

        public override void RebootDevice(ushort specIndex)
        {
            Module1.FTS_RebootInstrument(specIndex);
        }


        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            DisposeHelper();
        }

        public void Dispose()
        {
            this.Dispose(true);
            // Suppressing finalization stops the finalizer from clearing the callbacks a second
            // time after an explicit Dispose.
            GC.SuppressFinalize(this);
        }

        #endregion
    }
}
