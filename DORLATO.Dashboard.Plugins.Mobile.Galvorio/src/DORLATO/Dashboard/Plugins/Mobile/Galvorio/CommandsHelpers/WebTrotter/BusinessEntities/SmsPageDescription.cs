namespace DORLATO.Dashboard.Plugins.Mobile.Galvorio.WT.BusinessEntities
{
  /// <summary>
  /// Describes the page of sms to read from a box
  /// </summary>
  public class SmsPageDescription
  {
    /// <summary>
    /// No field is checked on set, so a negative index or read count passes through unchanged; any
    /// range rule is left to whoever uses the description.
    /// </summary>
    private int pageIndex;
    private int readCount;
    private int boxType;
    private int sortType;
    /// <summary>
    /// Ascending is kept as an int, not a bool, so any integer is accepted and stored as given.
    /// </summary>
    private int ascending;
    /// <summary>
    /// UnreadPreferred is also an int flag with no mapping to true or false in this class.
    /// </summary>
    private int unreadPreferred;


    /// <summary>
    /// Initializes a new instance of the <see cref="SmsPageDescription"/> class.
    /// </summary>
    public SmsPageDescription() {}

    
    /// <summary>
    /// Gets or sets the <see cref="PageIndex"/> value
    /// </summary>
    /// <value>The page index.</value>
    public int PageIndex
    {
      get { return pageIndex; }
      set { pageIndex = value; }
    }

    /// <summary>
    /// Gets or sets the <see cref="ReadCount"/> value
    /// </summary>
    /// <value>The read count.</value>
    public int ReadCount
    {
      get { return readCount; }
      set { readCount = value; }
    }

    /// <summary>
    /// Gets or sets the <see cref="BoxType"/> value
    /// </summary>
    /// <value>The box type.</value>
    public int BoxType
    {
      get { return boxType; }
      set { boxType = value; }
    }

    /// <summary>
    /// Gets or sets the <see cref="SortType"/> value
    /// </summary>
    /// <value>The type of the sort.</value>
    public int SortType
    {
      get { return sortType; }
      set { sortType = value; }
    }

    /// <summary>
    /// Gets or sets the <see cref="Ascending"/> value
    /// </summary>
    /// <value>The ascending.</value>
    public int Ascending
    {
      get { return ascending; }
      set { ascending = value; }
    }

    /// <summary>
    /// Gets or sets the <see cref="UnreadPreferred"/> value
    /// </summary>
    /// <value>The unread preferred.</value>
    public int UnreadPreferred
    {
      get { return unreadPreferred; }
      set { unreadPreferred = value; }
    }
  }
}
