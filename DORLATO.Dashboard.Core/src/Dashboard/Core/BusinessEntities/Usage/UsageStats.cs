/*
 * Tracks live connection usage and raises WarningLevelReached once when the volume or duration
 * passes WarningLevel. Handlers on the current stats object are attached and detached through the
 * callbacks given to the Stats setter, so replacing Stats moves the subscriptions with it. A new
 * stats object starts when InitDay equals today's day and the current object is older, or when
 * ResetStats is called.
 */
using DORLATO.Dashboard.Core.BusinessEntities.Vpn;
using System;
using DORLATO.DashBoard.Core.BusinessEntities;

//summary	
//	This object keeps stats of the connection live data.
//	VPN connection history data is not stored in this same object.
//
namespace DORLATO.Dashboard.Core.BusinessEntities.Usage
{
  public class UsageStats : NotifyObject
  {
    public event EventHandler WarningLevelReached;
    private int _initDay;
    private float _warningLevel;
    private MinimalConnectionStats _stats;
    
    /// <summary>
    /// Latch that keeps the warning from firing twice. It is cleared by a new stats object or by a
    /// change to WarningLevel.
    /// </summary>
    private bool IsWarningLevelReached { get; set; }
    
    public MinimalConnectionStats Stats 
    { 
      get
      {
        return _stats;
      }
      set 
      {
        SetProperty("Stats", ref _stats, value, 
          OnStatsChanging, OnStatsChanged, null, true);
      }
    }

    public int InitDay
    { 
      get 
      {
        return _initDay;
      }
      set 
      {
        SetProperty("InitDay", ref _initDay, value, 
          null, OnInitDayChanged, null, false);
      }
    }
    
    private long UnitFactor { get; set; }

    public float WarningLevel
    {
      get
      {
        return _warningLevel;
      }
      set
      {
        SetProperty("WarningLevel", ref _warningLevel, value, 
          OnWarningLevelChanged);
      }
    }
    
    /// <summary>
    /// Only the volume check uses this. UnitFactor is 1048576, so a WarningLevel of 500 means 500 ×
    /// 1048576 = 524288000 bytes.
    /// </summary>
    private float WarningLevelInBytes
    {
      get {return WarningLevel * UnitFactor;} 
    }

    public UsageStats()
    {
      UnitFactor = 1048576;
      Stats = MinimalConnectionStats.New();
      IsWarningLevelReached = false;
      Stats.ConsumptionType = UnitType.Volume;
    }

    private void OnInitDayChanged(int day)
    {
      // Example: setting InitDay to 15 on the 15th, while Stats dates from the 1st, resets the
      // stats. On any other day, or if Stats was created today, nothing happens.
      if(day == DateTime.Today.Day && Stats.CreationDateTime.Date != DateTime.Today)
      {
        InitStats();
      }
    }

    private void InitStats()
    {
      var type = Stats.ConsumptionType;
      // The new object keeps the old consumption type and limit, so only the counters and the
      // warning latch start over.
      var oldcons = Stats.MaxConsumption;
      Stats = MinimalConnectionStats.New();
      IsWarningLevelReached = false;
      Stats.MaxConsumption = oldcons;
      Stats.ConsumptionType = type;
    }

    private void Stats_TotalChanged(object sender, EventArgs e)
    {
       if(Stats.ConsumptionType != UnitType.Volume) return;
        if(!IsWarningLevelReached && WarningLevel > 0 &&
          Stats.Total > WarningLevelInBytes)
        {
          OnWarningLevelReached();
        }
     }
    
    private void stats_DurationChanged(object sender, EventArgs e)
    {
      if(Stats.ConsumptionType != UnitType.Time)
        return;
      if(!IsWarningLevelReached && WarningLevel > 0 &&
        Stats.Duration.TimeSpan.TotalHours > WarningLevel)        
      {
        OnWarningLevelReached();
      }
    }

    private void OnStatsChanged(MinimalConnectionStats stats)
    {
      if(stats == null) return;
      stats.TotalChanged += Stats_TotalChanged;
      stats.DurationChanged += stats_DurationChanged;
    } 

    private void OnStatsChanging(MinimalConnectionStats stats)
    {
      if(stats == null) return;
      stats.TotalChanged -= Stats_TotalChanged;
      stats.DurationChanged -= stats_DurationChanged;
    }

    private void OnWarningLevelChanged(float warningLevel)
    {
      IsWarningLevelReached = false;
    }

    private void OnWarningLevelReached()
    {
      // With no subscriber the latch stays unset, so a later change can still raise the event once
      // something listens.
      if(WarningLevelReached == null) return;
      IsWarningLevelReached = true;
      WarningLevelReached.Invoke(this, EventArgs.Empty);
    }
	
	//summary	
	//	Call this to initiate a new empty stats.
	//
	public void ResetStats()
	{
	  InitStats ();
	}
  }
}
