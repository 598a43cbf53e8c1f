/*
 * Implements the abstract acquisition settings by reading and writing directly in the native
 * options block that Interop.FTS_GetAcquisitionOptions returns for specIndex. No value is cached
 * on the managed side: each get and each set looks the block up again, so changes made natively
 * show at once. The short properties are stored as 16-bit unsigned fields and cast in both
 * directions, keeping the bit pattern. The boolean properties are stored as a byte, 0 or 1. All
 * access goes through unsafe pointer dereferences, so the block must stay valid at the address the
 * native call returns.
 */
using Interop = Module1;
namespace FTSCommon {
public class FTSAcquisitionSettings : AcquisitionSettings {
  /// <summary>
  /// Fixed at construction, this index selects the native options block for every property of this
  /// object.
  /// </summary>
  public FTSAcquisitionSettings(ushort specIndex) {
    this.specIndex = specIndex;
  }

  public override unsafe short InterferogramSmoothParameter0 {
    // Reads and writes the first 16 bits of the block through a cast pointer rather than a named
    // field. The bits are kept, so writing -2 stores 0xFFFE and reads back as -2.
    get { return (short)(*(ushort*)Interop.FTS_GetAcquisitionOptions(specIndex)); }
    set { *(ushort*)Interop.FTS_GetAcquisitionOptions(specIndex) = (ushort)value; }
  }

