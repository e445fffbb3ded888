/*
 * Defines two plugins that recognize the web-managed device and supply its helpers.
 * NetworkPortPlugin accepts devices that have a network card but no interactive port.
 * InteractivePortPlugin accepts devices that have an interactive port. Both validate a device
 * either by finding its path in a persisted list or by probing its network adapters with uncached
 * monitoring requests through the shared client. A successful probe saves the path so later checks
 * skip probing. Acquiring and freeing a port set or clear the client's adapter and clear both
 * plugin and client caches.
 */
using System;
using System.Collections.Generic;
using DORLATO.Dashboard.Core.BusinessEntities;
using DORLATO.Dashboard.Core.BusinessEntities.Cache;
using DORLATO.Dashboard.Core.BusinessEntities.Collections;
using DORLATO.Dashboard.Core.Interfaces;
using DORLATO.Dashboard.Core.Interfaces.MobileApiHelpers;
using Adapter = DORLATO.DashBoard.Core.BusinessEntities.Adapter;
using DeviceType = DORLATO.DashBoard.Core.BusinessEntities.DeviceType;

namespace Core
{
  #region SIM Helper

  /// <summary>
  /// Supplies its own helper set, each helper built on the shared web client.
  /// </summary>
  internal sealed class NetworkPortPlugin
    : GalvorioAtSimHelper, IATSimHelper
  {
    #region Constructors

    public NetworkPortPlugin()
    {
      base.Name = "WT3 SIM";
    }

    #endregion Constructors

    #region Public Properties

    public override MobileConnectionType SupportedConnections
    {
      get { return MobileConnectionType.PCSmartphone; }
    }

    public override DeviceType ComPortsType
    {
      get { return DeviceType.MobileModem; }
    }

    public override bool CanSaveAuthenticationCredentials
    {
      get { return true; }
    }

    /// <summary>
    /// The retry count and wait come from the WebTrotter settings defaults on each read.
    /// </summary>
    public override int AttachRetriesCount
    {
      get { return DORLATO.Dashboard.Plugins.Mobile.Galvorio.Properties.WebTrotterSettings.Default.AttachRetriesCount; }
    }

    public override TimeSpan AttachRetryWait
    {
      get { return DORLATO.Dashboard.Plugins.Mobile.Galvorio.Properties.WebTrotterSettings.Default.AttachRetryWait; }
    }

    #endregion Public Properties
    #region Public Static Functions

    /// <summary>
    /// Get supported metric for the given tag and vendor.
    /// </summary>
    /// <param name="device">The device to use to get supportMetric.</param>
    public override int? GetSupportMetric(CompositeDevice device)
    {
      // Get a valid index only if given vendor is OK
      if (IsSupportedDevice(device))
      {
        return DORLATO.Dashboard.Plugins.Mobile.Galvorio.Properties.Metrics.Default.WebTrotter;
      }

      // VendorId NOK returns default value
      return DORLATO.Dashboard.Plugins.Mobile.Galvorio.Properties.Metrics.Default.UnknownDevice;
    }
    /// <summary>
    /// The checks run left to right with short-circuiting, so the probing in IsValidDevice only
    /// runs once the cheaper checks pass. A null device returns false, and a Wi-Fi network card is
    /// rejected.
    /// </summary>
    private bool IsSupportedDevice(CompositeDevice device)
    {
      return
        device != null
        && device.VendorId == VendorId
        && device.FirstInteractivePort == null
        && device.FirstNetworkCard != null
        && (!(device.FirstNetworkCard is WifiDeviceInfo))
        && IsValidDevice(device);
    }

    private bool IsValidDevice(CompositeDevice device)
    {
      // A path already recorded as valid returns true at once without touching the device.
      IList<string> devicesPaths = DORLATO.Dashboard.Settings.Const.DevicesPaths.WebTrotter;
      if (devicesPaths.Contains(device.DevicePath))
        return true;

      // Each network adapter is passed to IsValidAdapter; the overall result decides whether the
      // path is recorded.
      bool isValidDevice = device.NetworkAdapters.LoopUntil(IsValidAdapter, true);
      if (isValidDevice)
      {
        // The list is saved right away, so the next check for this path returns at the Contains
        // test.
        DORLATO.Dashboard.Settings.Const.DevicesPaths.WebTrotter.Add(device.DevicePath);
        DORLATO.Dashboard.Settings.Const.DevicesPaths.Save();
      }
      return isValidDevice;
    }
    /// <summary>
    /// Returns false for a null adapter or when any exception occurs during the probe. The probe
    /// leaves this adapter as the shared client's current adapter even after the check ends.
    /// </summary>
    private bool IsValidAdapter(Adapter adapter)
    {
      try
      {
        if (adapter == null)
        {
          return false;
        }
        MobileApiBase.GetSharedHelper().SetCurrentAdapter(adapter);
        MobileApiBase.GetSharedHelper().GetMonitoringStatus(CacheMode.NoCache);

        return true;
      }
      catch (Exception)
      {
        return false;
      }
    }
    #endregion Public Static Functions
    #region Public Methods

    #region IATSimHelper membres

    /// <summary>
    /// Each creation method returns a new helper, but all of them share the single static client.
    /// </summary>
    protected override IATInitializationHelper CreateInitializationHelper()
    {
      return new InitializationHelper();
    }
    protected override IATDongleInfoHelper CreateDongleInfoHelper()
    {
      return new DongleInfoHelper();
    }
    protected override IATPinHelper CreatePinHelper()
    {
      return new PinHelper();
    }
    protected override IATConnectionHelper CreateConnectionHelper()
    {
      return new ConnectionHelper();
    }
    protected override IATNetworksHelper CreateNetworksHelper()
    {
      return new NetworksHelper();
    }
    /// <summary>
    /// The virtual-adapter flag is off, so NDIS helpers never overwrite the client's adapter;
    /// AcquirePort sets it instead.
    /// </summary>
    protected override INdisApiHelperFactory CreateNdisApiHelperFactory()
    {
      var factory = new NdisApiHelperFactory();
      factory.SetUseVirtualAdapter(false);
      return factory;
    }
    protected override IATPhonebookHelper CreatePhonebookHelper()
    {
      return new PhonebookHelper();
    }
    protected override IATSmsHelper CreateSmsHelper()
    {
      return new GalvorioSmsService();
    }

    /// <summary>
    /// portName is ignored. The device's first network adapter becomes current, caches are cleared,
    /// and Success is always returned.
    /// </summary>
    public override ActionStatus AcquirePort(string portName)
    {
      MobileApiBase.GetSharedHelper().SetCurrentAdapter(Device.FirstNetworkAdapter);
      ClearCache();

      return DORLATO.Dashboard.Core.BusinessEntities.ActionStatus.Success;
    }

    /// <summary>
    /// Clears caches before dropping the adapter, the reverse order of AcquirePort.
    /// </summary>
    public override void FreePort()
    {
      ClearCache();
      MobileApiBase.GetSharedHelper().SetCurrentAdapter((Adapter)null);
    }

    /// <summary>
    /// Clears the base cache and then the shared client's cache, so no stale status survives across
    /// the two layers.
    /// </summary>
    public override void ClearCache()
    {
      base.ClearCache();
      MobileApiBase.GetSharedHelper().ClearCache();
    }


    #endregion IATSimHelper membres

    #endregion Public Methods
  }

