/*
 * Entry point that runs PersonalServer as a Windows service.
 */
using System.ServiceProcess;

namespace PELDEBEX.ServerCluster.Personal
{
	internal static class Program
	{
		private static void Main()
		{
			ServiceBase.Run(new ServiceBase[]
			{
				new PersonalServer()
			});
		}
	}
}
