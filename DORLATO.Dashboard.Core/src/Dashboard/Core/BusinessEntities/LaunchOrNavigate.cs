using System.Xml.Serialization;

namespace DORLATO.DashBoard.Core.BusinessEntities
{
    /// <summary>
    /// Entity pour le lancement de programme ou d'url
    /// </summary>
    public class LaunchOrNavigate
    {
        /// <summary>
        /// Either a Url or the registry triple describing an application to launch is expected to
        /// be filled.
        /// </summary>
        public string Url { get; set; }
        public string RegistryAppPath { get; set; }
        public string RegistryAppName { get; set; }
        public string RegistryAppArgs { get; set; }
    }
}
