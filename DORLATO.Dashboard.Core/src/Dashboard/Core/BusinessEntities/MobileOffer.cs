/*
 * Serializable description of a mobile offer: its type, its label and its feature flags.
 */
using System;

namespace DORLATO.DashBoard.Core.BusinessEntities
{
    [Serializable]
    public class MobileOffer
    {
        public string Type { get; set; }
        public string Label { get; set; }
        public bool CanCredit { get; set; }
        public bool CanUseHotspots { get; set; }
        public bool CanUseTV { get; set; }
        public bool WarnOnPinChange { get; set; }

        /// <summary>
        /// Credit, hotspot and TV default to true, so serialized data that omits them leaves them
        /// enabled; WarnOnPinChange stays false.
        /// </summary>
        public MobileOffer()
        {
            CanCredit = true;
            CanUseHotspots = true;
            CanUseTV = true;
        }
    }
}
