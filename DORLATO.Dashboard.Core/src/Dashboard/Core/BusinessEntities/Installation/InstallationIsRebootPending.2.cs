namespace DORLATO.DashBoard.Core.BusinessEntities.Installation
{
    using System;
    using System.Xml.Serialization;

    /// <summary>
    /// Business entity class (serializable) to represent XML installation reboot pending check action for TDM/Vidi.
    /// </summary>
    [Serializable]
    [XmlType("IsRebootPending")]
    public class InstallationIsRebootPending : InstallationAction
    {
        /// <summary>
        /// Positive action.
        /// </summary>
        public InstallationAction Yes { get; set; }

        /// <summary>
        /// Negative action.
        /// </summary>
        public InstallationAction No { get; set; }
    }
}
