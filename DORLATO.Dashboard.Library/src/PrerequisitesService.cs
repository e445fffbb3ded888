/*
 * Tracks two Wi-Fi facts through SetProperty. The first is whether the system is Windows XP with
 * Service Pack 2 and the helper reports nothing installed, which is evaluated each time the
 * service starts. The second is whether the helper's service is ready, which is refreshed on every
 * WifiStateChanged event. SetWifiHelper must be called before Initialize, because Initialize
 * subscribes to the helper.
 */
using System;
using DORLATO.Dashboard.Core;
using DORLATO.Dashboard.Core.Helpers;
using DORLATO.Dashboard.Core.Interfaces;
using DORLATO.Dashboard.Core.Library;
using DORLATO.Dashboard.Library.Properties;

namespace DORLATO.Dashboard.Library
{
  internal sealed class PrerequisitesService : MinimalService, IPrerequistesService, IService
  {
    private bool wifiNeedsPatch;
    private bool isWifiReady;
    private IWifiHelper wifiHelper;

    public PrerequisitesService()
    {
    }

    public override string FriendlyName
    {
      get { return "Prerequistes Service"; }
    }
    public bool WifiNeedsPatch
    {
      get { return wifiNeedsPatch; }
    }
    private void SetWifiNeedsPatch(bool value)
    {
      SetProperty("WifiNeedsPatch", ref wifiNeedsPatch, value);
    }
    public bool IsWifiReady
    {
      get { return isWifiReady; }
    }
    private void SetIsWifiReady(bool value)
    {
      SetProperty("IsWifiReady", ref isWifiReady, value);
    }
    public string WifiPatchUrl
    {
      get { return Wifi.Default.XpSp2PatchUrl; }
    }
    public IWifiHelper WifiHelper
    {
      get { return wifiHelper; }
    }
    public void SetWifiHelper(IWifiHelper value)
    {
      wifiHelper = value;
    }

    public void Initialize()
    {
      WifiHelper.WifiStateChanged += OnWifiStateChanged;
    }

    protected override void OnStarted()
    {
      base.OnStarted();
      CheckWifiHotfixState();
    }

    private void CheckWifiHotfixState()
    {
      // Both conditions must hold. On any other system the flag is false, and because &&
      // short-circuits, IsInstalled is not queried there.
      SetWifiNeedsPatch(IsXpSp2System() &&
                        !WifiHelper.IsInstalled());
    }
    private bool IsXpSp2System()
    {
      // The service pack check is an exact match on the ServicePack text.
      return WindowsVersions.Is(WindowsBrand.Xp) &&
             (Environment.OSVersion.ServicePack == "Service Pack 2");
    }
    private void OnWifiStateChanged(object sender, EventArgs e)
    {
      SetIsWifiReady(WifiHelper.IsServiceReady);
    }
  }
}
