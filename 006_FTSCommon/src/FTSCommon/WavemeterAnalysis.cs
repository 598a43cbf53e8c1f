/*
 * Turns the device's last wavelength-meter reading, given in inverse vacuum meters, into a
 * WavemeterData result in the spectrum's current x unit. RunAnalysis rejects readings whose error
 * is more than a tenth of the value, and stores a usable reading either directly or through a
 * moving average. A failed reading updates only the status, unless no average exists yet. The
 * history and the full-window average are kept in wavenumber and converted into the display unit
 * when needed, and the error is converted by taking the half span of value ± error.
 */
using System;
using System.Drawing;
using TLSUtils = FTSCommon;

namespace FTSCommon
{
    public class WavemeterAnalysis : SpectrumDeviceAnalysis, IAnalysisOnSpectrumDevice
    {
        override public System.String Name { get { return "Wavelength Meter Analysis"; } }
        override public System.Drawing.Image Icon { get { return null; } }
        override public System.String Description { get { return "Analyzes the Interferogram from a Narrow Band Source for Accurate Determination of Center Wavelength"; } }


        /// <summary>
        /// Must be set before RunAnalysis, which throws if it is null. It carries the average, the
        /// count and the wavenumber history between runs.
        /// </summary>
        public WavemeterData m_wavemeterData = null;
        WavemeterAnalysisSettings m_wavemeterSettings = null;

        override public AnalysisResult Result
        {
            get
            {
                WavemeterData result = m_wavemeterData;
                if (null == result)
                {
                    return new WavemeterData();
                }
                else
                {
                    return result;
                }
            }
            set
            {
                WavemeterData result = value as WavemeterData;
                if (null == result)
                {
                    throw new System.ArgumentException("Illegal type of data passed to WavemeterAnalysis::Result::set. Parameter type was: " + value.GetType().ToString());
                }
                else
                {
                    m_wavemeterData = result;
                }
            }
        }

        override public void RunAnalysis()
        {
            CheckInputToAnalysis();
            GetDeviceToTest();
            if (m_deviceUnderTest != null)
            {
                m_wavemeterSettings = m_settings.m_analysisSettings[typeof(WavemeterAnalysis)] as WavemeterAnalysisSettings;

                // Switches the stored result to the current spectrum x unit before any new value
                // is written.
                SetUnitOfWavemeterdata();

                double newValue = m_deviceInterface.GetLastWavelengthMeterValue(m_deviceUnderTest.SpecIndex);
                double newValueErr = m_deviceInterface.GetLastWavelengthMeterError(m_deviceUnderTest.SpecIndex);
                uint wMeterStatus = m_deviceInterface.GetLastWavelengthMeterStatus(m_deviceUnderTest.SpecIndex);
                System.DateTime timeStamp = m_deviceInterface.GetLastWavelengthMeterTimeStamp(m_deviceUnderTest.SpecIndex);

                m_wavemeterData.AnalyzedDevice = GetDescriptionOfAnalyzedDevice();

                // Rejection threshold is 10 %: a value of 650000 with error 70000 exceeds 65000,
                // so it becomes -1 with status 0x116. A non-positive value falls through with the
                // device's own status.
                if (newValue > 0 && newValueErr > newValue * 0.1)
                {
                    newValue = -1;
                    wMeterStatus = 0x116;
                }
                else if (newValue <= 0)
                {
                }
                else
                {
                    Unit currUnit = m_settings.SpectrumXAxisUnit;
                    TLSUtils.AtmosphericEnvironment env = new AtmosphericEnvironment();
                    // Converts the reading from inverse vacuum meters into the spectrum's x unit,
                    // using a newly constructed AtmosphericEnvironment.
                    double value_SpectrumXAxisUnit = currUnit.ConvertValueTo(newValue, new Unit_Wavenumber_InverseVacuumMeters(), env);
                    double valueErr = ConvertWavenumberErrorTo(m_settings.SpectrumXAxisUnit, newValue, newValueErr);

                    // Both the converted value and the raw wavenumber are passed on; the history
                    // stores only the wavenumber.
                    if (m_wavemeterSettings.averageNum <= 1)
                    {
                        SetData_NoAverage(value_SpectrumXAxisUnit, valueErr, newValue, newValueErr, timeStamp, 0);
                    }
                    else
                    {
                        SetData_Average(value_SpectrumXAxisUnit, valueErr, newValue, newValueErr, timeStamp, 0);
                    }

                    // Returning here keeps a usable reading out of the failure handling below.
                    return;
                }

                // While averaging is on and a sample exists, a failed reading keeps the average
                // and only records the status.
                if (m_wavemeterSettings.averageNum > 1 && m_wavemeterData.averageNum >= 1)
                {
                    m_wavemeterData.errorFlag = wMeterStatus;
                }
                else
                {
                    SetData_NoAverage(-1, 0, newValue, newValueErr, timeStamp, wMeterStatus);
                    // The failed reading is stored but its count is set to 0. The next averaged
                    // reading then discards the history that holds it.
                    m_wavemeterData.averageNum = 0;
                }
            }
        }

