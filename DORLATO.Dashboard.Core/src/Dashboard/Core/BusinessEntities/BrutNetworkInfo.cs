namespace DORLATO.Dashboard.Core.BusinessEntities
{
    /// <summary>
    /// The network registration as the device reports it, not yet interpreted: the operator
    /// selection mode, the access technology and the operator as the device names it (a name or
    /// a numeric code, depending on the device).
    /// </summary>
    public class BrutNetworkInfo
    {
        public SwitcherMode Mode { get; set; }

        public MobileAccessTechnology AccessTechno { get; set; }

        public string Name { get; set; }
    }
}
