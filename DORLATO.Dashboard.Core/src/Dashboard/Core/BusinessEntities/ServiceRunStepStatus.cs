namespace DORLATO.Dashboard.Core.BusinessEntities
{
    /// <summary>
    /// State of one step while a Windows service and the services it depends on are started.
    /// The services helper names the same states OK, KO and Unknown; those names are aliases of
    /// Launching, Failed and DependenciesError.
    /// </summary>
    public enum ServiceRunStepStatus
    {
        /// <summary>The start of the service is being attempted.</summary>
        Launching,

        /// <summary>The service could not be started.</summary>
        Failed,

        /// <summary>The services the service depends on could not be read.</summary>
        DependenciesError,

        OK = Launching,

        KO = Failed,

        Unknown = DependenciesError,
    }
}
