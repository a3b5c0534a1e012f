/*
 * Installs the program as a Windows service named Personal.Service, with display name and
 * description set after the designer setup. Install does nothing when a service with that name
 * already exists and records ServiceExisted in the saved state. Commit reads that key and skips
 * too. Uninstall logs failures instead of letting them propagate.
 */
using Microsoft.Extensions.Logging;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Configuration.Install;
using System.ServiceProcess;
using PELDEBEX.Utils.Common;

namespace PELDEBEX.ServerCluster.Personal
{
    [RunInstaller(true)]
    public partial class ProjectInstaller : Installer
    {
        private static readonly ILogger _logger = AppLogger.CreateLogger(System.Reflection.MethodBase.GetCurrentMethod()?.DeclaringType);
        public ProjectInstaller()
        {
            InitializeComponent();

            // This name must match the one IsServiceInstalled is given in Install.
            serviceInstaller.ServiceName = "Personal.Service";
            serviceInstaller.DisplayName = "Personal.Service";
            serviceInstaller.Description = "人员身份识别服务";

        }

        public override void Install(IDictionary stateSaver)
        {
            // 检查服务是否已存在
            if (IsServiceInstalled("Personal.Service"))
            {
                // 如果服务已存在，则不重新安装
                stateSaver["ServiceExisted"] = true;
                // Returning without base.Install leaves the existing service's registration and
                // settings unchanged.
                return;
            }
            base.Install(stateSaver);
        }

        /// <summary>
        /// Commit is skipped only when Install was, so a fresh install is committed.
        /// </summary>
        public override void Commit(IDictionary savedState)
        {
            // 检查服务是否已存在
            if (savedState["ServiceExisted"] != null)
            {
                // 如果服务已存在，则不重新安装
                return;
            }
            base.Commit(savedState);
        }

        public override void Uninstall(IDictionary savedState)
        {
            try
            {
                base.Uninstall(savedState);
            }
            catch (Exception ex)
            {
                // The exception is logged with an empty message and swallowed, so a failed
                // uninstall does not abort the caller.
                _logger.LogError(ex, "");
            }
        }
        private static bool IsServiceInstalled(string serviceName)
        {
            // 使用 ServiceController 检查服务
            foreach (var service in ServiceController.GetServices())
            {
                // The comparison is exact and case-sensitive, so a name that differs only in case
                // counts as not installed.
                if (service.ServiceName == serviceName)
                {
                    return true;
                }
            }
            return false;
        }
    }
}
