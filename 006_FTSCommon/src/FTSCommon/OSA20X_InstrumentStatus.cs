/*
 * Collects the latest communication code, instrument status bitmask, error code, saturation flag
 * and acquisition state, and turns them into user text and a health level for IDeviceStatus. Both
 * summaries check in the same precedence: communication problems first, then instrument bits, then
 * per-interferogram errors, with acquisition state appended only to the short string. The public
 * fields are written by outside code; the two acquisition flags are private and kept mutually
 * exclusive through their properties.
 */
using System;
using System.Linq;
using System.Text;

namespace FTSCommon
{
    public class OSA20X_InstrumentStatus : IDeviceStatus
    {
        #region Data
        /// <summary>
        /// Changed only through SingleAcquisitionRunning and ContinuousAcquisitionRunning, which
        /// clear each other.
        /// </summary>
        private bool m_fAcquiringSingleSpec;
        private bool m_fAcquiringContinouslySpec;

        // These are similar to the fields in Diagnostic Data. But this information 
        // is more volatile, meaning they have values only when an interferogram has
        // been acquired and is available for reading.

        public bool m_lastInterferogramIsSaturated;

        /// <summary>
        /// Compared against Spectrum.OSA2_ERROR_CALCSPEC_FAILED and OSA2_ERROR_IGRAM_INVALIDDATA in
        /// both summaries.
        /// </summary>
        public uint m_lastErrorReturned;
        public double m_lastGainLevelUsed;
        /// <summary>
        /// 0 means no communication problem; any other value goes through the switch in
        /// GetCommunicationStatusString.
        /// </summary>
        public uint m_communicationStatus;
        /// <summary>
        /// Bitmask of Spectrum.OSA2_INSTR_* flags; several can be set at once, and each adds its
        /// own sentence.
        /// </summary>
        public uint m_instrumentStatus;
        /// <summary>
        /// Shown only inside the internal-error message.
        /// </summary>
        public uint m_VSEStatusFlag;

        // Diagnostic information that is done in 
        // frontend
        public uint totalInterferogramsAcquired;
        public uint totalTimeoutNum;

        public double totalDataAcquired_MBytes;

        /// <summary>
        /// This is for amusement only... and is the y-intercept of the 
        /// OSA20X interferogram.
        /// </summary>
        public float lastInterferogram_Offset;

        /// <summary>
        /// This is for amusement only... and is the Apodization Power
        /// Compensation scalar that was last applied to the 
        /// OSA20X interferogram.
        /// </summary>
        public float lastInterferogram_ApodizationPowerCompensation;

        /// <summary>
        /// If generating 512 points from a 256 point iterferogram, this would be 2. 8192/16384 would be 4. 
        /// Does not make sense for 4096 points or less
        /// </summary>
        public uint lastSpectrum_ZeroFillFactorUsed;
        #endregion

        #region Construction
        public OSA20X_InstrumentStatus()
        {
            m_fAcquiringSingleSpec = false;
            m_fAcquiringContinouslySpec = false;
            m_lastErrorReturned = 0;
            // The gain starts at 1 rather than 0.
            m_lastGainLevelUsed = 1;
            m_communicationStatus = 0;
            m_instrumentStatus = 0;
            m_VSEStatusFlag = 0;

            totalInterferogramsAcquired = 0;
            totalTimeoutNum = 0;
            totalDataAcquired_MBytes = 0;

            // lastSpectrum_ZeroFillFactorUsed and m_lastInterferogramIsSaturated are not set here
            // and keep their defaults of 0 and false.
            lastInterferogram_ApodizationPowerCompensation = 0;
            lastInterferogram_Offset = 0;

        }
        #endregion

        #region IDeviceStatus implementations

