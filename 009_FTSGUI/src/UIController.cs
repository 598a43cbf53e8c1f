/*
 * Answers questions about which user-interface features should be available, based on registered
 * user settings, the device manager and the spectrum and interferogram trace collections. The
 * Register methods only store references, and the checks read these fields directly, so most of
 * them need the relevant object registered before they are called. ShouldEnable_InterferogramView
 * returns true when no settings are registered and skips null trace collections, but the device
 * checks dereference the device manager without testing it. Most checks are virtual so derived
 * controllers can override individual answers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using FTSCommon;

namespace FTSGUI
{
    /// <summary>
    /// implements the fiunctioanlity like checks for whether some object/idea
    /// is currently available, etc.
    /// </summary>
    public abstract class UIController
    {
        public UIController()
        {
        }

        /// <summary>
        /// Replaces any earlier settings; a null value makes ShouldEnable_InterferogramView return
        /// true.
        /// </summary>
        public void RegisterUserSettings(UserSettings s)
        {
            m_settings = s;
        }

        protected UserSettings m_settings;
    }

    /// <summary>
    /// object to encapsulate checks of useability that are related to data content.
    /// The most obvious: if there is not data, we should not try to display any.
    /// </summary>
    public abstract class DataDependentUIController : UIController
    {
        public void RegisterDeviceManager(DeviceManager d)
        {
            m_deviceMgr = d;
        }

        public void RegisterSpectrumTraces(TraceCollection t)
        {
            m_spectrumTraces = t;
        }

        public void RegisterInterferogramTraces(TraceCollection t)
        {
            m_interferogramTraces = t;
        }

        /// <summary>
        /// Checks run in order and stop at the first true: no settings, interferogram already
        /// shown, an interferogram-capable device present, Fourier-transform data in either trace
        /// collection. The device manager is consulted only if settings are registered and the
        /// interferogram is not shown.
        /// </summary>
        public bool ShouldEnable_InterferogramView()
        {
            UserSettings o = m_settings;
            if (null == o)
            {
                return true;
            }

            if (o.IsShowingInterferogram)
            {
                return true;
            }

            bool e = ExistsInterferogramDevice();
            if (e)
            {
                return true;
            }

            bool n = ExistsDataFromOSAInTraceCollection();
            if (n)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// The spectrum collection is searched before the interferogram collection; an unregistered
        /// collection is skipped.
        /// </summary>
        protected virtual bool ExistsDataFromOSAInTraceCollection()
        {
            TraceCollection tc = m_spectrumTraces;
            if ((null != tc) && ExistsDataFromOSAInTraceCollection(tc))
            {
                return true;
            }

            tc = m_interferogramTraces;
            if ((null != tc) && ExistsDataFromOSAInTraceCollection(tc))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// The Count check guards the do-while so an empty collection is never indexed; with three
        /// traces, indices 0, 1 and 2 are tested.
        /// </summary>
        protected virtual bool ExistsDataFromOSAInTraceCollection(TraceCollection traces)
        {
            ushort traceIdx = 0;
            if (0 < traces.Count())
            {
                do
                {
                    bool fromOSA = IsTraceFromOSA(traces, traceIdx);
                    if (fromOSA)
                    {
                        return true;
                    }
                    traceIdx = (ushort)(traceIdx + 1);
                }
                while (traceIdx < traces.Count());
            }
            return false;
        }

        protected virtual bool ExistsAttachedSpectrumDevices()
        {
            // Any nonzero device count means at least one device is attached.
            return 0 == m_deviceMgr.SpectrumDeviceNum ? false : true;
        }

        protected virtual bool ExistsAttachedSingleValueDevices()
        {
            return 0 == m_deviceMgr.SingleValueDeviceNum ? false : true;
        }

        protected virtual bool ExistsInterferogramDevice()
        {
            // Stops at the first spectrum device that also implements
            // IInterferogramAcquisitionDevice.
            LinkedList<ISpectrumDevice>.Enumerator e1 = m_deviceMgr.GetAllSpectrumDevices().GetEnumerator();
            IInterferogramAcquisitionDevice spectrumDevice;
            while (e1.MoveNext())
            {
                ISpectrumDevice spDev = e1.Current;
                spectrumDevice = spDev as IInterferogramAcquisitionDevice;
                if (null != spectrumDevice)
                {
                    return true;
                }
            }

            return false;
        }

        protected virtual bool IsActiveDevice_OSADevice()
        {
            IAcquisitionDevice d = m_deviceMgr.GetActiveIAcquisitionDevice();
            // False when there is no active acquisition device or it is not an OSADevice.
            return null == d as OSADevice  ? false : true;
        }

        protected virtual bool IsTraceFromOSA(TraceCollection traces, ushort traceIdx)
        {
            // A trace counts as OSA data only if its data is array data holding a
            // Fourier-transform spectrum with at least one point.
            TraceData_ArrayData traceData_ArrayData = traces.GetTraceData(traceIdx) as TraceData_ArrayData;
            if (null != traceData_ArrayData)
            {
                IFourierTransformSpectrum ftSpec = traceData_ArrayData.GetSpectrum() as IFourierTransformSpectrum;
                if (null != ftSpec && ftSpec.Length > 0)
                {
                    return true;
                }
            }
            return false;
        }

        protected virtual bool IsActiveTrace_Empty()
        {
            // This and the following active-trace checks use the spectrum collection's active
            // index and need that collection registered.
            return m_spectrumTraces.IsEmpty(m_spectrumTraces.ActiveTraceIdx);
        }

        protected virtual bool IsActiveTrace_Calibrated()
        {
            return FTSCommon.UnitProperties.IsCalibratedUnit(m_spectrumTraces.GetTraceData(m_spectrumTraces.ActiveTraceIdx).GetYAxisUnit());
        }

        protected virtual bool IsActiveTrace_PowerCalibrated()
        {
            Unit yau;

            // While the spectrum view is shown, the registered spectrum traces are used; otherwise
            // the spectrum traces held by the data collection are read.
            if (m_settings.IsShowingSpectrum)
            {
                yau = m_spectrumTraces.GetTraceData(m_spectrumTraces.ActiveTraceIdx).GetYAxisUnit();
            }
            else
            {
                yau = m_data.m_spectrumTraces.GetTraceData(m_data.m_spectrumTraces.ActiveTraceIdx).GetYAxisUnit();
            }

            // Power-calibrated means the y-axis unit is either linear or logarithmic power.
            if (false == yau.IsLinearPower() && false == yau.IsLogPower())
            {
                return false;
            }
            return true;
        }

        protected virtual bool IsActiveTrace_Spectrum()
        {
            return null == m_spectrumTraces.GetTraceData(m_spectrumTraces.ActiveTraceIdx) as FTSCommon.TraceData_Spectrum  ? false : true;
        }

        protected virtual bool IsActiveTrace_VisibleRange()
        {
            // Non-spectrum traces are never in the visible range; spectrum traces decide for
            // themselves.
            FTSCommon.TraceData_Spectrum traceData_Spectrum = m_spectrumTraces.GetTraceData(m_spectrumTraces.ActiveTraceIdx) as FTSCommon.TraceData_Spectrum;
            if (null == traceData_Spectrum)
            {
                return false;
            }
            return traceData_Spectrum.IsVisibleSpectrum();
        }


        #region fields

        protected FTSCommon.TraceCollection m_spectrumTraces;
        protected FTSCommon.TraceCollection m_interferogramTraces;
        protected FTSCommon.DeviceManager m_deviceMgr;
        /// <summary>
        /// Read only by IsActiveTrace_PowerCalibrated, when the spectrum view is not shown.
        /// </summary>
        protected FTSCommon.DataCollection m_data;
        #endregion
    }
}
