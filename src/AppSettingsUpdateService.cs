/*
 * Brings the JSON settings file up to the newest schema by running numbered update steps in order.
 * The factory scans the running assembly for step types and keys each by the integer that follows
 * a shared name prefix. The manager reads the version stored on disk, then runs every step above
 * it in ascending order. The steps go through AppSettingsUtils for file access, and step 2 loads
 * what step 1 saved, so the order matters.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Microsoft.Extensions.Configuration;
using Newtonsoft.Json;
using PELDEBEX.ServerCluster.Personal.Properties;
using Formatting = Newtonsoft.Json.Formatting;

namespace PELDEBEX.ServerCluster.Personal
{
    public class AppSettingsUpdateManager : IAppSettingsUpdateManager
    {
        private readonly IAppSettingsUpdateServiceFactory _appSettingsUpdateServiceFactory;

        public AppSettingsUpdateManager(IAppSettingsUpdateServiceFactory appSettingsUpdateServiceFactory)
        {
            _appSettingsUpdateServiceFactory = appSettingsUpdateServiceFactory;
        }

        public void Update()
        {
            var appSettingsUpdateServiceDict = _appSettingsUpdateServiceFactory.GetAppSettingsUpdateService();

            // A missing file or an unparseable version gives 0, so every step from 1 up runs.
            var currentVersion = AppSettingsUtils.GetCurrentVersion();
            // The number of discovered steps is taken as the highest version. This holds only
            // while steps are numbered 1 through Count with no gaps; otherwise the indexer below
            // throws for a missing key. Example: finding steps 1 and 2 gives 2.
            var maxVersion = appSettingsUpdateServiceDict.Count;

            // Example: a file at version 1 with two steps runs only step 2; at version 2 the loop
            // body never runs.
            for (var v = currentVersion + 1; v <= maxVersion; v++)
            {
                appSettingsUpdateServiceDict[v].Update();
            }
        }
    }

    public class AppSettingsUpdateServiceFactory : IAppSettingsUpdateServiceFactory
    {
        public IDictionary<int, IAppSettingsUpdateService> GetAppSettingsUpdateService()
        {
            var dict = new Dictionary<int, IAppSettingsUpdateService>();

            var assembly = Assembly.GetExecutingAssembly();

            foreach (var type in assembly.GetTypes())
            {
                // Keeps only types that implement the step interface and whose name starts with
                // the shared prefix.
                if (!type.GetInterfaces().Any(i => i == typeof(IAppSettingsUpdateService))) continue;

                if (!type.Name.StartsWith(Constant.AppSettingsUpdateServiceTypePrefix)) continue;

                if (type.FullName == null) continue;

                // The rest of the name after the prefix must parse as an integer, so a suffix of 2
                // maps to key 2. A non-numeric suffix is skipped. Two types with the same number
                // leave whichever was found later in the dictionary. CreateInstance uses the
                // type's parameterless constructor.
                if (int.TryParse(type.Name.Substring(Constant.AppSettingsUpdateServiceTypePrefix.Length), out var version))
                    dict[version] = (IAppSettingsUpdateService)assembly.CreateInstance(type.FullName);
            }

            return dict;
        }
    }

    public static class AppSettingsUtils
    {
        public static void Save<T>(T obj)
        {
            var serializer = new JsonSerializer
            {
                DateTimeZoneHandling = DateTimeZoneHandling.Local,
                NullValueHandling = NullValueHandling.Ignore,
                Formatting = Formatting.Indented
            };

            // File.CreateText truncates any existing file, so each save replaces the whole
            // settings file; Ignore keeps null properties out of it.
            using (var sw = File.CreateText(Constant.AppSettingsJsonPath))
                serializer.Serialize(new JsonTextWriter(sw), obj);
        }

        public static T Load<T>()
        {
            var serializer = new JsonSerializer
            {
                DateTimeZoneHandling = DateTimeZoneHandling.Local,
                NullValueHandling = NullValueHandling.Ignore
            };

            using (var sr = File.OpenText(Constant.AppSettingsJsonPath))
                return serializer.Deserialize<T>(new JsonTextReader(sr));
        }

        public static int GetCurrentVersion()
        {
            if (File.Exists(Constant.AppSettingsJsonPath))
            {
                // Reading as the base type pulls out only Version, so a file of any schema can be
                // read here.
                var appSettings = Load<AppSettingsBase>();

                // A missing or non-numeric Version leaves version at 0, which makes Update rerun
                // every step and rebuild the file from V1 defaults.
                int.TryParse(appSettings.Version, out var version);

                return version;
            }

            return 0;
        }
    }

    public class AppSettingsUpdateServiceV1 : IAppSettingsUpdateService
    {
        public void Update()
        {
            // Builds default sections from scratch and overwrites any existing file; under Update
            // it runs only when the stored version is below 1.
            var appSettings = new AppSettingsV1();
            appSettings.Initialize();
            AppSettingsUtils.Save(appSettings);
        }
    }

    public class AppSettingsUpdateServiceV2 : IAppSettingsUpdateService
    {
        /// <summary>
        /// Keeps the Web section and adds a Serilog sub-logger that writes the service's own log
        /// lines to a file under Logs/.
        /// </summary>
        public void Update()
        {
            // Reads the file as step 1 saved it; its Web object is then carried over as is into
            // the new settings.
            var appSettingsV1 = AppSettingsUtils.Load<AppSettingsV1>();

            var configureLogger = new AppSettingsSerilogArgsConfigureLoggerV2
            {
                Filter = new List<AppSettingsSerilogFilterV2>
                {
                    new AppSettingsSerilogFilterV2
                    {
                        Name = "ByIncludingOnly",
                        Args = new AppSettingsSerilogFilterArgsV2
                        {
                            Expression = new AppSettingsSerilogExpressionV2("SourceContext", "StartsWith", "PELDEBEX.ServerCluster.Personal").ToString()
                        }
                    }
                }
            };
            // WriteTo already holds an empty list from the constructor, so Add needs no setup,
            // unlike Filter, which is assigned above.
            configureLogger.WriteTo.Add(new AppSettingsSerilogConfigureLoggerWriteToV2
            {
                Name = "File",
                Args = new Dictionary<string, object> { { "path", "Logs/Personal.Service.log" } }
            });

            var appSettings = new AppSettingsV2 { Web = appSettingsV1.Web, Serilog = new AppSettingsSerilogV2() };
            // Serilog.WriteTo likewise starts as an empty list; this single Logger entry wraps the
            // filtered sub-logger built above.
            appSettings.Serilog.WriteTo.Add(new AppSettingsSerilogWriteToV2
            {
                Name = "Logger",
                Args = new AppSettingsSerilogArgsV2 { ConfigureLogger = configureLogger }
            });
            AppSettingsUtils.Save(appSettings);
        }
    }
}
