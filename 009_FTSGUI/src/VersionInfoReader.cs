/*
 * Defines an abstract source of version and build details, and a VersionInfo implementation that
 * reports the GUI version from the running application's product version, a fixed library version
 * and a fixed architecture string; SoftwareUpdateChecker compares the GUI version with the
 * server's.
 */
using System;
using System.Windows.Forms;

namespace FTSGUI
{
    public abstract class VersionInfoReader
    {
        public abstract string GetBuildDateStr();
        public abstract ValueType GetBuildDate();
        public abstract string GetGUIVersion();
        public abstract string GetLibVersionStr();
        public abstract ValueType GetLibVersion();
        public abstract string GetArchitechture();
    }


    public partial class VersionInfo : VersionInfoReader
    {
        public override string GetGUIVersion()
        {
            return Application.ProductVersion;
        }

        public override string GetLibVersionStr()
        {
            // The boxed double 2.0 from GetLibVersion is formatted with F2, giving "2.00".
            return string.Format("{0:F2}", GetLibVersion());
        }

        public override ValueType GetLibVersion()
        {
            return 2.0;
        }

        public override string GetArchitechture()
        {
            return "x64";
        }
    }
}
