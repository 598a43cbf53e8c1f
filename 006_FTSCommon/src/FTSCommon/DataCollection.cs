/*
 * Collects traces arriving from spectrum devices into two trace collections, one for spectra and
 * one for interferograms, and raises an arrival event after each trace is registered. Per device,
 * keyed by its serial, it keeps a reused buffer for the last spectrum and the last interferogram,
 * a count of spectra received, and optionally a background spectrum. A new spectrum is fetched
 * into its buffer, background-subtracted when a background is set, counted, and then registered
 * with display units from the settings, so RegisterUserSettings must come before the first
 * spectrum.
 */
using System;
using System.Collections.Generic;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;

namespace FTSCommon
{
    #region SDK Definitions

    public class DataCollection : System.IDisposable
    {
        public TraceArrivalNotification NewSpectrumArrived;
        public TraceArrivalNotification NewInterferogramArrived;
        //  the 'active' spectrum is the one that will be displayed (default is last one that was added)
        //    active index is reset each time a new batch of scans is begun
        public TraceCollection m_inteferogramTraces;
        public TraceCollection m_spectrumTraces;

        //settings
        private UserSettings m_settings;

        //  Store last spectrum of each device connected
        private Dictionary<String, TraceData_Interferogram> lastCollectedInterferograms;
        private Dictionary<String, TraceData_Spectrum> lastCollectedSpectra;
        /// <summary>
        /// Each counter is created at 0 together with the device's spectrum buffer in
        /// GetLastSpectrum, so this map and lastCollectedSpectra hold the same serials.
        /// </summary>
        private Dictionary<String, ulong> m_collectedSpectrumNum;

        //  Background spectrum of each device with background correction enabled
        private Dictionary<String, TraceData_Spectrum> m_backgroundSpectra;

        /// <summary>
        /// Both collections get the same capacity. Background correction starts off, with its
        /// dictionary left null until some device enables it.
        /// </summary>
        public DataCollection(ushort traceNum)
        {
            m_spectrumTraces = new TraceCollection(traceNum);
            m_inteferogramTraces = new TraceCollection(traceNum);
            lastCollectedInterferograms = new Dictionary<String, TraceData_Interferogram>();
            lastCollectedSpectra = new Dictionary<String, TraceData_Spectrum>();
            m_collectedSpectrumNum = new Dictionary<String, ulong>();
            m_backgroundSpectra = null;
        }

        /// <summary>
        /// Sets each field to null after disposing it, so a second call skips both.
        /// </summary>
        void ReleaseTraces()
        {
            if (m_spectrumTraces != null)
            {
                m_spectrumTraces.Dispose();
                this.m_spectrumTraces = null;
            }

            if (m_inteferogramTraces != null)
            {
                m_inteferogramTraces.Dispose();
                m_inteferogramTraces = null;
            }
        }

        /// <summary>
        /// Colours only as many traces as both sides have. With three colours in the settings and
        /// five traces, traces 0 to 2 are coloured and 3 and 4 keep their colour.
        /// </summary>
        public void RegisterUserSettings(UserSettings uSettings)
        {
            m_settings = uSettings;
            // The traces are drawn in the colours the settings hold for them.
            for (ushort i = 0; i < Math.Min(uSettings.trace.Number, m_spectrumTraces.Count()); ++i)
            {
                m_spectrumTraces.SetColor(i, uSettings.trace[i]);
                m_inteferogramTraces.SetColor(i, uSettings.trace[i]);
            }
        }

        /// <summary>
        /// Fetches the device's last interferogram (OSA devices) into the device's interferogram,
        /// created on first use, and registers it before it raises NewInterferogramArrived. Handlers therefore already see the new trace in the
        /// collection. The returned value is the collection index cast to uint.
        /// </summary>
        public uint OnNewInterferogram(ISpectrumDevice device)
        {
            OSADevice osa = device as OSADevice;
            // For a device that is not an OSADevice, nothing is fetched, and the device's existing
            // buffer, new on first use, is registered as it stands.
            if (null != osa) osa.GetLastInterferogram(GetLastInterferogram(device));
            uint wlScanId = (uint)this.m_inteferogramTraces.RegisterNewData(GetLastInterferogram(device).GetSpectrum());

            if (null != NewInterferogramArrived)
            {
                NewInterferogramArrived(device);
            }
            return wlScanId;
        }

