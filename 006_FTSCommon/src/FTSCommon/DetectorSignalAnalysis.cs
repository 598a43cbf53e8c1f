/*
 * Reads the detector signal of the last interferogram from the device under test into a
 * DetectorSignalData result: the peak-to-peak signal in counts and as a percent of ADC full scale,
 * its position, the interferogram time stamp, and the gain levels. RunAnalysis first checks that
 * the result and the setup exist, and then gets the device from the base class. When no device is
 * found, the result is left unchanged.
 */
using System;

namespace FTSCommon
{
    public class DetectorSignalAnalysis : SpectrumDeviceAnalysis, IAnalysisOnSpectrumDevice
    {
        public DetectorSignalData m_detectorSignal;

        #region BaseAnalysis Members

        public override System.Drawing.Image Icon { get { return null; } }

        public override string Name
        {
            get { return "Signal Analysis"; }
        }

        public override string Description
        {
            get { return "Analyzes the Amount of Incoming Light onto the Detectors"; }
        }

        public override AnalysisResult Result
        {
            get
            {
                DetectorSignalData r = m_detectorSignal;
                if (null == r)
                {// If detectorSignal is null, return a default constructed object of the appropriate type.
                    return new DetectorSignalData();
                }
                return r;
            }
            set
            {
                DetectorSignalData r = value as DetectorSignalData;
                if (null == r)// Validate
                {
                    throw new ArgumentException("Illegal type of data passed to DetectorSignalAnalysis::Result::set. Parameter type was: " + value.GetType().ToString());
                }
                m_detectorSignal = r;
            }
        }

        public override void RunAnalysis()
        {
            CheckInputToAnalysis();
            GetDeviceToTest();

            OSADevice device = m_deviceUnderTest;
            if (null != device)
            {
                UInt16 segmentDevice = device.SpecIndex;
                double detectorMaxPeakPower = m_deviceInterface.GetLastInterferogramMaxPeakToPeakSignal(segmentDevice);
                m_detectorSignal.MaxPeakToPeakSignal_counts = detectorMaxPeakPower;

                double maxPeakPosition = m_deviceInterface.GetLastInterferogramMaxPeakToPeakPosition(segmentDevice);
                m_detectorSignal.MaxPeakToPeakPosition_cm = maxPeakPosition;

                uint ADCbits = m_deviceInterface.GetInstrumentProperty_ADCBits(m_deviceUnderTest.SpecIndex);
                // ADC full scale is 2^bits − 1; with 16 bits that is 65535, so a peak-to-peak of
                // 32768 counts gives about 50.0 percent.
                Int32 maximumSignal = (1 << (int)ADCbits) - 1;
                m_detectorSignal.MaxPeakToPeakSignal_percent = ((float)detectorMaxPeakPower * 100f / (float)maximumSignal);

                DateTime iferogramTimeStamp = m_deviceInterface.GetLastInterferogramTimeStamp(m_deviceUnderTest.SpecIndex);
                m_detectorSignal.TimeStamp = iferogramTimeStamp;

                // NextGainLevel is the gain the device's gain manager holds now, while
                // LastUsedGainLevel is the gain recorded with the last interferogram, so the two
                // can differ.
                m_detectorSignal.NextGainLevel = m_deviceUnderTest.GetDeviceGainManager().CurrentGain();
                m_detectorSignal.LastUsedGainLevel = m_deviceInterface.GetLastInterferogramGainLevel(m_deviceUnderTest.SpecIndex);
                m_detectorSignal.AnalyzedDevice = GetDescriptionOfAnalyzedDevice();
            }
        }
        #endregion
        protected override void CheckInputToAnalysis()
        {
            // Both the result and the setup must be present before any device is queried.
            if ((m_detectorSignal == null) || (m_analysisSetup == null))
            {
                throw new ArgumentNullException("Missing argument to DetectorSignalAnalysis::RunAnalysis");
            }
        }
    }
}
