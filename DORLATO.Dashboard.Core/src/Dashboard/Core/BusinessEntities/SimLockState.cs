namespace DORLATO.Dashboard.Core.BusinessEntities
{
    /// <summary>
    /// Positional values; Ready is the default value 0.
    /// </summary>
    public enum SimLockState
    {
        Ready,
        Pin,
        Puk,
        Pin2,
        Puk2,
        Other,

        // The names the generic AT PIN helper uses, on the same numbers; a SIM locked to its
        // device (PH-SIM PIN) is in another lock.
        NotLocked = Ready,
        SimPin = Pin,
        SimPuk = Puk,
        SimPin2 = Pin2,
        SimLock = Other,
        Unknown = Other
    }
}
