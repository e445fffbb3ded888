/*
 * Script action written as ContinueOnReboot, adding nothing to the base attributes.
 */
using System;
using System.Xml.Serialization;

namespace DORLATO.DashBoard.Core.BusinessEntities.Installation
{
    [Serializable]
    [XmlType("ContinueOnReboot")]
    public class InstallationContinueOnReboot : InstallationAction
    {
    }
}
