using DORLATO.Dashboard.Core.BusinessEntities;
using DORLATO.Dashboard.Core.Interfaces;
using Adapter = DORLATO.DashBoard.Core.BusinessEntities.Adapter;

namespace DORLATO
{
    /// <summary>
    /// Described the <see cref="INdisApiHelperFactory"/> for ZTE API.
    /// </summary>
    internal sealed class NdisApiHelperFactory : INdisApiHelperFactory
    {
        #region Construction

        /// <summary>
        /// Initializes a new instance of the <see cref="NdisApiHelperFactory"/> class.
        /// </summary>
        public NdisApiHelperFactory()
        {
        }
        #endregion

        #region INdisApiHelperFactory Members

        /// <summary>
        /// <para>Creates a NDIS API helper instance.</para>
        /// </summary>
        /// <param name="device">Device.</param>
        /// <param name="virtualAdapter">Ndis virtual adapter.</param>
        /// <returns>Returns the constructed helper.</returns>
        public INdisApiHelper CreateNdisApiHelper(DeviceInfo device, Adapter virtualAdapter)
        {
            NdisConnectionService api = new NdisConnectionService();

            api.Device = device;
            api.SetVirtualAdapter(virtualAdapter);
            return api;
        }
        #endregion
    }
}
