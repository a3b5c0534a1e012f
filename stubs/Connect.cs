// Stand-in for the maker's PELDEBEX.ServerCluster.Database library, which can't be had: only what src/ calls.
using System.Configuration;
using System.IO;

namespace PELDEBEX.ServerCluster.Database
{
    public class Connect
    {
        private static readonly Connect instance = new Connect();

        public string ConnectionString { get; private set; }

        public static Connect InstanceOf()
        {
            return instance;
        }

        /// <summary>
        /// Reads the "Database" connection string from a configuration file such as
        /// Config/Database.config.
        /// </summary>
        public void Config(string path)
        {
            if (!File.Exists(path))
                throw new FileNotFoundException("数据库配置文件不存在", path);
            var configuration = ConfigurationManager.OpenMappedExeConfiguration(
                new ExeConfigurationFileMap { ExeConfigFilename = path }, ConfigurationUserLevel.None);
            var setting = configuration.ConnectionStrings.ConnectionStrings["Database"];
            if (string.IsNullOrEmpty(setting?.ConnectionString))
                throw new ConfigurationErrorsException("数据库配置文件缺少连接字符串", path, 0);
            ConnectionString = setting.ConnectionString;
        }
    }
}
