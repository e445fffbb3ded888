/*
 * Update information that always counts as non-empty and carries a Duration string and a list of
 * PubItem entries.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace DORLATO.DashBoard.Core.BusinessEntities
{
    public class PubUpdateInfo : UpdateInfo
    {
        public override bool IsEmpty
        {
            get { return false; }
        }

        public string Duration { get; set; }

        public List<PubItem> Items { get; set; }

        /// <summary>
        /// Items starts as an empty list, not null.
        /// </summary>
        public PubUpdateInfo()
        {
            Items = new List<PubItem>();
        }
    }
}
