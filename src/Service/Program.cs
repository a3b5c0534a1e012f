/*
 * Entry point that starts the process as a Windows service, handing one PersonalServer to the
 * service control manager.
 */
using System.ServiceProcess;
using PELDEBEX.ServerCluster.Personal;

namespace Service
{
    internal static class Program
    {
        private static void Main()
        {
            ServiceBase[] ServicesToRun;
            ServicesToRun = new ServiceBase[]
                            {
                                new PersonalServer(),
                            };
            // Blocks until the service control manager stops every service in the array.
            ServiceBase.Run(ServicesToRun);
        }
    }
}
