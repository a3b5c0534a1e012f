// Stand-in for the maker's PELDEBEX.Utils.Common library, which can't be had: only what src/ calls.
using System;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Logging.Abstractions;

namespace PELDEBEX.Utils.Common
{
    public static class AppLogger
    {
        /// <summary>
        /// Hands out loggers that drop every entry until InitLogging replaces it with Serilog's.
        /// </summary>
        internal static ILoggerFactory LoggerFactory { get; set; } = NullLoggerFactory.Instance;

        public static ILogger CreateLogger(Type type)
        {
            return LoggerFactory.CreateLogger(type);
        }
    }
}
