using System.ComponentModel;
using System.ServiceProcess;

namespace PELDEBEX.ServerCluster.Personal
{
	partial class PersonalServer
	{
		private IContainer components = null;

		private void InitializeComponent()
		{
            components = new Container();
            this.ServiceName = "Personal.Service";
        }
	}
}
