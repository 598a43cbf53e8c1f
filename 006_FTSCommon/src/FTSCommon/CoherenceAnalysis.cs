/*
 * Turns the device's last coherence-length reading into a CoherenceLengthData result that persists
 * across calls. RunAnalysis reads value, error, status and time stamp for the device under test
 * and sorts each reading into one of three cases: a reading with too large an error is rejected, a
 * usable reading is stored directly or averaged, and a failed reading updates only the status.
 * SetData_Average keeps a moving average over a window of averageNum readings, backed by a history
 * list, and RebuildHistory shrinks that window when the setting drops. m_coherenceData carries the
 * count, the average and the history from one run to the next.
 */
using System;
using System.Drawing;
using TLSUtils = FTSCommon;

namespace FTSCommon
{
    public class CoherenceAnalysis : SpectrumDeviceAnalysis, IAnalysisOnSpectrumDevice
    {
        override public System.String Name { get { return "Coherence Length Analysis"; } }
        override public System.Drawing.Image Icon { get { return null; } }
        override public System.String Description { get { return "Estimates the Coherence Length of a Source by Analyzing the Interferogram"; } }


        /// <summary>
        /// Kept between runs: it holds the running average, the sample count and the history of raw
        /// readings that the averaging steps use.
        /// </summary>
        public CoherenceLengthData m_coherenceData = null;
        CoherenceAnalysisSettings m_coherenceSettings = null;

        /// <summary>
        /// The getter returns a new empty result when none exists yet, without storing it. The
        /// setter accepts only CoherenceLengthData and throws for any other type.
        /// </summary>
        override public AnalysisResult Result
        {
            get
            {
                CoherenceLengthData result = m_coherenceData;
                if (null == result)
                {
                    return new CoherenceLengthData();
                }
                else
                {
                    return result;
                }
            }
            set
            {
                CoherenceLengthData result = value as CoherenceLengthData;
                if (null == result)
                {
                    throw new System.ArgumentException("Illegal type of data passed to CoherenceAnalysis::Result::set. Parameter type was: " + value.GetType().ToString());
                }
                else
                {
                    m_coherenceData = result;
                }
            }
        }

        override public void RunAnalysis()
        {
            // Unlike the wavemeter analysis, a missing result object is not an error here; it is
            // created on first use.
            CheckInputToAnalysis();
            if (m_coherenceData == null)
            {
                m_coherenceData = new CoherenceLengthData();
            }

            GetDeviceToTest();
            if (m_deviceUnderTest != null)
            {
                // The settings are looked up on every run, so a changed averageNum takes effect on
                // the next call.
                m_coherenceSettings = m_settings.m_analysisSettings[typeof(CoherenceAnalysis)] as CoherenceAnalysisSettings;

                m_coherenceData.AnalyzedDevice = GetDescriptionOfAnalyzedDevice();

                double newValue = m_deviceInterface.GetLastCoherenceLengthValue(m_deviceUnderTest.SpecIndex);
                uint errorFlag;
                double newValueErr = m_deviceInterface.GetLastCoherenceLengthError(m_deviceUnderTest.SpecIndex);
                errorFlag = m_deviceInterface.GetLastCoherenceLengthStatus(m_deviceUnderTest.SpecIndex);
                System.DateTime timeStamp = m_deviceInterface.GetLastCoherenceLengthTimeStamp(m_deviceUnderTest.SpecIndex);

                // A reading is rejected when its error is more than half its value: 2.0 cm with
                // error 1.2 exceeds 1.0, so it becomes -1 with status 0x116. A non-positive value
                // falls through with the device's own status, and so does a positive value that
                // carries status 0x116.
                if (newValue > 0 && newValueErr > newValue * 0.5)
                {
                    newValue = -1;
                    errorFlag = 0x116;
                }
                else if (newValue <= 0)
                {
                }
                else if (errorFlag != 0x116) // We are only interested in valid error flag values
                {
                    // A usable reading clears limitedByInterferometer and is stored with status 0,
                    // ignoring the status the device reported.
                    m_coherenceData.limitedByInterferometer = false;
                    
                    if (m_coherenceSettings.averageNum <= 1)
                    {
                        SetData_NoAverage(newValue, newValueErr, timeStamp, 0);
                    }
                    else
                    {
                        SetData_Average(newValue, newValueErr, timeStamp, 0);
                    }
                    // Returning here keeps a good reading out of the failure handling below.
                    return;
                }

                // While averaging is on and at least one sample exists, a failed reading leaves
                // the average untouched and only records the status.
                if (m_coherenceSettings.averageNum > 1 && m_coherenceData.averageNum >= 1)
                {
                    m_coherenceData.errorFlag = errorFlag;
                    m_coherenceData.limitedByInterferometer = true;
                }
                else
                {
                    SetData_NoAverage(newValue, newValueErr, timeStamp, errorFlag);
                    // The failed reading is stored but its count is set to 0. The next averaged
                    // reading therefore sees an empty count with a non-empty history and discards
                    // that history.
                    m_coherenceData.averageNum = 0;
                    m_coherenceData.limitedByInterferometer = true;
                }
            }
        }

