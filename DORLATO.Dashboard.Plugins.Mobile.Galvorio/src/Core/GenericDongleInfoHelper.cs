/*
 * Extends the generic dongle-info helper so that battery and Wi-Fi calls go to the shared web
 * client instead of the generic path, while other queries keep the inherited behaviour. Battery
 * level prefers the reported percentage and otherwise is computed from raw level and status. Wi-Fi
 * support is reported as always available.
 */
using DORLATO.Dashboard.Core.BusinessEntities;
using DORLATO.Dashboard.Core.BusinessEntities.Cache;
using DORLATO.Dashboard.Plugins.Mobile.Generic.CommandsHelpers;
using DORLATO.Dashboard.Plugins.Mobile.Galvorio.WT.BusinessEntities;

namespace Core
{
  #region Commands Helpers

  internal sealed class GenericDongleInfoHelper : GenericATDongleInfoHelper
  {
    #region Properties

    public override bool SupportsWifiAccess
    {
      get
      {
        return true;
      }
    }

    #endregion Properties

    #region Public Methods

    public override BatteryInfo? GetBatteryInfo()
    {
      var latestValue = MobileApiBase.GetSharedHelper().GetMonitoringStatus(CacheMode.MaxTwoSeconds);
      return new BatteryInfo()
      {
        IsCharging = DashboardConverters.IsFlagSet(latestValue.BatteryStatus),
        Level = latestValue.BatteryPercent ?? DashboardConverters.CalculateScore(latestValue.BatteryLevel, latestValue.BatteryStatus)
      };
    }

    public override bool IsWifiAccessActivated()
    {
      return MobileApiBase.GetSharedHelper().IsWifiEnabled();
    }

    /// <summary>
    /// Only ActionStatus.Success maps to true; any other status from the client gives false.
    /// </summary>
    public override bool SetWifiAccessActivation(bool activation)
    {
      var errorValue = MobileApiBase.GetSharedHelper().SetWifiEnabled(activation);
      return (errorValue == ActionStatus.Success);
    }

    #endregion Public Methods
  }

  #endregion Commands Helpers
}
