/*
 * Saves and restores the acquisition settings of a list of OSA devices as XML. GetConfiguration
 * reads each device's current options from the driver and writes them under an element named after
 * the device's encoded serial. SetConfiguration finds each device's element by the same encoded
 * serial, applies each child setting that is present and parses, and logs each attempt to the
 * console. SetDeviceList must be called first, because both methods enumerate the stored list. The
 * element names written by GetConfiguration must match the retriever strings used when loading, or
 * a saved configuration will not load back.
 */
using System;
using System.Runtime.CompilerServices;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Linq;

namespace FTSCommon
{
    public class OSADevicePluginSettings
    {

        /// <summary>
        /// Null until SetDeviceList is called. The caller's list object itself is stored, so the
        /// caller's later additions or removals are seen here.
        /// </summary>
        private List<OSADevice> m_OSADevices;


        public OSADevicePluginSettings()
        {
            m_OSADevices = null;
        }

        public void SetDeviceList(List<OSADevice> devices)
        {
            m_OSADevices = devices;
        }

        public XElement GetConfiguration()
        {
            var root = new XElement("OSA");

            // Enumerating a null list throws, so SetDeviceList is needed first; an empty list
            // yields an empty OSA element.
            foreach (var device in m_OSADevices)
            {
                UInt16 specIndex = device.SpecIndex;

                String devSerial = device.GetSerial();

                // The serial is used as the element name, so it is encoded into a valid XML
                // name; a null serial falls back to a fixed name, which is encoded the same way.
                var element = new XElement(XmlConvert.EncodeLocalName(null == devSerial ? "Unnamed OSA" : devSerial));
                // The model is written as an attribute, and SetConfiguration does not read it
                // back.
                element.SetAttributeValue("InstrumentModel", device.GetDeviceModel());


                // Each child holds the setting's value as text and carries Category and Type
                // attributes; only the text is used when loading.
                var apod = new XElement("Apodization",
                    ApodisationTypes.GetApodizationTypeName(
                        (UInt32)(Module1.FTS_GetAcquisitionOption_ApodisationType(
                            specIndex))));
                apod.SetAttributeValue("Category", "InstrumentSetting");
                apod.SetAttributeValue("Type", "String");


                var zeroFillFactor = new XElement("ZeroFill",
                    Module1.FTS_GetAcquisitionOption_ZeroFillFactor(
                        specIndex));
                zeroFillFactor.SetAttributeValue("Category", "InstrumentSetting");
                zeroFillFactor.SetAttributeValue("Type", "Int32");


                var phaseCorrection = new XElement("PhaseCorrection",
                    PhaseCorrectionTypes.GetPhaseCorrectionTypeName(
                        Module1.FTS_GetAcquisitionOption_PhaseCorrectionType(
                        specIndex)));
                phaseCorrection.SetAttributeValue("Category", "InstrumentSetting");
                phaseCorrection.SetAttributeValue("Type", "String");


                var resolutionMode = new XElement("ResolutionMode",
                    Module1.FTS_GetAcquisitionOption_ResolutionMode(
                        specIndex));
                resolutionMode.SetAttributeValue("Category", "InstrumentSetting");
                resolutionMode.SetAttributeValue("Type", "Int32");


                var sensitivityMode = new XElement("SensitivityMode",
                    Module1.FTS_GetAcquisitionOption_SensitivityMode(
                        specIndex));
                sensitivityMode.SetAttributeValue("Category", "InstrumentSetting");
                sensitivityMode.SetAttributeValue("Type", "Int32");


                var acqInterval = new XElement("AcquisitionInterval",
                    Module1.FTS_GetAcquisitionOption_AcquisitionInterval(
                        specIndex));
                acqInterval.SetAttributeValue("Category", "InstrumentSetting");
                acqInterval.SetAttributeValue("Type", "UInt32");


                var autoGain = new XElement("AutoGain",
                    Module1.FTS_GetAcquisitionOption_AutoGain(
                        specIndex));
                autoGain.SetAttributeValue("Category", "InstrumentSetting");
                autoGain.SetAttributeValue("Type", "Boolean");

               
                // AddFirst prepends, so adding in reverse yields the order Apodization, ZeroFill,
                // PhaseCorrection, ResolutionMode, SensitivityMode, AcquisitionInterval, AutoGain.
                element.AddFirst(autoGain);
                element.AddFirst(acqInterval);
                element.AddFirst(sensitivityMode);
                element.AddFirst(resolutionMode);
                element.AddFirst(phaseCorrection);
                element.AddFirst(zeroFillFactor);
                element.AddFirst(apod);
                // Devices are prepended too, so a list [A, B] is written as B then A. Loading
                // matches by name, so this order matters only when serials repeat.
                root.AddFirst(element);
            }

            return root;
        }

