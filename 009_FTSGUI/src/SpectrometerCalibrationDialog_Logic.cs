/*
 * Supports dialogs that load a spectrometer calibration into a trace slot. The abstract base keeps
 * the target trace collection, which is null until SetTraceCollection is called. Each subclass
 * keeps its device from SetDevice and names the x and y units it uses. The wavelength variant
 * turns the device's wavelength table into a spectrum and writes it to the chosen trace.
 */
using System;
using System.IO;


using System.Windows;
using System.Windows.Forms;

using FTSCommon;
using DataPlot;


namespace FTSGUI
{
    abstract class SpectrometerCalibrationDialogLogic : DialogLogic
    {
        protected TraceCollection m_traces;
        /// <summary>
        /// Subclasses write a calibration into the trace at this index of the collection set by
        /// SetTraceCollection.
        /// </summary>
        abstract public void LoadCalibration(UInt16 traceIdx);

        abstract public Unit GetXAxisUnit();
        abstract public Unit GetYAxisUnit();

        public SpectrometerCalibrationDialogLogic()
        {
            m_traces =  null;
        }

        public void SetTraceCollection(TraceCollection t)
        {
            m_traces = t;
        }
    }



    partial class SpectrometerPowerCalibrationDialog_Logic : SpectrometerCalibrationDialogLogic
    {
        IPowerCalibratedDevice m_device;

        public void SetDevice(IPowerCalibratedDevice device)
        {
            m_device = device;
        }

        public override Unit GetXAxisUnit()
        {
            return new Unit_X_nm_air();
        }

        public override Unit GetYAxisUnit()
        {
            return new Unit_Y_mW();
        }
    }
    class SpectrometerWavelengthCalibrationDialog_Logic : SpectrometerCalibrationDialogLogic
    {
        IWavelengthCalibratedDevice m_device;

        public void SetDevice(IWavelengthCalibratedDevice device)
        {
            m_device = device;
        }

        public override void LoadCalibration(UInt16 traceIdx)
        {
            Spectrum cal;
            TraceCollection tracecollection = m_traces;
            // Both SetTraceCollection and SetDevice must be called first. Otherwise the method
            // throws InvalidOperationException.
            if (null != tracecollection && null != m_device)
            {
                if (traceIdx > tracecollection.Count()) throw new ArgumentOutOfRangeException("SpectrometerWavelengthCalibrationDialog_Logic::LoadPowerCalibration called with an illegal trace index as parameter!");
                double[] wave = m_device.GetWavelengthCalibration();

                // The spectrum holds one point per table entry, and each point's value is the
                // wavelength itself as a float.
                cal = new Spectrum((uint)wave.Length, true, false);
                cal.xAxisUnit = (uint)new Unit_X_nm_vac().ToInt();
                cal.yAxisUnit = (uint)new Unit_Y_Counts().ToInt();

                cal.Name = "Wavelength Calibration for Thorlabs Device";
                // With the min-max format, the x axis runs from 0 to the entry count. For example,
                // a 512-entry table gives XMin 0 and XMax 512.
                cal.XMin = 0.0;
                cal.XMax = wave.Length;

                cal.xValueFormat = ValueFormat.VALUE_FORMAT_MIN_MAX;
                cal.Length = (uint)wave.Length;
                for (int i = 0; i < wave.Length; ++i)
                {
                    cal.set_Value((uint)i, (float)wave[i]);
                }

                TraceData_ArrayData td = TraceData_ArrayData.Create(cal);
                // Replaces the data of the chosen trace with the calibration spectrum.
                m_traces.SetData(traceIdx, td);
            }
            else
            {
                throw new InvalidOperationException("SpectrometerWavelengthCalibrationDialog_Logic::LoadPowerCalibration called without first setting the trace collection or device!");
            }
        }

        public override Unit GetXAxisUnit()
        {
            return new Unit_X_Pixel();
        }

        public override Unit GetYAxisUnit()
        {
            return new Unit_X_nm_air();
        }
    }
}
