namespace FTSCommon
{
    using System;
    using System.Globalization;
    using System.IO;

    public partial class AcquisitionSettingsLibraryItem
    {
        /// <summary>
        /// Preset files are named after the time they were saved, in this format (for example
        /// 20120420_134520.sml); a prefix before the time is allowed.
        /// </summary>
        public const string FileNameTimeFormat = "yyyyMMdd_HHmmss";

        /// <summary>
        /// The save time in the file name as a boxed DateTime, or null when the name holds none.
        /// </summary>
        private static ValueType ParseTimeFromFileName(string fileName)
        {
            string name = Path.GetFileNameWithoutExtension(fileName ?? "");
            DateTime time;
            if (name.Length >= FileNameTimeFormat.Length
                && DateTime.TryParseExact(name.Substring(name.Length - FileNameTimeFormat.Length), FileNameTimeFormat, CultureInfo.InvariantCulture, DateTimeStyles.None, out time))
            {
                return time;
            }
            return null;
        }
    }
}
