// Stand-in for the maker's PELDEBEX.Utils.Configuration library, which can't be had: only what src/ calls.
using System;
using Microsoft.Extensions.Configuration;

namespace PELDEBEX.Utils.Configuration
{
    public static class GlobalConfigurationUtils
    {
        internal static IConfiguration Configuration { get; private set; }

        /// <summary>
        /// Builds the configuration from appsettings.json in the given folder, or in the service's
        /// folder when it is null.
        /// </summary>
        public static void InitConfiguration(string basePath)
        {
            Configuration = new ConfigurationBuilder()
                .SetBasePath(basePath ?? AppDomain.CurrentDomain.BaseDirectory)
                .AddJsonFile("appsettings.json")
                .Build();
        }
    }
}
