using Interop = Module1;
namespace FTSCommon {
public class FTSAcquisitionSettings : AcquisitionSettings {
  public FTSAcquisitionSettings(ushort specIndex) {
    this.specIndex = specIndex;
  }

  /// <summary>
  /// Reads and writes the first 16-bit word of the native acquisition options block for this
  /// spectrometer, reinterpreting it between signed and unsigned.
  /// </summary>
  public override unsafe short InterferogramSmoothParameter0 {
    get { return (short)(*(ushort*)Interop.FTS_GetAcquisitionOptions(specIndex)); }
    set { *(ushort*)Interop.FTS_GetAcquisitionOptions(specIndex) = (ushort)value; }
  }
}

}
