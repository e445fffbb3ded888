namespace DORLATO.DashBoard.Core.BusinessEntities.Installation
{
    using System;
    using System.Xml;
    using System.Xml.Serialization;

    /// <summary>
    /// Business entity class (serializable) to represent XML installation ask action for TDM/Vidi.
    /// </summary>
    [Serializable]
    [XmlType("Ask")]
    public class InstallationAsk : InstallationAction
    {
        /// <summary>
        /// Defines a default state.
        /// </summary>
        [XmlAttribute]
        public bool DefaultIsYes { get; set; }

        /// <summary>
        /// Applies string format to message.
        /// </summary>
        [XmlAttribute]
        public bool FormatText { get; set; }


        /// <summary>
        /// Like message dialog box, instead of combo selection.
        /// </summary>
        [XmlAttribute]
        public bool IsPopup { get; set; }

        /// <summary>
        /// Replacement of Yes/No combo box in frame.
        /// </summary>
        [XmlAttribute]
        public string PopupLinkText { get; set; }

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
