using System.Xml.Linq;
using System.Windows.Forms;


namespace FTSCommon
{
    /// <summary>
    /// Storage and serialization of plugin user setting data. 
    /// The settings committed here are an XML stream to which 
    /// plugin Configuration elements are added.
    /// </summary>
    public class PluginsSettings : UserSettingsElement
    {
        /// <summary>
        /// Holds the Plugins root element, with one child per plugin name that wraps that plugin's
        /// configuration; it is null until something is added or loaded.
        /// </summary>
        public XElement settings;
        /// <summary>
        /// Gets the first child element of a rootElement. Unfortunately 
        /// the XElement.Element(XName) of linQ to XML requires the XName, 
        /// but I'd really like to simply pass the string of the node I 
        /// want to fetch; hence the GetFirstChildElement()
        /// </summary>
        /// <param name="rootElement">The element whose children we should 
        /// find</param>
        /// <returns>The first child element or null if the rootElement has 
        /// no children</returns>
        private XElement GetFirstChildElement(XElement rootElement)
        {
            // Descendants is walked in document order, so the first item is the first direct
            // child, or null when there is none.
            var enumerator = rootElement.Descendants().GetEnumerator();
            if (enumerator.MoveNext())
            {
                return enumerator.Current;
            }
            return null;
        }                

        #region UserSettingsElement implementation
        
        protected void SetTo(PluginsSettings other)
        {
            if (null != other.settings)
            {
                // Deep-copies the XML so the clone and the source never share nodes.
                this.settings = new XElement(other.settings);
            }
            else
            {
                this.settings = null;
            }
        }

        public PluginsSettings()
        {
            this.settings = null;
        }
        
        public virtual object Clone()
        {
            PluginsSettings clone = new PluginsSettings();
            clone.SetTo(this);

            return clone;
        }
        
        public virtual string SerializedName()
        {
            return "Plugins";
        }
        
        public virtual XElement Serialize()
        {
            if (null == settings)
            {
                return new XElement(this.SerializedName());
            }
            else
            {
                return new XElement( this.settings );
            }
        }
        
        /// <summary>
        /// Takes either the Plugins element itself or a parent that contains it, and stores a deep
        /// copy. A null serialization throws here.
        /// </summary>
        public virtual void DeSerialize(XElement serialization)
        {
            XElement plugins = serialization.Element(this.SerializedName() );
            if (null != plugins)
            {
                serialization = plugins;
            }

            this.settings = new XElement(serialization);
        }
        #endregion

        /// <summary>
        /// Add a plugin element to the serialization list
        /// Passing the external <see cref="XElement"/> allows the user to easily add nested subelements.
        /// Settings will be contained within the SerializedName() (= Plugins) element.
        /// The plugin configuration of type <see cref="XElement"/> is a user-supplied configuration;
        /// an existing configuration for the same plugin name is replaced.
        /// </summary>
        /// <param name="pluginName">This is the *unique* identifier of the overall extension.
        /// It is by this identifier that one shall access the contents of pluginConfiguration through the
        /// GetConfiguration method.</param>
        /// <param name="pluginConfig">A user-supplied configuration. This can be as simple as a single
        /// XElement, or a complex structure.</param>
        public void AddConfiguration(string pluginName, XElement pluginConfig)
        {
            if (null == this.settings)
            {
                this.settings = new XElement(this.SerializedName(), 
                    new XElement(pluginName, pluginConfig));
            }
            else
            {
                XElement entry = this.GetConfiguration(pluginName);
                if (null != entry)
                {
                    // Replaces the inner configuration element, not the wrapper named after the
                    // plugin, so the wrapper keeps its name while its first child changes.
                    entry.ReplaceWith(new XElement(pluginConfig));
                }
                else
                {
                    this.settings.Add(new XElement(pluginName, pluginConfig));
                }
            }
        }

        /// <summary>
        /// Retrieves the entire external configuration element for the plugin by name.
        /// </summary>
        /// <param name="pluginName"></param>
        /// <returns>The original configuration element with which this plugin was added</returns>
        public XElement GetConfiguration(string pluginName)
        {
            if (null == this.settings)
            {
                return null;
            } 
            else 
            {
                // Only the first direct child with this name is consulted, and XName conversion
                // throws on names that are not valid XML names.
                XElement enclosingElement = this.settings.Element(pluginName);
                if(null == enclosingElement)
                {
                    return null;
                }
                else
                {
                    return this.GetFirstChildElement(enclosingElement); 
                }
            }
        }

        /// <summary>
        /// Answers whether or not a plugin exists in this configuration list.
        /// </summary>
        /// <param name="pluginName">The ID of the plugin</param>
        /// <returns>true if the plugin config is here, false otherwise</returns>
        public bool ContainsConfigurationFor(string pluginName)
        {
            // A plugin whose wrapper element has no child configuration counts as absent.
            if (null == this.GetConfiguration(pluginName))
            {
                return false;
            }
            else
            {
                return true;
            }
        }

        public PluginsSettings op_Assign(PluginsSettings A_0)
        {
            this.SetTo(A_0);
            return this;
        }
    }
}
