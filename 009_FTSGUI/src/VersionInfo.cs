using System;
using System.IO;
using System.Reflection;

namespace FTSGUI
{
    public partial class VersionInfo
    {
        /// <summary>
        /// The build date is the time the program's assembly file was written.
        /// </summary>
        public override ValueType GetBuildDate()
        {
            return File.GetLastWriteTime(Assembly.GetExecutingAssembly().Location);
        }

        public override string GetBuildDateStr()
        {
            return ((DateTime)GetBuildDate()).ToString("yyyy-MM-dd", System.Globalization.CultureInfo.InvariantCulture);
        }
    }
}
