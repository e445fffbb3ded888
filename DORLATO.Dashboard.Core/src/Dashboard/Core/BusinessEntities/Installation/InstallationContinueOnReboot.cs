/*
 * Marker action with no data of its own; what sets it apart is the "ContinueOnReboot" XML element
 * name it maps to.
 */
using System;
using System.Xml.Serialization;

namespace DORLATO.Dashboard.Core.BusinessEntities.Installation
{
    [Serializable, XmlType("ContinueOnReboot")]
    public class InstallationContinueOnReboot : InstallationAction
    {
    }
}
