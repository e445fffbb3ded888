namespace DORLATO.DashBoard.Core.BusinessEntities.Installation
{
    using System;
    using System.Xml.Serialization;

    /// <summary>
    /// Business entity class (serializable) to represent XML installation wait action for TDM/Vidi.
    /// </summary>
    [Serializable]
    [XmlType("Wait")]
    public class InstallationWait : InstallationAction
    {
        /// <summary>
        /// Gets or sets the timeout for starting the actual installation process (if null no timeout will occur).
        /// </summary>
        public SerializableTimeSpan InstallationStart { get; set; }

        /// <summary>
        /// Gets or sets the timout for installation completion (if null no timeout will occur).
        /// Is started after the installation process has been initiated.
        /// </summary>
        public SerializableTimeSpan Installation { get; set; }

        /// <summary>
        /// Gets or sets timeout the update break (in case if the time is not limited).
        /// </summary>
        public SerializableTimeSpan BreakTimeout { get; set; }

        /// <summary>
        /// Gets or sets action performed after the timeout for starting the actual installation process.
        /// </summary>
        public InstallationAction NoInstallStart { get; set; }

        /// <summary>
        /// Gets or sets action performed after the timeout for starting the actual installation process has been successful.
        /// </summary>
        public InstallationAction InstallSuccess { get; set; }

        /// <summary>
        /// Gets or sets action performed after the timeout for starting the actual installation process has failed.
        /// </summary>
        public InstallationAction InstallTimeout { get; set; }
    }
}
