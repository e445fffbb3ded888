/*
 * Factory for the library-level services: dongle, devices, SIM, SMS store, mobile network
 * information, QoS, WISPr and the dongle connection services. It also produces generic watchers,
 * async-to-sync helpers, plugin listeners and plugin selectors. It exposes a read-only Services
 * instance as well as CreateServices and InitializeServicesProps for building and filling another
 * IServices.
 */
namespace DORLATO.Dashboard.Core.Interfaces
{
    using BusinessEntities;

    public interface ILibraryFactory
    {
        string ApplicationId { get; }

        VersionInfo EntryAssemblyVersionInfo { get; }

        IServices Services { get; }

        MobileConnectionType AdminAllowedMobileConnectionType { get; set; }

        IServices CreateServices();

        IStatesWatcherService<T> CreateStatesWatcherService<T>();

        IAsyncToSyncHelper<T> CreateAsyncToSyncHelper<T>();

        /// <summary>
        /// Both this method and CreateNdisService return IDongleConnectionService. The NDIS variant
        /// also needs an INdisApiHelperFactory to build its per-device API helpers.
        /// </summary>
        IDongleConnectionService CreateRasService();

        IDongleConnectionService CreateNdisService(INdisApiHelperFactory ndisApiHelperFactory);

        IAdapterStatsHelper CreateAdapterStatsHelper();

        /// <summary>
        /// The class constraint matches the constraint on IPluginsListener&lt;T&gt;.
        /// </summary>
        IPluginsListener<T> CreatePluginsListener<T>() where T : class;

        void InitializeServicesProps(IServices services);

        IWisprService CreateWisprService();

        /// <summary>
        /// Each TType must implement IPluginSupport&lt;TKey&gt;, so every candidate exposes
        /// GetSupportMetric for the same key type as the selector.
        /// </summary>
        ISelector<TKey, TType> CreatePluginsSelector<TKey, TType>(string groupName) where TType : class, IPluginSupport<TKey>;

        IDongleService CreateDongleService();

        IDevicesService CreateDevicesService();

        ISimService CreateSimService();

        ISmsStoreService CreateSmsStoreService();

        IMobileNetworkInfoService CreateMobileNetworkInfoService();

        IQosService CreateQosService();

        IMultiplePersistentsElementsHelper CreateMultiplePersistentsElementsHelper();
    }
}
