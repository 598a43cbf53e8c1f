/*
 * Walks through the data files of one directory in name order. AutoLoader settles on one format by
 * checking the directory for .spf2, then .csv, then .spc files. It does all file access through a
 * FileFinder, which its constructor sets to LocalFileFinder, so listing, existence checks and
 * deletion go to System.IO. AutoFileLoader_FileList keeps a sorted snapshot of the matching files
 * from Initialize, which must return true before the navigation methods are used, and steps
 * through that snapshot with nextIndex.
 */
using System;
using System.Drawing.Imaging;
using System.Windows.Forms;
using System.IO;

namespace FTSCommon {
public abstract class FileStream {
protected string m_path;
public FileStream(string path, System.IO.FileMode mode) {
m_path = path;
}
public abstract void Write(byte[] data, int offset, int count);
public abstract void Close();
}

public partial class LocalFileStream : FileStream {
private System.IO.FileStream m_stream;
public override void Write(byte[] data, int offset, int count) {
m_stream.Write(data, offset, count);
}
public override void Close() {
m_stream.Close();
}
}

/// <summary>
/// Indirection for file-system calls: AutoLoader lists and checks files only through this type, so
/// a different FileFinder subclass changes where files are found.
/// </summary>
public abstract class FileFinder {
public abstract bool DoesFileExist(string fileName);
public abstract string[] GetFiles(string folder, string searchPattern);
public abstract string[] GetFiles(string folder);
public abstract void DeleteFile(string fileName);
public abstract FileStream CreateFileStream(string path, System.IO.FileMode mode);
}

public class LocalFileFinder : FileFinder {
public LocalFileFinder() {
}
public override bool DoesFileExist(string fileName) {
return System.IO.File.Exists(fileName);
}
public override string[] GetFiles(string folder, string searchPattern) {
return System.IO.Directory.GetFiles(folder, searchPattern);
}
public override string[] GetFiles(string folder) {
return System.IO.Directory.GetFiles(folder);
}
public override void DeleteFile(string fileName) {
System.IO.File.Delete(fileName);
}
public override FileStream CreateFileStream(string path, System.IO.FileMode mode) {
return new LocalFileStream(path, mode);
}
}

public abstract class AutoLoader : AutoFileLoader {
protected string m_directory;
protected ushort m_fileFormat;
/// <summary>
/// Position of the file the next GetNextFileName returns; Initialize sets it to 0, and after each
/// call it sits one past the file just returned.
/// </summary>
protected uint nextIndex;
protected FileFinder fileFinder;
public AutoLoader() {
fileFinder = new LocalFileFinder();
}
public abstract bool Initialize(string dir);
public abstract void GotoFileIdx(uint index);
public abstract string GetNextFileName();
public abstract string GetPreviousFileName();
public abstract bool ExistsPreviousFile();
public abstract bool ExistsNextFile();
public abstract uint GetTotalMatchingFileNum();
public abstract uint GetCurFileIndex();
/// <summary>
/// A trailing directory separator is ensured so file names can be appended directly.
/// </summary>
protected void SetDirectoryName(string dir) {
if (dir.EndsWith(Path.DirectorySeparatorChar.ToString()))
this.m_directory = dir;
else
this.m_directory = (dir + Path.DirectorySeparatorChar);
}
/// <summary>
/// Picks the first extension, in the order .spf2, .csv, .spc, that has at least one file, stores
/// its code in m_fileFormat and returns the code. A folder holding a.csv and b.spc gives 1 (.csv).
/// With no match it returns -1 and leaves m_fileFormat as it was.
/// </summary>
protected virtual int DetermineFileType() {
if (((this.fileFinder.GetFiles(this.m_directory, "*.spf2").Length) != 0)) {
this.m_fileFormat = 2;
return 2;
}
else if (((this.fileFinder.GetFiles(this.m_directory, "*.csv").Length) != 0)) {
this.m_fileFormat = 1;
return 1;
}
else if (((this.fileFinder.GetFiles(this.m_directory, "*.spc").Length) != 0)) {
this.m_fileFormat = 0;
return 0;
}
else
return -1;
}
/// <summary>
/// Maps the codes set by DetermineFileType back to extensions; any m_fileFormat other than 0, 1 or
/// 2 throws.
/// </summary>
protected virtual string GetFileEnding() {
switch (this.m_fileFormat) {
case 2:
return ".spf2";
case 0:
return ".spc";
case 1:
return ".csv";
default:
throw new System.ArgumentException("Cannot determine the file ending in AutoFileLoader");
}
}
/// <summary>
/// Only files of the detected format are listed, so in a folder holding both .csv and .spc files
/// the .spc ones are never reached.
/// </summary>
protected virtual string[] ListFilesInDirectory() {
return this.fileFinder.GetFiles(this.m_directory, "*" + this.GetFileEnding());
}
}

public class AutoFileLoader_FileList : AutoLoader {
private string[] m_fileList;
/// <summary>
/// Returns false when no known format is present or the list is empty; on true the cursor is at the
/// first file.
/// </summary>
public override bool Initialize(string dir) {
SetDirectoryName(dir);
if (((DetermineFileType() == -1)))
return false;
string[] fileList = ListFilesInDirectory();
// In name order, as Windows lists a folder; other systems list it in no set order.
Array.Sort(fileList, StringComparer.OrdinalIgnoreCase);
m_fileList = fileList;
if (((false == (fileList == null)) && ((fileList.Length > 0)))) {
nextIndex = 0;
return true;
}
else
return false;
}
public override void GotoFileIdx(uint index) {
}
public override string GetNextFileName() {
if (false == ExistsNextFile()) {
throw new System.ArgumentException("AutoFileLoader_FileList::GetNextFileName called passed the end of the array.");
}
else {
// Example: with list [a, b, c] and nextIndex 0 this returns a and leaves nextIndex at 1.
uint idx = nextIndex;
string file = m_fileList[((int)(idx))];
nextIndex = (idx + 1);
return file;
};
}
public override string GetPreviousFileName() {
if (false == ExistsPreviousFile()) {
throw new System.ArgumentException("AutoFileLoader_FileList::GetPreviousFileName called passed the end of the array.");
}
else {
// Steps back past the file shown (nextIndex - 1) to the one before it, leaving nextIndex one past it.
uint idx = (nextIndex - 2);
nextIndex = (idx + 1);
return m_fileList[((int)(idx))];
};
}
public override bool ExistsPreviousFile() {
// True only when a file exists before the one shown: nextIndex 2 means the second file is shown,
// so the first can be returned.
return ((1 < nextIndex));
}
public override bool ExistsNextFile() {
return (nextIndex < m_fileList.Length);
}
public override uint GetTotalMatchingFileNum() {
return ((uint)(m_fileList.Length));
}
// The file shown: the one last returned.
public override uint GetCurFileIndex() {
// Before the first GetNextFileName, nextIndex is 0 and this uint subtraction wraps to
// uint.MaxValue in the default unchecked context.
return (nextIndex - 1);
}
}
}
