/*
 * Keeps the registry of device plugins and of the devices they report, and tracks which spectrum
 * device is active. Spectrum devices come from plugin slot 0, a built-in OSA plugin, plus any
 * registered spectrum plugins; single-value devices come only from registered plugins.
 * UpdateSpectrumDeviceList rebuilds the flat m_spectrumDevices array from the plugins' connected
 * devices and, when a handler is attached, raises OnActiveInstrumentChanged, as
 * SetActiveInstrument also does. Plugin configurations are saved and restored as XML keyed by each
 * plugin's type FullName. Spectrum plugins must be registered before InitializeDeviceList, because
 * a rebuild walks only the plugins already in the array.
 */
using DeviceSDKImports = Module1;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace FTSCommon
{
    public class DeviceManager
    {
        #region ===============================================================
        #region FIELDS
        #endregion
        #region CTORs
        /// <summary>
        /// Starts with empty device and plugin arrays so counts and loops work before any plugin is
        /// registered.
        /// </summary>
        public DeviceManager()
        {
            // Index into m_spectrumDevices. The value 0 is harmless even for an empty list,
            // because readers compare it with the array length before indexing.
            m_activeDevice = 0;
            m_valueDevices = new ISingleValueDevice[0];
            m_spectrumDevices = new ISpectrumDevice[0];
            m_singleValueDevicePlugins = new ISingleValueDevicePlugin[0];
            // Slot 0 holds the built-in OSA plugin. RegisterSpectrumDevicePlugins,
            // CreateVirtualOSA and ConfigureVirtualOSA all depend on that position.
            m_spectrumDevicePlugins = new ISpectrumDevicePlugin[] { new OSADevicePlugin() };
        }
        #endregion
        #region PUBLIC METHODS
        public void RegisterSingleValueDevicePlugins(LinkedList<ISingleValueDevicePlugin> plugins) 
        {
            // Null or empty input leaves the existing plugins and devices untouched.
            if (plugins == null || plugins.Count == 0) return;

            // Replaces any earlier single-value plugins and devices instead of adding to them.
            m_singleValueDevicePlugins = new ISingleValueDevicePlugin[plugins.Count];
            uint curIdx = 0;
            foreach (ISingleValueDevicePlugin svp in plugins)
            {
                m_singleValueDevicePlugins[curIdx] = svp;
                curIdx++;
            }

            // In the first pass, InitializeDevices returns how many devices each plugin brought
            // up, and the sum sizes m_valueDevices. For example, plugins reporting 2 and 3 give an
            // array of 5.
            uint totalDevNum = 0;
            foreach (ISingleValueDevicePlugin svp in plugins)
            {
                totalDevNum += svp.InitializeDevices();
            }

            m_valueDevices = new ISingleValueDevice[totalDevNum];
            uint idNewDevice = 0;
            // The second pass copies devices in plugin order, so positions follow registration
            // order. The array size depends on GetAllConnectedDevices returning as many devices as
            // InitializeDevices reported.
            foreach (ISingleValueDevicePlugin svp in plugins)
            {
                ISingleValueDevice[] newdevs = svp.GetAllConnectedDevices();
                for (int ii=0; ii< newdevs.Length; ++ii)
                {
                    m_valueDevices[idNewDevice] = newdevs[ii];
                    idNewDevice++;
                }
            }

        }    
    
        public void RegisterSpectrumDevicePlugins(LinkedList<ISpectrumDevicePlugin> plugins)
        {
            // Null or empty input keeps the current plugin array.
            if (plugins == null || plugins.Count == 0) return;
            //skip first device plugin (osa) that is created by default in the built-in list of plugins in DeviceManager::DeviceManager()
            Array.Resize<ISpectrumDevicePlugin>(ref m_spectrumDevicePlugins, plugins.Count + 1);
            // The resize keeps slot 0 and overwrites slots from 1 onward, dropping extras from an
            // earlier call; for example, 2 plugins give a 3-element array. Devices of the new
            // plugins appear only after the next rebuild, such as through InitializeDeviceList.
            uint curIdx = 1;
            foreach (ISpectrumDevicePlugin spect in plugins)
            {
                m_spectrumDevicePlugins[curIdx] = spect;
                curIdx++;
            }
        }


        public ISpectrumDevice GetActiveISpectrumDevice()
        {
            // Reads the field once, so the length check and the indexing use the same array.
            ISpectrumDevice[] sps = m_spectrumDevices;
            if (null != sps)
            {
                // Returns null when the list is empty or the active index lies beyond it.
                if (sps.Length > m_activeDevice) return sps[m_activeDevice];
            }
            return null;
        }


        public IAcquisitionDevice GetActiveIAcquisitionDevice()
        {
            // Null when there is no active device or when the active device is not an
            // IAcquisitionDevice.
            return GetActiveISpectrumDevice() as IAcquisitionDevice;
        }

        public OSADevice GetActiveOSA()
        {
            return GetActiveISpectrumDevice() as OSADevice;
        }

        public void SetActiveInstrument(ISpectrumDevice dev)
        {
            if (null == dev) throw new ArgumentNullException("NULL spectrum passed to DeviceManager::SetActiveInstrument.");
            // Matches through Module1's AreSameDevice rather than by reference. On a match, the
            // event receives the element stored in the list, not dev. With no match,
            // ArgumentException is thrown and the active index is unchanged.
            for (ushort ii = 0; ii < SpectrumDeviceNum; ii++)
            {
                if (DeviceSDKImports.AreSameDevice(dev, m_spectrumDevices[ii]))
                {
                    m_activeDevice = ii;
                    //inform client code
                    if (null != OnActiveInstrumentChanged) OnActiveInstrumentChanged(m_spectrumDevices[m_activeDevice]);
                    return;
                }
            }
            throw new ArgumentException("Error in inpu device provided to DeviceManager::SetActiveInstrument cannot be found in the list of spectrum devices.");
        }

        public virtual uint InitializeDeviceList(PluginsSettings settings)
        {
            // A rebuild is refused with a plain Exception while any device in the current list
            // reports a running acquisition.
            if (AnyExistingDeviceIsRunningAcquisition())
            {
                throw new Exception("Cannot initialize the Device List while an acquisition is running. Please stop the acquisition and try again");
            }
            // Returns the size of the rebuilt list.
            UpdateSpectrumDeviceList(settings);
            return SpectrumDeviceNum;
        }

        public virtual uint InitializeDeviceList()
        {
            // With null settings, UpdateSpectrumDeviceList skips each plugin's InitializeDevices
            // and configuration restore, and only re-collects the devices the plugins already
            // report.
            return InitializeDeviceList(null);
        }
         
        #region SERVICE ROUTINES FOR PLUGINS SETTINGS STORAGE
        public void CleanupAllDevices()
        {
            // Disposes each spectrum and single-value device that implements IDisposable. The
            // arrays keep their references, so later calls still see the disposed objects.
            foreach (ISpectrumDevice sd in m_spectrumDevices)
            {
                IDisposable idis = sd as IDisposable;
                if (idis != null) idis.Dispose();
            }

            foreach (ISingleValueDevice sd in m_valueDevices)
            {
                IDisposable idis = sd as IDisposable;
                if (idis != null) idis.Dispose();
            }
    
        
        }


        public PluginsSettings GetConfigurationOfPlugins()
        {
            PluginsSettings pluginsettings = new PluginsSettings();
            foreach (ISpectrumDevicePlugin splugin in m_spectrumDevicePlugins)
            {
                // A plugin whose Configuration getter throws is silently left out, and the other
                // plugins are still collected.
                try
                {
                    XElement el = splugin.Configuration;
                    // The key is Type.FullName, meaning the namespace plus the type name. Restore
                    // looks plugins up by the same key, so renaming or moving a plugin class
                    // orphans its saved settings.
                    string name = splugin.GetType().FullName; //get the assembly qualified name to avoid possible ambiguities if the same name exists in another assembly
                    pluginsettings.AddConfiguration(name, el);
                }
                catch (Exception) {}
            }
            return pluginsettings;
        }

        public void UpdatePluginConfigurations(PluginsSettings pluginsettings)
        {
            // Null settings do nothing. A plugin without a stored entry keeps its current
            // configuration. Unlike GetConfigurationOfPlugins, exceptions from the Configuration
            // setter are not caught here.
            if (null != pluginsettings)
            {
                foreach (ISpectrumDevicePlugin splugin in m_spectrumDevicePlugins)
                {
                    string name = splugin.GetType().FullName; //get the assembly qualified name to avoid possible ambiguities if the same name exists in another assembly
                    if (pluginsettings.ContainsConfigurationFor(name))
                    {
                        splugin.Configuration = pluginsettings.GetConfiguration(name);
                    }
                }
            }
        }
        #endregion


        public ushort CreateVirtualOSA(ushort model)
        {
            // Depends on slot 0 holding the OSADevicePlugin placed there by the constructor.
            OSADevicePlugin osaPlugin = m_spectrumDevicePlugins[0] as OSADevicePlugin;
            ushort specIndex = osaPlugin.CreateVirtualOSA(model);
            // The rebuild makes the new virtual OSA appear in the device list and, when a handler
            // is attached, raises OnActiveInstrumentChanged.
            UpdateSpectrumDeviceList(null);

            return specIndex;
        }

        
        public void ConfigureVirtualOSA(ushort specIndex, VirtualSpectrometerConfiguration conf)
        {
            OSADevicePlugin osaPlugin = m_spectrumDevicePlugins[0] as OSADevicePlugin;
            // Only forwards the configuration; unlike CreateVirtualOSA, it does not rebuild the
            // device list.
            osaPlugin.ConfigureVirtualOSA(specIndex, conf);
        }

        #endregion 

        #region PUBLIC PROPERTIES
        /// <summary>
        /// Counts are cast to ushort, matching the type of m_activeDevice and of the loop index in
        /// SetActiveInstrument.
        /// </summary>
        public virtual ushort SingleValueDeviceNum {  get { return (ushort)m_valueDevices.Length; } }
        public virtual ushort SpectrumDeviceNum { get { return (ushort)m_spectrumDevices.Length; } }
        
        public virtual ushort SingleValueDeviceTypeNum { get { return (ushort)m_singleValueDevicePlugins.Length; } }
        public virtual ushort SpectrumDeviceTypeNum { get { return (ushort)m_spectrumDevicePlugins.Length; } }
        public ISingleValueDevicePlugin GetSingleValueDeviceType(ushort typeIdx)
        {
            // An index equal to the count is rejected, so valid values run from 0 to count minus
            // 1.
            if (typeIdx >= m_singleValueDevicePlugins.Length) throw new ArgumentOutOfRangeException("Attempted to call DeviceManager::GetSingleValueDeviceType with an illegal type index.");
            return m_singleValueDevicePlugins[typeIdx];
        }

        public ISpectrumDevicePlugin GetSpectrumDeviceType(ushort typeIdx)
        {
            if (typeIdx >= m_spectrumDevicePlugins.Length) throw new ArgumentOutOfRangeException("Attempted to call DeviceManager::GetSpectrumDeviceType with an illegal type index.");
            return m_spectrumDevicePlugins[typeIdx];
        }


       

        public LinkedList<ISingleValueDevice> GetAllSingleValueDevices()
        {
            // Returns a new list, so callers can change it without touching the manager's array.
            // The device objects themselves are shared.
            LinkedList<ISingleValueDevice> alldevlist = new LinkedList<ISingleValueDevice>();
           foreach (ISingleValueDevice sd in m_valueDevices)
            {
                alldevlist.AddLast(sd);
            }
            return alldevlist; 
        }

        public LinkedList<ISpectrumDevice> GetAllSpectrumDevices()
        {
            LinkedList<ISpectrumDevice> alldevlist = new LinkedList<ISpectrumDevice>();
            foreach (ISpectrumDevice sd in m_spectrumDevices)
            {
                alldevlist.AddLast(sd);
            }
            return alldevlist; 
        }

        public List<ISpectrumDevice> GetAllAvailableVirtualSpectrumDevices()
        {
            List<ISpectrumDevice> spectdevs = new List<ISpectrumDevice>();
            // Gathers candidates from every plugin in plugin order, including the built-in OSA
            // plugin in slot 0.
            foreach (ISpectrumDevicePlugin sP in m_spectrumDevicePlugins)
            {
                foreach (ISpectrumDevice sD in sP.GetAllPotentialVirtualDevices())
                {
                    spectdevs.Add(sD);
                }
            }
            return spectdevs;
        }

        public bool AddVirtualDevice(ISpectrumDevice specDevice, PluginsSettings pluginsettings)
        {
            // Compares candidates with specDevice by reference. The first plugin that offers that
            // object and whose AddVirtualDevice accepts it ends the search.
            foreach (ISpectrumDevicePlugin sP in m_spectrumDevicePlugins)
                foreach (ISpectrumDevice spect in sP.GetAllPotentialVirtualDevices())
                {
                    if (spect == specDevice && sP.AddVirtualDevice(spect))
                    {
                        // The rebuild passes null settings, so plugins are not reinitialized, and
                        // this plugin's stored configuration is reapplied afterwards.
                        // pluginsettings is dereferenced here without a null check.
                        UpdateSpectrumDeviceList(null);
                        //explicitly restore plugin settings after addition of new virtual device to plugin 
                        string name = sP.GetType().FullName; //get the assembly qualified name to avoid possible ambiguities if the same name exists in another assembly
                        if (pluginsettings.ContainsConfigurationFor(name))
                        {
                            sP.Configuration = pluginsettings.GetConfiguration(name);
                        }

                        return true;
                    }
                }
            // False when no plugin offers that exact object, or when the offering plugin declines
            // it.
            return false;
        }




        public LinkedList<OSADevice> GetAllOSAs()
        {
            LinkedList<OSADevice> alldevlist = new LinkedList<OSADevice>();
            foreach (ISpectrumDevice sd in m_spectrumDevices)
            {
                // Spectrum devices that are not OSADevice are skipped.
                OSADevice osadev = sd as OSADevice;
                if (null != osadev) alldevlist.AddLast(osadev);
            }
            return alldevlist; 
        }

        public bool IsSpectrumDeviceInList(string modelName, string serialNumber)
        {
            foreach (ISpectrumDevice sp in m_spectrumDevices)
            {
                // Model name and serial must both match with ordinal string equality, so case
                // matters.
                if (sp.GetDeviceModel() == modelName && sp.GetSerial() == serialNumber)
                    return true;
            }
            return false;
        }
        #endregion

        #region EVENTS
        /// <summary>
        /// A public delegate field rather than an event, so outside code can also assign or invoke
        /// it. It receives the active device, or null after a rebuild that leaves the list empty.
        /// </summary>
        public DeviceConfigurationEvent OnActiveInstrumentChanged;
        #endregion
        #endregion
        #region ===============================================================   
        #region PROTECTED METHODS
        protected void InitializeSVDeviceList()
        {
        }

        /// <summary>
        /// With non-null settings, each plugin first runs InitializeDevices and then gets its
        /// stored configuration. This order means the configuration is applied to freshly
        /// initialized plugins before their devices are collected.
        /// </summary>
        protected void UpdateSpectrumDeviceList(PluginsSettings settings)
        {
            //initialize ALL compatible spectrum devices available
            if (null != settings)
            {
                foreach (ISpectrumDevicePlugin splugin in m_spectrumDevicePlugins)
                {
                    splugin.InitializeDevices();
                    //now explicitly restore plugin config settings prior to adding virtual devices from plugins that support it
                    string name = splugin.GetType().FullName; //get the assembly qualified name to avoid possible ambiguities if the same name exists in another assembly
                    if (settings.ContainsConfigurationFor(name))
                    {
                        splugin.Configuration = settings.GetConfiguration(name);
                    }
                }
            }

            //add devices to global list
            uint numSpecDev = 0;
            // GetDeviceNum sums the sizes, then GetAllConnectedDevices fills the array in plugin
            // order. For example, an OSA plugin with 1 device and another plugin with 2 give index
            // 0 to the OSA and indices 1 and 2 to the other plugin's devices. The fill depends on
            // both calls agreeing.
            foreach (ISpectrumDevicePlugin sP in m_spectrumDevicePlugins)
            {
                numSpecDev += sP.GetDeviceNum();
            }
            m_spectrumDevices = new ISpectrumDevice[numSpecDev];
            uint nextDevId = 0;
            foreach (ISpectrumDevicePlugin sP in m_spectrumDevicePlugins)
            {
                foreach (ISpectrumDevice spect in sP.GetAllConnectedDevices())
                {
                    m_spectrumDevices[nextDevId] = spect;
                    nextDevId++;
                }
            }
            //if active device is beyond range (either init, or some device removed) then reset to zero
            if (m_spectrumDevices.Length <= m_activeDevice) m_activeDevice = 0;

            //inform client code of updated list
            if (null != OnActiveInstrumentChanged)
            {
                // When a handler is attached, the event fires on each rebuild, not only when the
                // active device changes. If the active index was 2 and only 2 devices remain, the
                // reset above makes it 0 and the first device is reported.
                ISpectrumDevice[] sds = m_spectrumDevices;
                if (sds.Length > 0) OnActiveInstrumentChanged(sds[m_activeDevice]);
                else OnActiveInstrumentChanged(null);
            }

        }
        #endregion

        #region PROTECTED FIELDS
        /// <summary>
        /// These fields are protected, so subclasses can reach the arrays directly; the virtual
        /// count properties and the InitializeDeviceList overloads are the other override points.
        /// </summary>
        protected ushort m_activeDevice;
        protected ISingleValueDevice[] m_valueDevices;
        protected ISpectrumDevice[] m_spectrumDevices;
     
        protected ISingleValueDevicePlugin[] m_singleValueDevicePlugins;
        protected ISpectrumDevicePlugin[] m_spectrumDevicePlugins; 
        #endregion
        #endregion
        #region ===============================================================

        public bool AnyExistingDeviceIsRunningAcquisition()
        {
            // Only IAcquisitionDevice instances are polled; other kinds of spectrum device count
            // as idle.
            foreach (ISpectrumDevice d in m_spectrumDevices)
            {
                IAcquisitionDevice ad = d as IAcquisitionDevice;
                if (null != ad && ad.IsRunningAcquisition()) return true;
            }
            return false;
        }
        #endregion

    }

}
