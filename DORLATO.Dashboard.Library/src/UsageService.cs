using DORLATO.Dashboard.Core.BusinessEntities.Usage;
using DORLATO.Dashboard.Core.Helpers;
using DORLATO.Dashboard.Core.Interfaces;
using DORLATO.Dashboard.Core.Library;
using DORLATO.Dashboard.Library.Properties;

namespace DORLATO.Dashboard.Library
{
 /// <summary>
 /// UsageService implementation.
 /// </summary>
 internal sealed class UsageService : BaseService, IUsageService
 {
  /// <summary>
  /// Service for device information.
  /// </summary>
  /// <value><see cref="IDongleService"/> implementation.</value>
  public IDongleService DongleService { get; set; }

  /// <summary>
  /// Gets the component friendly name.
  /// </summary>
  public override string FriendlyName
  {
   get
   {
    return "Usage service";
   }
  }

  /// <summary>
  /// Initializes a new instance of the <see cref="UsageService"/> class.
  /// </summary>
  public UsageService()
  {
   // Usage and its options live in separate files, so statistics can be saved on the timer while
   // options are saved only through SaveOptions.
   PersistentElement<Usage> persistentUsage = new PersistentElement<Usage>();
   persistentUsage.FileName = UsageSettings.Default.UsageFilename;
   PersistentUsage = persistentUsage;

   PersistentElement<UsageOptions> persistentUsageOptions = new PersistentElement<UsageOptions>();
   persistentUsageOptions.FileName = UsageSettings.Default.UsageOptionsFileName;
   PersistentUsageOptions = persistentUsageOptions;

   // The timer calls DoInternalWork at this interval, which saves usage regularly.
   Interval = UsageSettings.Default.SavingInterval;
   // Errors are swallowed so that a failed periodic save does not stop the service.
   SwallowErrors = true;
  }

  /// <summary>
  /// Gets or sets the persistent usage.
  /// </summary>
  /// <value>The persistent usage.</value>
  private PersistentElement<Usage> PersistentUsage
  {
   get; set;
  }

  /// <summary>
  /// Gets or sets the persistent usage options.
  /// </summary>
  /// <value>The persistent usage options.</value>
  private PersistentElement<UsageOptions> PersistentUsageOptions
  {
   get; set;
  }

  /// <summary>
  /// Gets the usage.
  /// </summary>
  /// <value>The usage.</value>
  public Usage Usage
  {
   get
   {
    // The element is cast, so Usage and UsageOptions are valid only after Initialize has loaded
    // them.
    return (Usage) PersistentUsage.Element;
   }
  }

  /// <summary>
  /// Usage is changed.
  /// </summary>
  /// <param name="value">Usage instance.</param>
  protected void SetUsage(Usage value)
  {
   PersistentUsage.Element = value;
   OnPropertyChanged("Usage");
  }

  /// <summary>
  /// Gets the usage options.
  /// </summary>
  /// <value>The usage option.</value>
  public UsageOptions UsageOptions
  {
   get
   {
    return (UsageOptions) PersistentUsageOptions.Element;
   }
  }

  /// <summary>
  /// Usage options are changed.
  /// </summary>
  /// <param name="value">New user options.</param>
  protected void SetUsageOptions(UsageOptions value)
  {
   PersistentUsageOptions.Element = value;
   OnPropertyChanged("UsageOptions");
  }

  /// <summary>
  /// Performs initialization;
  /// </summary>
  public void Initialize()
  {
   PersistentUsage.Load();
   PersistentUsageOptions.Load();
   // Options are pushed into the statistics only when they came from the file; with defaults, the
   // values already loaded with usage are kept.
   if (PersistentUsageOptions.IsElementLoadedFromFile)
   {
    SyncRoamingOptions();
   }
  }

  /// <summary>
  /// Save the working service values.
  /// </summary>
  protected override void OnStopped()
  {
   // Usage is saved before the base stop so the last counts are written while the service is still
   // running.
   PersistentUsage.Save();
   base.OnStopped();
  }

  /// <summary>
  /// On suspended is equals to onstopped when service is a timer service.
  /// </summary>
  protected override void OnSuspended()
  {
   PersistentUsage.Save();
   base.OnSuspended();
  }

  /// <summary>
  /// Invokes the method that carries out the work.
  /// </summary>
  protected override void DoInternalWork()
  {
   PersistentUsage.Save();
  }

  /// <summary>
  /// Saves options to the options file.
  /// </summary>
  public void SaveOptions()
  {
   PersistentUsageOptions.Save();
   // Statistics are synced after a save so they always match the options now on disk; usage itself
   // is not saved here and waits for the next timer tick or stop.
   SyncRoamingOptions();
  }

  /// <summary>
  /// Sets the init values depending user choices.
  /// </summary>
  protected void SyncRoamingOptions()
  {
   // Abroad and local statistics each take their own options, and each is split into mobile, wifi
   // and rtc in the next method.
   SetStats(Usage.Abroad, UsageOptions.Abroad);
   SetStats(Usage.Local, UsageOptions.Local);
  }

  /// <summary>
  /// Sets the stats init values.
  /// </summary>
  /// <param name="stats">Statistics to be set.</param>
  /// <param name="consumption">Usage options.</param>
  private void SetStats(ConnectionsInfo<UsageStats> stats, ConnectionsInfo<ConsumptionOptions> consumption)
  {
   SetStats(stats.Mobile, consumption.Mobile);
   SetStats(stats.Wifi, consumption.Wifi);
   SetStats(stats.Rtc, consumption.Rtc);
  }

  /// <summary>
  /// Sets the stats.
  /// </summary>
  /// <param name="stats">Stats.</param>
  /// <param name="consumption">Consumption.</param>
  private void SetStats(UsageStats stats, ConsumptionOptions consumption)
  {
   // Only the init day, the warning level, the consumption type and the maximum are copied; the
   // accumulated counters are left untouched.
   stats.InitDay = consumption.InitDay;
   stats.WarningLevel = consumption.WarningLevel;
   stats.Stats.ConsumptionType = consumption.ConsumptionType;
   stats.Stats.MaxConsumption = consumption.MaxConsumption;
  }
 }
}