        /// <summary>
        /// All three inputs are required, including a result object supplied by the caller.
        /// </summary>
        protected override void CheckInputToAnalysis()
        {
            if (m_wavemeterData == null || m_settings == null || m_analysisSetup == null)
            {
                throw new System.ArgumentNullException("Missing argument to WavemeterAnalysis::RunAnalysis");
            }
        }

        private void SetUnitOfWavemeterdata()
        {
            Unit currUnit = m_settings.SpectrumXAxisUnit;

            // Unit codes are compared so that a result already in the right unit is not converted
            // again.
            if (m_wavemeterData.xAxisUnit.ToInt() != currUnit.ToInt())
            {
                m_wavemeterData.SetXAxisUnit(m_settings.SpectrumXAxisUnit);
            }
        }

        /// <summary>
        /// Moving average over averageNum readings. While the window fills, both the display-unit
        /// value and the wavenumber are weighed in. Once it is full, the wavenumber average is
        /// updated and the display value is converted from it.
        /// </summary>
        private void SetData_Average(double newValue, double newValueErr, double wavenr, double wavenrError, System.DateTime timeStamp, uint errorFlag)
        {
            uint histSize = m_wavemeterData.averageNum;
            // If the window setting was lowered, RebuildHistory trims the history, after which the
            // full-window branch applies.
            if (histSize > m_wavemeterSettings.averageNum)
            {
                RebuildHistory();
            }
            else if (histSize == 0 && m_wavemeterData.history_wavenumberValues.values.Count > 0)
            {
                m_wavemeterData.history_wavenumberValues = new ValueHistory();
            }

            if (m_wavemeterData.averageNum < m_wavemeterSettings.averageNum)
            {
                double averageNumber = m_wavemeterData.averageNum + 1;
                // Fill phase: averageNumber is the new count, and the display-unit value and its
                // error are averaged directly in that unit.
                m_wavemeterData.value = WeighInNewValue(m_wavemeterData.value, newValue, averageNumber);
                m_wavemeterData.valueError = WeighInNewValue(m_wavemeterData.valueError, newValueErr, averageNumber);
                m_wavemeterData.averageNum = (uint)System.Math.Round(averageNumber);

                // The wavenumber average is kept in parallel so that the full-window branch can
                // remove the oldest reading in the same unit the history uses.
                m_wavemeterData.value_wavenumber = WeighInNewValue(m_wavemeterData.value_wavenumber, wavenr, averageNumber);
                m_wavemeterData.valueError_wavenumber = WeighInNewValue(m_wavemeterData.valueError_wavenumber, wavenrError, averageNumber);
                m_wavemeterData.errorFlag = errorFlag;
            }
            else if (m_wavemeterData.averageNum == m_wavemeterSettings.averageNum)
            {
                double prevStoredWavenumberValue = m_wavemeterData.history_wavenumberValues.values.First.Value;
                double prevStoredWavenumberError = m_wavemeterData.history_wavenumberValues.errors.First.Value;

                // Swaps out the oldest wavenumber: for the window 1, 2, 3 (average 2) and a new
                // reading of 6, the average becomes 2 + (6 - 1) / 3 = 3.667.
                m_wavemeterData.value_wavenumber += (wavenr - prevStoredWavenumberValue) / m_wavemeterData.averageNum;
                m_wavemeterData.valueError_wavenumber += (wavenrError - prevStoredWavenumberError) / m_wavemeterData.averageNum;

                double convValue = m_wavemeterData.value_wavenumber;

                TLSUtils.Unit currUnit = m_settings.SpectrumXAxisUnit;
                TLSUtils.AtmosphericEnvironment env = new AtmosphericEnvironment();

                // In the full window, the display value is derived from the wavenumber average
                // rather than averaged in the display unit.
                m_wavemeterData.value = currUnit.ConvertValueTo(convValue, new Unit_Wavenumber_InverseVacuumMeters(), env);

                m_wavemeterData.valueError = ConvertWavenumberErrorTo(m_settings.SpectrumXAxisUnit, m_wavemeterData.value_wavenumber, m_wavemeterData.valueError_wavenumber);
                m_wavemeterData.history_wavenumberValues.values.RemoveFirst();
                m_wavemeterData.history_wavenumberValues.errors.RemoveFirst();
            }

            // Appending after the removal keeps the history length equal to averageNum once the
            // window is full.
            m_wavemeterData.history_wavenumberValues.AppendValue(wavenr, wavenrError);

            m_wavemeterData.TimeStamp = timeStamp;
        }

