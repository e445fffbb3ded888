namespace DORLATO.Dashboard.Client.BusinessEntities
{
    /// <summary>
    /// What the user chose after an unhandled exception (AskRestartWindow).
    /// </summary>
    public enum StartAction
    {
        Continue,
        Restart,
        Stop
    }
}