  #endregion SIM 
  #region Tag Helper

  /// <summary>
  /// Relies on the base class for most helpers, overriding only the NDIS factory, SMS and
  /// dongle-info helpers.
  /// </summary>
  internal sealed class InteractivePortPlugin
    : GalvorioAtSimHelper
  {
    #region Constructors

    public InteractivePortPlugin()
    {
      base.Name = "WT3 TAG ";
    }

    #endregion Constructors

    #region Public Properties

    public override bool CanSaveAuthenticationCredentials
    {
      get { return true; }
    }

    #endregion Public Properties

    #region Public Static Functions

    /// <summary>
    /// Get supported metric for the given tag and vendor.
    /// </summary>
    /// <param name="device">The device to use to get supportMetric.</param>
    ///<inheritdoc cref="IATHelper"/>
    public override int? GetSupportMetric(CompositeDevice device)
    {
      // Get a valid index only if given vendor is OK
      if (IsSupportedDevice(device))
      {
        return DORLATO.Dashboard.Plugins.Mobile.Galvorio.Properties.Metrics.Default.WebTrotter;
      }
      // VendorId NOK returns default value
      return DORLATO.Dashboard.Plugins.Mobile.Galvorio.Properties.Metrics.Default.UnknownDevice;
    }
    /// <summary>
    /// Unlike NetworkPortPlugin, this check does not require a network card. A null
    /// FirstNetworkCard passes the type test, because null is never a WifiDeviceInfo.
    /// </summary>
    private bool IsSupportedDevice(CompositeDevice device)
    {
      return
        device != null
        && device.VendorId == VendorId
        && device.FirstInteractivePort != null
        && (!(device.FirstNetworkCard is WifiDeviceInfo))
        && IsValidDevice(device);
    }
    private bool IsValidDevice(CompositeDevice device)
    {
      IList<string> devicesPaths = DORLATO.Dashboard.Settings.Const.DevicesPaths.WebTrotter;
      if (devicesPaths.Contains(device.DevicePath))
        return true;

      bool isValidDevice = device.NetworkAdapters.LoopUntil(IsValidAdapter, true);
      if (isValidDevice)
      {
        DORLATO.Dashboard.Settings.Const.DevicesPaths.WebTrotter.Add(device.DevicePath);
        DORLATO.Dashboard.Settings.Const.DevicesPaths.Save();
      }
      return isValidDevice;
    }
    /// <summary>
    /// Behaves the same as NetworkPortPlugin's probe, including leaving the probed adapter current
    /// on the shared client.
    /// </summary>
    private bool IsValidAdapter(Adapter adapter)
    {
      try
      {
        if (adapter == null)
        {
          return false;
        }
        MobileApiBase.GetSharedHelper().SetCurrentAdapter(adapter);
        MobileApiBase.GetSharedHelper().GetMonitoringStatus(CacheMode.NoCache);

        return true;
      }
      catch (Exception)
      {
        return false;
      }
    }
    #endregion Public Static Functions

    #region Public Methods


    #region IATHelper membres

    /// <summary>
    /// The virtual-adapter flag is on, so each NDIS helper created pushes its adapter into the
    /// shared client.
    /// </summary>
    protected override INdisApiHelperFactory CreateNdisApiHelperFactory()
    {
      var factory = new NdisApiHelperFactory();
      factory.SetUseVirtualAdapter(true);
      return factory;
    }
    protected override IATSmsHelper CreateSmsHelper()
    {
      return new GalvorioSmsService();
    }
    /// <summary>
    /// Uses GenericDongleInfoHelper, which routes battery and Wi-Fi queries to the shared client.
    /// </summary>
    protected override IATDongleInfoHelper CreateDongleInfoHelper()
    {
      return new GenericDongleInfoHelper();
    }

    /// <summary>
    /// Caches are cleared only when the base acquisition succeeds; a failed status is returned
    /// unchanged.
    /// </summary>
    public override ActionStatus AcquirePort(string portName)
    {
      var status = base.AcquirePort(portName);
      if (status == ActionStatus.Success)
      {
        ClearCache();
      }

      return status;
    }

    /// <summary>
    /// The base release runs first and the caches are cleared afterwards, the opposite order to
    /// NetworkPortPlugin.FreePort.
    /// </summary>
    public override void FreePort()
    {
      base.FreePort();
      ClearCache();
    }

    public override void ClearCache()
    {
      base.ClearCache();
      MobileApiBase.GetSharedHelper().ClearCache();
    }

    #endregion IATHelper membres

    #endregion Public Methods
  }

  #endregion Tag Helper
}
