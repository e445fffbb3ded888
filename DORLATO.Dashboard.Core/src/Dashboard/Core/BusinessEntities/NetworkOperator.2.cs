/*
 * Data for a mobile operator; the XML serializer writes only Code, Name and CurrentTechnology.
 */
using System;
using System.Collections.Generic;
using DORLATO.DashBoard.Core.BusinessEntities.Interfaces;
using System.Xml.Serialization;

namespace DORLATO.DashBoard.Core.BusinessEntities
{
    [Serializable()]
    public class NetworkOperator 
    {
        public int Code { get; set; }

        public string Name { get; set; }

        /// <summary>
        /// Skipped by the XML serializer, so after deserializing Status and Technologies keep the
        /// constructor defaults: Unknown and an empty list.
        /// </summary>
        [XmlIgnore]
        public NetworkSelectionStatus Status { get; set; }

        [XmlIgnore]
        public IList<AccessTechnology> Technologies { get; private set; }

        public AccessTechnology CurrentTechnology { get; set; }

        /// <summary>
        /// Sets the defaults, so Technologies is never null on a constructed object; its setter is
        /// private, so callers fill the existing list.
        /// </summary>
        public NetworkOperator()
        {
            Status = NetworkSelectionStatus.Unknown;
            CurrentTechnology = AccessTechnology.Unknown;
            Technologies = new List<AccessTechnology>();
        }
    }
}
