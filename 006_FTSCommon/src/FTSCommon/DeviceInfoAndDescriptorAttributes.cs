/*
 * Declares two attribute types: one holds a text description of a device type, and the other adds
 * a numeric unit code to the description that its monitorable-parameter base keeps.
 */
using System;

namespace FTSCommon
{
    public class DeviceClassAttribute : Attribute
    {
        public DeviceClassAttribute(string deviceTypeDescription)
        {
            m_description = deviceTypeDescription;
        }


        public string DeviceTypeDescription { get { return m_description; } }
        private string m_description;
    }

    

    public class DeviceStatusAttribute : MonitorableParameterAttribute
    {
        public DeviceStatusAttribute(string description, uint u) : base(description) { m_unit = u; }
        public uint Unit { get { return m_unit; } }
        private uint m_unit;
        
    }
}
