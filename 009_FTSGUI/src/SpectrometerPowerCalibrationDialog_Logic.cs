/*
 * Builds a power-calibration spectrum of a fixed number of points spanning the device's wavelength
 * range. Each wavelength is converted to a wavenumber, and the device interface fills the
 * spectrum's y values at those wavenumbers. The result is stored as array data in the requested
 * trace. It throws if the traces or an OSA device were not set first, or if the trace index is out
 * of range.
 */
using System;
using FTSCommon;

namespace FTSGUI
{
    partial class SpectrometerPowerCalibrationDialog_Logic
    {
        private const uint CALIBRATION_POINTS = 1000;

        /// <summary>
        /// Fills the trace with the device's power calibration over its wavelength range: evenly
        /// spaced wavelengths (nm in air), each with the calibration value the device gives at the
        /// matching wavenumber.
        /// </summary>
        public override unsafe void LoadCalibration(UInt16 traceIdx)
        {
            OSADevice osa = m_device as OSADevice;
            // m_device being some other device type also yields null here and takes the same
            // exception.
            if (null == m_traces || null == osa)
            {
                throw new InvalidOperationException("SpectrometerPowerCalibrationDialog_Logic::LoadCalibration called without first setting the trace collection or device!");
            }
            // An index equal to Count is rejected too, since valid indices run from 0 to Count -
            // 1.
            if (traceIdx >= m_traces.Count()) throw new ArgumentOutOfRangeException("traceIdx");

            Spectrum cal = new Spectrum(CALIBRATION_POINTS, false, false);
            cal.xAxisUnit = (uint)new Unit_X_nm_air().ToInt();
            cal.yAxisUnit = (uint)new Unit_Y_mW().ToInt();
            cal.Name = "Power Calibration";
            cal.XMin = osa.MinimumWavelength();
            cal.XMax = osa.MaximumWavelength();
            // The x values are given only by XMin, XMax and Length. The loop below uses the same
            // even spacing, so each wavenumber matches its point.
            cal.xValueFormat = ValueFormat.VALUE_FORMAT_MIN_MAX;
            cal.Length = CALIBRATION_POINTS;

            float[] wavenumbers = new float[CALIBRATION_POINTS];
            Unit_X_wavenumbers wavenumberUnit = new Unit_X_wavenumbers();
            // Dividing by 999 makes i = 0 land on XMin and i = 999 on XMax. For a 1000 to 1999 nm
            // range, the step is 1 nm.
            double step = (cal.XMax - cal.XMin) / (CALIBRATION_POINTS - 1);
            for (uint i = 0; i < CALIBRATION_POINTS; i++)
            {
                wavenumbers[i] = (float)wavenumberUnit.ConvertValueTo(cal.XMin + i * step, new Unit_X_nm_air().ToInt(), new AtmosphericEnvironment());
            }
            // Pinning the array keeps its address fixed while the raw pointer is handed to the
            // device interface, which writes CALIBRATION_POINTS values into the spectrum's data.
            fixed (float* x = wavenumbers)
            {
                osa.GetDeviceInterface().GetPowerCalibrationAt(osa.SpecIndex, x, cal.GetSpectralData(), CALIBRATION_POINTS);
            }
            m_traces.SetData(traceIdx, TraceData_ArrayData.Create(cal));
        }
    }
}
