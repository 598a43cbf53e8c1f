namespace FTSCommon
{
    public class AtmosphericEnvironment
    {
        // ISO5011
        public double temperature_c;
        public double pressure_hPa;
        public double relHum;

        /// <summary>
        /// Atmospheric state as indicated by a device. Default values used if device is null.
        /// </summary>
        /// <param name="A_0">Device to query.</param>
        public AtmosphericEnvironment( DeviceManager A_0 )
        {
            if ( null == A_0 )
            {
                SetTo_ISO5011();
            }
            else
            {
                // A device that cannot report environment gives defaults, the same as a null
                // manager.
                IEnvironmentMeasuringDevice device = A_0.GetActiveISpectrumDevice() as IEnvironmentMeasuringDevice;
                if ( null != device )
                {
                    temperature_c = device.CurrentTemperature;
                    pressure_hPa = device.CurrentPressure;
                    relHum = device.CurrentRelativeHumidity;
                }
                else
                {
                    SetTo_ISO5011();
                }
            }
        }

        /// <summary>
        /// Atmospheric state according to a trace, or default values (ISO5011) if the trace is null
        /// </summary>
        /// <param name="A_0">Trace to query</param>
        public AtmosphericEnvironment( ISpectrum A_0 )
        {
            if ( null != A_0 )
            {
                // A missing sensor falls back to that value's default alone; the others still come
                // from the trace.
                temperature_c = (A_0.HasTemperatureSensor) ? A_0.Temperature : 20.0;
                pressure_hPa = (A_0.HasPressureSensor) ? A_0.Pressure : 1013.0;
                // Humidity defaults to 0.5, so it reads as a fraction even though the
                // four-argument constructor calls it percent.
                relHum = (A_0.HasHumiditySensor) ? A_0.RelativeHumidity : 0.5;
            }
            else
            {
                SetTo_ISO5011();
            }
        }

        /// <summary>
        /// Get atmospheric conditions as indicated by a sensor. Will use default ISO5011 
        /// values if device is null.
        /// </summary>
        /// <param name="A_0">Sensor to query.</param>
        public AtmosphericEnvironment( IEnvironmentMeasuringDevice A_0 )
        {
            if ( null != A_0 )
            {
                temperature_c = A_0.CurrentTemperature;
                pressure_hPa = A_0.CurrentPressure;
                relHum = A_0.CurrentRelativeHumidity;
            }
            else
            {
                SetTo_ISO5011();
            }
        }

        /// <summary>
        /// Set the atmospheric state.
        /// </summary>
        /// <param name="p">Desired pressure in hPa.</param>
        /// <param name="t">Desired temperature in Celcius.</param>
        /// <param name="rh">Relative humidity in percent.</param>
        public AtmosphericEnvironment( double p, double t, double rh )
        {
            temperature_c = t;
            pressure_hPa = p;
            relHum = rh;
        }

        /// <summary>
        /// Copy-ish constructor.
        /// </summary>
        /// <param name="A_0">AtmosphericEnvironment object to duplicate.</param>
        public AtmosphericEnvironment( AtmosphericEnvironment A_0 )
        {
            if ( null != A_0 )
            {
                temperature_c = A_0.temperature_c;
                pressure_hPa = A_0.pressure_hPa;
                relHum = A_0.relHum;
            }
            else
            {
                SetTo_ISO5011();
            }
        }

        public AtmosphericEnvironment()
        {
            // Defaults to ISO5011 Measuring environment.
            SetTo_ISO5011();
        }

        /// <summary>
        /// Calling this overwrites all three fields, including humidity, which becomes 0.
        /// </summary>
        public void SetTo_STP_IUPAC()
        {
            temperature_c = 0.0;    // ISO5011 and IUPAC 1998 STP temperature
            pressure_hPa = 1000;    // "Higher pressure measuring environment"
            relHum = 0.0;
        }
        public void SetTo_ISO5011()
        {
            temperature_c = 20.0;   // ISO5011
            pressure_hPa = 1013;    // ISO5011 & IUPAC 1997 NTP pressure
            relHum = 0.5;           // ISO5011
        }
    }
}
