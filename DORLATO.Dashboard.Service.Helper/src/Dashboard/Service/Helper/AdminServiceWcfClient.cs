/*
 * Forwards administrative requests to an IAdminWcfService over WCF, covering adapter routes and
 * blacklisting, elevated processes and services, install markers, file copy and move, and main
 * route lookups. Each public method wraps one proxy call in the inherited Execute, and most of
 * them pass a fallback value of the method's return type. The constructor sets the retry limits
 * and the exception mode, then builds a channel factory from ServiceEndpoints and hands it to
 * Init. A static ServiceDown event is shared by every instance, and OnServiceDown passes the
 * subscribers' answer back to the base class.
 */
using System;
using System.ComponentModel;
using System.Net;
using System.ServiceModel;
using System.Threading;
using DORLATO.Dashboard.Core.BusinessEntities;
using DORLATO.Dashboard.Core.BusinessEntities.Installation;
using DORLATO.Dashboard.Core.Common;
using DORLATO.Dashboard.Core.Interfaces;
using DORLATO.Dashboard.WcfHelper;
using Adapter = DORLATO.DashBoard.Core.BusinessEntities.Adapter;

namespace DORLATO.Dashboard.Service.Helper
{
    /// <summary>
    /// The AdminServiceWcfClient.
    /// </summary>
    public class AdminServiceWcfClient : WcfClient<IAdminWcfService>,
                                         IAdminAdaptersHelper,
                                         IAdminDevicesHelper,
                                         IAdminProcessHelper,
                                         IAdminRoutingHelper,
                                         IFilesHelper,
                                         IMainRoutesHelper

