namespace FCCOMINTDLLLib
{
    /// <summary>
    /// Coclass interface of VPNClass: its default interface IVPN (same IID) and its event source.
    /// </summary>
    [System.Runtime.InteropServices.ComImportAttribute()]
    [System.Runtime.InteropServices.GuidAttribute("F8A4D3F5-76E7-4B16-BD00-53925CE9B993")]
    [System.Runtime.InteropServices.CoClassAttribute(typeof(VPNClass))]
    public interface VPN : IVPN, _IVPNEvents_Event
    {
    }
}
