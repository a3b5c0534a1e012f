/*
 * Defines the version 1 settings schema saved to the JSON settings file: a Version string shared
 * by all schemas, and a Web section of CORS origins, a JWT certificate file and password, two
 * client secrets and an issuer URI.
 */
using System.Collections.Generic;
using Formatting = Newtonsoft.Json.Formatting;

namespace PELDEBEX.ServerCluster.Personal
{
    /// <summary>
    /// Deserializing a file of any schema into this type reads only Version, which is how the
    /// current version is found.
    /// </summary>
    public class AppSettingsBase
    {
        public string Version { get; set; }
    }

    public class AppSettingsV1 : AppSettingsBase
    {
        public AppSettingsV1()
        {
            Version = "1";
        }

        /// <summary>
        /// Must run before a new V1 object is saved; otherwise Web is null and is left out of the
        /// file.
        /// </summary>
        public void Initialize()
        {
            Web = new AppSettingsWebV1();
            Web.Initialize();
        }

        public AppSettingsWebV1 Web { get; set; }
    }

    public class AppSettingsWebClientV1
    {
        public string Secret { get; set; }
    }

    public class AppSettingsWebIdentityServerV1
    {
        public string IssuerUri { get; set; }
    }

    public class AppSettingsWebJWTSecretV1
    {
        public string CertificateFileName { get; set; }

        public string CertificateFilePassword { get; set; }
    }

    public class AppSettingsWebV1
    {
        /// <summary>
        /// Creates empty sections whose string properties stay null and are left out on save, so
        /// JWTSecret is written as an empty object and CORS as an empty array.
        /// </summary>
        public void Initialize()
        {
            CORS = new List<string>();
            JWTSecret = new AppSettingsWebJWTSecretV1();
            InfoFloClient = new AppSettingsWebClientV1();
            HealthyBabyClient = new AppSettingsWebClientV1();
            IdentityServer = new AppSettingsWebIdentityServerV1();
        }

        public IList<string> CORS { get; set; }

        public AppSettingsWebJWTSecretV1 JWTSecret { get; set; }

        public AppSettingsWebClientV1 InfoFloClient { get; set; }

        public AppSettingsWebClientV1 HealthyBabyClient { get; set; }

        public AppSettingsWebIdentityServerV1 IdentityServer { get; set; }
    }
}
