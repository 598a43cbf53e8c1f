using System;
using System.IO;

namespace FTSCommon
{
    public static class ApplicationData
    {
        /// <summary>
        /// The folder of the program's settings (UserSettings.xml, *.sml, *.tlosa) below the user's
        /// application data folder, created when missing. The path ends with a separator.
        /// </summary>
        public static string GetApplicationDataFolder()
        {
            string folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "FTSGUI");
            Directory.CreateDirectory(folder);
            return folder + Path.DirectorySeparatorChar;
        }
    }
}
