namespace DORLATO.Dashboard.Plugins.Mobile.Galvorio.WT.BusinessEntities
{
  /// <summary>
  /// Holds the number of sms unread, in draft, in inbox and sent
  /// </summary>
  public class SmsStorageCount
  {
    /// <summary>
    /// Every count is a plain int that starts at zero and is stored without checks, so the class
    /// keeps no sum rule between the local and SIM fields.
    /// </summary>
    private int localUnread;
    private int localInbox;
    private int localOutbox;
    private int localDraft;
    private int localDeleted;
    private int simUnread;
    private int simInbox;
    private int simOutbox;
    private int simDraft;
    /// <summary>
    /// The capacity and usage figures are set independently, so nothing here keeps LocalUsed at or
    /// below LocalMax or SimUsed at or below SimMax.
    /// </summary>
    private int localMax;
    private int simMax;
    private int localUsed;
    private int simUsed;
    /// <summary>
    /// NewMsg is held apart from the unread counts and is never derived from them.
    /// </summary>
    private int newMsg;

    /// <summary>
    /// Initializes a new instance of the <see cref="SmsStorageCount"/> class.
    /// </summary>
    public SmsStorageCount() {}

    /// <summary>
    /// Gets or sets the <see cref="LocalUnread"/> value
    /// </summary>
    /// <value>The local unread.</value>
    public int LocalUnread
    {
      // A free slot figure, when needed, has to be worked out by the caller, for example LocalMax
      // 100 minus LocalUsed 37 gives 63.
      get { return localUnread; }
      set { localUnread = value; }
    }

    /// <summary>
    /// Gets or sets the <see cref="LocalInbox"/> value
    /// </summary>
    /// <value>The local inbox.</value>
    public int LocalInbox
    {
      get { return localInbox; }
      set { localInbox = value; }
    }

    /// <summary>
    /// Gets or sets the <see cref="LocalOutbox"/> value
    /// </summary>
    /// <value>The local outbox.</value>
    public int LocalOutbox
    {
      get { return localOutbox; }
      set { localOutbox = value; }
    }

    /// <summary>
    /// Gets or sets the <see cref="LocalDraft"/> value
    /// </summary>
    /// <value>The local draft.</value>
    public int LocalDraft
    {
      get { return localDraft; }
      set { localDraft = value; }
    }

    /// <summary>
    /// Gets or sets the <see cref="LocalDeleted"/> value
    /// </summary>
    /// <value>The local deleted.</value>
    public int LocalDeleted
    {
      get { return localDeleted; }
      set { localDeleted = value; }
    }

    /// <summary>
    /// Gets or sets the <see cref="SimUnread"/> value
    /// </summary>
    /// <value>The sim unread.</value>
    public int SimUnread
    {
      get { return simUnread; }
      set { simUnread = value; }
    }

    /// <summary>
    /// Gets or sets the <see cref="SimInbox"/> value
    /// </summary>
    /// <value>The sim inbox.</value>
    public int SimInbox
    {
      get { return simInbox; }
      set { simInbox = value; }
    }

    /// <summary>
    /// Gets or sets the <see cref="SimOutbox"/> value
    /// </summary>
    /// <value>The sim outbox.</value>
    public int SimOutbox
    {
      get { return simOutbox; }
      set { simOutbox = value; }
    }

    /// <summary>
    /// Gets or sets the <see cref="SimDraft"/> value
    /// </summary>
    /// <value>The sim draft.</value>
    public int SimDraft
    {
      get { return simDraft; }
      set { simDraft = value; }
    }

    /// <summary>
    /// Gets or sets the <see cref="LocalMax"/> value
    /// </summary>
    /// <value>The local max.</value>
    public int LocalMax
    {
      get { return localMax; }
      set { localMax = value; }
    }

    /// <summary>
    /// Gets or sets the <see cref="SimMax"/> value
    /// </summary>
    /// <value>The sim max.</value>
    public int SimMax
    {
      get { return simMax; }
      set { simMax = value; }
    }

    /// <summary>
    /// Gets or sets the <see cref="LocalUsed"/> value
    /// </summary>
    /// <value>The local used.</value>
    public int LocalUsed
    {
      get { return localUsed; }
      set { localUsed = value; }
    }

    /// <summary>
    /// Gets or sets the <see cref="SimUsed"/> value
    /// </summary>
    /// <value>The sim used.</value>
    public int SimUsed
    {
      get { return simUsed; }
      set { simUsed = value; }
    }

    /// <summary>
    /// Gets or sets the <see cref="NewMsg"/> value
    /// </summary>
    /// <value>The new MSG.</value>
    public int NewMsg
    {
      get { return newMsg; }
      set { newMsg = value; }
    }
  }
}
