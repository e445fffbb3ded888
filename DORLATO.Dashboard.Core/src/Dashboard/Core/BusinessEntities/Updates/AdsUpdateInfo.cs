/*
 * Advertisement update payload: a duration string and a list of advertisements, which the
 * constructor creates empty.
 */
using System.Collections.Generic;
using DORLATO.Dashboard.Core.BusinessEntities;

namespace DORLATO.Dashboard.Core.BusinessEntities.Updates
{
    public class AdsUpdateInfo
    {
        public string Duration { get; set; }
        public List<Advertisement> Items { get; set; }

        public AdsUpdateInfo()
            : base()
        {
            Items = new List<Advertisement>();
        }
    }
}
