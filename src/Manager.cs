using System;
using System.IO;
using System.Threading;

namespace PELDEBEX.ServerCluster.Personal
{
	/// <summary>
	/// Runs the service's worker on a background thread until Stop is called or the exit flag
	/// appears in the service's folder.
	/// </summary>
	public class Manager
	{
		private static readonly string ExitFlagPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "exit.flag");

		private readonly ManualResetEvent stopEvent = new ManualResetEvent(false);

		private Thread workerThread;

		public static void CleanExitFlag()
		{
			File.Delete(ExitFlagPath);
		}

		public static void WriteExitFlag()
		{
			File.WriteAllText(ExitFlagPath, string.Empty);
		}

		public void Start()
		{
			workerThread = new Thread(Work)
			{
				IsBackground = true
			};
			workerThread.Start();
		}

		public void Stop()
		{
			stopEvent.Set();
			workerThread?.Join();
		}

		private void Work()
		{
			while (!stopEvent.WaitOne(1000) && !File.Exists(ExitFlagPath))
			{
			}
		}
	}
}
