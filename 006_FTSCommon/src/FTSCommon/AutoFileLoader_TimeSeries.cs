/*
 * Steps forward and back through a numbered series of data files. Each name is prefix, a
 * nine-digit zero-padded index, suffix and the format's ending. Files may be grouped in
 * sub-folders 00000, 00001 and so on, each holding filesPerSubDir files. Initialize finds the
 * format from what sub-folder 00000 contains and infers prefix and suffix from one sample name.
 * The inherited nextIndex is the index just after the file last returned. BuildFileName turns an
 * index into a path, and the next and previous methods probe the file finder, skipping missing
 * indices. m_nMatchingFileNum caches the file count, is refreshed whenever navigation is at the
 * start, and bounds the searches.
 */
namespace FTSCommon
{
    using System;

    public class AutoFileLoader_TimeSeries : AutoLoader
    {
        protected string filePrefix;
        protected string fileSuffix;
        /// <summary>
        /// Zero means all files sit directly in the directory. Otherwise it is the number of files
        /// per numbered sub-folder and the divisor in BuildFileName.
        /// </summary>
        protected uint filesPerSubDir;
        protected uint nextSubDir;
        /// <summary>
        /// Cached by GetTotalMatchingFileNum. It counts files, not the highest index, so indices at
        /// or above it are never searched forward.
        /// </summary>
        protected uint m_nMatchingFileNum;

        /// <summary>
        /// A trailing directory separator is added so later code can append sub-folder and file names
        /// directly; every setter resets nextIndex so navigation restarts from the first file.
        /// </summary>
        public void SetDirectory(string dir)
        {
            if (!dir.EndsWith(System.IO.Path.DirectorySeparatorChar.ToString()))
            {
                m_directory = dir + System.IO.Path.DirectorySeparatorChar;
            }
            else
            {
                m_directory = dir;
            }
            this.nextIndex = 0;
        }
        public void SetFilePrefix(string prefix)
        {
            this.filePrefix = prefix;
            this.nextIndex = 0;
        }

        public void SetFileSuffix(string suffix)
        {
            this.fileSuffix = suffix;
            this.nextIndex = 0;
        }

        /// <summary>
        /// Codes match DetermineFileType: 0 is .spc, 1 is .csv and 2 is .spf2. Any other value
        /// throws and leaves format and position unchanged.
        /// </summary>
        public void SetFileFormat(ushort format)
        {
            switch (format)
            {
                case 0:
                case 1:
                case 2:
                    this.m_fileFormat = format;
                    this.nextIndex = 0;
                    return;
            }
            throw new ArgumentException("Illegal file format, cannot use!");
        }

        public void SetFilesPerSubDir(uint number)
        {
            this.filesPerSubDir = number;
            this.nextIndex = 0;
        }

        public override bool Initialize(string dir)
        {
            return this.AutoDeterminePatternFromFileList(dir);
        }

        protected bool AutoDeterminePatternFromFileList(string dir)
        {
            this.SetDirectoryName(dir);
            // If no format can be found, the method returns false before prefix and suffix are
            // touched.
            if (this.DetermineFileType() == -1)
            {
                return false;
            }
            string fileName = this.GetSampleFileName(this.ListFilesInDirectory());    
            char[] fileNameChars = fileName.ToCharArray();
            // For example, with "run_000000012.spf2", the first '0' is at position 4, so the
            // prefix is "run_". Everything before the first zero becomes the prefix, so the number
            // is expected to start with a '0' digit.
            int recordedStartPosition = fileName.IndexOf('0'); //first zero, assume to be the record number identifier
            
            int index = recordedStartPosition + 1;
            int length = index - recordedStartPosition;
            if(length < 9)
            {
                int num = length;
                // Counts at most nine consecutive digits. In the example, positions 4 to 12 are
                // digits, and the loop stops with index 13 when num reaches 9.
                while(Char.IsDigit(fileNameChars[index]))
                {                
                    index++;    
                    num++;
                    if(num >=9)
                        break;    
                }
            }
            index--; //for the +1 in the while loop
          
            // After the decrement, index is the last digit (12 in the example). Fewer than nine
            // digits returns false and keeps the old prefix and suffix.
            if((index - recordedStartPosition) < 8)
            {
                return false;
            }
            
            string filePrefix;
            if(recordedStartPosition == 0)
            {
                filePrefix = @"";
            }
            else
            {
                filePrefix = fileName.Substring(0, recordedStartPosition);
            }

            string fileSuffix;            
            // A dot right after the digits means an empty suffix. Otherwise the suffix is the text
            // up to the last dot. For example, "run_000000012_a.spf2" gives "_a".
            if (fileNameChars[index + 1] == '.')
            {
                fileSuffix = @"";
            }
            else
            {
                int lastIndex = fileName.LastIndexOf('.');
                fileSuffix = fileName.Substring(index + 1, lastIndex - index - 1);
            }

            this.filePrefix = filePrefix;
            this.fileSuffix = fileSuffix;
            // Navigation restarts at index 0 with the new pattern.
            this.nextIndex = 0;
            this.nextSubDir = 0;
            return true;            
        }

