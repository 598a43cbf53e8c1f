/*
 * Records which parameters a long-term experiment monitors, as an XML tree rooted at a
 * LongTermMonitors element. Each call to AddMonitoredParameters appends one ParameterGroup
 * element, tagged with a Type attribute holding the category and containing one Parameter child
 * per enabled parameter name. ContainsParameterGroup searches those groups by category, and ToXML
 * hands out the tree itself.
 */
using System;
using System.Collections.Generic;

using System.Xml.Linq;

using FTSTimeSeries;

namespace FTSGUI
{
    /// <summary>
    /// parameters of a long-term monitor/experiment to be documented
    /// in a measurement file.
    ///  
    /// As there seems no need for other methods than 'adding' and 'saving', all 
    /// elements of this class should be known at 'registration' of an experiment
    /// </summary>
    public class LongTermExperimentSetup
    {
        /// <summary>
        /// The given element is kept as is, so later additions modify the caller's element.
        /// </summary>
        public LongTermExperimentSetup(XElement configuration)
        {
            m_configuration = configuration;
        }

        public LongTermExperimentSetup()
        {
            m_configuration = new XElement(s_longtermExperimentMonitor);
        }


        #region public methods

        /// <summary>
        /// Null arguments throw; an empty array or empty category adds nothing. For example, three
        /// parameters with one enabled add a group holding one Parameter element, while none
        /// enabled add no group.
        /// </summary>
        public void AddMonitoredParameters(string category, ParameterIdentifyer[] paramArray)
        {
            if ((null == paramArray)
                || (null == category))
            {
                throw new ArgumentNullException("Null parameters passed to LongTermExperimentSetup::AddMonitoredParameters");
            }

            if ((0 == paramArray.Length)
                ||(0 == category.Length))
            {
                return;
            }


            // The group is built detached so that it can be dropped if no parameter turns out to
            // be enabled.
            XElement monitorGroup = new XElement(s_monitoredParameterx);
            monitorGroup.SetAttributeValue(s_typeAttribute, category);


            uint monitorCount = 0;
            for (int i = 0; i < paramArray.Length; ++i)
            {
                ParameterIdentifyer p = paramArray[i];
                if (false == p.Enabled)
                {
                    continue;
                }

                // Names are not checked for duplicates, and calling again with the same category
                // adds a second group.
                monitorGroup.Add(new XElement(s_monitoredParameter, p.parameterName));
                ++monitorCount;
            }
            if (monitorCount > 0)
            {
                m_configuration.Add(monitorGroup);
            }
        }

        /// <summary>
        /// Scans only direct ParameterGroup children and compares the Type attribute with a
        /// case-sensitive string equality; a null category or a group without a Type never matches.
        /// </summary>
        public bool ContainsParameterGroup(string category)
        {
            if (null == category)
            {
                return false;
            }

            IEnumerator<XElement> elements = m_configuration.Elements(s_monitoredParameterx).GetEnumerator();

            using (IEnumerator<XElement> iterator = elements)
            {
                while (iterator.MoveNext())
                {
                    XElement element = iterator.Current;

                    XAttribute typeNode = element.Attribute(s_typeAttribute);

                    if (null != typeNode)
                    {
                        if ((null != typeNode.Value) && category.Equals(typeNode.Value))
                        {
                            return true;
                        }
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Returns the held element rather than a copy, so changes made to it by the caller show up
        /// here.
        /// </summary>
        public virtual XElement ToXML()
        {
            return m_configuration;
        }

        #endregion

        #region fields

        private XElement m_configuration;

        private const string s_longtermExperimentMonitor = "LongTermMonitors";
        private const string s_monitoredParameterx = "ParameterGroup";
        private const string s_monitoredParameter = "Parameter";
        private const string s_typeAttribute = "Type";

        #endregion
    }
}