        public void SetConfiguration(XElement configuration)
        {
            // A null configuration is ignored. A device with no matching element keeps all its
            // settings.
            if (null != configuration)
            {
                foreach (var device in m_OSADevices)
                {
                    // Element returns the first match, so if two devices share a serial, both load
                    // the settings written for the later device in the list.
                    var element = configuration.Element(XmlConvert.EncodeLocalName(device.GetSerial()));
                    if (null != element)
                    {
                        // Each setter receives null when its child element is absent and then does
                        // nothing, so a partial configuration changes only the settings it names.
                        TrySetApodization(element.Element(ApodizationString()), device);
                        TrySetZeroFill(element.Element(ZeroFillString()), device);
                        TrySetPhaseCorrection(element.Element(PhaseCorrectionString()), device);
                        TrySetResolutionMode(element.Element(ResolutionModeString()), device);
                        TrySetSensitivityMode(element.Element(SensitivityModeString()), device);
                        TrySetAcquisitionInterval(element.Element(AcquisitionIntervalString()), device);
                        TrySetAutoGain(element.Element(AutoGainString()), device);
                    }
                }
            }
        }



        #region Configuration Element String Retrievers

        /// <summary>
        /// These names must equal the literals used in GetConfiguration, or saved settings are not
        /// found when loading.
        /// </summary>
        private string ApodizationString()
        {
            return "Apodization";
        }

        private string InstrumentModelString()
        {
            return "InstrumentModel";
        }

        private string ZeroFillString()
        {
            return "ZeroFill";
        }

        private string PhaseCorrectionString()
        {
            return "PhaseCorrection";
        }

        private string ResolutionModeString()
        {
            return "ResolutionMode";
        }

        private string SensitivityModeString()
        {
            return "SensitivityMode";
        }

        private string AcquisitionIntervalString()
        {
            return "AcquisitionInterval";
        }

        private string AutoGainString()
        {
            return "AutoGain";
        }

        private string CategoryString()
        {
            return "Category";
        }

        private string InstrumentSettingString()
        {
            return "InstrumentSetting";
        }

        private string TypeString()
        {
            return "Type";
        }

        #endregion



        #region Try Set Configuration


        private void TrySetApodization(XElement element, OSADevice device)
        {
            uint apodizeType = 0;
            // A missing element, or text that TryParseApodizationType rejects, leaves the device
            // untouched and prints nothing.
            if (null != element &&
                ApodisationTypes.TryParseApodizationType(element.Value, ref apodizeType))
            {
                // The parsed type is narrowed to a byte, and a driver result of 0 counts as
                // success; every setter below follows the same rule.
                if (0 == Module1.FTS_SetAcquisitionOption_ApodisationType(device.SpecIndex, (byte)apodizeType))
                {
                    Console.WriteLine(String.Format("Set Apodization of {0:S} to {1:D}",
                        device.GetSerial(), apodizeType));
                }
                else
                {
                    Console.WriteLine(String.Format("Failed to set Apodization of {0:S} to {1:D}",
                        device.GetSerial(), apodizeType));
                }
            }
        }


        private void TrySetZeroFill(XElement element, OSADevice device)
        {
            uint zeroFillFactor = 0;
            if (null != element &&
                UInt32.TryParse(element.Value, out zeroFillFactor))
            {
                // The text is parsed as UInt32 but sent as a byte, so values above 255 wrap: "300"
                // is sent as 44.
                if (0 == Module1.FTS_SetAcquisitionOption_ZeroFillFactor(device.SpecIndex, (byte)zeroFillFactor))
                {
                    Console.WriteLine(String.Format("Set Zero Fill of {0:S} to {1:D}",
                        device.GetSerial(), zeroFillFactor));
                }
                else
                {
                    Console.WriteLine(String.Format("Failed to set Zero Fill of {0:S} to {1:D}",
                        device.GetSerial(), zeroFillFactor));
                }
            }
        }