        /// <summary>
        /// Stores a single reading as value, wavenumber and status with a count of 1, and the
        /// history holds just this wavenumber.
        /// </summary>
        private void SetData_NoAverage(double newValue, double newValueErr, double wavenr, double wavenrError, System.DateTime timeStamp, uint errorFlag)
        {
            m_wavemeterData.value = (double)newValue;
            m_wavemeterData.valueError = (double)newValueErr;
            m_wavemeterData.averageNum = (uint)1;

            m_wavemeterData.value_wavenumber = wavenr;
            m_wavemeterData.valueError_wavenumber = wavenrError;
            m_wavemeterData.errorFlag = errorFlag;

            // The history holds only this reading so that it matches the sample count of 1.
            m_wavemeterData.history_wavenumberValues = new ValueHistory();
            m_wavemeterData.history_wavenumberValues.AppendValue(wavenr, wavenrError);

            m_wavemeterData.TimeStamp = timeStamp;
        }

        /// <summary>
        /// Trims the history to the configured window, recomputes the wavenumber average and error
        /// from it, and then converts both into the display unit.
        /// </summary>
        private void RebuildHistory()
        {
            m_wavemeterData.history_wavenumberValues.RebuildList(m_wavemeterSettings.averageNum);
            m_wavemeterData.value_wavenumber = m_wavemeterData.history_wavenumberValues.GetAverageValue();
            m_wavemeterData.valueError_wavenumber = m_wavemeterData.history_wavenumberValues.GetAverageError();

            m_wavemeterData.averageNum = m_wavemeterSettings.averageNum;

            double convValue = m_wavemeterData.value_wavenumber;

            Unit currUnit = m_settings.SpectrumXAxisUnit;
            TLSUtils.AtmosphericEnvironment env = new AtmosphericEnvironment();

            m_wavemeterData.value = currUnit.ConvertValueTo(convValue, new Unit_Wavenumber_InverseVacuumMeters(), env);

            m_wavemeterData.valueError = ConvertWavenumberErrorTo(m_settings.SpectrumXAxisUnit, m_wavemeterData.value_wavenumber, m_wavemeterData.valueError_wavenumber);
        }

        /// <summary>
        /// Converts a wavenumber into the given unit with a newly constructed environment, the same
        /// conversion that is written out inline elsewhere.
        /// </summary>
        private double ConvertWavenumberValueTo(Unit SpectrumXAxisUnit, double value_wavenumber)
        {
            TLSUtils.AtmosphericEnvironment env = new AtmosphericEnvironment();
            return SpectrumXAxisUnit.ConvertValueTo(value_wavenumber, new Unit_Wavenumber_InverseVacuumMeters(), env);
        }

        /// <summary>
        /// The error is carried over by converting value - error and value + error and taking half
        /// the distance between them. This also covers units in which the conversion is not linear.
        /// </summary>
        private double ConvertWavenumberErrorTo(Unit SpectrumXAxisUnit, double value_wavenumber, double valueError_wavenumber)
        {
            TLSUtils.AtmosphericEnvironment env = new AtmosphericEnvironment();
            double convValue = SpectrumXAxisUnit.ConvertValueTo(value_wavenumber - valueError_wavenumber, new Unit_Wavenumber_InverseVacuumMeters(), env);
            double convValue2 = SpectrumXAxisUnit.ConvertValueTo(value_wavenumber + valueError_wavenumber, new Unit_Wavenumber_InverseVacuumMeters(), env);
            // Abs is needed because a conversion that reverses order makes convValue2 smaller than
            // convValue.
            return System.Math.Abs(convValue2 - convValue) * 0.5;
        }
    }
}