        protected override int DetermineFileType()
        {
            // A non-negative result from the base class is used as it is. Otherwise the contents
            // of sub-folder 00000 are tested in the order .spf2, .spc, .csv.
            int fileType = base.DetermineFileType();
            if (fileType >= 0)
                return fileType;    // already determined

            string[] files = this.fileFinder.GetFiles(m_directory + "00000" + System.IO.Path.DirectorySeparatorChar,"*.spf2");
            if(files.Length > 0)
            {
                this.m_fileFormat = 2;
                // The number of files found in 00000 becomes the files-per-folder size for every
                // later index. For example, 100 files there means index 100 maps to folder 00001.
                this.filesPerSubDir = (uint)files.Length;
                return 2;
            }

            files = this.fileFinder.GetFiles(m_directory + "00000" + System.IO.Path.DirectorySeparatorChar,"*.spc");
            if(files.Length > 0)
            {
                this.m_fileFormat = 0;
                this.filesPerSubDir = (uint)files.Length;
                return 0;
            }

            files = this.fileFinder.GetFiles(m_directory + "00000" + System.IO.Path.DirectorySeparatorChar, "*.csv");
            if (files.Length > 0)
            {
                this.m_fileFormat = 1;
                this.filesPerSubDir = (uint)files.Length;
                return 1;
            }

            return -1;
        }

        protected string BuildFileName(uint index)
        {
            System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder(m_directory);
            uint nFilesPerSubdir = this.filesPerSubDir;
            if (nFilesPerSubdir > 0)
            {
                // For example, with 100 files per folder, index 234 gives folder 00002 and
                // in-folder index 34. The result is directory\00002\ + prefix + 000000034 + suffix
                // + ending.
                int i = (int)(index / nFilesPerSubdir);
                index -= nFilesPerSubdir * (uint)i;
                stringBuilder.AppendFormat("{0:D5}", i).Append(System.IO.Path.DirectorySeparatorChar);
            }

            // Need to pass an object so there appear to be args to String.Format.
            object[] formatArguments = new object[0];
            // Prefix and suffix are used as format strings with no arguments, so they must not
            // contain '{' or '}'.
            stringBuilder.AppendFormat(this.filePrefix, formatArguments);
            stringBuilder.AppendFormat("{0:D9}", index);
            formatArguments = new object[0];
            stringBuilder.AppendFormat(this.fileSuffix, formatArguments);
            string fileEnding = GetFileEnding();
            // The ending is added only if the suffix does not already end with it, so a suffix
            // holding the extension does not produce it twice.
            if(!this.fileSuffix.EndsWith(fileEnding))
            {
                formatArguments = new object[0];
                stringBuilder.AppendFormat(fileEnding, formatArguments);
            }
            return stringBuilder.ToString();
        }

        public override void GotoFileIdx(uint index)
        {
            // The cached count is refreshed only when navigation is at the start.
            if (this.nextIndex == 0)
            {
                this.m_nMatchingFileNum = GetTotalMatchingFileNum();
            }

            // Indices up to and including the cached count are accepted, and larger ones are
            // ignored without error. After a jump to n, GetNextFileName tries file n first.
            if (index <= this.m_nMatchingFileNum)
            {
                this.nextIndex = index;
            }
        }

