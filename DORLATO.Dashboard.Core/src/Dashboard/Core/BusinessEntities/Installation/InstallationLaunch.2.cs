/*
 * Script action written as Launch, giving an App and its Args as attributes and a list of
 * InstallationCondition entries as Result child elements.
 */
using System;
using System.Xml.Serialization;

namespace DORLATO.DashBoard.Core.BusinessEntities.Installation
{
    [Serializable]
    [XmlType("Launch")]
    public class InstallationLaunch : InstallationAction
    {
        [XmlAttribute]
        public string App { get; set; }

        [XmlAttribute]
        public string Args { get; set; }

        public InstallationCondition[] Result { get; set; }
    }
}
