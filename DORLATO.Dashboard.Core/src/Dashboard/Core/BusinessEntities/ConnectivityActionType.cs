namespace DORLATO.Dashboard.Core.BusinessEntities
{
    /// <summary>
    /// The kind of dongle action the connection manager ran last with retries. None (0) is the
    /// value before any action ran.
    /// </summary>
    public enum ConnectivityActionType
    {
        None = 0,
        Connect,
    }
}
