/*
 * Refreshes connection statistics for the mobile dongle, the main Wi-Fi connection and the LAN
 * connection on the base service's schedule, all under one lock. Each new sample is calculated
 * against the connection's stored sample, pushed into a monitored-peak object where one exists,
 * stored as the connection's current stats, and added to usage totals chosen as local or abroad.
 * After each pass the refresh interval is reset from settings according to how long the mobile
 * session has lasted. EmptyMobileStatsChanged is raised when mobile stats switch between empty and
 * non-empty. The Wi-Fi, LAN, SIM repositories and usage services are used without null checks, so
 * they must be set before work runs.
 */
namespace DORLATO.Dashboard.Library
{
  using DORLATO.Dashboard.Core.BusinessEntities;
  using DORLATO.Dashboard.Core.BusinessEntities.Usage;
  using DORLATO.Dashboard.Core.Common;
  using DORLATO.Dashboard.Core.Interfaces;
  using DORLATO.Dashboard.Core.Library;
  using DORLATO.Dashboard.Library;
  using System;
  using DORLATO.DashBoard.Core.BusinessEntities;
  using SerializableTimeSpan = DORLATO.DashBoard.Core.BusinessEntities.SerializableTimeSpan;
  using DORLATO.Dashboard.Library.Properties;

  internal sealed class ConnectionStatsService2 : BaseService, IConnectionStatsService
  {
    private IWifiService? wifiService;
    private ILanService? lanService;
    private ISimRepositoriesService? simRepositoriesService;
    private IUsageService? usageService;
    private ILockHelper? lockHelper;

    public ConnectionStatsService2()
    {
      RefreshOnce = false;
      SwallowErrors = true;
      ExecuteAtStart = false;

      SetLockHelper(DORLATO.DashBoard.Core.Factory.Instance.Helpers.CreateLockHelper());

      // This default wait comes from CurrentStatsRefresh, while DoInternalWork passes StatsRefresh
      // explicitly.
      GetLockHelper().DefaultTimeout = LockWait.Default.CurrentStatsRefresh;

      MobileStats = new MonitoredStats();
      WifiStats = new MonitoredStats();

      Initialize();
    }

    public IDongleConnectionService? DongleConnectionService
    {
      get;
      set;
    }

    public IWifiService? GetWifiService()
    {
      return wifiService;
    }

    public void SetWifiService(IWifiService value)
    {
      wifiService = value;
    }

    public ILanService? GetLanService()
    {
      return lanService;
    }

    public void SetLanService(ILanService value)
    {
      lanService = value;
    }

    public ISimRepositoriesService? GetSimRepositoriesService()
    {
      return simRepositoriesService;
    }

    public void SetSimRepositoriesService(ISimRepositoriesService value)
    {
      simRepositoriesService = value;
    }

    public IUsageService? GetUsageService()
    {
      return usageService;
    }

    public void SetUsageService(IUsageService value)
    {
      usageService = value;
    }

    protected ILockHelper? GetLockHelper()
    {
      return lockHelper;
    }

    private void SetLockHelper(ILockHelper value)
    {
      lockHelper = value;
    }

    public override string FriendlyName
    {
      get
      {
        return StringResolver.GetString(-940371042);
      }
    }

    private ConnectionsInfo<UsageStats>? Connections()
    {
      // Usage is kept separately while roaming: the abroad bucket is chosen only when a dongle
      // exists and reports being abroad; with no dongle, local is used.
      if (DongleConnectionService != null && DongleConnectionService.Dongle != null &&
        DongleConnectionService.Dongle.NetworkInformation.IsAbroad)
      {
        return GetUsageService().Usage.Abroad;
      }

      return GetUsageService().Usage.Local;
    }

    private UsageStats? WifiUsage()
    {
      return Connections().Wifi;
    }

    private UsageStats? MobileUsage()
    {
      return Connections().Mobile;
    }

    private UsageStats? LanUsage()
    {
      return Connections().Rtc;
    }

    public MonitoredStats? MobileStats
    {
      get;
      private set;
    }

    public MonitoredStats? WifiStats
    {
      get;
      private set;
    }

    public void Initialize()
    {
      MobileStats!.RestoreHighest();
      WifiStats!.RestoreHighest();
    }

    protected override void DoInternalWork()
    {
      // One lock covers all three updates so two refreshes cannot interleave their changes to the
      // stored stats.
      GetLockHelper().RunLockedProcedure(LockWait.Default.StatsRefresh, InternalWork);
    }

    private void InternalWork()
    {
      UpdateDongle();
      UpdateWifi();
      UpdateLan();

      // LongInterval is true while the mobile session is shorter than
      // ConnectionStatsLongIntervalAfter, and that case selects ConnectionStatsInterval; an older
      // session, or no dongle, selects ConnectionStatsLongInterval.
      if (LongInterval())
      {
        Interval = Properties.RasSettings.Default.ConnectionStatsInterval;
      }
      else
      {
        Interval = Properties.RasSettings.Default.ConnectionStatsLongInterval;
      }
    }

