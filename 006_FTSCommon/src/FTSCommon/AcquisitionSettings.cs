/*
 * Abstract set of acquisition and processing options: averaging, apodisation, interferogram and
 * spectrum smoothing, resolution, sensitivity, zero fill, phase correction, wavenumber window,
 * gain, interval and air-measure option. Subclasses supply the storage behind every property. The
 * one concrete member is specIndex, which a subclass sets and then uses to choose whose options it
 * reads and writes.
 */
namespace FTSCommon
{
    public abstract class AcquisitionSettings
    {
        public abstract ushort ApodisationType { get; set; }
        public abstract int AverageNum { get; set; }
        public abstract bool RollingAverage { get; set; }
        public abstract short InterferogramSmoothType { get; set; }
        public abstract short InterferogramSmoothParameter0 { get; set; }
        public abstract short InterferogramSmoothParameter1 { get; set; }
        public abstract short InterferogramSmoothParameter2 { get; set; }
        public abstract short InterferogramSmoothParameter3 { get; set; }
        public abstract short SpectrumSmoothType { get; set; }
        public abstract short SpectrumSmoothParameter0 { get; set; }
        public abstract short SpectrumSmoothParameter1 { get; set; }
        public abstract short SpectrumSmoothParameter2 { get; set; }
        public abstract short SpectrumSmoothParameter3 { get; set; }
        public abstract short ResolutionMode { get; set; }
        public abstract short SensitivityMode { get; set; }
        public abstract short ZeroFillFactor { get; set; }
        public abstract short PhaseCorrectionType { get; set; }
        public abstract float SpectrumMinWavenumber { get; set; }
        public abstract float SpectrumMaxWavenumber { get; set; }
        public abstract bool AutoGain { get; set; }
        public abstract bool SingleGain { get; set; }
        public abstract uint AcquisitionInterval_ms { get; set; }
        public abstract uint AirMeasureOption { get; set; }
        /// <summary>
        /// Nothing here sets it. FTSAcquisitionSettings assigns it only in its constructor and
        /// passes it to every native options lookup.
        /// </summary>
        protected ushort specIndex;

        public AcquisitionSettings()
        {
        }
    }
}
