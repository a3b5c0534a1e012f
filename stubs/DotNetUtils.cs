// Stand-in for the maker's PELDEBEX.Utils.Win32 library, which can't be had: only what src/ calls.
using Microsoft.Win32;

namespace PELDEBEX.Utils.Win32
{
    public class DotNetUtils
    {
        /// <summary>
        /// Each version's value is the first Release number its installer writes.
        /// </summary>
        public enum VersionType
        {
            dot_net_4_8 = 528040
        }

        /// <summary>
        /// Reads the Release value that .NET Framework 4.5 and later write under HKLM.
        /// </summary>
        public bool IsInstalled(VersionType versionType)
        {
            using (var key = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\NET Framework Setup\NDP\v4\Full"))
            {
                return key?.GetValue("Release") is int release && release >= (int)versionType;
            }
        }
    }
}