    {
        /// <summary>
        /// The service down.
        /// </summary>
        private static CancelEventHandler serviceDown;

        /// <summary>
        /// The root directory.
        /// </summary>
        private string rootDirectory;

        #region Constructors and Destructors

        /// <summary>
        /// Initializes a new instance of the <see cref="AdminServiceWcfClient"/> class.
        /// </summary>
        public AdminServiceWcfClient()
        {
            // Init WCF Client Base         
            this.MaxConnectionRetry = Properties.Settings.Default.MaxConnectionRetry;
            this.MaxCommunicationRetry = Properties.Settings.Default.MaxConnectionRetry;
            this.RaiseCommunicationExceptions = false;

            // The binding and address come from the shared ServiceEndpoints, so every instance
            // targets the same service. Init comes last, after the retry and exception settings
            // above are already in place.
            var factory = new ChannelFactory<IAdminWcfService>(ServiceEndpoints.Binding, ServiceEndpoints.EndpointAddress);

            this.Init(factory);
        }

        #endregion

        #region Events

        /// <summary>
        /// The service is down
        /// </summary>
        public static event CancelEventHandler ServiceDown
        {
            // A lock-free subscribe loop. It reads the current delegate, combines the new handler
            // into it, and swaps it in with CompareExchange only if serviceDown still holds the
            // value that was read. If another thread changed it in between, CompareExchange
            // returns that newer value, it no longer equals oldHandler, and the loop retries from
            // it.
            add
            {
                CancelEventHandler oldHandler;
                CancelEventHandler handler = serviceDown;

                do
                {
                    oldHandler = handler;
                    CancelEventHandler newHandler = (CancelEventHandler)Delegate.Combine(oldHandler, value);
                    handler = Interlocked.CompareExchange(ref serviceDown, newHandler, oldHandler);
                }
                while (handler != oldHandler);
            }

            // Same compare-and-swap loop with Delegate.Remove. Removing a handler that was never
            // added leaves the list unchanged, and the swap still succeeds.
            remove
            {
                CancelEventHandler oldHandler;
                CancelEventHandler handler = serviceDown;

                do
                {
                    oldHandler = handler;
                    CancelEventHandler newHandler = (CancelEventHandler)Delegate.Remove(oldHandler, value);

                    handler = Interlocked.CompareExchange(ref serviceDown, newHandler, oldHandler);
                }
                while (handler != oldHandler);
            }
        }

        #endregion

        #region Public Properties

        /// <summary>
        ///   Gets or sets the root directory.
        /// </summary>
        public string RootDirectory
        {
            get
            {
                return this.rootDirectory;
            }

            set
            {
                this.rootDirectory = value;
            }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// IPAddress.Address exists only for IPv4, so ip must be an IPv4 address. Its 32-bit value
        /// is cast to int for the service call, and the call yields false if it does not complete.
        /// </summary>
        public bool SetAdapterRoute(IPAddress ip, Adapter adapter)
        {
            LightAdapter lightAdapter = CreateLightAdapter(adapter);
            return this.Execute(false, () => this.Proxy.SetAdapterRoute((int)ip.Address, lightAdapter));
        }

        public bool RemoveAdapterRoute(IPAddress ip, Adapter adapter)
        {
            LightAdapter lightAdapter = CreateLightAdapter(adapter);
            return this.Execute(false, () => this.Proxy.RemoveAdapterRoute((int)ip.Address, lightAdapter));
        }

        private static LightAdapter CreateLightAdapter(Adapter adapter)
        {
            var lightAdapter = new LightAdapter
            {
                Index = adapter.Index,
                Metric = adapter.Metric
            };

            if (adapter.GatewayAddress != null)
            {
                lightAdapter.Gateway = (int)adapter.GatewayAddress.Address;
            }

            if (adapter.MaskAddress != null && adapter.MaskAddress != null)
            {
                lightAdapter.Mask = (int)adapter.MaskAddress.Address;
            }
            else
            {
                lightAdapter.Mask = -1;
            }

            return lightAdapter;
        }

        /// <summary>
        /// gateway is passed as an already packed int. interfaceMetric is sent twice, once as the
        /// LightAdapter's Metric and once as its own argument.
        /// </summary>
        public bool UpdateInterface(int interfaceIndex, int gateway, bool isBlocked, int? interfaceMetric, int? defaultRouteMetric)
        {
            return this.Execute(false, () =>
                                                    this.Proxy.UpdateInterface(
                                                        new LightAdapter
                                                        {
                                                            Index =
                                                                interfaceIndex,
                                                            Gateway =
                                                                gateway,
                                                            Metric = interfaceMetric
                                                        },
                                                                                        isBlocked,
                                                                                        interfaceMetric,
                                                                                        defaultRouteMetric));
        }

        /// <summary>
        /// ActionStatus.Error is returned when the call does not complete.
        /// </summary>
        public ActionStatus BlacklistAdapter(Guid id)
        {
            return this.Execute(ActionStatus.Error, () => this.Proxy.BlacklistAdapter(id));
        }

        public ActionStatus UnblacklistAdapter(Guid id)
        {
            return this.Execute(ActionStatus.Error, () => this.Proxy.UnblacklistAdapter(id));
        }

        /// <summary>
        /// A lambda cannot capture an out parameter, so the proxy writes into the captured local
        /// tmpAddress, which is copied out afterwards. If the call never runs, address stays null
        /// and the result is false.
        /// </summary>
        public bool TryGetGateway(Guid id, out IPAddress address)
        {
            IPAddress tmpAddress = null;
            bool result = this.Execute(false, () => this.Proxy.TryGetGateway(id, out tmpAddress));
            address = tmpAddress;
            return result;
        }

        public int StartAdminProcess(string path, string args)
        {
            // -1 is the fallback, so it cannot be confused with a real process id.
            return this.Execute(-1, () => this.Proxy.StartAdminProcess(path, args));
        }

        public bool RunService(string name)
        {
            return this.Execute(false, () => this.Proxy.RunService(name));
        }

        public ProcessInfo GetProcessInfo(int processId)
        {
            ProcessInfo result = null;
            // result starts as null and is used as the fallback, so a call that does not complete
            // returns null.
            result = this.Execute(result, () => this.Proxy.GetProcessInfo(processId));
            return result;
        }

        public void RemoveProcessInfo(int processId)
        {
            this.Execute(() => this.Proxy.RemoveProcessInfo(processId));
        }

        /// <summary>
        /// A lambda cannot capture a ref parameter, so args is copied into tmpArgs first and copied
        /// back afterwards. If the call never runs, args keeps the value the caller passed in.
        /// </summary>
        public string ReadSoftwarePath(string directory, string appName, ref string args)
        {
            string retVal = null;
            string tmpArgs = args;
            retVal = this.Execute(retVal, () => this.Proxy.ReadSoftwarePath(directory, appName, ref tmpArgs));
            args = tmpArgs;

            return retVal;
        }

        public bool MakeServiceStartAutomatic(string serviceName)
        {
            // Unlike the other bool methods here, the fallback is true.
            return this.Execute(true, () => this.Proxy.MakeServiceStartAutomatic(serviceName));
        }

        public void RegisterForUsbAutoRun(string path)
        {
            this.Execute(() => this.Proxy.RegisterForUsbAutoRun(path));
        }

        public Version ReadModuleVersion(string name)
        {
            // new Version() is 0.0, which is returned when the call does not complete.
            var retVal = new Version();
            retVal = this.Execute(retVal, () => this.Proxy.ReadModuleVersion(name));

            return retVal;
        }

        public DateTime? ReadInstallDateTime()
        {
            // The type argument must be written out because a bare null cannot be used to infer
            // Execute's generic type.
            return this.Execute<DateTime?>(null, () => this.Proxy.ReadInstallDateTime());
        }

        public void DeactivateWindowsUpdateForDrivers()
        {
            this.Execute(() => this.Proxy.DeactivateWindowsUpdateForDrivers());
        }

        public void RollbackWindowsUpdateForDrivers()
        {
            this.Execute(() => this.Proxy.RollbackWindowsUpdateForDrivers());
        }

        public void PreventKill(int processId)
        {
            this.Execute(() => this.Proxy.PreventKill(processId));
        }

        #endregion

        #region Methods

        /// <summary>
        /// The service is down events.
        /// </summary>
        /// <returns>
        ///   The <see cref = "bool" />.
        /// </returns>
        protected override bool OnServiceDown()
        {
            // serviceDown is copied to a local first, so a concurrent unsubscribe cannot empty it
            // between the null check and the invocation. Cancel starts as true, and every handler
            // in the multicast list sees the same args object, so the last handler to set Cancel
            // decides the result. With no subscribers the result is also true.
            CancelEventArgs cancelEventArgs;
            CancelEventHandler handler = serviceDown;
            if (handler != null)
            {
                cancelEventArgs = new CancelEventArgs();
                cancelEventArgs.Cancel = true;
                handler(this, cancelEventArgs);
                return cancelEventArgs.Cancel;
            }
            else
            {
                return true;
            }
        }

        #endregion

        public void MarkFinishInstall(FinishInstallReason reason)
        {
            this.Execute(() => this.Proxy.MarkFinishInstall(reason));
        }

        public void RemoveFinishInstall(FinishInstallReason reason)
        {
            this.Execute(() => this.Proxy.RemoveFinishInstall(reason));
        }

        public FinishInstallReason IsFinishInstallPending(FinishInstallReason reason)
        {
            // FinishInstallReason.None is returned when the call does not complete.
            return this.Execute<FinishInstallReason>(FinishInstallReason.None,
                () => this.Proxy.IsFinishInstallPending(reason));
        }

        public FinishInstallReason ShouldFinishInstall(FinishInstallReason reason)
        {
            return this.Execute<FinishInstallReason>(FinishInstallReason.None,
                () => this.Proxy.ShouldFinishInstall(reason));
        }

        /// <summary>
        /// The void overload of Execute takes no fallback, so nothing reports whether the copy ran.
        /// </summary>
        public void CopyFileContent(string source, string destination)
        {
            this.Execute(() => this.Proxy.CopyFileContent(source, destination));
        }

        public void MoveFileContent(string source, string destination)
        {
            this.Execute(() => this.Proxy.MoveFileContent(source, destination));
        }

        public bool RescanPlugAndPlayDevices()
        {
            return this.Execute(false, () => this.Proxy.RescanPlugAndPlayDevices());
        }

        public bool TryGetMainRoutesV4(int index, out RouteInfo route)
        {
            RouteInfo retRoute = null;
            // Same out-capture pattern as TryGetGateway. route is null and the result is false
            // when the call does not complete.
            bool retVal = this.Execute(false, () => this.Proxy.TryGetMainRoutesV4(index, out retRoute));
            route = retRoute;
            return retVal;
        }

        public bool TryGetMainRoutesV6(int index, out RouteInfo route)
        {
            RouteInfo retRoute = null;
            // IPv6 counterpart of TryGetMainRoutesV4, with the same fallback of false and a null
            // route.
            bool retVal = this.Execute(false, () => this.Proxy.TryGetMainRoutesV6(index, out retRoute));
            route = retRoute;
            return retVal;
        }
    }
}
