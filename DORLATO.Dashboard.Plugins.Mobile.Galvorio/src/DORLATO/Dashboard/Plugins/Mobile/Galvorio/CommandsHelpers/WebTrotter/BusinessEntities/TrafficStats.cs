namespace DORLATO.Dashboard.Plugins.Mobile.Galvorio.WT.BusinessEntities
{
  /// <summary>
  /// Holds the current and total traffic and connection time statistics
  /// </summary>
  public class TrafficStats
  {
    /// <summary>
    /// Every figure is a long, so byte totals well above the int limit of 2147483647 still fit.
    /// </summary>
    private long currentConnectTime;
    private long currentUpload;
    private long currentDownload;
    /// <summary>
    /// Rates are stored as given and never derived here from the byte counts or the connect time.
    /// </summary>
    private long currentDownloadRate;
    private long currentUploadRate;
    /// <summary>
    /// Totals are set separately from the current values, so this class never adds the current
    /// session into them.
    /// </summary>
    private long totalUpload;
    private long totalDownload;
    private long totalConnectTime;

    /// <summary>
    /// Initializes a new instance of the <see cref="TrafficStats"/> class.
    /// </summary>
    public TrafficStats() {}

    /// <summary>
    /// Gets or sets the <see cref="CurrentConnectTime"/> value
    /// </summary>
    /// <value>The current connect time.</value>
    public long CurrentConnectTime
    {
      // The unit of the connect time is not fixed here and carries over from whatever set it.
      get { return currentConnectTime; }
      set { currentConnectTime = value; }
    }

    /// <summary>
    /// Gets or sets the <see cref="CurrentUpload"/> value
    /// </summary>
    /// <value>The current upload.</value>
    public long CurrentUpload
    {
      get { return currentUpload; }
      set { currentUpload = value; }
    }

    /// <summary>
    /// Gets or sets the <see cref="CurrentDownload"/> value
    /// </summary>
    /// <value>The current download.</value>
    public long CurrentDownload
    {
      get { return currentDownload; }
      set { currentDownload = value; }
    }

    /// <summary>
    /// Gets or sets the <see cref="CurrentDownloadRate"/> value
    /// </summary>
    /// <value>The current download rate.</value>
    public long CurrentDownloadRate
    {
      get { return currentDownloadRate; }
      set { currentDownloadRate = value; }
    }

    /// <summary>
    /// Gets or sets the <see cref="CurrentUploadRate"/> value
    /// </summary>
    /// <value>The current upload rate.</value>
    public long CurrentUploadRate
    {
      get { return currentUploadRate; }
      set { currentUploadRate = value; }
    }

    /// <summary>
    /// Gets or sets the <see cref="TotalUpload"/> value
    /// </summary>
    /// <value>The total upload.</value>
    public long TotalUpload
    {
      get { return totalUpload; }
      set { totalUpload = value; }
    }

    /// <summary>
    /// Gets or sets the <see cref="TotalDownload"/> value
    /// </summary>
    /// <value>The total download.</value>
    public long TotalDownload
    {
      get { return totalDownload; }
      set { totalDownload = value; }
    }

    /// <summary>
    /// Gets or sets the <see cref="TotalConnectTime"/> value
    /// </summary>
    /// <value>The total connect time.</value>
    public long TotalConnectTime
    {
      get { return totalConnectTime; }
      set { totalConnectTime = value; }
    }
  }
}
