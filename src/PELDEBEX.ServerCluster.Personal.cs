using System.Collections.Generic;

namespace PELDEBEX.ServerCluster.Personal
{
    public static class AppSettingsConstants
    {
        /// <summary>
        /// Bare file name with no directory, so it resolves against whatever base path the caller
        /// combines it with.
        /// </summary>
        public const string AppSettingsFilename = "appsettings.json";
    }

    public interface IAppSettingsUpdateManager
    {
        /// <summary>
        /// Perform AppSettings update
        /// </summary>
        void Update();
    }

    public interface IAppSettingsUpdateService
    {
        /// <summary>
        /// Perform Appsettings update action
        /// </summary>
        void Update();
    }

    public interface IAppSettingsUpdateServiceFactory
    {
        /// <summary>
        /// Get AppsettingsUpdateService instance based on action type
        /// </summary>
        /// <returns>IDictionary of action type(int) and IAppSettingsUpdateService</returns>
        IDictionary<int, IAppSettingsUpdateService> GetAppSettingsUpdateService();
    }
}
