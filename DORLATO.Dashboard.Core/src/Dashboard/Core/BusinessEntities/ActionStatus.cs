namespace DORLATO.Dashboard.Core.BusinessEntities
{
    /// <summary>
    /// Outcome of an action (connect, disconnect, port acquisition, settings change...).
    /// Unknown, the default value 0, means no outcome yet.
    /// The two code generations name the same outcome differently, so the other names share a
    /// value: Successful, Succeeded, Done, OK and NoError are Success; Failed, ActionFailure and
    /// Error are Failure. A status returned under one name compares equal to its other names.
    /// </summary>
    public enum ActionStatus
    {
        Unknown = 0,
        Success,
        Failure,
        Exception,
        Timeout,
        Cancelled,
        NotStarted,
        ActionNotNeeded,
        /// <summary>
        /// No usable credentials could be found, stored or entered; the request was not sent.
        /// </summary>
        Sleep,
        Denied,
        Required,
        ConfigurationError,

        Successful = Success,
        Succeeded = Success,
        Done = Success,
        OK = Success,
        NoError = Success,

        Failed = Failure,
        ActionFailure = Failure,
        Error = Failure,
    }
}