        protected bool IsInitialized()
        {
            // Note: prefix and suffix may be empty.
            if (m_directory.Length > 0 && GetFileEnding().Length > 0)
                return true;
            return false;
        }

        protected string GetSampleFileName(string[] files)
        {
            // Expects at least one entry; an empty array throws an IndexOutOfRangeException. The
            // text after the last separator is the bare file name.
            int lastPathDelimiter = files[0].LastIndexOf(System.IO.Path.DirectorySeparatorChar);
            if (lastPathDelimiter < 0)
                return files[0];
            return files[0].Substring(lastPathDelimiter + 1);
        }

        protected override string[] ListFilesInDirectory()
        {
            if (this.filesPerSubDir == 0)
            {
                return this.fileFinder.GetFiles(this.m_directory, "*" + GetFileEnding());
            }

            // When sub-folders are used, only folder 00000 is listed.
            return this.fileFinder.GetFiles(this.m_directory + "00000" + System.IO.Path.DirectorySeparatorChar, "*" + GetFileEnding());
        }

        /// <summary>
        /// Generates the next file name for the difference case (TimeSeries) and also determines
        /// whether the file exists or not.
        /// </summary>
        /// <returns>The next file name to use for the time series case.</returns>
        public override String GetNextFileName()
        {
            if (!IsInitialized())
                throw (new Exception("AutoFileLoader::GetNextFileName was called before the directory or file type was set"));
            if (nextIndex == 0)
            {
                this.m_nMatchingFileNum = GetTotalMatchingFileNum();
            }
            // nextIndex is advanced past each probed index, so when a file exists, nextIndex ends
            // one past it.
            String nextFile = BuildFileName(nextIndex++);
            
            if (fileFinder.DoesFileExist(nextFile))
                return nextFile;

            nextFile = BuildFileName(nextIndex++);
			// The skip-ahead loop stops at the cached count. For example, with a count of 5 and
			// index 2 missing but 3 present, file 3 is returned and nextIndex becomes 4. When the
			// bound is hit, the last name built is returned whether or not it exists.
			if (nextIndex < this.m_nMatchingFileNum)
			{
				while (!fileFinder.DoesFileExist(nextFile))
				{
					nextFile = BuildFileName(nextIndex++);
					if (nextIndex >= this.m_nMatchingFileNum)
					{
						break;
					}
				}
			}
            
            return nextFile;
        }

        /// <summary>
        /// Generates the previous file name for the difference case (TimeSeries) and also determines
        /// whether the file exists or not.
        /// </summary>
        /// <returns>The previous file name to use for the time series case or an empty string if already at the first file.</returns>
        public override String GetPreviousFileName()
        {
            if (!IsInitialized())
                throw (new Exception("AutoFileLoader::GetPreviousFileName was called before the directory or file type was set"));
            // At the first file or before any file, nothing earlier is searched, and the count is
            // refreshed.
            if(nextIndex <= 1)
            {
                this.m_nMatchingFileNum = GetTotalMatchingFileNum();
                return "";
            }
            // The search starts before the file shown (nextIndex - 1) and leaves nextIndex one
            // past the file found.
            nextIndex--;
            // For example, nextIndex 5 (file 4 shown) probes index 3. If that file exists,
            // nextIndex ends at 4, so file 3 becomes the current file.
            uint idx = --nextIndex;
            String prevFile = BuildFileName(idx);
            if (!fileFinder.DoesFileExist(prevFile))
            {
                prevFile = BuildFileName(--nextIndex);
                // The backward search stops once nextIndex reaches 0, returning that last name
                // whether or not it exists.
                if (nextIndex > 0)
                {
                    while(!fileFinder.DoesFileExist(prevFile))
                    {
                        prevFile = BuildFileName(--nextIndex);
                        if (nextIndex <= 0)
                            break;
                    }
                }
            }
            nextIndex++;
            return prevFile;
        }


