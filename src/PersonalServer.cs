/*
 * Runs the program as a Windows service. OnStart starts a background thread, and that thread sets
 * the working directory, clears the exit flag, updates app settings, exports the certificate,
 * initializes configuration and logging, checks for .NET, prepares My_Download and configures the
 * database, then creates and starts the Manager. OnStop writes the exit flag, aborts that thread
 * and stops the Manager. The static logger exists only after logging is initialized, so code that
 * can run before that uses null-conditional calls.
 */
using Microsoft.Extensions.Logging;
using System;
using System.Configuration;
using System.IO;
using System.Reflection;
using System.ServiceProcess;
using System.Threading;
using PELDEBEX.ServerCluster.Database;
using PELDEBEX.ServerCluster.Personal.Properties;
using PELDEBEX.Utils.Common;
using PELDEBEX.Utils.Configuration;
using PELDEBEX.Utils.LogProvider;
using PELDEBEX.Utils.Win32;

namespace PELDEBEX.ServerCluster.Personal
{
	public partial class PersonalServer : ServiceBase
	{
		private static ILogger logger;

		private Manager PersonalManager;

		private Thread Service_Thread;

		public PersonalServer()
		{
			InitializeComponent();
		}

		protected override void OnStart(string[] args)
		{
			// The work runs on its own thread so OnStart returns promptly; IsBackground keeps this
			// thread from holding the process open.
			Service_Thread = new Thread(WorkerMain)
			{
				Name = "PollService",
				IsBackground = true
			};
			Service_Thread.Start();
		}

		private void WorkerMain()
		{
			try
			{
				// Every relative path below, including the certificate, My_Download and
				// Config/Database.config, resolves against this folder, not the service's default
				// directory.
				Environment.CurrentDirectory = AppDomain.CurrentDomain.BaseDirectory;
				Manager.CleanExitFlag();
				UpdateAppSettings();
				ExportCert();
				GlobalConfigurationUtils.InitConfiguration(null);
				LogProviderUtils.InitLogging(null);
				// This is the only assignment; if an earlier step throws, logger is still null,
				// hence logger?. in the catch.
				logger = AppLogger.CreateLogger(MethodBase.GetCurrentMethod()?.DeclaringType);
				// IntPtr.Size is 8 in a 64-bit process, giving 64; any other size logs 32.
				logger.LogInformation("此操作系统是{num}位操作系统", (IntPtr.Size != 8) ? 32 : 64);
				CheckDotnetVersion();
				logger.LogInformation("此服务启动位置是{CurrentDir}", Environment.CurrentDirectory);
				logger.LogInformation("程序当前所在文件夹路径是{CurrentDir}", AppDomain.CurrentDomain.BaseDirectory);
				if (!Directory.Exists("My_Download"))
				{
					Directory.CreateDirectory("My_Download");
				}
				// A copy is made only when the destination is absent and the source present, so an
				// existing copy is never overwritten.
				if (!File.Exists("My_Download/图片提供方Dll.txt") && File.Exists("图片提供方Dll.txt"))
				{
					File.Copy("图片提供方Dll.txt", "My_Download/图片提供方Dll.txt");
				}
				if (!File.Exists("My_Download/ServerID.txt") && File.Exists("ServerID.txt"))
				{
					File.Copy("ServerID.txt", "My_Download/ServerID.txt");
				}
				Connect.InstanceOf().Config("Config/Database.config");
				logger.LogInformation("1---程序启动11111");
			}
			catch (Exception ex)
			{
				logger?.LogError(ex, "init failed error");
				// Exiting here means the second block never runs on a partial setup.
				Environment.Exit(1);
			}
			try
			{
				logger.LogDebug("开始启动");
				PersonalManager = new Manager();
				PersonalManager.Start();
				logger.LogDebug("人脸机业务启动完成");
			}
			catch (ConfigurationErrorsException ex)
			{
				logger.LogError(ex, "程序初始化失败");
				Environment.Exit(1);
			}
			catch (Exception ex)
			{
				logger.LogError(ex, "程序初始化失败");
				Environment.Exit(1);
			}
		}

		protected override void OnStop()
		{
			logger?.LogDebug("开始关闭服务");
			Manager.WriteExitFlag();
			// IsAlive guards against aborting a thread that was never started or has already
			// finished.
			if (Service_Thread != null && Service_Thread.IsAlive)
			{
				try
				{
					Service_Thread.Abort();
				}
				catch (Exception ex)
				{
					logger?.LogError(ex, "程序退出");
				}
			}
			if (PersonalManager != null)
			{
				try
				{
					PersonalManager.Stop();
				}
				catch (Exception ex)
				{
					logger.LogError(ex, "程序退出");
				}
			}
			logger?.LogDebug("成功关闭服务");
		}

		private static void UpdateAppSettings()
		{
			new AppSettingsUpdateManager(new AppSettingsUpdateServiceFactory()).Update();
		}

		private static void ExportCert()
		{
			string certFileName = "AuthorizationCertificate.pfx";
			if (!File.Exists(certFileName))
			{
				// An existing certificate file is kept as is, even if it differs from the embedded
				// resource.
				File.WriteAllBytes(certFileName, Resources.AuthorizationCertificate);
			}
		}

		private static void CheckDotnetVersion()
		{
			if (!new DotNetUtils().IsInstalled(DotNetUtils.VersionType.dot_net_4_8))
			{
				logger.LogError("[系统未安装.net framework4.6 或以上版本，将自动退出程序]");
				// The exit flag is written before exiting, as OnStop does.
				Manager.WriteExitFlag();
				Environment.Exit(1);
			}
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}
	}
}
