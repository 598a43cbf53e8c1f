/*
 * Exposes the instruments found by one device interface as a plugin. The constructor enumerates
 * them at once, and the resulting OSADevice list is the shared state that the configuration, the
 * device queries and virtual-instrument creation read or extend. The settings are given the
 * current device list just before configuration is read or written, so they refer to the devices
 * of the latest enumeration. Virtual instruments are added at the next free instrument position
 * through CreateVirtualOSA, not through the generic virtual-device members, which return an empty
 * list and false.
 */
using System;
using System.Collections.Generic;
using System.Xml.Linq;
using System.Windows.Forms;

namespace FTSCommon
{
   public class OSADevicePlugin : ISpectrumDevicePlugin
   {
      private DeviceInterface m_OSAInterface;
      private OSADevicePluginSettings m_settings;

      private List<OSADevice> m_osaDevices;

      public OSADevicePlugin()
      {
         m_OSAInterface = new FTSDeviceInterface();
          m_settings = new OSADevicePluginSettings();

          InitializeDevices();
      }

      #region Members of DevicePlugin

      public virtual string Name
      {
         get 
         {
             return "OSA";
         }
      }

      public virtual System.Drawing.Image Icon
      {
            get
            {
                return null;
            }
      }

      public virtual string Description
      {
         get 
         {
             return "Thorlabs Optical Spectrum Analyzer";
         }
      }

      public virtual string Group
      {
          get
          {
              return "OSA";
          }
      }

      public virtual string SubGroup
      {
          get
          {
              return "";
          }
      }

      public virtual XElement Configuration
      {
         get
         {
            // Refreshed on each read because InitializeDevices replaces the list and
            // CreateVirtualOSA extends it.
            m_settings.SetDeviceList(m_osaDevices);
            return m_settings.GetConfiguration();
         }
         set
         {
            // A null configuration is ignored and the current settings stay as they are.
            if(null != value)
            {
               m_settings.SetDeviceList(m_osaDevices);
               m_settings.SetConfiguration(value);
            }
         }
      }

      public virtual uint InitializeDevices()
      {
         // The devices replaced are not closed by their finalizers (that would close the index of
         // a new device), and the views still holding them can read them until they refresh;
         // FTS_InitializeSpectrometers opens every instrument again.
         if (null != m_osaDevices) foreach (OSADevice old in m_osaDevices) GC.SuppressFinalize(old);
         m_osaDevices = new List<OSADevice>();
          int numDevs = m_OSAInterface.InitializeSpectrometers();
          // Only counts from 1 to 7 are accepted; zero, a negative value, or 8 and more leave the
          // new list empty and return 0.
          if (numDevs > 0 && numDevs < 8)
          {
             ushort i = 0;
             for(i = 0; i < (ushort)numDevs; i++)
             {
                m_osaDevices.Add(new OSADevice(m_OSAInterface, i));
                // Each index gets cycle counting and coherence analysis switched on as soon as its
                // device object is created.
                Module1.FTS_SetAcquisitionOption_CycleCounting(i, true);
                Module1.FTS_SetAcquisitionOption_CoherenceAnalysis(i, true);
             }
             return (uint)numDevs;
          }
          return 0U;
      }

      public virtual List<ISpectrumDevice> GetAllConnectedDevices()
      {
         // A new list is returned, so callers can change it without touching m_osaDevices, though
         // the device objects themselves are shared.
         List<ISpectrumDevice> result = new List<ISpectrumDevice>();
         foreach (OSADevice osad in m_osaDevices)
         {
            result.Add(osad);
         }
         return result;
      }

      public virtual List<ISpectrumDevice> GetAllPotentialVirtualDevices()
      {
         List<ISpectrumDevice> result = new List<ISpectrumDevice>();
          
          return result;
      }

      public virtual bool AddVirtualDevice(ISpectrumDevice device)
      {
         return false;
      }

      public ushort CreateVirtualOSA(ushort model)
      {
         // The next position is the interface's current instrument count, so with 3 instruments
         // present the virtual one goes to index 3.
         ushort pos = (ushort)m_OSAInterface.GetInstrumentNum();
         if (8 <= pos)
         {
            throw new ArgumentOutOfRangeException("No Virtual OSA Could be created. Maximum number of devices present.");
         }
         // A nonzero return from the native call counts as failure, and the device is added to the
         // list only after creation succeeded.
         if (0 != Module1.FTS_CreateVirtualSpectrometer(pos, model))
         {
             throw new InstrumentGenerationException(string.Format("Failed to create virtual instrument at position {0:D} of type {1:D}.", pos, model));
         }
         m_osaDevices.Add(new OSADevice(m_OSAInterface, pos));
         return pos;
      }


      public virtual uint GetDeviceNum()
      {
         return (uint)m_osaDevices.Count;
      }

      /// <summary>
      /// Gives the light source of a virtual OSA the peaks of conf.
      /// </summary>
      public unsafe void ConfigureVirtualOSA(ushort specIndex, VirtualSpectrometerConfiguration conf)
      {
         // The buffer lives on the stack only until this method returns, and conf's three arrays
         // must each hold at least peakNum entries or the copy loop throws.
         virtual_source_parameter_t* peaks = stackalloc virtual_source_parameter_t[conf.peakNum];
         for (int i = 0; i < conf.peakNum; i++)
         {
            peaks[i].centerWavelength_nm = conf.centerWavelength_nm[i];
            peaks[i].fwhm_nm = conf.fwhm_nm[i];
            peaks[i].peakAmplitude = conf.peakAmplitude[i];
         }
         // A nonzero return means the native side did not accept the peaks.
         if (0 != Module1.FTS_SetupVirtualSource(specIndex, conf.peakNum, peaks))
         {
             throw new InstrumentGenerationException(string.Format("Failed to configure the light source of the virtual instrument at position {0:D}.", specIndex));
         }
      }
      #endregion
   }
}
