namespace DORLATO.Dashboard.Core.Interfaces
{
    using BusinessEntities;

    public interface INdisApiHelperFactory
    {
        /// <summary>
        /// Binds a helper to one device and its adapter.
        /// </summary>
        INdisApiHelper CreateNdisApiHelper(DeviceInfo device, Adapter adapter);
    }
}
