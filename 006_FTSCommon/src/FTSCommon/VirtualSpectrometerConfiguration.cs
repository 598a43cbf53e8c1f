using System;

namespace FTSCommon
{
    /// <summary>
    /// Describes the peaks of a virtual spectrometer.
    /// </summary>
    public class VirtualSpectrometerConfiguration
    {
        /// <summary>
        /// The total number of peaks configured.
        /// </summary>
        public UInt16 peakNum;
        /// <summary>
        /// An array that contains the center wavelengths, unit nm.
        /// </summary>
        public double[] centerWavelength_nm;
        /// <summary>
        /// An array that contains the fwhm, unit nm.
        /// </summary>
        public double[] fwhm_nm;
        /// <summary>
        /// An array that contains the peak amplitudes.
        /// </summary>
        public double[] peakAmplitude;

        /// <summary>
        /// All three arrays get peakNum elements, so index i describes the same peak in each; zero
        /// gives empty arrays.
        /// </summary>
        public VirtualSpectrometerConfiguration(UInt16 peakNum)
        {
            this.peakNum = peakNum;

            this.centerWavelength_nm = new double[peakNum];
            this.peakAmplitude = new double[peakNum];
            this.fwhm_nm = new double[peakNum];
        }
    }
}
