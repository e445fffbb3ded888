/*
 * Script action written as Sleep, whose Timeout is serialized as a child element through
 * SerializableTimeSpan.
 */
using System;
using System.Xml.Serialization;

namespace DORLATO.DashBoard.Core.BusinessEntities.Installation
{
    [Serializable]
    [XmlType("Sleep")]
    public class InstallationSleep : InstallationAction
    {
        public SerializableTimeSpan Timeout { get; set; }
    }
}
