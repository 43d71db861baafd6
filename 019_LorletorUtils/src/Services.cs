/*
 * Builds the expected InstallUtil.exe path under the Windows folder's Microsoft.NET\Framework
 * directory, naming the version folder from the running runtime's major, minor and build numbers.
 */
using System;
using System.IO;
using System.Management;
using System.Windows.Forms;

namespace Lorletor.Utils
{
    public static class Services
    {
        public static string sGetInstallUtilPath() { return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Windows),"Microsoft.NET", "Framework", String.Format("v{0}.{1}.{2}", Environment.Version.Major, Environment.Version.Minor, Environment.Version.Build), "InstallUtil.exe"); }
    }
}
