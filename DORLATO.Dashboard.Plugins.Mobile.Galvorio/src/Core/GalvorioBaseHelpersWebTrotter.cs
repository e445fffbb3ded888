/*
 * Routes every helper's device calls through one process-wide web client held by MobileApiBase.
 * The client's current adapter, cache and active flag are therefore shared by all helper
 * instances. The helpers here map interface calls for device identifiers, battery, Wi-Fi,
 * initialization, connection control, statistics, auto-connect and mobile-data settings onto that
 * client, converting its replies with DashboardConverters. NdisApiHelperFactory builds NDIS
 * helpers and, when its virtual-adapter flag is on, pushes the supplied adapter into the shared
 * client. GetConnectionState also copies the reported WAN addresses onto each NDIS helper's own
 * VirtualAdapter.
 */
using System;
using System.Net;
using DORLATO.Dashboard.Core.BusinessEntities;
using DORLATO.Dashboard.Core.BusinessEntities.Cache;
using DORLATO.Dashboard.Core.Interfaces;
using DORLATO.Dashboard.Core.Interfaces.MobileApiHelpers;
using DORLATO.Dashboard.Plugins.Mobile.Generic.CommandsHelpers;
using DORLATO.Dashboard.Plugins.Mobile.Galvorio.CommandsHelpers.WebTrotter.Exceptions;
using DORLATO.Dashboard.Plugins.Mobile.Galvorio.WT.BusinessEntities;
using Adapter = DORLATO.DashBoard.Core.BusinessEntities.Adapter;
using ConnectionStats = DORLATO.DashBoard.Core.BusinessEntities.ConnectionStats;
using ConnectionState = DORLATO.DashBoard.Core.BusinessEntities.ConnectionState;
using DORLATO.DashBoard.Core.EventArguments;

namespace Core
{
  /// <summary>
  /// Derived helpers reach the device only through the static client, so switching its current
  /// adapter through one helper changes what every other helper talks to.
  /// </summary>
  internal abstract class MobileApiBase : EmptyATHelper
  {
    #region Attributes

    /// <summary>
    /// Assigned once by the static constructor; SetSharedHelper is private, so no code outside this
    /// class can replace the instance.
    /// </summary>
    private static GalvorioWebTrotterClient sharedHelper;

    #endregion Attributes

    #region Constructors

    /// <summary>
    /// The static constructor runs before any static member is used or any derived helper is
    /// created, so GetSharedHelper returns this instance from the first call onward.
    /// </summary>
    static MobileApiBase()
    {
      SetSharedHelper(new GalvorioWebTrotterClient());
    }

    protected MobileApiBase()
    {
    }

    #endregion Constructors

    #region Public Static Functions

    public static GalvorioWebTrotterClient GetSharedHelper()
    {
      return sharedHelper;
    }

    private static void SetSharedHelper(GalvorioWebTrotterClient helper)
    {
      sharedHelper = helper;
    }

    #endregion Public Static Functions
  }

  #region Commands Helpers