  // The other options are fields of the same native block.
  public override unsafe ushort ApodisationType { get { return Interop.FTS_GetAcquisitionOptions(specIndex)->apodisationType; } set { Interop.FTS_GetAcquisitionOptions(specIndex)->apodisationType = value; } }
  /// <summary>
  /// Copied without conversion, so the native field holds the same int value.
  /// </summary>
  public override unsafe int AverageNum { get { return Interop.FTS_GetAcquisitionOptions(specIndex)->averageNum; } set { Interop.FTS_GetAcquisitionOptions(specIndex)->averageNum = value; } }
  /// <summary>
  /// The short-to-ushort casts keep negative values. For example, -1 is stored as 65535 and read
  /// back as -1.
  /// </summary>
  public override unsafe short InterferogramSmoothType { get { return (short)Interop.FTS_GetAcquisitionOptions(specIndex)->interferogramSmoothType; } set { Interop.FTS_GetAcquisitionOptions(specIndex)->interferogramSmoothType = (ushort)value; } }
  public override unsafe short InterferogramSmoothParameter1 { get { return (short)Interop.FTS_GetAcquisitionOptions(specIndex)->interferogramSmoothParameter1; } set { Interop.FTS_GetAcquisitionOptions(specIndex)->interferogramSmoothParameter1 = (ushort)value; } }
  public override unsafe short InterferogramSmoothParameter2 { get { return (short)Interop.FTS_GetAcquisitionOptions(specIndex)->interferogramSmoothParameter2; } set { Interop.FTS_GetAcquisitionOptions(specIndex)->interferogramSmoothParameter2 = (ushort)value; } }
  public override unsafe short InterferogramSmoothParameter3 { get { return (short)Interop.FTS_GetAcquisitionOptions(specIndex)->interferogramSmoothParameter3; } set { Interop.FTS_GetAcquisitionOptions(specIndex)->interferogramSmoothParameter3 = (ushort)value; } }
  public override unsafe short SpectrumSmoothType { get { return (short)Interop.FTS_GetAcquisitionOptions(specIndex)->spectrumSmoothType; } set { Interop.FTS_GetAcquisitionOptions(specIndex)->spectrumSmoothType = (ushort)value; } }
  public override unsafe short SpectrumSmoothParameter0 { get { return (short)Interop.FTS_GetAcquisitionOptions(specIndex)->spectrumSmoothParameter0; } set { Interop.FTS_GetAcquisitionOptions(specIndex)->spectrumSmoothParameter0 = (ushort)value; } }
  public override unsafe short SpectrumSmoothParameter1 { get { return (short)Interop.FTS_GetAcquisitionOptions(specIndex)->spectrumSmoothParameter1; } set { Interop.FTS_GetAcquisitionOptions(specIndex)->spectrumSmoothParameter1 = (ushort)value; } }
  public override unsafe short SpectrumSmoothParameter2 { get { return (short)Interop.FTS_GetAcquisitionOptions(specIndex)->spectrumSmoothParameter2; } set { Interop.FTS_GetAcquisitionOptions(specIndex)->spectrumSmoothParameter2 = (ushort)value; } }
  public override unsafe short SpectrumSmoothParameter3 { get { return (short)Interop.FTS_GetAcquisitionOptions(specIndex)->spectrumSmoothParameter3; } set { Interop.FTS_GetAcquisitionOptions(specIndex)->spectrumSmoothParameter3 = (ushort)value; } }
  public override unsafe short ResolutionMode { get { return (short)Interop.FTS_GetAcquisitionOptions(specIndex)->resolutionMode; } set { Interop.FTS_GetAcquisitionOptions(specIndex)->resolutionMode = (ushort)value; } }
  public override unsafe short SensitivityMode { get { return (short)Interop.FTS_GetAcquisitionOptions(specIndex)->sensitivityMode; } set { Interop.FTS_GetAcquisitionOptions(specIndex)->sensitivityMode = (ushort)value; } }
  public override unsafe short ZeroFillFactor { get { return (short)Interop.FTS_GetAcquisitionOptions(specIndex)->zeroFillFactor; } set { Interop.FTS_GetAcquisitionOptions(specIndex)->zeroFillFactor = (ushort)value; } }
  public override unsafe short PhaseCorrectionType { get { return (short)Interop.FTS_GetAcquisitionOptions(specIndex)->phaseCorrectionType; } set { Interop.FTS_GetAcquisitionOptions(specIndex)->phaseCorrectionType = (ushort)value; } }
  /// <summary>
  /// The native value is cast to float on read, and the float is assigned as it is on write.
  /// </summary>
  public override unsafe float SpectrumMinWavenumber { get { return (float)Interop.FTS_GetAcquisitionOptions(specIndex)->minWavenumber; } set { Interop.FTS_GetAcquisitionOptions(specIndex)->minWavenumber = value; } }
  public override unsafe float SpectrumMaxWavenumber { get { return (float)Interop.FTS_GetAcquisitionOptions(specIndex)->maxWavenumber; } set { Interop.FTS_GetAcquisitionOptions(specIndex)->maxWavenumber = value; } }
  /// <summary>
  /// Both interval and air-measure option pass the unsigned value through unchanged.
  /// </summary>
  public override unsafe uint AcquisitionInterval_ms { get { return Interop.FTS_GetAcquisitionOptions(specIndex)->acquisitionInterval_ms; } set { Interop.FTS_GetAcquisitionOptions(specIndex)->acquisitionInterval_ms = value; } }
  public override unsafe uint AirMeasureOption { get { return Interop.FTS_GetAcquisitionOptions(specIndex)->airMeasureOption; } set { Interop.FTS_GetAcquisitionOptions(specIndex)->airMeasureOption = value; } }
  /// <summary>
  /// Any non-zero byte reads as true, for example 2. Writing always stores exactly 0 or 1.
  /// </summary>
  public override unsafe bool RollingAverage { get { return 0 != Interop.FTS_GetAcquisitionOptions(specIndex)->rollingAverage; } set { Interop.FTS_GetAcquisitionOptions(specIndex)->rollingAverage = (byte)(value ? 1 : 0); } }
  public override unsafe bool AutoGain { get { return 0 != Interop.FTS_GetAcquisitionOptions(specIndex)->autoGain; } set { Interop.FTS_GetAcquisitionOptions(specIndex)->autoGain = (byte)(value ? 1 : 0); } }
  public override unsafe bool SingleGain { get { return 0 != Interop.FTS_GetAcquisitionOptions(specIndex)->singleGain; } set { Interop.FTS_GetAcquisitionOptions(specIndex)->singleGain = (byte)(value ? 1 : 0); } }
}

}
