namespace DORLATO.DashBoard.Core.BusinessEntities.Installation
{
    using System;
    using System.Xml;
    using System.Xml.Serialization;

    /// <summary>
    /// Business entity class (serializable) to represent XML installation link action for TDM/Vidi.
    /// </summary>
    [Serializable]
    [XmlType("Link")]
    public class InstallationLink
    {

        /// <summary>
        /// Gets or sets a pattern for target devices.
        /// </summary>
        [XmlAttribute]
        public string DevicePattern { get; set; }

        /// <summary>
        /// Defines a path to the script directory.
        /// </summary>
        [XmlAttribute]
        public string ScriptDirectory { get; set; }
    }
}
