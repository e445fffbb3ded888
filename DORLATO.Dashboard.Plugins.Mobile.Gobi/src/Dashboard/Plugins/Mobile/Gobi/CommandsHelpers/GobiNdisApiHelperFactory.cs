/*
 * Builds an NDIS helper for one device and adapter. It creates an NdisApiHelper, sets its Device,
 * passes the adapter to SetAdapter, and then gives the helper's internal state the interop object
 * read from the NdisInteropHelper property. That property must be set before CreateNdisApiHelper
 * is called.
 */
using DORLATO.Dashboard.Core;
using DORLATO.Dashboard.Core.BusinessEntities;
using DORLATO.Dashboard.Core.Interfaces;
using DORLATO.Dashboard.Core.Properties;
using DORLATO.Dashboard.Plugins.Mobile.Gobi.CommandsHelpers.Interop;
using Adapter = DORLATO.DashBoard.Core.BusinessEntities.Adapter;

namespace DORLATO.Dashboard.Plugins.Mobile.Gobi.CommandsHelpers
{
    /// <summary>
    /// Creates the <see cref="INdisApiHelper"/> entity.
    /// </summary>
    public class GobiNdisApiHelperFactory : INdisApiHelperFactory
    {
        #region --- Fields ---

        NdisInteropHelper _NdisInteropHelper;

        #endregion

        #region --- Properties ---

        public NdisInteropHelper NdisInteropHelper
        {
            get { return _NdisInteropHelper; }
            set { _NdisInteropHelper = value; }
        }

        #endregion

        #region --- INdisApiHelperFactory members ---

        public INdisApiHelper CreateNdisApiHelper(DeviceInfo device, Adapter adapter)
        {
            var helper = new NdisApiHelper() { Device = device };

            helper.SetAdapter(adapter);
            // Reading NdisInterop throws NullReferenceException if NdisInteropHelper has not been
            // assigned yet.
            helper._Internal.SetInteropHelper(NdisInteropHelper.NdisInterop);

            return helper;
        }

        #endregion

    }
}
