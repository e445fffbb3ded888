/*
 * Locates an SMS by storage name and index.
 */
using System;

namespace DORLATO.Dashboard.Core.BusinessEntities
{
    public class SmsContainerPosition
    {
        public string StorageName { get; set; }
        public int Index { get; set; }
    }
}
