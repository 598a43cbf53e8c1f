/*
 * Gives FTSpectrum its constructors, cloning and accessors for the Fourier transform fields of the
 * native spectrum_t record it reaches through data. Most properties read and write that record
 * directly, narrowing doubles to float where the record field is a float. PhaseCorrection is the
 * exception: it lives in the managed object and is carried over by CopyHeaderTo. Clone builds an
 * empty spectrum of matching shape and then copies into it.
 */
namespace FTSCommon
{
    /// <summary>
    /// The constructors and Fourier transform properties of FTSpectrum, read from spectrum_t.
    /// </summary>
    public unsafe partial class FTSpectrum
    {
        /// <summary>
        /// Creates a spectrum without data; Allocate provides it.
        /// </summary>
        public FTSpectrum()
        {
        }

        public FTSpectrum(uint length, bool addX, bool addPhi)
            : base(length, addX, addPhi)
        {
        }

        /// <summary>
        /// Wraps spectrum data and takes ownership of it.
        /// </summary>
        internal static FTSpectrum Wrap(spectrum_t* spec)
        {
            return new FTSpectrum(spec);
        }

        /// <summary>
        /// The transform properties live in the spectrum record itself, so nothing is held apart.
        /// </summary>
        private void FreeTransformData()
        {
        }

        public override ISpectrum Clone()
        {
            // An x or phase array is requested only when this spectrum holds that axis as an array
            // (VALUE_FORMAT_ARRAY), so the copy has room for exactly what will be copied.
            FTSpectrum copy = new FTSpectrum(Length, ValueFormat.VALUE_FORMAT_ARRAY == xValueFormat, ValueFormat.VALUE_FORMAT_ARRAY == phiValueFormat);
            CopySpectrumTo(copy);
            return copy;
        }

        /// <summary>
        /// channel indexes the record's gain array directly.
        /// </summary>
        public float GetGain(int channel) { return data->gain[channel]; }
        /// <summary>
        /// The record stores a float, so a set value loses any precision beyond float; the same
        /// holds for ApodizationPowerCompensation.
        /// </summary>
        public double InterferogramOffset { get { return data->interferogramOffset; } set { data->interferogramOffset = (float)value; } }
        public double ApodizationPowerCompensation { get { return data->apodizationPowerCompensation; } set { data->apodizationPowerCompensation = (float)value; } }
        public int ZeroFillFactor { get { return data->zeroFillFactor; } set { data->zeroFillFactor = value; } }
        public IFourierTransformSpectrum.OSA_SensitivityMode SensitivityMode { get { return (IFourierTransformSpectrum.OSA_SensitivityMode)data->sensitivityMode; } set { data->sensitivityMode = (int)value; } }
        public IFourierTransformSpectrum.OSA_ResolutionMode ResolutionMode { get { return (IFourierTransformSpectrum.OSA_ResolutionMode)data->resolutionMode; } set { data->resolutionMode = (int)value; } }
        public byte Apodisation { get { return (byte)data->apodisation; } set { data->apodisation = value; } }
        public int SmoothType { get { return data->smoothType; } set { data->smoothType = value; } }
        public int get_SmoothParam(int index) { return data->smoothParam[index]; }
        /// spectrum_t has no field for it, so it is held here (see Spectrum.CopyHeaderTo).
        public int PhaseCorrection { get; set; }
        /// <summary>
        /// True for both a plain interferogram and an interferogram envelope.
        /// </summary>
        public bool IsInterferogram() { return SpectrumType.TYPE_INTERFEROGRAM == Type || SpectrumType.TYPE_INTERFEROGRAM_ENVELOPE == Type; }

        protected override void CopyHeaderTo(Spectrum destination)
        {
            // The base class copies the record's header first; PhaseCorrection is not in
            // spectrum_t, so it is copied here, and only when the destination is an FTSpectrum.
            base.CopyHeaderTo(destination);
            FTSpectrum ft = destination as FTSpectrum;
            if (null != ft) ft.PhaseCorrection = PhaseCorrection;
        }
        public double OPDMin { get { return data->opdMin; } set { data->opdMin = value; } }
        public double OPDMax { get { return data->opdMax; } set { data->opdMax = value; } }
        public double SamplingDistance_cm { get { return data->samplingDistance_cm; } set { data->samplingDistance_cm = value; } }
        public double XMinWavenr { get { return data->xMinWavenr; } set { data->xMinWavenr = value; } }
        public double XMaxWavenr { get { return data->xMaxWavenr; } set { data->xMaxWavenr = value; } }
    }
}
