namespace DORLATO.Dashboard.Core.BusinessEntities
{
    /// <summary>
    /// One basic service set (one access point) of a Wi-Fi network, as a Wi-Fi helper lists it
    /// when it supports BSS information (IWifiHelper.IsBssInfoSupported). Nothing reads its
    /// details yet, so it carries none.
    /// </summary>
    public class WifiBssInfo
    {
    }
}
