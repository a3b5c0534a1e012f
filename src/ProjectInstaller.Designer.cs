using System.Configuration.Install;
using System.ServiceProcess;
using PELDEBEX.Utils.Common;

namespace PELDEBEX.ServerCluster.Personal
{
	partial class ProjectInstaller
	{
		private ServiceInstaller serviceInstaller;

		private ServiceProcessInstaller serviceProcessInstaller;

		private void InitializeComponent()
		{
			serviceProcessInstaller = new ServiceProcessInstaller();
			serviceInstaller = new ServiceInstaller();
			serviceProcessInstaller.Account = ServiceAccount.LocalSystem;
			serviceProcessInstaller.Password = null;
			serviceProcessInstaller.Username = null;
			serviceInstaller.ServiceName = "Personal.Service";
			serviceInstaller.ServicesDependedOn = new string[]
			{
				"Spooler"
			};
			serviceInstaller.StartType = ServiceStartMode.Automatic;
			base.Installers.AddRange(new Installer[]
			{
				serviceProcessInstaller,
				serviceInstaller
			});
		}
	}
}
