/*
 * Describes one element by its type and text, all stored as XML attributes, plus the action to
 * take on it.
 */
using System.ComponentModel;
using System.Diagnostics;
using System.Xml.Serialization;

namespace DORLATO.Dashboard.Plugins.AutoClick.BusinessEntities {
    [DebuggerDisplay("{Text} (Type: {Type})")]
    public class ElementInfo {
        [XmlAttribute]
        public string Type { get; set; }

        [XmlAttribute]
        public string Text { get; set; }

        [XmlAttribute]
        public bool IsPartialText { get; set; }

        /// <summary>
        /// With DefaultValue, XmlSerializer leaves the attribute out when Action is None.
        /// </summary>
        [XmlAttribute]
        [DefaultValue(Action.None)]
        public Action Action { get; set; }
    }
}