    // More frequent at start
    private bool LongInterval()
    {
      return DongleConnectionService != null && DongleConnectionService.Dongle != null &&
        DongleConnectionService.Dongle.NetworkInformation.CurrentStats!.Duration != null &&
        DongleConnectionService.Dongle.NetworkInformation.CurrentStats.Duration.TimeSpan < Properties.RasSettings.Default.ConnectionStatsLongIntervalAfter;
    }

    private void UpdateLan()
    {
      var connection = GetLanService().CurrentConnection;
      if (connection != null)
      {
        var liveStatistics = GetLanService().GetStats();
        // LAN has no monitored peaks or usage bucket here, so only the connection's current stats
        // are tracked.
        Update(connection, liveStatistics, null, null);
      }
    }

    private void UpdateWifi()
    {
      var connection = GetWifiService().MainConnection;
      if (connection != null)
      {
        var liveStatistics = GetWifiService().GetStats();
        // The main Wi-Fi connection is wrapped so it can be handled as network information like
        // the other connections.
        Update(new MainConnectionService.WifiInformation(connection), liveStatistics, WifiStats, WifiUsage());
      }
    }

    private void UpdateDongle()
    {
      if (DongleConnectionService != null && DongleConnectionService.Dongle != null)
      {
        var network = DongleConnectionService.Dongle.NetworkInformation;
        var liveStatistics = DongleConnectionService.GetStats();
        // True only when exactly one side is empty: a stored sample of null and a live sample
        // lasting 5 s give true ^ false, which is true.
        var changed = EmptyStats(network.CurrentStats) ^ EmptyStats(liveStatistics);
        // Update runs before the event, so handlers already see the new current stats.
        Update(network, liveStatistics, MobileStats, MobileUsage());

        if (changed && EmptyMobileStatsChanged != null)
        {
          EmptyMobileStatsChanged(this, EventArgs.Empty);
        }
      }
    }

    private static bool EmptyStats(ConnectionStats? stats)
    {
      // Empty means no sample, no duration, or a zero duration.
      return stats == null || stats.Duration == null || stats.Duration.TimeSpan == TimeSpan.Zero;
    }

    private void Update(INetworkInformation connection, ConnectionStats? liveStats, MonitoredStats? monitoredStats, UsageStats? usageStats)
    {
      var currentStats = connection.CurrentStats;
      // Nothing changes when no sample was read or the sample matches the stored one.
      if (liveStats != null && liveStats != currentStats)
      {
        ConnectionStats? lastStats;
        // A different session handle marks a new session: repositories are saved and the sample is
        // calculated with no previous sample.
        if (currentStats != null && liveStats.SessionHandle != currentStats.SessionHandle)
        {
          GetSimRepositoriesService().SaveRepositories();

          lastStats = null;
        }
        else
        {
          lastStats = currentStats;
        }

        liveStats.Calculate(lastStats);

        // The empty sample is not fed to the peak monitor.
        if (monitoredStats != null && liveStats != ConnectionStats.Empty)
        {
          monitoredStats.Value = liveStats;
        }

        // Stored so the next refresh compares and calculates against it.
        connection.CurrentStats = liveStats;

        MinimalConnectionStats currentUsageStats;
        // Without stored usage a new totals object is used.
        if (usageStats == null || usageStats.Stats == null)
        {
          currentUsageStats = MinimalConnectionStats.New();
        }
        else
        {
          currentUsageStats = usageStats.Stats;
        }

        UpdateStats(liveStats, currentUsageStats);
      }
    }

    /// <summary>
    /// Adds a sample onto running totals: totals of 1 h and 5 MB received plus a sample with Period
    /// 5 min and Received.Current 1 MB give 1 h 5 min and 6 MB.
    /// </summary>
    private static void UpdateStats(ConnectionStats liveStats, MinimalConnectionStats stats)
    {
      var lastStats = stats;
      if (lastStats == null)
      {
        lastStats = ConnectionStats.Empty;
      }

      TimeSpan timeSpan;
      if (lastStats.Duration != null)
      {
        timeSpan = lastStats.Duration.TimeSpan;
      }
      else
      {
        timeSpan = TimeSpan.Zero;
      }

      stats.CreationDateTime = lastStats.CreationDateTime;
      stats.TotalBytesReceived += liveStats.Received.Current;
      stats.TotalBytesSent += liveStats.Sent.Current;
      stats.Duration = new SerializableTimeSpan { TimeSpan = timeSpan + liveStats.Period };
    }

    /// <summary>
    /// Raised from the dongle update after the new stats are stored.
    /// </summary>
    public event EventHandler EmptyMobileStatsChanged;
  }
}
