/*
 * Saves and restores one CCS device's driver and amplitude-correction settings as an XElement. The
 * getter builds an element named after the device serial and tagged with the device model. When
 * the device returns a spectrum calculator, it also adds nine child elements, each marked with
 * Category and Type attributes. Numbers are written in the invariant culture so they read back the
 * same in any locale. The setter looks up each child by name, so their order in the file does not
 * matter and a missing child leaves the current value in place. Device-level values are applied
 * first, then calculator values, and the amplitude-correction flag and setup mode are applied
 * last.
 */
using System;
using System.Linq;
using System.Globalization;
using System.Xml.Linq;
using System.Xml;

namespace Plugin_CCS
{
    /// <summary>
    /// Holds one device and converts its settings to and from XML. The getter and setter both read
    /// and write live device state, so calling them affects the device directly and nothing is
    /// cached here.
    /// </summary>
    public class CCS_Settings
    { 
        // The XElement names to store settings
        public const string IntegrationTimeXElementName = "IntegrationTime";
        public const string TriggerModeXElementName = "TriggerMode";
        // The XElement names to store the amplitude corrections
        public const string EnableAmplitudeCorrectionXElementName = "EnableAmplitudeCorrection";
        /// <summary>
        /// The setter finds children by these exact names, so a name changed on the save side but
        /// not the load side would make that value silently stop loading.
        /// </summary>
        public const string AmplCorrSetupModeXElementName = "AmplCorrSetupMode";
        public const string MinWavelengthLimitAmplCorrXElementName = "MinWavelengthLimitAmplCorr";
        public const string MaxWavelengthLimitAmplCorrXElementName = "MaxWavelengthLimitAmplCorr";
        public const string NoiseAmplificationValueXElementName = "NoiseAmplificationValue";
        public const string CenterWavelengthXElementName = "CenterWavelength";
        public const string EnableUserWavelengthCalibrationXElementName = "EnableUserWavelengthCalibration";
        // The XML tage of the instrument model name
        public const string InstrumentModelAttributeName = "InstrumentModel";
        // The XML attribute names to characterize an XML element correctly
        public const string CategoryAttributeName = "Category";
        /// <summary>
        /// This constant is used as the value of the Category attribute, not as an attribute name,
        /// so every saved element carries Category="InstrumentSetting".
        /// </summary>
        public const string InstrumentSettingAttributeName = "InstrumentSetting";
        public const string TypeAttributeName = "Type";

        /// <summary>
        /// Set once by the constructor and never reassigned; neither accessor checks it for null,
        /// so they depend on the constructor's check.
        /// </summary>
        private CCSDeviceBase m_pCCSDeviceBase;
    
