namespace DORLATO.DashBoard.Core.BusinessEntities.Installation
{
    using System;
    using System.Collections.Generic;
    using System.Xml.Serialization;

    /// <summary>
    /// Business entity class (serializable) to represent XML installation script for TDM/Vidi.
    /// </summary>
    [Serializable]
    public class InstallationScript : List<InstallationPlateform>
    {
        /// <summary>
        /// Directory with installation scripts.
        /// </summary>
        [XmlIgnore]
        public string Path { get; set; }
    }
}
