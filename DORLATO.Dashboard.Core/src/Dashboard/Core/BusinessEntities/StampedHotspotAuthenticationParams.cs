using System;

namespace DORLATO.DashBoard.Core.BusinessEntities
{
    /// <summary>
    /// Hotspot login identity kept on disk, with the time it was last read from the SIM, so it
    /// can still be used for a while after the SIM is gone.
    /// </summary>
    public class StampedHotspotAuthenticationParams : AuthenticationParams
    {
        public DateTime Stamp { get; set; }
    }
}
