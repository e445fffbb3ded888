/*
 * Holds a SIM identifier and password; Name returns SimId for INamedElement lookups and is
 * excluded from XML serialization, so only SimId and Password are written.
 */
using System;
using DORLATO.Dashboard.Core.Interfaces;
using System.Xml.Serialization;

namespace DORLATO.Dashboard.Client.BusinessEntities
{
    public class PinContext : INamedElement
    {
        [XmlIgnore]
        public String Name { get { return SimId; } }

        public String SimId { get; set; }
        public String Password { get; set; }
    }
}