        protected override void CheckInputToAnalysis()
        {
            if (m_settings == null || m_analysisSetup == null)
            {
                throw new System.ArgumentNullException("Error in input to CoherenceAnalysis::RunAnalysis");
            }
        }

        /// <summary>
        /// Keeps a moving average over the last averageNum readings, with the count, average and
        /// history held in m_coherenceData. While filling, each reading is weighed into the
        /// average; once the window is full, the oldest reading is swapped out.
        /// </summary>
        private void SetData_Average(double newValue, double newValueErr, System.DateTime timeStamp, uint errorFlag)
        {
            uint histSize = m_coherenceData.averageNum;
            // If the window setting was lowered, for example from 10 to 4, the history is cut down
            // and the average recomputed, and the full-window branch below then applies.
            if (histSize > m_coherenceSettings.averageNum)
            {
                RebuildHistory();
            }
            else if (histSize == 0 && m_coherenceData.history_length_cm.values.Count > 0)
            {
                m_coherenceData.history_length_cm = new ValueHistory();
            }

            // Fill phase: averageNumber is the new sample count, so a third reading is weighed in
            // with 3.
            if (m_coherenceData.averageNum < m_coherenceSettings.averageNum)
            {
                double averageNumber = m_coherenceData.averageNum + 1;
                m_coherenceData.value_cm = WeighInNewValue(m_coherenceData.value_cm, newValue, averageNumber);
                m_coherenceData.valueError_cm = WeighInNewValue(m_coherenceData.valueError_cm, newValueErr, averageNumber);
                m_coherenceData.averageNum = (uint)Math.Round(averageNumber);
                m_coherenceData.errorFlag = (uint)errorFlag;
            }
            else if (m_coherenceData.averageNum == m_coherenceSettings.averageNum)
            {
                // Full window: the oldest entry is replaced arithmetically. For the window 1, 2, 3
                // (average 2) and a new reading of 6, the average becomes 2 + (6 - 1) / 3 = 3.667,
                // which equals (2 + 3 + 6) / 3.
                double prevStoredValue = m_coherenceData.history_length_cm.values.First.Value;
                double prevStoredError = m_coherenceData.history_length_cm.errors.First.Value;

                m_coherenceData.value_cm += (newValue - prevStoredValue) / m_coherenceData.averageNum;
                m_coherenceData.valueError_cm += (newValueErr - prevStoredError) / m_coherenceData.averageNum;
                m_coherenceData.history_length_cm.values.RemoveFirst();
                m_coherenceData.history_length_cm.errors.RemoveFirst();
            }

            // Appending after the removal keeps the history length equal to averageNum once the
            // window is full.
            m_coherenceData.history_length_cm.AppendValue(newValue, newValueErr);

            m_coherenceData.TimeStamp = timeStamp;
        }

        private void SetData_NoAverage(double newValue, double newValueErr, System.DateTime timeStamp, uint errorFlag)
        {
            m_coherenceData.value_cm = (double)newValue;
            m_coherenceData.valueError_cm = (double)newValueErr;
            m_coherenceData.averageNum = (uint)1;
            m_coherenceData.errorFlag = (uint)errorFlag;

            // The history holds only this reading so that it matches the sample count of 1.
            m_coherenceData.history_length_cm = new ValueHistory();
            m_coherenceData.history_length_cm.AppendValue(newValue, newValueErr);

            m_coherenceData.TimeStamp = timeStamp;
        }

        /// <summary>
        /// Trims the history to the configured window, then recomputes the average and its error
        /// from what is left, so value, history and count agree again.
        /// </summary>
        private void RebuildHistory()
        {
            m_coherenceData.history_length_cm.RebuildList(m_coherenceSettings.averageNum);
            m_coherenceData.value_cm = m_coherenceData.history_length_cm.GetAverageValue();
            m_coherenceData.valueError_cm = m_coherenceData.history_length_cm.GetAverageError();
            m_coherenceData.averageNum = m_coherenceSettings.averageNum;
        }

    }
}
