namespace Broadband.Connectivity
{
    /// <summary>
    /// The PIN operation that a PinEventSink completion reports.
    /// </summary>
    internal enum PinEventType
    {
        Enable,
        Disable,
        Enter,
        Change,
        Unblock
    }
}
