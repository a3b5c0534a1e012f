/*
 * Runs the built service under mono-service in a fresh temporary folder and checks its log, its
 * files and its shutdown. One run stops it with SIGTERM; another points the registry at a folder
 * the test never creates, so the .NET 4.8 check fails. The update tests drive
 * AppSettingsUpdateManager against the appsettings.json in this test's own build folder. Each of
 * them first deletes or writes that file, so they do not depend on the order they run in.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using Newtonsoft.Json.Linq;
using PELDEBEX.ServerCluster.Personal.Properties;
using Xunit;

namespace PELDEBEX.ServerCluster.Personal.Tests
{
    public class PersonalServiceTests
    {
        private static readonly string BuildDir = AppDomain.CurrentDomain.BaseDirectory;

        /// <summary>
        /// Goes four levels up from the build folder, for example from tests/bin/Debug/x/ to the
        /// root that holds src and stubs.
        /// </summary>
        private static readonly string RepoDir = Path.GetFullPath(Path.Combine(BuildDir, "../../../.."));

        [Fact]
        public void ServiceStartsWritesItsFilesAndStopsOnSigterm()
        {
            // A new GUID folder per run keeps runs from sharing files.
            var dir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
            var log = Path.Combine(dir, "Logs/Personal.Service.log");
            using (var service = StartService(dir, Path.Combine(RepoDir, "stubs/registry")))
            {
                try
                {
                    // Polls at most 300 times, 100 ms apart (about 30 seconds), until the log
                    // exists and holds the startup line.
                    for (var i = 0; i < 300 && !(File.Exists(log) && ReadShared(log).Contains("1---程序启动11111")); i++)
                        Thread.Sleep(100);
                    Assert.Contains("1---程序启动11111", ReadShared(log));
                    // Version "2" shows that the service brought appsettings.json up to date when
                    // it started.
                    Assert.Equal("2", (string)JObject.Parse(File.ReadAllText(Path.Combine(dir, "appsettings.json")))["Version"]);
                    Assert.Equal(File.ReadAllBytes(Path.Combine(RepoDir, "src/Properties/AuthorizationCertificate.pfx")),
                        File.ReadAllBytes(Path.Combine(dir, "AuthorizationCertificate.pfx")));
                    // Expects the ServerID.txt written by StartService, with its "7", to have been
                    // copied into My_Download.
                    Assert.Equal("7", File.ReadAllText(Path.Combine(dir, "My_Download/ServerID.txt")));

                    // mono-service writes its process id to the file passed with -l. Plain kill
                    // sends SIGTERM to that process.
                    Process.Start("kill", File.ReadAllText(Path.Combine(dir, "service.lock")).Trim()).WaitForExit();
                    Assert.True(service.WaitForExit(30000));
                    Assert.True(File.Exists(Path.Combine(dir, "exit.flag")));
                    // The folder is deleted only when every assertion passed, so a failed run
                    // leaves its files behind.
                    Directory.Delete(dir, true);
                }
                finally
                {
                    // Kills the service when an assertion failed before it exited, so no
                    // mono-service process outlives the test.
                    if (!service.HasExited)
                        service.Kill();
                }
            }
        }

        [Fact]
        public void ServiceWithoutDotNet48ExitsWithCode1AndWritesTheExitFlag()
        {
            var dir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
            // StartService never creates dir/registry, so the Release value is missing and
            // IsInstalled returns false.
            using (var service = StartService(dir, Path.Combine(dir, "registry")))
            {
                Assert.True(service.WaitForExit(30000));
                Assert.Equal(1, service.ExitCode);
            }
            Assert.True(File.Exists(Path.Combine(dir, "exit.flag")));
            Assert.Contains("系统未安装.net framework4.6", ReadShared(Path.Combine(dir, "Logs/Personal.Service.log")));
            Directory.Delete(dir, true);
        }

        [Fact]
        public void UpdateFromNoFileWritesVersion2()
        {
            // File.Delete does not throw when the file is already missing.
            File.Delete(Constant.AppSettingsJsonPath);

            Update();

            var settings = AppSettingsUtils.Load<AppSettingsV2>();
            Assert.Equal("2", settings.Version);
            Assert.NotNull(settings.Web.JWTSecret);
            Assert.Equal("Logger", settings.Serilog.WriteTo.Single().Name);
        }

        [Fact]
        public void UpdateFromVersion1KeepsWebAndAddsSerilog()
        {
            var settingsV1 = new AppSettingsV1();
            settingsV1.Initialize();
            // These non-default values must come through the migration to version 2 unchanged.
            settingsV1.Web.CORS.Add("http://localhost:8080");
            settingsV1.Web.JWTSecret.CertificateFileName = "AuthorizationCertificate.pfx";
            AppSettingsUtils.Save(settingsV1);

            Update();

            var settings = AppSettingsUtils.Load<AppSettingsV2>();
            Assert.Equal("2", settings.Version);
            Assert.Equal("http://localhost:8080", settings.Web.CORS.Single());
            Assert.Equal("AuthorizationCertificate.pfx", settings.Web.JWTSecret.CertificateFileName);
            Assert.Equal("StartsWith(SourceContext, 'PELDEBEX.ServerCluster.Personal')",
                settings.Serilog.WriteTo.Single().Args.ConfigureLogger.Filter.Single().Args.Expression);
        }

        [Fact]
        public void UpdateAtVersion2ChangesNothing()
        {
            AppSettingsUtils.Save(new AppSettingsV2());
            var before = File.ReadAllText(Constant.AppSettingsJsonPath);

            Update();

            // Comparing the raw text proves the file was not rewritten at all, not even
            // reformatted.
            Assert.Equal(before, File.ReadAllText(Constant.AppSettingsJsonPath));
        }

        [Fact]
        public void ExpressionRendersEqualityInfixAndOtherOperationsAsCalls()
        {
            // "==" renders infix as "=", while any other operator renders as a call; both forms
            // quote the value.
            Assert.Equal("SourceContext = 'A'", new AppSettingsSerilogExpressionV2("SourceContext", "==", "A").ToString());
            Assert.Equal("StartsWith(SourceContext, 'A')", new AppSettingsSerilogExpressionV2("SourceContext", "StartsWith", "A").ToString());
        }

        /// <summary>
        /// Starts the built service with mono-service in a fresh folder that holds ServerID.txt.
        /// </summary>
        private static Process StartService(string dir, string registry)
        {
            Directory.CreateDirectory(Path.Combine(dir, "Config"));
            // Only top-level dll and exe files are copied, which is why Database.config is copied
            // on its own.
            foreach (var file in Directory.GetFiles(BuildDir, "*.dll").Concat(Directory.GetFiles(BuildDir, "*.exe")))
                File.Copy(file, Path.Combine(dir, Path.GetFileName(file)));
            File.Copy(Path.Combine(BuildDir, "Config/Database.config"), Path.Combine(dir, "Config/Database.config"));
            File.WriteAllText(Path.Combine(dir, "ServerID.txt"), "7");

            // --no-daemon keeps the service in the foreground so the returned Process tracks it.
            // -d sets its working folder.
            var startInfo = new ProcessStartInfo("mono-service",
                $"--no-daemon -d:{dir} -l:{Path.Combine(dir, "service.lock")} PELDEBEX.ServerCluster.Personal.exe") { UseShellExecute = false };
            // MONO_REGISTRY_PATH points Mono's registry emulation at this folder, letting each
            // test decide whether a Release value exists.
            startInfo.EnvironmentVariables["MONO_REGISTRY_PATH"] = registry;
            return Process.Start(startInfo);
        }

        private static void Update()
        {
            new AppSettingsUpdateManager(new AppSettingsUpdateServiceFactory()).Update();
        }

        private static string ReadShared(string path)
        {
            // FileShare.ReadWrite lets the test read the log while the service still holds it open
            // for writing.
            using (var reader = new StreamReader(new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite)))
                return reader.ReadToEnd();
        }
    }
}
