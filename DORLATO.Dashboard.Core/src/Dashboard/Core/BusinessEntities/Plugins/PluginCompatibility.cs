using System.Xml.Serialization;

namespace DORLATO.Dashboard.Core.BusinessEntities.Plugins
{
    /// <summary>
    /// Ties a plugin assembly to the one operator for which it may be loaded.
    /// </summary>
    public class PluginCompatibility
    {
        /// <summary>
        /// The simple name of the plugin assembly (without extension or version).
        /// </summary>
        [XmlAttribute]
        public string AssemblyName { get; set; }

        /// <summary>
        /// The code of the operator configuration under which the assembly is loaded.
        /// </summary>
        [XmlAttribute]
        public string OperatorCode { get; set; }
    }
}