        /// <summary>
        /// Looks for a file before the one shown (nextIndex - 1).
        /// </summary>
        public override bool ExistsPreviousFile()
        {
            if (!IsInitialized())
                return false;
            // Probing starts at nextIndex - 2, the file before the one shown. For example,
            // nextIndex 5 starts at index 3.
            if (nextIndex <= 1)
            {
                this.m_nMatchingFileNum = GetTotalMatchingFileNum();
                return false;
            }
            else if (ExistsAnotherFile(nextIndex - 2, -1))
                return true;
            else
                return false;
        }

        /// <summary>
        /// Checks forward from nextIndex.
        /// </summary>
        public override bool ExistsNextFile()
        {
            if (!IsInitialized())
                return false;
            if (nextIndex == 0)
            {
                this.m_nMatchingFileNum = GetTotalMatchingFileNum();
            }
            // Probing starts at nextIndex itself, which is the index GetNextFileName would try
            // next.
            return ExistsAnotherFile(nextIndex, +1);
        }

        /// <summary>
        /// Finds the total number of files in the given directory with the appropriate name format.
        /// </summary>
        /// <returns>The total number of files with matching prefix and file type.</returns>
        public override uint GetTotalMatchingFileNum()
        {
            if (!IsInitialized())
                return 0;
            // Without sub-folders, every file in the directory with the right ending is counted,
            // whatever its prefix.
            if (this.filesPerSubDir == 0)
                return (uint)this.fileFinder.GetFiles(this.m_directory, "*" + GetFileEnding()).Length;

            uint totalFiles = 0;

            string path = this.m_directory + String.Format(@"{0:D5}", 0);
            uint currentFiles = (uint)this.fileFinder.GetFiles(path + System.IO.Path.DirectorySeparatorChar, "*" + GetFileEnding()).Length;
            uint subdirNumber = 1;

            // Folders are counted in order until one is empty or missing. For example, 00000 with
            // 100, 00001 with 100, 00002 with 37 and no 00003 gives 237. Folders after an empty
            // one are never counted.
            if (currentFiles != 0)
            {
                do
                {
                    totalFiles += currentFiles;
                    path = this.m_directory + String.Format(@"{0:D5}", subdirNumber);
                    currentFiles = (uint)this.fileFinder.GetFiles(path + System.IO.Path.DirectorySeparatorChar, "*" + GetFileEnding()).Length;
                    subdirNumber++;
                }
                while (currentFiles != 0);
            }
            return totalFiles;
        }

        /// <summary>
        /// The file shown: the one last returned.
        /// </summary>
        public override uint GetCurFileIndex()
        {
            // nextIndex points one past the file last returned, so this is that file's index.
            return this.nextIndex - 1;
        }

        protected void Setup(FileFinder finder)
        {
            m_directory = "";
            this.filePrefix = "";
            this.fileSuffix = "";
            this.filesPerSubDir = 0;
            this.nextIndex = 0;
            this.nextSubDir = 0;
            // Defaults to format 2 (.spf2), a flat directory and index 0. The finder given here
            // serves every later existence check and listing.
            this.m_fileFormat = 2;
            this.fileFinder = finder;
        }

        /// <summary>
        /// Leaves nextIndex where it is. The search gives up at the cached count going forward, or
        /// at index 0 going back.
        /// </summary>
        protected bool ExistsAnotherFile(uint nextToTry, int direction)
        {
            // Only nextIndex-independent state is used, so this check never moves the navigation
            // position.
            String existingFile = BuildFileName(nextToTry);
            if (fileFinder.DoesFileExist(existingFile))
                return true;

            // Going forward, the search stops at the cached count. For example, with a count of 5,
            // starting at 3 checks 3 and 4, then gives up at 5. Going back, it stops once the
            // index reaches 0.
            uint tryIdx = (uint)(nextToTry+direction);
            if (tryIdx > 0)
            {
                do
                {
                    if (tryIdx >= this.m_nMatchingFileNum)
                    {
                        return false;
                    }
                    existingFile = BuildFileName(tryIdx);
                    if (fileFinder.DoesFileExist(existingFile))
                        return true;
                    tryIdx = (uint)(tryIdx + direction);

                    if (tryIdx <= 0)
                    {
                        return false;
                    }
                }
                while (true);
            }

            return false;
        }
    }
}
