/*
 * Four attribute classes that tag trace members for XML description; each ToString returns the
 * category name used for its group: spectrum property, acquisition, environment or settings.
 */
using System;
using TLSUtils = FTSCommon;

namespace FTSCommon
{
    #region Attributes that describes trace content in XML documents
    public class SpectrumPropertyAttribute : System.Attribute
    {
        public override string ToString()
        {
            return "Spectrum Property";
        }
    }

    public class AcquisitionInfoAttribute : System.Attribute
    {
        public override string ToString()
        {
            return "Acquisition";
        }
    }

    public class EnvironmentInfoAttribute : System.Attribute
    {
        public override string ToString()
        {
            return "Environment";
        }
    }

    public class InstrumentSettingAttribute : System.Attribute
    {
        public override string ToString()
        {
            return "Settings";
        }
    }
    #endregion
}