  /// <summary>
  /// Each identifier getter issues a fresh device-information query, so reading four fields costs
  /// four requests. On a failed query the getter returns an empty string rather than null.
  /// </summary>
  internal sealed class DongleInfoHelper
    : MobileApiBase, IATDongleInfoHelper
  {
    #region Events

    public event EventHandler NeedsReload;

    #endregion Events

    #region Private Methods

    /// <summary>
    /// The null check keeps the call from throwing when nothing has subscribed to NeedsReload.
    /// </summary>
    internal void RaiseNeedsReload()
    {
      if (NeedsReload != null)
      {
        NeedsReload(this, EventArgs.Empty);
      }
    }

    #endregion Private Methods

    #region Properties

    public override string FriendlyName
    {
      get { return "WT3 Dongle Information"; }
    }

    public bool SupportsWifiAccess
    {
      get
      {
        return true;
      }
    }

    public bool IsOverWifiAccess
    {
      get { return true; }
    }

    #endregion Properties

    #region Public Methods

    /// <summary>
    /// Any status other than Success yields string.Empty, so callers cannot tell a failed query
    /// from a blank IMSI.
    /// </summary>
    public string GetImsi()
    {
      DeviceInformation deviceInformation;
      var errorValue = GetSharedHelper().GetDeviceInformation(out deviceInformation);

      if (errorValue == ActionStatus.Success)
      {
        return deviceInformation.Imsi;
      }
      else
      {
        return string.Empty;
      }
    }

    public string GetIccid()
    {
      DeviceInformation deviceInformation;
      var errorValue = GetSharedHelper().GetDeviceInformation(out deviceInformation);

      if (errorValue == ActionStatus.Success)
      {
        return deviceInformation.Iccid;
      }
      else
      {
        return string.Empty;
      }
    }

    /// <summary>
    /// The serial number reported to callers is the device's Imei field.
    /// </summary>
    public string GetSerialNumber()
    {
      DeviceInformation deviceInformation;
      var errorValue = GetSharedHelper().GetDeviceInformation(out deviceInformation);

      if (errorValue == ActionStatus.Success)
      {
        return deviceInformation.Imei;
      }
      else
      {
        return string.Empty;
      }
    }

    /// <summary>
    /// Returns a fixed resource string without querying the device, so it succeeds even when the
    /// device is unreachable.
    /// </summary>
    public string GetManufacturer()
    {
      return DORLATO.Dashboard.Resources.Client.VendorIdRes.VendorId_12D1;
    }

    /// <summary>
    /// The model is taken from the DeviceName field of the device information.
    /// </summary>
    public string GetModel()
    {
      DeviceInformation deviceInformation;
      var errorValue = GetSharedHelper().GetDeviceInformation(out deviceInformation);

      if (errorValue == ActionStatus.Success)
      {
        return deviceInformation.DeviceName;
      }
      else
      {
        return string.Empty;
      }
    }

    /// <summary>
    /// The revision is taken from the HardwareVersion field.
    /// </summary>
    public string GetRevisionId()
    {
      DeviceInformation deviceInformation;
      var errorValue = GetSharedHelper().GetDeviceInformation(out deviceInformation);

      if (errorValue == ActionStatus.Success)
      {
        return deviceInformation.HardwareVersion;
      }
      else
      {
        return string.Empty;
      }
    }

    ///<inheritdoc cref="IATDongleInfoHelper"/>
    public BatteryInfo? GetBatteryInfo()
    {
      // Uses CacheMode.MaxTwoSeconds rather than NoCache, so a recently fetched status may be
      // reused. The method always returns a value despite its nullable return type. Level prefers
      // BatteryPercent when the device reports it; otherwise it is computed from BatteryLevel and
      // BatteryStatus.
      var latestValue = GetSharedHelper().GetMonitoringStatus(CacheMode.MaxTwoSeconds);
      return new BatteryInfo()
      {
        IsCharging = DashboardConverters.IsFlagSet(latestValue.BatteryStatus),
        Level = latestValue.BatteryPercent ?? DashboardConverters.CalculateScore(latestValue.BatteryLevel, latestValue.BatteryStatus)
      };
    }

    public bool IsWifiAccessActivated()
    {
      return GetSharedHelper().IsWifiEnabled();
    }

    /// <summary>
    /// Only ActionStatus.Success maps to true; every other status yields false.
    /// </summary>
    public bool SetWifiAccessActivation(bool activation)
    {
      var errorValue = GetSharedHelper().SetWifiEnabled(activation);
      return (errorValue == ActionStatus.Success);
    }

    #endregion Public Methods
  }

  /// <summary>
  /// Most initialization commands need no work on this device, so VerboseErrors and NoEcho do
  /// nothing beyond returning.
  /// </summary>
  internal sealed class InitializationHelper : MobileApiBase, IATInitializationHelper
  {
    #region Public Properties

    public override string FriendlyName
    {
      get { return "WT3 Initialization"; }
    }

    #endregion Public Properties

    #region Public Methods

    public bool VerboseErrors(string command)
    {
      return true;
    }

    public void NoEcho()
    {
    }

    /// <summary>
    /// Forces an uncached monitoring request to reach the device. Any exception is written to the
    /// trace at Fatal level under the SMS trace switch and then swallowed, so callers never see the
    /// failure.
    /// </summary>
    public void FullFunctionality()
    {
      try
      {
        GetSharedHelper().GetMonitoringStatus(CacheMode.NoCache);
      }
      catch (Exception ex)
      {
        DORLATO.Dashboard.Core.TraceWriter.WriteException(DORLATO.Dashboard.Core.BusinessEntities.TraceWriterLevel.Fatal,
          DiagnosticSwitches.SmsTraceSwitch, ex);
      }
    }

    /// <summary>
    /// Always throws, wrapping the message in a WebTrotterException.
    /// </summary>
    public void ThrowException(string message)
    {
      throw new WebTrotterException(message);
    }
    #endregion Public Methods
  }
  #endregion Commands Helpers
  #region Factory

