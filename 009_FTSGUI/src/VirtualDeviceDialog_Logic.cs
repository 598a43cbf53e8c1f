/*
 * Lists the models that can be created as virtual devices and creates the chosen one. Built-in OSA
 * model types come first and plugin devices follow. Each method tells the two kinds apart by model
 * name: a name found by GetModelIndex is an OSA type, and any other name is looked up among the
 * plugins. For an OSA type, a light source is chosen from GetAvailableSources, and its description
 * and wavelength text are turned into a simulated spectrum configuration.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Globalization;

using FTSCommon;
using System.Runtime.InteropServices;

namespace FTSGUI
{
    class VirtualDeviceDialog_Logic : DialogLogic
    {
        protected int[] m_osaTypesNumbers;
        protected string[] m_TypeNames;

        public VirtualDeviceDialog_Logic()
        { 
            // The OSA model numbers are fetched once here and used later by GetVirtualDeviceTypes
            // and GetModelIndex.
            m_osaTypesNumbers = OSAType.ListAllOSAModels(false);
        }

        public string[] GetVirtualDeviceTypes()
        {
            List<ISpectrumDevice> devPlugins = GlobalData.DeviceManager().GetAllAvailableVirtualSpectrumDevices();
            int[] osaModels = m_osaTypesNumbers;
            // The array is rebuilt on every call. OSA names fill indices 0 to n-1 and plugin
            // models follow from index n.
            int nDevTypes = devPlugins.Count + osaModels.Length;

            m_TypeNames = new string[nDevTypes];
            for (int i = 0; i < osaModels.Length; ++i)
            {
                m_TypeNames[i] = OSAType.TypeToString(m_osaTypesNumbers[i]);
            }

            for (int i = 0; i < devPlugins.Count; ++i)
            {
                m_TypeNames[i + osaModels.Length] = devPlugins[i].GetDeviceModel();
            }
            return m_TypeNames;
        }

        public string GetWavelengthRange(string model)
        {
            // A nonzero result means the name is an OSA type. Range values are rounded to whole
            // nanometres, so 600.4 is shown as "600".
            if (GetModelIndex(model) > UInt16.MinValue)
            {// this is one of the Virtual devices
                OSAType osa = OSAType.Create( GetModelIndex(model));
                return String.Format(CultureInfo.InvariantCulture, "{0:F0} - {1:F0} [nm]", osa.GetMinimumWavlength(), osa.GetMaximumWavlength());
            }
            else
            {
                foreach(ISpectrumDevice pdev in GlobalData.DeviceManager().GetAllAvailableVirtualSpectrumDevices())
                {
                    if(model.Equals(pdev.GetDeviceModel()))
                    {
                        return String.Format(CultureInfo.InvariantCulture, "{0:F0} - {1:F0} [nm]", pdev.MinimumWavelength(), pdev.MaximumWavelength());
                    }
                }
            }
            // An empty string is returned when the name matches neither an OSA type nor any
            // plugin.
            return "";
        }

        public ListViewItem[] GetAvailableSources(string model)
        {
            // Each of the OSA types 1 to 5 gets exactly two rows: a laser at index 0 and an ASE
            // source at index 1, each at the wavelength listed. Any other model returns null.
            ListViewItem[] sourceComboItems = new ListViewItem[2];
            if(model.Equals(OSAType.TypeToString(1)))
            {
                AddLaserSource(sourceComboItems, 0, 543);
                AddASESource(sourceComboItems, 1, 853);
            }
            else if (model.Equals(OSAType.TypeToString(2)))
            {
                AddLaserSource(sourceComboItems, 0, 780);
                AddASESource(sourceComboItems, 1, 1550);
            }
            else if (model.Equals(OSAType.TypeToString(3)))
            {
                AddLaserSource(sourceComboItems, 0, 1550);
                AddASESource(sourceComboItems, 1, 2000);
            }
            else if (model.Equals(OSAType.TypeToString(4)))
            {
                AddLaserSource(sourceComboItems, 0, 2450);
                AddASESource(sourceComboItems, 1, 2550);
            }
            else if (model.Equals(OSAType.TypeToString(5)))
            {
                AddLaserSource(sourceComboItems, 0, 2800);
                AddASESource(sourceComboItems, 1, 3390);
            }
            else
            {
                return null;
            }
            return sourceComboItems;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public bool AddOSAVirtualInstrument(string model, string sourceDescription, string sourceWavel)
        {
            int osaModelType = GetModelIndex(model);
            // 0 is what GetModelIndex returns for an unknown name, so no device is created for it.
            if(osaModelType == 0)
            {
                return false;
            }
            try
            {
                // The OSA is created, and its handle is then used to apply the source
                // configuration. A failure of type InstrumentGenerationException yields false.
                UInt16 hndl = GlobalData.DeviceManager().CreateVirtualOSA((UInt16)osaModelType);
                GlobalData.DeviceManager().ConfigureVirtualOSA(hndl,GetSourceConfiguration(sourceDescription, sourceWavel));
            }
            catch(InstrumentGenerationException)
            {
                return false;
            }
            return true;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public bool AddVirtualInstrument(string model)
        {
            // Returns true for the first plugin with this model name that AddVirtualDevice
            // accepts. Otherwise it tries the next match, and returns false if none is accepted.
            foreach (ISpectrumDevice pdev in GlobalData.DeviceManager().GetAllAvailableVirtualSpectrumDevices())
            {
                if (model.Equals(pdev.GetDeviceModel()))
                {
                    if (GlobalData.DeviceManager().AddVirtualDevice(pdev, GlobalData.UserSettings().pluginsSettings))//Create plugin object if yet not instantiated
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        public UInt16 GetModelIndex(string model)
        {
            for (int i = 0; i < m_osaTypesNumbers.Length; ++i)
            {
                if (model.Equals(OSAType.TypeToString(m_osaTypesNumbers[i])))
                {
                    return (UInt16)m_osaTypesNumbers[i];
                }
            }
            // 0 means the name is not one of the OSA types.
            return UInt16.MinValue;
        }

        public double GetSourceCenterWavelength(string wavelengthString) 
        {
            //remove the unit from the string
            try
            {
                // Drops the last three characters, the " nm" suffix written by the Add*Source
                // helpers. For example, "1550.0 nm" becomes "1550.0", which parses to 1550. A
                // string that is too short or fails to parse is logged and yields 0.0.
                double centerWavelength = System.Double.Parse(wavelengthString.Substring(0, wavelengthString.Length - 3), CultureInfo.InvariantCulture);
                return centerWavelength;
            }
            catch (Exception ex)
            {
                System.Console.WriteLine(ex);
                return 0.0;
            }

        }

        protected void AddLaserSource(ListViewItem[] itemList, uint index, double centerWavelength)
        {
            itemList[index] = new ListViewItem("Laser");
            itemList[index].SubItems.Add(String.Format(CultureInfo.InvariantCulture, "{0:F1} nm", centerWavelength));
        }

        protected void AddASESource(ListViewItem[] itemList, uint index, double centerWavelength)
        {
            itemList[index] = new ListViewItem("ASE");
            itemList[index].SubItems.Add(String.Format(CultureInfo.InvariantCulture, "{0:F1} nm", centerWavelength));
        }

        protected void AddFPSource(ListViewItem[] itemList, uint index, double centerWavelength)
        {
            itemList[index] = new ListViewItem("FP");
            itemList[index].SubItems.Add(String.Format(CultureInfo.InvariantCulture, "{0:F1} nm", centerWavelength));
        }

        protected VirtualSpectrometerConfiguration GetSourceConfiguration(string sourceDescription, string sourceWavel)
        {
            VirtualSpectrometerConfiguration config;
            // A laser is one narrow peak 0.01 nm wide with amplitude 0.1, although capacity is
            // reserved for 4 peaks. An ASE source is one broad peak 100 nm wide with amplitude 1.
            if (sourceDescription.Equals("Laser"))
            {
                config = new VirtualSpectrometerConfiguration((UInt16)4);
                config.centerWavelength_nm[0] = GetSourceCenterWavelength(sourceWavel);
                config.fwhm_nm[0] = 0.01;
                config.peakAmplitude[0] = 0.1;
                config.peakNum = 1;
            }
            else if (sourceDescription.Equals("ASE"))
            {
                config = new VirtualSpectrometerConfiguration((UInt16)1);
                config.centerWavelength_nm[0] = GetSourceCenterWavelength(sourceWavel);
                config.fwhm_nm[0] = 100.0;
                config.peakAmplitude[0] = 1.0;
                config.peakNum = 1;
            }
            else //FP
            {
                // Any description other than Laser or ASE gets a comb: a central peak of amplitude
                // 100 plus 24 pairs of peaks placed symmetrically around it. That gives 49 peaks
                // out of the 50 reserved.
                config = new VirtualSpectrometerConfiguration((UInt16)50);
                config.centerWavelength_nm[0] = GetSourceCenterWavelength(sourceWavel);
                config.peakAmplitude[0] = 100;
                config.fwhm_nm[0] = 0.01;
                int idx = 1;
                for (int i = 1; i < 25; ++i)
                {
                    config.fwhm_nm[idx] = 0.01;
                    // Pair i sits at ±0.5·i nm with amplitude 100·exp(-i²/40). For example, i = 2
                    // gives ±1.0 nm at about 90.48, and i = 24 gives ±12 nm at about 5.6e-5.
                    double delta = i * 0.5;
                    config.peakAmplitude[idx] = Math.Exp((i * i) / (-40.0)) * 100;
                    config.centerWavelength_nm[idx] = config.centerWavelength_nm[0] + delta;
                    ++idx;
                    config.fwhm_nm[idx] = 0.01;
                    config.peakAmplitude[idx] = Math.Exp((i * i) / (-40.0)) * 100;
                    config.centerWavelength_nm[idx] = config.centerWavelength_nm[0] - delta;
                    ++idx;
                }
                config.peakNum = (UInt16)idx;
            }
            return config;
        }
    }
}
