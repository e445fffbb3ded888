/*
 * Question with no fields of its own, told apart from others only by the "IsRebootPending" XML
 * element name.
 */
using System;
using System.Xml.Serialization;

namespace DORLATO.Dashboard.Core.BusinessEntities.Installation
{
    [Serializable, XmlType("IsRebootPending")]
    public class InstallationIsRebootPending : InstallationQuestion
    {
    }
}