        /// <summary>
        /// The spectrum is corrected before it is counted or registered, so the registered data and
        /// every NewSpectrumArrived handler see the background-subtracted trace. The display units
        /// are read from m_settings, so settings must be registered first.
        /// </summary>
        public uint OnNewSpectrum(ISpectrumDevice device)
        {
            // Fetching the device's spectrum into its last spectrum also creates the device's
            // counter on first use.
            device.GetSpectrum(GetLastSpectrum(device));
            BackgroundCorrectLastSpectrum(device);

            m_collectedSpectrumNum[device.GetSerial()]++;

            Unit displayedXAxisUnit = m_settings.xAxisUnit;
            AXIS_SCALING displayedYAxisScaling = m_settings.yAxisScaling;
            AXIS_POWER_MODE displayedYAxisPower = m_settings.spectrumDisplay.yAxisPowerMode;

            SpectrumDisplaySettings spectrumDisplaySettings = m_settings.spectrumDisplay;
            // In interferogram display mode, the spectrum display settings supply their own x
            // unit. The y scaling and power mode are derived from their y unit: a log unit gives
            // LOG, and a normalised unit gives NORMALIZED.
            if (m_settings.spectrumToShow == DisplayMode.SHOW_INTERFEROGRAM)
            {// setup for displaying interferogram
                displayedXAxisUnit = spectrumDisplaySettings.m_xAxisUnit;
                displayedYAxisScaling = UnitProperties.IsLogUnit(spectrumDisplaySettings.m_yAxisUnit) ? AXIS_SCALING.LOG : AXIS_SCALING.LINEAR;
                displayedYAxisPower = UnitProperties.IsNormalizedUnit(m_settings.spectrumDisplay.m_yAxisUnit) ? AXIS_POWER_MODE.NORMALIZED : AXIS_POWER_MODE.NON_NORMALIZED;
            }

            int idx = this.m_spectrumTraces.RegisterNewData(this.GetLastSpectrum(device).GetSpectrum(), displayedXAxisUnit, displayedYAxisScaling, displayedYAxisPower);

            if (null != NewSpectrumArrived)
            {
                NewSpectrumArrived(device);
            }
            return (uint)idx;
        }

        /// <summary>
        /// Throws ArgumentException for a null device. Otherwise it returns the buffer kept for the
        /// device's serial, creating and storing one on the first call, so repeated calls return
        /// the same object. This path creates no spectrum counter.
        /// </summary>
        public TraceData_Interferogram GetLastInterferogram(ISpectrumDevice device)
        {
            TraceData_Interferogram lastInterferogram = null;
            if (null == device)
            {
                throw new System.ArgumentException("NULL device passed to DataCollection::GetLastSpectrum.");
            }

            lastInterferogram = null;
            if (lastCollectedInterferograms.TryGetValue(device.GetSerial(), out lastInterferogram))
            {
                return lastInterferogram;
            }
            else
            {
                lastInterferogram = new TraceData_Interferogram(100, false);
                lastCollectedInterferograms.Add(device.GetSerial(), lastInterferogram);
            }
            return lastInterferogram;

        }

        /// <summary>
        /// Uses the same lookup-or-create as GetLastInterferogram, but creating a spectrum buffer
        /// also starts the device's count at 0, which OnNewSpectrum needs before it increments.
        /// </summary>
        public TraceData_Spectrum GetLastSpectrum(ISpectrumDevice device)
        {
            TraceData_Spectrum lastSpectrum = null;
            if (null == device)
            {
                throw new System.ArgumentException("NULL device passed to DataCollection::GetLastSpectrum.");
            }

            lastSpectrum = null;
            string deviceId = device.GetSerial();
            if (lastCollectedSpectra.TryGetValue(deviceId, out lastSpectrum))
            {
                return lastSpectrum;
            }
            else
            {
                lastSpectrum = new TraceData_Spectrum(100, false);
                lastCollectedSpectra.Add(deviceId, lastSpectrum);
                m_collectedSpectrumNum.Add(deviceId, 0);
            }
            return lastSpectrum;

        }

