/*
 * Script action written as ExitWindows, whose Flag is stored as an XML attribute.
 */
using System;
using System.Xml.Serialization;

namespace DORLATO.DashBoard.Core.BusinessEntities.Installation
{
    [Serializable]
    [XmlType("ExitWindows")]
    public class InstallationExitWindows : InstallationAction
    {
        [XmlAttribute]
        public ExitWindowsFlag Flag { get; set; }
    }
}
