// Stand-in for the maker's PELDEBEX.Utils.LogProvider library, which can't be had: only what src/ calls.
using Microsoft.Extensions.Configuration;
using PELDEBEX.Utils.Common;
using PELDEBEX.Utils.Configuration;
using Serilog;
using Serilog.Extensions.Logging;
using Serilog.Settings.Configuration;

namespace PELDEBEX.Utils.LogProvider
{
    public static class LogProviderUtils
    {
        /// <summary>
        /// Configures Serilog from the "Serilog" section of the given configuration, or of the one
        /// InitConfiguration built when it is null, and hands it to AppLogger.
        /// </summary>
        public static void InitLogging(IConfiguration configuration)
        {
            Log.Logger = new LoggerConfiguration()
                .ReadFrom.Configuration(configuration ?? GlobalConfigurationUtils.Configuration,
                    new ConfigurationReaderOptions(ConfigurationAssemblySource.AlwaysScanDllFiles))
                .CreateLogger();
            AppLogger.LoggerFactory = new SerilogLoggerFactory(Log.Logger, true);
        }
    }
}
