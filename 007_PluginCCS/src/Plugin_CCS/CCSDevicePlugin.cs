/*
 * Exposes CCS spectrometers to the host as an ISpectrumDevicePlugin. InitializeDevices opens a
 * NI-VISA resource manager once, searches USB resources matching CCS_FIND_PATTERN and keeps each
 * newly opened CCSDevice in m_ConnectedCcsDevices. One VirtualCCSDevice is built up front and sits
 * in a separate potential list until AddVirtualDevice moves it into the connected list. From then
 * on it is counted, listed and configured like hardware. The Configuration property keeps one XML
 * root with a child per connected device keyed by its encoded serial, and Dispose closes and frees
 * the resource manager handle.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Reflection;
using System.Resources;
using System.Runtime.CompilerServices;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;
using System.Xml;
using System.Xml.Linq;
using FTSCommon;

/// This plugin-class connects CCS-devices by using the NI-VISA-library.
namespace Plugin_CCS
{
    internal class CCSDevicePlugin : ISpectrumDevicePlugin, IDisposable
    {
        public CCSDevicePlugin()
        {
            // Both lists are created here and not reassigned anywhere in this class, so the other
            // methods enumerate them without null checks.
            this.m_ConnectedCcsDevices = new List<CCSDeviceBase>();
            this.m_PotentialVirtualCcsDevices = new List<VirtualCCSDevice>();
            // Construct A Virtual Device
            VirtualCCSDevice virtualCCSDevice = new VirtualCCSDevice();
            // The virtual device is initialised at once so its serial, wavelengths and calculator
            // exist before the host lists it. It stays disconnected and outside
            // m_ConnectedCcsDevices until AddVirtualDevice picks it.
            virtualCCSDevice.init();
            // Add Virtual device to the list
            this.m_PotentialVirtualCcsDevices.Add(virtualCCSDevice);
            // A null root means no configuration exists yet; the Configuration getter creates one
            // named after Name on first use.
            this.m_pCCSPluginRootElement = null;
        }

        /// <summary>
        /// Closes the VISA session stored in the native cell and frees the cell. The null check
        /// makes a second call, or a call before any InitializeDevices, do nothing. Nulling the
        /// pointer lets a later InitializeDevices open a fresh resource manager.
        /// </summary>
        private unsafe void ReleaseResourceManager()
        {
            uint* ptr = this.m_pViResourceManager;
            if (ptr != null)
            {
                Module1.viClose(*ptr);
                Module1.delete(this.m_pViResourceManager);
                this.m_pViResourceManager = null;
            }
        }

        public virtual string Name
        {
            get
            {
                return "CCS";
            }
        }

        public virtual Image Icon
        {
            get
            {
                Assembly executingAssembly = Assembly.GetExecutingAssembly();
                // The resource set name joins the executing assembly's name with
                // ".Plugin_CCSDevice", and a new ResourceManager is built on every read, so each
                // call loads the icon again.
                ResourceManager resourceManager = new ResourceManager(executingAssembly.GetName().Name + ".Plugin_CCSDevice", executingAssembly);
                return (Bitmap)resourceManager.GetObject("CCS_Icon_18x18");
            }
        }

        public virtual string Description
        {
            get
            {
                return "CCS Spectrometer";
            }
        }

        public virtual string Group
        {
            get
            {
                return "";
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
                // Created lazily so a read before any setter still yields a root element, named
                // "CCS" through Name.
                if (null == this.m_pCCSPluginRootElement)
                {
                    this.m_pCCSPluginRootElement = new XElement(this.Name);
                }
                List<CCSDeviceBase>.Enumerator enumerator = this.m_ConnectedCcsDevices.GetEnumerator();
                if (enumerator.MoveNext())
                {
                    do
                    {
                        CCSDeviceBase current = enumerator.Current;
                        // Children are found by the serial passed through
                        // XmlConvert.EncodeLocalName, because a serial can hold characters that
                        // are not allowed in an XML name. A device without a child gets its
                        // element appended; otherwise the old child is swapped for a fresh one, so
                        // repeated reads keep one entry per device.
                        XElement xelement = this.m_pCCSPluginRootElement.Element(XmlConvert.EncodeLocalName(current.GetSerial()));
                        XElement configuration = current.Configuration;
                        bool flag = null == xelement;
                        if (flag)
                        {
                            this.m_pCCSPluginRootElement.Add(configuration);
                        }
                        else
                        {
                            xelement.ReplaceWith(configuration);
                        }
                    }
                    while (enumerator.MoveNext());
                }
                // Children of devices that are no longer connected stay in the root, because only
                // connected devices are visited.
                return this.m_pCCSPluginRootElement;
            }
            set
            {
                // A null value is ignored and the previous root is kept.
                bool flag = null != value;
                if (flag)
                {
                    // The given element itself becomes the root, so a later getter updates this
                    // same tree.
                    this.m_pCCSPluginRootElement = value;
                    List<CCSDeviceBase>.Enumerator enumerator = this.m_ConnectedCcsDevices.GetEnumerator();
                    if (enumerator.MoveNext())
                    {
                        do
                        {
                            CCSDeviceBase current = enumerator.Current;
                            // Only devices whose encoded serial has a child are configured; the
                            // others keep their current settings. Devices connected after this
                            // call are not configured from the root until the setter runs again.
                            bool flag2 = this.m_pCCSPluginRootElement.Element(XmlConvert.EncodeLocalName(current.GetSerial())) != null;
                            if (flag2)
                            {
                                current.Configuration = this.m_pCCSPluginRootElement.Element(XmlConvert.EncodeLocalName(current.GetSerial()));
                            }
                        }
                        while (enumerator.MoveNext());
                    }
                }
            }
        }

        /// <summary>
        /// Opens the VISA resource manager once, searches the CCS resources and adds a CCSDevice
        /// for every resource not already in the list that opens. Returns the number of connected
        /// devices.
        /// </summary>
        public virtual unsafe uint InitializeDevices()
        {
            // The resource manager is opened on the first call only; later calls reuse it, so a
            // rescan only adds resources not yet listed.
            if (null == this.m_pViResourceManager)
            {
                // The session handle lives in native memory so its address can go to
                // viOpenDefaultRM and then be kept in m_pViResourceManager.
                uint* resourceManager = (uint*)Module1.@new(sizeof(uint));
                // On failure the cell is freed and m_pViResourceManager stays null, so the next
                // call tries again. The current count is returned without any search.
                if (!this.IsDeviceStatusOK(Module1.viOpenDefaultRM(resourceManager), 1))
                {
                    Module1.delete(resourceManager);
                    return this.GetDeviceNum();
                }
                this.m_pViResourceManager = resourceManager;
            }
            // The ANSI copy of the pattern is unmanaged memory and is freed after the search,
            // whether or not any resource matched.
            sbyte* pattern = (sbyte*)Marshal.StringToHGlobalAnsi(CCS_FIND_PATTERN);
            // viFindRsrc and viFindNext write each resource name into this one buffer, which is
            // reused for every match.
            sbyte* resource = stackalloc sbyte[VI_FIND_BUFLEN];
            uint findList = 0;
            uint count = 0;
            // No CCS resource is a VISA error (resource not found) and leaves the list as it is.
            if (this.IsDeviceStatusOK(Module1.viFindRsrc(*this.m_pViResourceManager, pattern, &findList, &count, resource), 2))
            {
                // viFindRsrc has already written the first match, so the first pass uses it
                // directly and only later passes call viFindNext. Example: count 3 gives the first
                // name from viFindRsrc, then two viFindNext calls.
                for (uint i = 0; i < count; i++)
                {
                    // A failing viFindNext ends the loop; devices found so far stay listed.
                    if (i > 0 && !this.IsDeviceStatusOK(Module1.viFindNext(findList, resource), 3))
                    {
                        break;
                    }
                    bool known = false;
                    // Every listed device is asked, with no early exit. The virtual device always
                    // answers false, so it never hides a hardware resource.
                    foreach (CCSDeviceBase device in this.m_ConnectedCcsDevices)
                    {
                        known |= device.IsSameCCSDevice(resource);
                    }
                    if (!known)
                    {
                        CCSDevice ccsDevice = new CCSDevice(resource);
                        // A device whose init fails is disposed instead of listed, so the same
                        // resource is tried again on the next call.
                        if (ccsDevice.init())
                        {
                            this.m_ConnectedCcsDevices.Add(ccsDevice);
                        }
                        else
                        {
                            ccsDevice.Dispose();
                        }
                    }
                }
                // The find list is closed inside the success branch, where viFindRsrc has produced
                // a list handle.
                Module1.viClose(findList);
            }
            Marshal.FreeHGlobal((IntPtr)pattern);
            // The count includes a virtual device that AddVirtualDevice has moved into the
            // connected list.
            return this.GetDeviceNum();
        }

        public virtual uint GetDeviceNum()
        {
            List<CCSDeviceBase> connectedCcsDevices = this.m_ConnectedCcsDevices;
            bool flag = null == connectedCcsDevices;
            uint result;
            if (flag)
            {
                result = 0U;
            }
            else
            {
                result = (uint)this.m_ConnectedCcsDevices.Count;
            }
            return result;
        }

        public virtual List<ISpectrumDevice> GetAllConnectedDevices()
        {
            // A new list is returned, so callers can add or remove entries without changing the
            // plugin's list; the device objects themselves are shared.
            List<ISpectrumDevice> list = new List<ISpectrumDevice>();
            List<CCSDeviceBase>.Enumerator enumerator = this.m_ConnectedCcsDevices.GetEnumerator();
            if (enumerator.MoveNext())
            {
                do
                {
                    CCSDeviceBase current = enumerator.Current;
                    list.Add(current);
                }
                while (enumerator.MoveNext());
            }
            return list;
        }

        public virtual List<ISpectrumDevice> GetAllPotentialVirtualDevices()
        {
            // Also a new list holding the same device objects; the potential list itself is not
            // handed out.
            List<ISpectrumDevice> list = new List<ISpectrumDevice>();
            List<VirtualCCSDevice>.Enumerator enumerator = this.m_PotentialVirtualCcsDevices.GetEnumerator();
            if (enumerator.MoveNext())
            {
                do
                {
                    VirtualCCSDevice current = enumerator.Current;
                    list.Add(current);
                }
                while (enumerator.MoveNext());
            }
            return list;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public virtual bool AddVirtualDevice(ISpectrumDevice specDevice)
        {
            // Matching is by reference, so only the exact object from
            // GetAllPotentialVirtualDevices is accepted. Any other object, or an empty potential
            // list, returns false.
            List<VirtualCCSDevice>.Enumerator enumerator = this.m_PotentialVirtualCcsDevices.GetEnumerator();
            if (enumerator.MoveNext())
            {
                while (!((object)specDevice == enumerator.Current))
                {
                    if (!enumerator.MoveNext())
                    {
                        return false;
                    }
                }
                VirtualCCSDevice current = enumerator.Current;
                // The device is marked connected, and every potential virtual device is taken out
                // of the connected list before this one is appended, so adding it twice leaves one
                // entry. Example: connected [A, V]; adding V again gives [A], then [A, V]. The
                // device also stays in the potential list.
                current.SetConnected(true);
                this.RemoveAllVirtualCCSDevices();
                this.m_ConnectedCcsDevices.Add(current);
                return true;
            }
            return false;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        private bool IsDeviceStatusOK(int viStatus, int line)
        {
            bool result;
            if (viStatus == 0)
            {
                result = true;
            }
            else
            {
                Debug.WriteLine("ViStatus {0} in {1} at {2}", new object[]
                {
                    viStatus,
                    "CSSDevicePlugin.cpp",
                    line
                });
                result = (viStatus > 0);
            }
            return result;
        }

        private void RemoveAllVirtualCCSDevices()
        {
            // For each potential virtual device the connected list is walked from the end, so
            // RemoveAt does not shift the indexes still to be visited.
            List<VirtualCCSDevice>.Enumerator enumerator = this.m_PotentialVirtualCcsDevices.GetEnumerator();
            if (enumerator.MoveNext())
            {
                do
                {
                    int num = this.m_ConnectedCcsDevices.Count - 1;
                    bool flag = num >= 0;
                    if (flag)
                    {
                        do
                        {
                            bool flag2 = (object)this.m_ConnectedCcsDevices[num] == enumerator.Current;
                            if (flag2)
                            {
                                this.m_ConnectedCcsDevices.RemoveAt(num);
                            }
                            num--;
                        }
                        while (num >= 0);
                    }
                }
                while (enumerator.MoveNext());
            }
        }

        [HandleProcessCorruptedStateExceptions]
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            // Both branches do the same work: only the resource manager handle is released.
            if (disposing)
            {
                this.ReleaseResourceManager();
                return;
            }
            this.ReleaseResourceManager();
        }

        public void Dispose()
        {
            this.Dispose(true);
            // After explicit disposal the runtime is told that no finalization is needed for this
            // object.
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Devices the host sees: opened hardware plus the virtual device once added, in order of
        /// addition.
        /// </summary>
        private List<CCSDeviceBase> m_ConnectedCcsDevices;

        /// <summary>
        /// Virtual devices offered to the host, whether connected or not; filled once in the
        /// constructor.
        /// </summary>
        private List<VirtualCCSDevice> m_PotentialVirtualCcsDevices;

        /// <summary>
        /// Root of the plugin's configuration XML; null until the getter creates it or the setter
        /// receives a non-null value.
        /// </summary>
        private XElement m_pCCSPluginRootElement;

        /// <summary>
        /// Native cell holding the VISA default resource manager session, null when none is open.
        /// It is owned by this plugin and freed by ReleaseResourceManager.
        /// </summary>
        private unsafe uint* m_pViResourceManager;

        private const string UNKNOWN_DEVICE_MODEL = "Unknown";

        // VISA search expression of the CCS spectrometers (USB vendor 0x1313, any CCS product id)
        private const string CCS_FIND_PATTERN = "USB?*::0x1313::0x80??::?*::RAW";

        /// <summary>
        /// Size of the name buffer written by viFindRsrc and viFindNext, matching VISA's
        /// VI_FIND_BUFLEN.
        /// </summary>
        private const int VI_FIND_BUFLEN = 256;
    }
}
