namespace FTSCommon {
public partial class LocalFileStream {
/// <summary>
/// Opens the file at path with the given mode for writing.
/// </summary>
public LocalFileStream(string path, System.IO.FileMode mode) : base(path, mode) {
m_stream = new System.IO.FileStream(path, mode, System.IO.FileAccess.Write);
}
}
}