        private void TrySetPhaseCorrection(XElement element, OSADevice device)
        {
            int PhaseType = 0;
            if (null != element &&
                PhaseCorrectionTypes.TryParsePhaseCorrectionTypeName(element.Value, ref PhaseType))
            {
                // The type comes from its name and, like the apodization type, is narrowed to a
                // byte before it is sent.
                if (0 == Module1.FTS_SetAcquisitionOption_PhaseCorrectionType(
                    device.SpecIndex, (byte)PhaseType))
                {
                    Console.WriteLine(String.Format("Set Phase Correction of {0:S} to {1:D}",
                        device.GetSerial(), PhaseType));
                }
                else
                {
                    Console.WriteLine(String.Format("Failed to set Phase Correction of {0:S} to {1:D}",
                        device.GetSerial(), PhaseType));
                }
            }
        }



        private void TrySetResolutionMode(XElement element, OSADevice device)
        {
            UInt16 resolutionMode = 0;
            if (null != element &&
                UInt16.TryParse(element.Value, out resolutionMode))
            {
                // Resolution and sensitivity modes go through the OSADevice methods rather than
                // Module1, under the same 0-means-success rule; text outside 0 to 65535 fails to
                // parse and is skipped.
                if (0 == device.SetResolutionMode(resolutionMode))
                {
                    Console.WriteLine(String.Format("Set Resolution Mode of {0:S} to {1:D}",
                        device.GetSerial(), resolutionMode));
                }
                else
                {
                    Console.WriteLine(String.Format("Failed to set Resolution Mode of {0:S} to {1:D}",
                        device.GetSerial(), resolutionMode));
                }
            }
        }



        private void TrySetSensitivityMode(XElement element, OSADevice device)
        {
            UInt16 sensitivityMode = 0;
            if (null != element &&
                UInt16.TryParse(element.Value, out sensitivityMode))
            {
                if (0 == device.SetSensitivityMode(sensitivityMode))
                {
                    Console.WriteLine(String.Format("Set Sensitivity Mode of {0:S} to {1:D}",
                        device.GetSerial(), sensitivityMode));
                }
                else
                {
                    Console.WriteLine(String.Format("Failed to set Sensitivity Mode of {0:S} to {1:D}",
                        device.GetSerial(), sensitivityMode));
                }
            }
        }


        private void TrySetAcquisitionInterval(XElement element, OSADevice device)
        {
            UInt32 acqInterval = 0;
            // The interval is parsed and sent as a full UInt32, with no narrowing.
            if (null != element &&
                UInt32.TryParse(element.Value, out acqInterval))
            {
                if (0 == Module1.FTS_SetAcquisitionOption_AcquisitionInterval(device.SpecIndex, acqInterval))
                {
                    Console.WriteLine(String.Format("Set Acquisition Interval of {0:S} to {1:D}",
                        device.GetSerial(), acqInterval));
                }
                else
                {
                    Console.WriteLine(String.Format("Failed to set Acquisition Interval of {0:S} to {1:D}",
                        device.GetSerial(), acqInterval));
                }
            }
        }

        private void TrySetAutoGain(XElement element, OSADevice device)
        {
            bool gainState = false;
            // bool.TryParse accepts "true" or "false" in any letter case and ignores surrounding
            // whitespace; text such as "1" or "yes" fails and is skipped.
            if (null != element &&
                bool.TryParse(element.Value, out gainState))
            {
                if (0 == Module1.FTS_SetAcquisitionOption_AutoGain(device.SpecIndex, gainState))
                {
                    Console.WriteLine(String.Format("Set Auto Gain of {0:S} to {1:D}",
                        device.GetSerial(), gainState));
                }
                else
                {
                    Console.WriteLine(String.Format("Failed to set Auto Gain of {0:S} to {1:D}",
                        device.GetSerial(), gainState));
                }
            }
        }
        #endregion
    }
}