        public virtual string GetShortStatusString()
        {
            StringBuilder s = new StringBuilder();

            // A communication problem hides everything else, including the acquisition state.
            if( m_communicationStatus != 0 )
            {
                return GetCommunicationStatusString();
            }

            if( m_instrumentStatus != 0 )
            {
                // Serious bits return the instrument text alone; milder ones lead the message, and
                // the rest is appended after them.
                if( IsSeriousInstrumentStatus( m_instrumentStatus ) )
                {
                    return GetInstrumentStatusString();
                }
                else
                {
                    s.AppendFormat( GetInstrumentStatusString() );
                }
            }

            // At most one of these is added, and saturation wins over the two error codes.
            if( m_lastInterferogramIsSaturated )
            {
                s.AppendFormat( "Interferogram is saturated!! " );
            }
            else if( m_lastErrorReturned == Spectrum.OSA2_ERROR_CALCSPEC_FAILED )
            {
                s.AppendFormat( "Failed to calculate spectrum!! " );
            }
            else if( m_lastErrorReturned == Spectrum.OSA2_ERROR_IGRAM_INVALIDDATA )
            {
                s.AppendFormat( "Interferogram contains invalid data!! " );
            }

            // Both running flags give the same text; "Acquisition Halted" shows only when neither
            // is set.
            if( m_fAcquiringContinouslySpec )
            {
                s.AppendFormat( "Acquiring..." );
            }
            else if( m_fAcquiringSingleSpec )
            {
                s.AppendFormat( "Acquiring..." );
            }
            else
            {
                s.AppendFormat( "Acquisition Halted" );
            }

            return s.ToString();
        }

        public string GetInstrumentStatusString()
        {
            if( m_instrumentStatus == 0 )
            {
                return "OK";
            }

            StringBuilder s = new StringBuilder();

            // Each set bit appends its sentence in this fixed order, so a status with two bits
            // produces both sentences joined.
            if( ( m_instrumentStatus & Spectrum.OSA2_INSTR_INTERNAL_ERROR ) != 0 )
            {
                s.AppendFormat( "Internal instrument Error! VSE = {0:D}", m_VSEStatusFlag );
            }
            if( ( m_instrumentStatus & Spectrum.OSA2_INSTR_DIAG_SIGNAL ) != 0 )
            {
                s.Append( "Reference Error.  " );
            }
            if( ( m_instrumentStatus & Spectrum.OSA2_INSTR_DIAG_WARMUP ) != 0 )
            {
                s.Append( "Instrument Warming Up, Please Wait.  " );
            }
            if( ( m_instrumentStatus & Spectrum.OSA2_INSTR_MTR_SIGNAL_TIMEOUT ) != 0 )
            {
                s.Append( "Timeout in Motor Signal. Possible Motor Failure.  " );
            }
            if( ( m_instrumentStatus & Spectrum.OSA2_INSTR_DIAG_TEMP ) != 0 )
            {
                s.Append( "Detector Temperature Too High.  " );
            }

            // Two different errors can occur in this case. Putting a space, since
            // there isn't a case when both can be answered by the FTS.
            if( ( m_instrumentStatus & Spectrum.OSA2_INSTR_DIAG_PAIR ) != 0 )
            {
                s.Append( " " );
            }
            if( ( m_instrumentStatus & Spectrum.OSA2_INSTR_DIAG_LOW ) != 0 )
            {
                s.Append( "Reference Low.  " );
            }
            if( ( m_instrumentStatus & Spectrum.OSA2_INSTR_DIAG_HIGH ) != 0 )
            {
                s.Append( "Reference High.  " );
            }
            if( ( m_instrumentStatus & Spectrum.OSA2_INSTR_DIAG_REFWARMUP ) != 0 )
            {
                s.Append( "Reference warming up.  " );
            }
            if( ( m_instrumentStatus & Spectrum.OSA_INSTRSTS_INVALIDDATA ) != 0 )
            {
                s.Append( "Invalid Data.  " );
            }

            // Bits that are set but match none of the checks above print as the raw number.
            if( s.Length == 0 )
            {
                s.AppendFormat( "Unknown instrument status: {0:D}.", m_instrumentStatus );
            }

            return s.ToString();
        }

        public string GetCommunicationStatusString()
        {
            switch( m_communicationStatus )
            {
                case Spectrum.OSA_CONNECTED:
                    return "Ok.";
                case Spectrum.COMMSTATUS_NOTOPENFORCOMMUNICATION:
                    return "Communication not opened.";
                case Spectrum.COMMSTATUS_UNPLUGGED:
                    return "Spectrometer unplugged.";
                case Spectrum.OSA2_COMMSTATUS_ERROR_COMMFAIL:
                    return "Communication failure with spectrometer.";
                // Codes outside the four known ones are printed as numbers.
                default:
                    return String.Format( "Communication problem with unknown error status: {0:D}", m_communicationStatus );
            }
        }

