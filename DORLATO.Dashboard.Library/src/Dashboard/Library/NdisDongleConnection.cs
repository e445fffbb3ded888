using System;
using DORLATO.Dashboard.Core.BusinessEntities;
using DORLATO.Dashboard.Core.Interfaces;
using Adapter = DORLATO.DashBoard.Core.BusinessEntities.Adapter;
using Factory = DORLATO.DashBoard.Core.Factory;

namespace DORLATO.Dashboard.Library
{
    /// <summary>
    /// Connector that brings up the network card of a dongle through its NDIS driver. The
    /// driver's API helper comes from the device plug-in's factory; it is created when a device
    /// is attached, for that device's network card and adapter, and wrapped by the NDIS helper of
    /// the helpers factory.
    /// </summary>
    internal sealed class NdisDongleConnection : ConnectionManagerBase
    {
        private INdisApiHelperFactory _ndisApiHelperFactory;
        private INdisHelper _ndisHelper;
        private IRoutingHelper _routingHelper;
        private RasProperties _connectionProperties;

        public NdisDongleConnection()
        {
            SetConnectionType(MobileConnectionType.Ndis);
        }

        public override string FriendlyName
        {
            get { return "NDIS"; }
        }

        public override IRoutingHelper RoutingHelper
        {
            get { return _routingHelper; }
            set
            {
                _routingHelper = value;
                if (_ndisHelper != null)
                {
                    _ndisHelper.RoutingHelper = value;
                }
            }
        }

        public override RasProperties ConnectionProperties
        {
            get { return _connectionProperties; }
            set
            {
                _connectionProperties = value;
                if (_ndisHelper != null)
                {
                    _ndisHelper.ConnectionProperties = value;
                }
            }
        }

        /// <summary>
        /// Gets the NDIS helper of the attached device. Connection calls made while no device is
        /// attached throw.
        /// </summary>
        public override IConnectionHelper ConnectionHelper
        {
            get
            {
                if (_ndisHelper == null)
                {
                    throw new InvalidOperationException("No device is attached to the NDIS connection.");
                }
                return _ndisHelper;
            }
        }

        public void InitNdisApiHelper(INdisApiHelperFactory ndisApiHelperFactory)
        {
            if (ndisApiHelperFactory == null)
            {
                throw new ArgumentNullException("ndisApiHelperFactory");
            }
            _ndisApiHelperFactory = ndisApiHelperFactory;
        }

        /// <summary>
        /// Creates the driver helpers for the network card given as port, bound to the adapter of
        /// that card. A device without a network card cannot be attached.
        /// </summary>
        protected override bool TryAttachDongle(CompositeDevice device, DeviceInfo port)
        {
            if (_ndisApiHelperFactory == null)
            {
                return false;
            }

            DeviceInfo networkCard = port ?? device.FirstNetworkCard;
            if (networkCard == null)
            {
                return false;
            }

            Adapter adapter = null;
            if (_routingHelper != null)
            {
                adapter = _routingHelper.FindAdapter(networkCard);
            }
            if (adapter == null)
            {
                adapter = device.FirstNetworkAdapter;
            }

            INdisApiHelper ndisApiHelper = _ndisApiHelperFactory.CreateNdisApiHelper(networkCard, adapter);
            if (ndisApiHelper == null)
            {
                return false;
            }
            ndisApiHelper.ConnectionProperties = _connectionProperties;

            _ndisHelper = Factory.Instance.Helpers.CreateNdisHelper(ndisApiHelper);
            _ndisHelper.DeviceInfo = networkCard;
            _ndisHelper.ConnectionProperties = _connectionProperties;
            _ndisHelper.RoutingHelper = _routingHelper;
            SubscribeHelper(_ndisHelper);

            // A connector attached while running starts its helper at once.
            if (IsActive)
            {
                _ndisHelper.Start();
            }
            return true;
        }

        protected override void ReleaseDongle(CompositeDevice device)
        {
            ReleaseHelper();
        }

        protected override void OnStarted()
        {
            if (_ndisHelper != null)
            {
                _ndisHelper.Start();
            }
            base.OnStarted();
        }

        protected override void OnSuspended()
        {
            if (_ndisHelper != null)
            {
                _ndisHelper.Suspend();
            }
            base.OnSuspended();
        }

        protected override void OnStopped()
        {
            if (_ndisHelper != null)
            {
                _ndisHelper.Stop();
            }
            base.OnStopped();
        }

        protected override void Dispose2(bool disposing)
        {
            if (disposing)
            {
                ReleaseHelper();
            }
        }

        private void ReleaseHelper()
        {
            INdisHelper helper = _ndisHelper;
            _ndisHelper = null;
            if (helper != null)
            {
                UnsubscribeHelper(helper);
                helper.Stop();
                helper.Dispose();
            }
        }
    }
}