  internal sealed class NdisApiHelperFactory
    : INdisApiHelperFactory
  {
    /// <summary>
    /// Defaults to false, so a factory whose flag is never set leaves the shared client's adapter
    /// untouched.
    /// </summary>
    private bool useVirtualAdapter;

    public bool GetUseVirtualAdapter()
    {
      return useVirtualAdapter;
    }

    public void SetUseVirtualAdapter(bool value)
    {
      useVirtualAdapter = value;
    }

    #region INdisApiHelperFactory membres

    ///<inheritdoc cref="INdisApiHelperFactory"/>
    public INdisApiHelper CreateNdisApiHelper(DeviceInfo device, Adapter adapter)
    {
      // The device is stored on the new helper. With the virtual-adapter flag on, the given
      // adapter becomes the shared client's current adapter, which affects every helper and not
      // just this one.
      NdisApiHelper helper = new NdisApiHelper() { Device = device };
      if (GetUseVirtualAdapter())
      {
        helper.SetSharedAdapter(adapter);
      }
      return helper;
    }

    #endregion
  }

  #endregion Factory
  #region NDIS API Helper

  internal sealed class NdisApiHelper
     : MobileApiBase, INdisApiHelper, IDisposable
  {
    #region Events

    public event EventHandler<DORLATO.DashBoard.Core.EventArguments.ElementEventArgs<ConnectionStatus>> ConnectionStateChanged;

    #endregion Events

    #region Attributes

    private DeviceInfo device;

    /// <summary>
    /// Created per helper and exposed as VirtualAdapter. GetConnectionState fills in its IP
    /// addresses. It is distinct from the shared client's adapter returned by GetSharedAdapter.
    /// </summary>
    private Adapter adapter = new Adapter();
    private RasProperties connectionProperties;

    #endregion Attributes

    #region Properties

    public override string FriendlyName
    {
      get { return "Web Trotter"; }
    }

    #endregion Properties

    #region INdisApiHelper membres

    /// <summary>
    /// Dongle's information
    /// </summary>
    ///<inheritdoc cref="INdisApiHelper"/>
    public DeviceInfo Device
    {
      get { return device; }
      set { device = value; }
    }

    /// <summary>
    /// Adapter shared by the web client for all interfaces
    /// </summary>
    public Adapter GetSharedAdapter()
    {
      // Reads the shared client's current adapter, not this helper's VirtualAdapter field.
      return GetSharedHelper().GetCurrentAdapter();
    }

    public void SetSharedAdapter(Adapter sharedAdapter)
    {
      GetSharedHelper().SetCurrentAdapter(sharedAdapter);
    }

    public Adapter VirtualAdapter { get { return adapter; } }
    /// <summary>
    /// Connection's properties
    /// </summary>
    ///<inheritdoc cref="INdisApiHelper"/>
    public RasProperties ConnectionProperties
    {
      get { return connectionProperties; }
      set { connectionProperties = value; }
    }

    public bool SupportsStats
    {
      get { return true; }
    }

    ///<inheritdoc cref="INdisApiHelper"/>
    public bool SupportsAutoConnect
    {
      get { return true; }
    }

    ///<inheritdoc cref="INdisApiHelper"/>
    public bool SupportsMobileDataSwitch
    {
      get { return true; }
    }

    ///<inheritdoc cref="INdisApiHelper"/>
    public bool CanInteractWithUser
    {
      // Forwards to the client's active flag, so setting it here changes it for every helper that
      // uses the client.
      get { return GetSharedHelper().IsActive(); }
      set { GetSharedHelper().SetActive(value); }
    }
    ///<inheritdoc cref="INdisApiHelper"/>
    public bool CanConnectOnError
    {
      // Read from the settings defaults on every access, so no value is held in this instance.
      get { return DORLATO.Dashboard.Plugins.Mobile.Galvorio.Properties.WebTrotterSettings.Default.CanConnectOnError; }
    }
    ///<inheritdoc cref="INdisApiHelper"/>
    public bool CanDisconnectOnError
    {
      get { return DORLATO.Dashboard.Plugins.Mobile.Galvorio.Properties.WebTrotterSettings.Default.CanDisconnectOnError; }
    }
    ///<inheritdoc cref="INdisApiHelper"/>
    public TimeSpan MinimalNetworkCheckInterval
    {
      get { return DORLATO.Dashboard.Plugins.Mobile.Galvorio.Properties.WebTrotterSettings.Default.MinimalNetworkCheckInterval; }
    }
    #endregion INdisApiHelper membres

    #region Public Methods

    ///<inheritdoc cref="INdisApiHelper"/>
    public Uri GetConfigurationUri()
    {
      return GetSharedHelper().GetConfigurationUri();
    }
    ///<inheritdoc cref="INdisApiHelper"/>
    public ActionStatus ConnectAsync(out uint errorValue)
    {
      // errorValue is always 0; the outcome is carried only by the returned ActionStatus.
      errorValue = 0;

      // The profile from ConnectionProperties is applied first. If that fails, its status is
      // returned and Connect is never attempted.
      var errorValueConfigureConnection = GetSharedHelper().ApplyConnectionProfile(ConnectionProperties);
      if (errorValueConfigureConnection != ActionStatus.Success)
        return errorValueConfigureConnection;

      // Try to connect directly
      return GetSharedHelper().Connect();
    }
    ///<inheritdoc cref="INdisApiHelper"/>
    public ActionStatus AbortConnect(out uint errorValue)
    {
      errorValue = 0;
      // Aborting a pending connection issues the same Disconnect request as DisconnectAsync.
      return GetSharedHelper().Disconnect();
    }
    ///<inheritdoc cref="INdisApiHelper"/>
    public ActionStatus DisconnectAsync(out uint errorValue)
    {
      errorValue = 0;
      return GetSharedHelper().Disconnect();
    }
    ///<inheritdoc cref="INdisApiHelper"/>
    public ConnectionErrorInfo GetErrorInfo(uint errorValue)
    {
      return DashboardConverters.BuildConnectionError(errorValue);
    }
    ///<inheritdoc cref="INdisApiHelper"/>
    public ConnectionState GetConnectionState(out uint errorValue)
    {
      // Uses CacheMode.MaxOneSecond, a shorter window than the battery query. ParseConnectionCode
      // produces both the returned state and errorValue.
      var latestValue = GetSharedHelper().GetMonitoringStatus(CacheMode.MaxOneSecond);
      var res = DashboardConverters.ParseConnectionCode(latestValue.ConnectionStatus, out errorValue);

      IPAddress ipAddress;
      // IPAddress.TryParse sets its out value to null on failure, so a missing or malformed WAN
      // address clears the previous value instead of keeping it. The same variable is safely
      // reused for IPv6 because TryParse overwrites it.
      IPAddress.TryParse(latestValue.WanIPAddress, out ipAddress);
      VirtualAdapter.IPAddress = ipAddress;

      IPAddress.TryParse(latestValue.WanIPv6Address, out ipAddress);
      VirtualAdapter.IPv6Address = ipAddress;

      return res;
    }
    ///<inheritdoc cref="INdisApiHelper"/>
    public ConnectionStats GetStats()
    {
      // Fetches the traffic counters from the client and converts them into the dashboard's
      // ConnectionStats type.
      var errorValue = GetSharedHelper().GetTrafficStats();
      return DashboardConverters.ToConnectionStats(errorValue);
    }
    ///<inheritdoc cref="INdisApiHelper"/>
    public bool IsAutoConnect()
    {
      var connectionSettings = GetSharedHelper().GetConnectionSettings();
      // Only ConnectionMode.AutoDial counts as auto-connect; any other mode returns false.
      return connectionSettings.ConnectMode == ConnectionMode.AutoDial;
    }
    ///<inheritdoc cref="INdisApiHelper"/>
    public ActionStatus ChangeAutoConnect(bool autoConnect)
    {
      // The settings object is built from the flag alone, and the client's status is returned
      // unchanged.
      var connectionSettings = DashboardConverters.BuildConnectionSettings(autoConnect);
      var errorValue = GetSharedHelper().SetConnectionSettings(connectionSettings);
      return errorValue;
    }
    ///<inheritdoc cref="INdisApiHelper"/>
    public bool IsMobileDataSwitchActivated()
    {
      var mobileDataSwitch = GetSharedHelper().GetMobileDataSwitch();
      // The reported DataSwitch value goes through Convert.ToBoolean, so the result follows that
      // method's conversion rules for the value's type.
      return Convert.ToBoolean(mobileDataSwitch.DataSwitch);
    }
    ///<inheritdoc cref="INdisApiHelper"/>
    public ActionStatus ChangeMobileDataSwitch(bool mobileData)
    {
      var mobileDataSwitch = DashboardConverters.BuildMobileDataSwitch(mobileData);
      var errorValue = GetSharedHelper().SetMobileDataSwitch(mobileDataSwitch);
      return errorValue;
    }

    #endregion Public Methods

    #region IDisposable membres

    /// <summary>
    /// Holds nothing to release; the shared client lives on beyond each helper.
    /// </summary>
    public void Dispose()
    {
    }

    #endregion IDisposable membres
  }

  #endregion NDIS API Helper
}