    // --------------------------------------------------------------------------------------------------------
        /// <summary>
        /// The constructor for instantiating the configuration class.
        /// </summary>
        public CCS_Settings(CCSDeviceBase pCCSDeviceBase)
        {
            // The exception is thrown before the field is assigned, so a usable instance always
            // holds a device.
            if (null == pCCSDeviceBase) throw new ArgumentNullException("CCS_Settings::CCS_Settings called with a null pointer pCCSDeviceBase. ");
 
            m_pCCSDeviceBase = pCCSDeviceBase;
        }
        /// <summary>
        /// The XElement type configuration, may be used for load/save configuration files.
        /// </summary>
        public XElement Configuration
        {
	        // Each read builds a fresh tree from the current device values, so changes made to the
	        // returned element do not reach the device until they are passed back through the
	        // setter.
	        get 
	        {
                // The element is named after the serial number, encoded into a valid XML name.
                XElement returnValue = new XElement(XmlConvert.EncodeLocalName(m_pCCSDeviceBase.GetSerial()));
                returnValue.SetAttributeValue (InstrumentModelAttributeName, m_pCCSDeviceBase.GetDeviceModel());

                // Save the instrument driver settings.
                // ------------------------------------
                CCSSpectrumCalculator pSpectrumCalculator = m_pCCSDeviceBase.GetCCSSpectrumCalculator();
                // When there is no calculator, the result has only the InstrumentModel attribute
                // and no children. This also drops integration time and trigger mode, even though
                // those come from the device and not from the calculator.
                if (pSpectrumCalculator != null) { 
                    // The integration time in ms
                    XElement elementIngtegrationTime = new XElement (IntegrationTimeXElementName, string.Format(CultureInfo.InvariantCulture, "{0:G}", m_pCCSDeviceBase.IntegrationTime_ms));
                    elementIngtegrationTime.SetAttributeValue(CategoryAttributeName, InstrumentSettingAttributeName);
                    elementIngtegrationTime.SetAttributeValue (TypeAttributeName,"Double");
	
                    // The trigger mode is stored by its name rather than its number, and the
                    // setter maps that name back to a number with TryParseTriggerMode.
                    XElement elementTriggerMode = new XElement (TriggerModeXElementName, m_pCCSDeviceBase.GetCurrentTriggerModeName());
                    elementTriggerMode.SetAttributeValue (CategoryAttributeName, InstrumentSettingAttributeName);
                    elementTriggerMode.SetAttributeValue (TypeAttributeName,"String");
	
                    // Save amplitude correction setting

                    XElement elementEnableUserWavelengthCalibration = new XElement(EnableUserWavelengthCalibrationXElementName,XmlConvert.ToString(m_pCCSDeviceBase.EnableUserWavelengthCalibration));
                    elementEnableUserWavelengthCalibration.SetAttributeValue(CategoryAttributeName, InstrumentSettingAttributeName);
                    elementEnableUserWavelengthCalibration.SetAttributeValue(TypeAttributeName, "Boolean");

                    XElement elementEnableAmplitudeCorrection = new XElement(EnableAmplitudeCorrectionXElementName, XmlConvert.ToString(pSpectrumCalculator.EnableAmplitudeCorrection));
                    elementEnableAmplitudeCorrection.SetAttributeValue(CategoryAttributeName, InstrumentSettingAttributeName);
                    elementEnableAmplitudeCorrection.SetAttributeValue(TypeAttributeName, "Boolean");

                    XElement elementAmplCorrSetupMode = new XElement(AmplCorrSetupModeXElementName,pSpectrumCalculator.GetCurrentAmplCorrSetupModeName());
                    elementAmplCorrSetupMode.SetAttributeValue(CategoryAttributeName, InstrumentSettingAttributeName);
                    elementAmplCorrSetupMode.SetAttributeValue(TypeAttributeName, "String");

                    XElement elementMinWavelengthLimitAmplCorr = new XElement(MinWavelengthLimitAmplCorrXElementName, string.Format(CultureInfo.InvariantCulture, "{0:G}", pSpectrumCalculator.MinWavelengthLimitAmplCorr));
                    elementMinWavelengthLimitAmplCorr.SetAttributeValue(CategoryAttributeName, InstrumentSettingAttributeName);
	                elementMinWavelengthLimitAmplCorr.SetAttributeValue (TypeAttributeName,"Double");
	
                    XElement elementMaxWavelengthLimitAmplCorr = new XElement(MaxWavelengthLimitAmplCorrXElementName, string.Format(CultureInfo.InvariantCulture, "{0:G}", pSpectrumCalculator.MaxWavelengthLimitAmplCorr));
                    elementMaxWavelengthLimitAmplCorr.SetAttributeValue(CategoryAttributeName, InstrumentSettingAttributeName);
	                elementMaxWavelengthLimitAmplCorr.SetAttributeValue (TypeAttributeName,"Double");
	
                    XElement elementNoiseAmplificationValue = new XElement(NoiseAmplificationValueXElementName, string.Format(CultureInfo.InvariantCulture, "{0:G}", pSpectrumCalculator.NoiseAmplificationValue));
                    elementNoiseAmplificationValue.SetAttributeValue(CategoryAttributeName, InstrumentSettingAttributeName);
	                elementNoiseAmplificationValue.SetAttributeValue (TypeAttributeName,"Double");

                    XElement elementCenterWavelength = new XElement(CenterWavelengthXElementName, string.Format(CultureInfo.InvariantCulture, "{0:G}", pSpectrumCalculator.CenterWavelength));
                    elementCenterWavelength.SetAttributeValue(CategoryAttributeName, InstrumentSettingAttributeName);
                    elementCenterWavelength.SetAttributeValue(TypeAttributeName, "Double");
                
                    // AddFirst inserts at the front, so adding the elements in reverse order gives
                    // the document order IntegrationTime, TriggerMode,
                    // EnableUserWavelengthCalibration, EnableAmplitudeCorrection,
                    // AmplCorrSetupMode, MinWavelengthLimitAmplCorr, MaxWavelengthLimitAmplCorr,
                    // NoiseAmplificationValue, CenterWavelength.
                    returnValue.AddFirst(elementCenterWavelength);
                    returnValue.AddFirst(elementNoiseAmplificationValue);
                    returnValue.AddFirst(elementMaxWavelengthLimitAmplCorr);
                    returnValue.AddFirst(elementMinWavelengthLimitAmplCorr);
                    returnValue.AddFirst(elementAmplCorrSetupMode);
                    returnValue.AddFirst(elementEnableAmplitudeCorrection);
                    returnValue.AddFirst (elementEnableUserWavelengthCalibration);
                    returnValue.AddFirst (elementTriggerMode);
                    returnValue.AddFirst (elementIngtegrationTime);                
                }
                return returnValue;
            }
            /// <summary>
            /// The configuration may be set. This allows to load the configuration from a settings file.
            /// </summary>
	        set 
	        {
                // A null value is ignored without an error, and the device keeps all its current
                // settings.
                if (null != value) { 
                    // Load the instrument driver setting
                    // ----------------------------------
                    // The settings may be rearranged, so take the element in the file one after another and not vice versa.
                    XElement elementIngtegrationTime = value.Element (IntegrationTimeXElementName);
                    if (null != elementIngtegrationTime) { 
                        double dTmp = System.Convert.ToDouble (elementIngtegrationTime.Value, CultureInfo.InvariantCulture);
                        m_pCCSDeviceBase.IntegrationTime_ms = dTmp;
                    }
                    XElement elementTriggerMode =  value.Element (TriggerModeXElementName);
                    if (null != elementTriggerMode) { 
                        string sTmp = elementTriggerMode.Value;
                        uint uiTmp = 0;
			    
                        // If the name is not recognised, TryParseTriggerMode returns false. The
                        // trigger mode then stays as it was and no exception is raised.
                        if(m_pCCSDeviceBase.TryParseTriggerMode(sTmp, ref uiTmp)) { 
                            m_pCCSDeviceBase.TriggerMode = (CCSDeviceBase.TRIGGER_MODE)uiTmp;
                        } 
                    }
                    // should be set before but this is a fallback value 
                    XElement elementEnableUserWavelengthCalibration = value.Element (EnableUserWavelengthCalibrationXElementName);
                    if (null != elementEnableUserWavelengthCalibration) {
                        // XmlConvert.ToBoolean accepts "true", "false", "1" and "0". Any other
                        // text throws, which leaves integration time and trigger mode already
                        // applied and skips everything after this point.
                        m_pCCSDeviceBase.EnableUserWavelengthCalibration = System.Xml.XmlConvert.ToBoolean (elementEnableUserWavelengthCalibration.Value);
                    }
                    // Ampl corr
                    CCSSpectrumCalculator pSpectrumCalculator = m_pCCSDeviceBase.GetCCSSpectrumCalculator();
                    // Without a calculator, all amplitude-correction elements in the file are
                    // ignored, even though the device settings above have already been applied.
                    if (null != pSpectrumCalculator) { 
                        XElement elementMinWavelengthLimitAmplCorr = value.Element (MinWavelengthLimitAmplCorrXElementName);
                        if (null != elementMinWavelengthLimitAmplCorr) { 
                            pSpectrumCalculator.MinWavelengthLimitAmplCorr = System.Xml.XmlConvert.ToDouble (elementMinWavelengthLimitAmplCorr.Value);
                        }
                        XElement elementMaxWavelengthLimitAmplCorr = value.Element (MaxWavelengthLimitAmplCorrXElementName);
                        if (null != elementMaxWavelengthLimitAmplCorr) { 
                            pSpectrumCalculator.MaxWavelengthLimitAmplCorr = System.Xml.XmlConvert.ToDouble (elementMaxWavelengthLimitAmplCorr.Value);
                        }

                        XElement elementNoiseAmplificationValue = value.Element (NoiseAmplificationValueXElementName);
                        if (null != elementNoiseAmplificationValue) { 
                            pSpectrumCalculator.NoiseAmplificationValue = System.Xml.XmlConvert.ToDouble (elementNoiseAmplificationValue.Value);
                        }

                        XElement elementCenterWavelength = value.Element (CenterWavelengthXElementName);
                        if (null != elementCenterWavelength) { 
                            pSpectrumCalculator.CenterWavelength = System.Xml.XmlConvert.ToDouble (elementCenterWavelength.Value);
                        }

                        // should be set at last
                        XElement elementEnableAmplitudeCorrection = value.Element (EnableAmplitudeCorrectionXElementName);
                        // This runs after the wavelength limits, noise value and center wavelength
                        // have been set. In the file it appears before them, which shows why the
                        // setter reads by name instead of walking the elements in document order.
                        if (null != elementEnableAmplitudeCorrection) {
                            pSpectrumCalculator.EnableAmplitudeCorrection = System.Xml.XmlConvert.ToBoolean (elementEnableAmplitudeCorrection.Value);
                        }
                        // must be set at last
                        XElement elementAmplCorrSetupMode = value.Element (AmplCorrSetupModeXElementName);
                        if (null != elementAmplCorrSetupMode) { 
                            string sTmp = elementAmplCorrSetupMode.Value;
                            uint uiTmp = 0;
                            // The same pattern as for the trigger mode: the stored name is mapped
                            // back to its number, and an unrecognised name leaves the setup mode
                            // unchanged without raising an error.
                            if(pSpectrumCalculator.TryParseAmplCorrSetupMode(sTmp, ref uiTmp)) { 
                                pSpectrumCalculator.AmplCorrSetupMode = (CCSSpectrumCalculator.AMPL_CORR_SETUP_MODE)uiTmp;
                            }
                        } 
                    }
                }
	        }
        }
    }
}
