namespace DORLATO.Dashboard.Core.Interfaces
{
    using BusinessEntities.Plugins;
    using Common;
    using EventArguments;
    using DORLATO.DashBoard.Core.EventArguments;

    /// <summary>
    /// Refreshable plugin host that also reports loading state. It raises events when a refresh
    /// request starts and ends and when a plugin is added or removed. It holds the plugin helper,
    /// dongle service, configuration updater and compatibility settings.
    /// </summary>
    public interface IPluginsService : IRefreshService, IExternalHelpersLoaderService
    {
        event System.EventHandler RefreshRequestStarted;

        event System.EventHandler<ElementEventArgs<IPlugin>> PluginAdded;

        event System.EventHandler<ElementEventArgs<IPlugin>> PluginRemoved;

        event System.EventHandler RefreshRequestEnded;

        PluginsCompatibility SpecificPlugins { get; set; }

        IPluginHelper PluginHelper { get; set; }

        IDongleService DongleService { get; set; }

        IConfigurationUpdaterService ConfigurationUpdater { get; set; }

        void Initialize();

        /// <summary>
        /// Runs the given procedure once per plugin, so callers never touch the plugin collection
        /// directly.
        /// </summary>
        void DoForEachPlugin(Procedure<IPlugin> action);
    }
}
