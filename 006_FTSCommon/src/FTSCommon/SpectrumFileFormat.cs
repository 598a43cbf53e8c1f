/*
 * Classifies spectrum files by file-name suffix and answers questions about what each format can
 * hold. GetFileFormatFromFileName is where names become SPECTRUM_FILE_FORMAT values, and every
 * check that takes a file name goes through it. A change to a suffix there therefore changes the
 * readability and multi-spectrum answers too. The bool results are marshalled as a single byte for
 * native callers.
 */
using System;
using System.Runtime.InteropServices;



namespace FTSCommon
{
    public class SpectrumFileFormat
    {
        public static SPECTRUM_FILE_FORMAT GetFileFormatFromFileName(string inputFileName)
        {
            // Lower-casing first makes the suffix tests ignore case, so 'SCAN.CSV' and 'scan.csv'
            // both give CSV; a null name throws NullReferenceException here.
            string inputName = inputFileName.ToLower();
            // The first matching suffix wins. The last four tests compare bare letters with no
            // leading dot, so 'scan.spf2' and 'scanspf2' both give SPF2; a name matching none of
            // the tests gives UNKNOWN.
            if (inputName.EndsWith(".csv.zip"))
                return SPECTRUM_FILE_FORMAT.SPEC_FILE_FORMAT_CSV_ZIP;
            else if (inputName.EndsWith(".txt.zip"))
                return SPECTRUM_FILE_FORMAT.SPEC_FILE_FORMAT_TXT_ZIP;
            else if (inputName.EndsWith(".csv"))
                return SPECTRUM_FILE_FORMAT.SPEC_FILE_FORMAT_CSV;
            else if (inputName.EndsWith(".jdx"))
                return SPECTRUM_FILE_FORMAT.SPEC_FILE_FORMAT_JDX;
            else if (inputName.EndsWith(".spc"))
                return SPECTRUM_FILE_FORMAT.SPEC_FILE_FORMAT_SPC;
            else if (inputName.EndsWith("spf2"))
                return SPECTRUM_FILE_FORMAT.SPEC_FILE_FORMAT_SPF2;
            else if (inputName.EndsWith("mat"))
                return SPECTRUM_FILE_FORMAT.SPEC_FILE_FORMAT_MAT_V5;
            else if (inputName.EndsWith("txt"))
                return SPECTRUM_FILE_FORMAT.SPEC_FILE_FORMAT_TXT;
            else if (inputName.EndsWith("xml"))
                return SPECTRUM_FILE_FORMAT.SPEC_FILE_FORMAT_XML;
            else
                return SPECTRUM_FILE_FORMAT.SPEC_FILE_FORMAT_UNKNOWN;
        }        
        
        /// <summary>
        /// Only SPF2, CSV, SPC, JDX and TXT names count as readable spectra; zipped CSV and TXT,
        /// MAT, XML and UNKNOWN names return false.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        public static bool IsReadableSpectrumFile(string inputFileName)
        {
            SPECTRUM_FILE_FORMAT inputName = GetFileFormatFromFileName(inputFileName);
            if ((SPECTRUM_FILE_FORMAT.SPEC_FILE_FORMAT_SPF2 == inputName) ||
                (SPECTRUM_FILE_FORMAT.SPEC_FILE_FORMAT_CSV == inputName) ||
                (SPECTRUM_FILE_FORMAT.SPEC_FILE_FORMAT_SPC == inputName) ||
                (SPECTRUM_FILE_FORMAT.SPEC_FILE_FORMAT_JDX == inputName) ||
                (SPECTRUM_FILE_FORMAT.SPEC_FILE_FORMAT_TXT == inputName))
                return true;

            return false;

        }

        [return: MarshalAs(UnmanagedType.U1)]
        public static bool IsReadableFunctionFile(string inputFileName)
        {
            SPECTRUM_FILE_FORMAT inputName = GetFileFormatFromFileName(inputFileName);
            // Function files are recognised only by the XML format, so any name ending in 'xml'
            // qualifies.
            return (SPECTRUM_FILE_FORMAT.SPEC_FILE_FORMAT_XML == inputName);
        }


        /// <summary>
        /// Groups the CSV and TXT text-table formats with their zipped variants; every other value,
        /// including SPC, JDX and SPF2, returns false.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        public static bool IsCSVCompatibleFileFormat(SPECTRUM_FILE_FORMAT fileFormat)
        {
            switch (fileFormat)
            {
                case SPECTRUM_FILE_FORMAT.SPEC_FILE_FORMAT_CSV:
                case SPECTRUM_FILE_FORMAT.SPEC_FILE_FORMAT_TXT:
                case SPECTRUM_FILE_FORMAT.SPEC_FILE_FORMAT_TXT_ZIP:
                case SPECTRUM_FILE_FORMAT.SPEC_FILE_FORMAT_CSV_ZIP:
                    {
                        return true;
                    }
                default:
                    {
                        return false;
                    }
            }
        }

        // Not all file formats are created equal.
        // Only SPF2 files are able to store multiple spectra
        // in a single file
        [return: MarshalAs(UnmanagedType.U1)]
        public static bool CanContainMultipleSpectra(string inputFileName)
        {
            SPECTRUM_FILE_FORMAT inputName = GetFileFormatFromFileName(inputFileName);
            return ((SPECTRUM_FILE_FORMAT.SPEC_FILE_FORMAT_SPF2 == inputName));
        }
        /// <summary>
        /// Applies the same rule as the file-name overload, for callers that already hold a format
        /// value.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        public static bool CanContainMultipleSpectra(SPECTRUM_FILE_FORMAT fileFormat)
        {
            return (SPECTRUM_FILE_FORMAT.SPEC_FILE_FORMAT_SPF2 == fileFormat);
        }
    };

}