        /// <summary>
        /// Enabling builds the background from the device's current last spectrum and replaces any
        /// earlier one; if no spectrum has arrived yet, it uses the newly created buffer. Disabling
        /// drops the device's background and sets the dictionary back to null once it is empty,
        /// which the other methods read as no correction for any device.
        /// </summary>
        public void EnableBackgroundCorrectionForDevice(ISpectrumDevice device, [MarshalAs(UnmanagedType.U1)] bool enable)
        {
            if (enable)
            {
                TraceData_Spectrum lastSpectrum = GetLastSpectrum(device);
                if (null == lastSpectrum)
                {
                    throw new System.ArgumentException("Background correction can only be enabled after at least one spectrum has been collected.");
                }

                if (null == m_backgroundSpectra)
                {
                    m_backgroundSpectra = new Dictionary<string, TraceData_Spectrum>();
                }

                TraceData_Spectrum newBackground = TraceData_ArrayData.Create(lastSpectrum.GetSpectrum()) as TraceData_Spectrum;
                string deviceId = device.GetSerial();
                if (m_backgroundSpectra.ContainsKey(deviceId))
                {
                    m_backgroundSpectra[deviceId] = newBackground;
                }
                else
                {
                    m_backgroundSpectra.Add(deviceId, newBackground);
                }
            }
            else if (null != m_backgroundSpectra)
            {
                m_backgroundSpectra.Remove(device.GetSerial());
                if (0 == m_backgroundSpectra.Count)
                {
                    m_backgroundSpectra = null;
                }
            }
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public bool IsEnabledBackgroundCorrection(ISpectrumDevice device)
        {
            if (null == m_backgroundSpectra)
            {
                return false;
            }

            TraceData_Spectrum background = null;
            return m_backgroundSpectra.TryGetValue(device.GetSerial(), out background);
        }

        /// <summary>
        /// Returns 0 for a device that has never delivered a spectrum.
        /// </summary>
        public ulong NumberOfCollectedSpectra(ISpectrumDevice device)
        {
            ulong brightVal = 0;
            return ((m_collectedSpectrumNum.TryGetValue(device.GetSerial(), out brightVal)) ? brightVal : 0);
        }

        /// <summary>
        /// Converts the trace in place to the units currently displayed, using the same
        /// interferogram rule as OnNewSpectrum. Without settings, nothing is converted. A
        /// conversion error is written to the console and swallowed; if it happens in the y step,
        /// the x axis has already been converted.
        /// </summary>
        private void ConvertSpectrumToDisplayedUnits(TraceData_Spectrum lastSpec)
        {
            if ((null == lastSpec) || (0 == lastSpec.GetLength()))
            {
                return;
            }

            Unit displayedXAxisUnit;
            AXIS_SCALING displayedYAxisScaling = AXIS_SCALING.LINEAR;
            AXIS_POWER_MODE displayedYAxisPower = AXIS_POWER_MODE.NON_NORMALIZED;

            UserSettings uSettings = m_settings;

            if (null != uSettings)
            {
                displayedXAxisUnit = m_settings.xAxisUnit;
                displayedYAxisScaling = m_settings.yAxisScaling;

                SpectrumDisplaySettings spectrumDisplaySettings = uSettings.spectrumDisplay;
                displayedYAxisPower = spectrumDisplaySettings.yAxisPowerMode;
                if (m_settings.spectrumToShow == DisplayMode.SHOW_INTERFEROGRAM)
                {// setup for displaying interferogram
                    displayedXAxisUnit = spectrumDisplaySettings.m_xAxisUnit;
                    displayedYAxisScaling = UnitProperties.IsLogUnit(spectrumDisplaySettings.m_yAxisUnit) ? AXIS_SCALING.LOG : AXIS_SCALING.LINEAR;
                    displayedYAxisPower = UnitProperties.IsNormalizedUnit(m_settings.spectrumDisplay.m_yAxisUnit) ? AXIS_POWER_MODE.NORMALIZED : AXIS_POWER_MODE.NON_NORMALIZED;
                }

                try
                {
                    //set the new xAxis units
                    lastSpec.ConvertXAxisDataTo(displayedXAxisUnit);

                    //get the new units.
                    Unit displayedYAxisUnit = new UnitConversions().GetEquivalentUnit(lastSpec.GetYAxisUnit(), displayedYAxisScaling, displayedYAxisPower);

                    lastSpec.ConvertYAxisDataTo(displayedYAxisUnit);
                }
                catch (System.Exception e)
                {
                    System.Console.Write(e);
                }
            }
        }

        /// <summary>
        /// Subtracts the device's stored background from its last spectrum in place, since the same
        /// trace is both input and output. When the units differ, it is the background that gets
        /// converted, and only to the displayed units. If the subtraction throws, correction is
        /// turned off for that device, so later spectra arrive uncorrected.
        /// </summary>
        private void BackgroundCorrectLastSpectrum(ISpectrumDevice device)
        {
            if (null != m_backgroundSpectra)
            {
                TraceData_Spectrum background = null;
                if (m_backgroundSpectra.TryGetValue(device.GetSerial(), out background))
                {
                    TraceData_Spectrum lastSpec = GetLastSpectrum(device);

                    if ((background.GetXAxisUnit().ToInt() != lastSpec.GetXAxisUnit().ToInt()) ||
                        (background.GetYAxisUnit().ToInt() != lastSpec.GetYAxisUnit().ToInt()))
                    {
                        ConvertSpectrumToDisplayedUnits(background);
                    }

                    FTSTraceMath.TraceMath_Subtraction_LinSpace backgroundCorrection = new FTSTraceMath.TraceMath_Subtraction_LinSpace();
                    backgroundCorrection.SetInputTrace(lastSpec);
                    backgroundCorrection.SetInputTrace2(background);
                    backgroundCorrection.SetOutputTrace(lastSpec);
                    backgroundCorrection.EnableNotify(false);
                    try
                    {
                        backgroundCorrection.DoOperation();
                    }
                    catch (System.Exception e)
                    {
                        System.Diagnostics.Debug.WriteLine("Background correction failed. Exception given was: " + e);
                        EnableBackgroundCorrectionForDevice(device, false);
                    }
                }
            }
        }

        #region IDisposable Members

        /// <summary>
        /// Both Dispose paths release only the two trace collections; the per-device buffers,
        /// counters and backgrounds are not touched.
        /// </summary>
        [HandleProcessCorruptedStateExceptions]
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            ReleaseTraces();
        }

        #region IDisposable Members

        public void Dispose()
        {
            this.Dispose(true);
            System.GC.SuppressFinalize(this);
        }

        #endregion

        #endregion
    }

    #endregion
}
