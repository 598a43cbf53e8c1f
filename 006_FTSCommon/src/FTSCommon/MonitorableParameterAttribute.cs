/*
 * Base attribute for monitorable parameters. It holds a fixed description and a Debug flag that
 * starts false and can be set as a named argument where the attribute is applied.
 */
using System;

namespace FTSCommon
{
    /// <summary>
    /// Base attribute for parameters that can be monitored.
    /// </summary>
    public abstract class MonitorableParameterAttribute : System.Attribute
    {
        protected bool   m_isDebug;
        protected string m_description;

        public MonitorableParameterAttribute( string description )
        {
            m_description = description;
            m_isDebug = false;
        }

        public string Description
        {
            get
            {
                return m_description;
            }
        }

        public bool Debug
        {
            get
            {
                return m_isDebug;
            }
            set
            {
                m_isDebug = value;
            }
        }
    }
}
