/*
 * Installation step that nests an ordered array of further steps, serialized as a Group element.
 */
using System;
using System.Xml.Serialization;

namespace DORLATO.DashBoard.Core.BusinessEntities.Installation
{
    [Serializable]
    [XmlType("Group")]
    public class InstallationGroup : InstallationAction
    {
        public InstallationAction[] Actions { get; set; }
    }
}