        public virtual DeviceHealthLevel GetDeviceStatusLevel()
        {
            if( m_communicationStatus != 0 )
            {
                // Only these three failure codes return Error here; any other nonzero code falls
                // through to the instrument checks.
                switch( m_communicationStatus )
                {
                    case Spectrum.COMMSTATUS_NOTOPENFORCOMMUNICATION:
                        return DeviceHealthLevel.Error;
                    case Spectrum.COMMSTATUS_UNPLUGGED:
                        return DeviceHealthLevel.Error;
                    case Spectrum.OSA2_COMMSTATUS_ERROR_COMMFAIL:
                        return DeviceHealthLevel.Error;
                }
            }

            if( m_instrumentStatus != 0 )
            {
                // The first matching bit decides, in this order: internal error, reference signal
                // and motor timeout give Error; reference low, reference high and temperature give
                // Warning.
                if( ( m_instrumentStatus & Spectrum.OSA2_INSTR_INTERNAL_ERROR ) != 0 )
                {
                    return DeviceHealthLevel.Error;
                }
                else if( ( m_instrumentStatus & Spectrum.OSA2_INSTR_DIAG_SIGNAL ) != 0 )
                {
                    return DeviceHealthLevel.Error;
                }
                else if( ( m_instrumentStatus & Spectrum.OSA2_INSTR_MTR_SIGNAL_TIMEOUT ) != 0 )
                {
                    return DeviceHealthLevel.Error;
                }
                else if( ( m_instrumentStatus & Spectrum.OSA2_INSTR_DIAG_LOW ) != 0 )
                {
                    return DeviceHealthLevel.Warning;
                }
                else if( ( m_instrumentStatus & Spectrum.OSA2_INSTR_DIAG_HIGH ) != 0 )
                {
                    return DeviceHealthLevel.Warning;
                }
                else if( ( m_instrumentStatus & Spectrum.OSA2_INSTR_DIAG_TEMP ) != 0 )
                {
                    return DeviceHealthLevel.Warning;
                }
                else if( ( m_instrumentStatus & Spectrum.OSA2_INSTR_DIAG_REFWARMUP ) != 0 )
                {
                    // With none of the bits above set, reference warm-up returns Good at once and
                    // skips the saturation and error-code checks; the warm-up and invalid-data
                    // bits are not tested and fall through.
                    return DeviceHealthLevel.Good;
                }
            }

            // Saturation and a failed calculation rate Warning; invalid interferogram data rates
            // Error.
            if( m_lastInterferogramIsSaturated )
            {
                return DeviceHealthLevel.Warning;
            }
            else if( m_lastErrorReturned == Spectrum.OSA2_ERROR_CALCSPEC_FAILED )
            {
                return DeviceHealthLevel.Warning;
            }
            else if( m_lastErrorReturned == Spectrum.OSA2_ERROR_IGRAM_INVALIDDATA )
            {
                return DeviceHealthLevel.Error;
            }

            return DeviceHealthLevel.Good;
        }
        #endregion

        #region Properties

        public bool SingleAcquisitionRunning
        {
            get
            {
                return m_fAcquiringSingleSpec;
            }
            set
            {
                m_fAcquiringSingleSpec = value;
                // Starting a single acquisition clears the continuous flag; setting false leaves
                // the other flag as it is.
                if( value == true )
                {
                    m_fAcquiringContinouslySpec = false;
                }
            }
        }

        public bool ContinuousAcquisitionRunning
        {
            get
            {
                return m_fAcquiringContinouslySpec;
            }
            set
            {
                m_fAcquiringContinouslySpec = value;
                if( value == true )
                {
                    m_fAcquiringSingleSpec = false;
                }
            }
        }
        #endregion

        #region Local use
        private bool IsSeriousInstrumentStatus( uint status )
        {
            // Internal error, reference signal, instrument warm-up and motor timeout count as
            // serious; the result is computed from m_instrumentStatus.
            return ( ( m_instrumentStatus & Spectrum.OSA2_INSTR_INTERNAL_ERROR ) != 0 ) ||
                ( ( m_instrumentStatus & Spectrum.OSA2_INSTR_DIAG_SIGNAL ) != 0 ) ||
                ( ( m_instrumentStatus & Spectrum.OSA2_INSTR_DIAG_WARMUP ) != 0 ) ||
                ( ( m_instrumentStatus & Spectrum.OSA2_INSTR_MTR_SIGNAL_TIMEOUT ) != 0 );
        }
        #endregion

    }
}
