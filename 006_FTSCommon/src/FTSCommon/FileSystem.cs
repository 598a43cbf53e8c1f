/*
 * String-only helpers for file names that never touch the disk. They extract the part after the
 * last platform directory separator, tell whether a name has a directory part, and append the
 * extension that matches a spectrum file format.
 */
using System;

namespace FTSCommon
{
    /// <summary>
    /// Provides functions for working with files.
    /// </summary>
    public class FileSystem {

        /// <summary>
        /// Only the platform's directory separator is recognised; "C:\\data\\a.spf2" gives "a.spf2" on
        /// Windows, and a name without one is returned as is.
        /// </summary>
        public static string GetFileName(string fileNameAndPath)
        {
            // A trailing separator yields an empty name, so "C:\\data\\" gives "" on Windows.
            int indexOfLastSlash = fileNameAndPath.LastIndexOf(System.IO.Path.DirectorySeparatorChar);
            if (indexOfLastSlash < 0)
            {
                return fileNameAndPath;
            }
            else
            {
                return fileNameAndPath.Substring(indexOfLastSlash + 1);
            }
        }

        /// <summary>
        /// Any separator after index 0 counts, so "dir\\a.spf2" gives true on Windows. A null name
        /// throws NullReferenceException.
        /// </summary>
        public static bool ContainsPath(String fileName)
        {
            // A separator at index 0 is not counted, so "\\a" is treated as having no path.
            return fileName.LastIndexOf(System.IO.Path.DirectorySeparatorChar) > 0;
        }


        /// <summary>
        /// Adds the extension for format unless the name already ends with it in all lowercase or
        /// all uppercase. Mixed case is not matched, so "a.Spf2" with SPF2 becomes "a.Spf2.spf2". A
        /// different extension is kept and the new one added after it, so "a.csv" with SPF2 gives
        /// "a.csv.spf2". Formats not listed return the name as it is, and a null name throws only
        /// for the listed formats.
        /// </summary>
        public static string FormatFileName(string fileName, SPECTRUM_FILE_FORMAT format)
        {
            if(format == SPECTRUM_FILE_FORMAT.SPEC_FILE_FORMAT_SPF2)
            {
                if (!fileName.EndsWith(".spf2") && !fileName.EndsWith(".SPF2"))
                {
                    return fileName + ".spf2";
                }
                else
                {
                    return fileName;
                }
            }
            else if(format == SPECTRUM_FILE_FORMAT.SPEC_FILE_FORMAT_SPC)
            {
                if (!fileName.EndsWith(".spc") && !fileName.EndsWith(".SPC"))
                {
                    return fileName + ".spc";
                }
                else
                {
                    return fileName;
                }
            }
            else if(format == SPECTRUM_FILE_FORMAT.SPEC_FILE_FORMAT_JDX)
            {
                if (!fileName.EndsWith(".jdx") && !fileName.EndsWith(".JDX"))
                {
                    return fileName + ".jdx";
                }
                else
                {
                    return fileName;
                }
            }
            else if(format == SPECTRUM_FILE_FORMAT.SPEC_FILE_FORMAT_CSV)
            {
                if (!fileName.EndsWith(".csv") && !fileName.EndsWith(".CSV"))
                {
                    return fileName + ".csv";
                }
                else
                {
                    return fileName;
                }
            }
            else if(format == SPECTRUM_FILE_FORMAT.SPEC_FILE_FORMAT_MAT_V5)
            {
                if (!fileName.EndsWith(".mat") && !fileName.EndsWith(".MAT"))
                {
                    return fileName + ".mat";
                }
                else
                {
                    return fileName;
                }
            }
            else if (format == SPECTRUM_FILE_FORMAT.SPEC_FILE_FORMAT_TXT)
            {
                if (!fileName.EndsWith(".txt") && !fileName.EndsWith(".TXT"))
                {
                    return fileName + ".txt";
                }
                else
                {
                    return fileName;
                }
            }
            else if (format == SPECTRUM_FILE_FORMAT.SPEC_FILE_FORMAT_XML)
            {
                if (!fileName.EndsWith(".xml") && !fileName.EndsWith(".XML"))
                {
                    return fileName + ".xml";
                }
                else
                {
                    return fileName;
                }
            }
            else
                return fileName;
        }
    }
}
