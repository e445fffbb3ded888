/*
 * Declares the WCF contract for the admin service's operations: network routes and adapters,
 * processes and Windows services, driver updates, install bookkeeping and file copies. Every
 * member is an operation, so each call is one request and one reply on the channel. Out and ref
 * arguments come back inside that reply. Every parameter and return type must be serializable for
 * the channel to carry it. The interface holds no state of its own.
 */
using System;
using System.Net;
using System.ServiceModel;
using DORLATO.Dashboard.Core.BusinessEntities;
using DORLATO.Dashboard.Core.BusinessEntities.Installation;

namespace DORLATO.Dashboard.Service.Helper
{
    /// <summary>
    /// Contract of the admin Windows service: the operations that need administrator rights
    /// (routes, adapters, processes, services, drivers, files), called by AdminServiceWcfClient.
    /// IPv4 addresses travel as the int of IPAddress.Address.
    /// </summary>
    [ServiceContract]
    public interface IAdminWcfService
    {
        [OperationContract]
        bool SetAdapterRoute(int ip, LightAdapter adapter);

        [OperationContract]
        bool RemoveAdapterRoute(int ip, LightAdapter adapter);

        /// <summary>
        /// A null metric leaves that metric as it is.
        /// </summary>
        [OperationContract]
        bool UpdateInterface(LightAdapter adapter, bool isBlocked, int? interfaceMetric, int? defaultRouteMetric);

        /// <summary>
        /// Blacklisting is keyed by the adapter Guid, unlike the route calls, which take a
        /// LightAdapter. It answers with an ActionStatus rather than a bool.
        /// </summary>
        [OperationContract]
        ActionStatus BlacklistAdapter(Guid id);

        [OperationContract]
        ActionStatus UnblacklistAdapter(Guid id);

        /// <summary>
        /// The gateway address comes back as an out argument in the reply, so the caller can read
        /// it only after the call returns.
        /// </summary>
        [OperationContract]
        bool TryGetGateway(Guid id, out IPAddress address);

        /// <summary>
        /// Returns the id of the started process.
        /// </summary>
        [OperationContract]
        int StartAdminProcess(string path, string args);

        [OperationContract]
        bool RunService(string name);

        [OperationContract]
        ProcessInfo GetProcessInfo(int processId);

        [OperationContract]
        void RemoveProcessInfo(int processId);

        /// <summary>
        /// args is ref: the caller's string is sent to the service, and the service's value
        /// replaces it when the reply arrives.
        /// </summary>
        [OperationContract]
        string ReadSoftwarePath(string directory, string appName, ref string args);

        [OperationContract]
        bool MakeServiceStartAutomatic(string serviceName);

        [OperationContract]
        void RegisterForUsbAutoRun(string path);

        [OperationContract]
        Version ReadModuleVersion(string name);

        [OperationContract]
        DateTime? ReadInstallDateTime();

        [OperationContract]
        void DeactivateWindowsUpdateForDrivers();

        [OperationContract]
        void RollbackWindowsUpdateForDrivers();

        [OperationContract]
        void PreventKill(int processId);

        [OperationContract]
        void MarkFinishInstall(FinishInstallReason reason);

        [OperationContract]
        void RemoveFinishInstall(FinishInstallReason reason);

        /// <summary>
        /// Both checks return a FinishInstallReason instead of a bool, so the reply carries a
        /// reason value back to the caller.
        /// </summary>
        [OperationContract]
        FinishInstallReason IsFinishInstallPending(FinishInstallReason reason);

        [OperationContract]
        FinishInstallReason ShouldFinishInstall(FinishInstallReason reason);

        [OperationContract]
        void CopyFileContent(string source, string destination);

        [OperationContract]
        void MoveFileContent(string source, string destination);

        [OperationContract]
        bool RescanPlugAndPlayDevices();

        /// <summary>
        /// Routes are fetched one per call by int index, through separate IPv4 and IPv6 operations.
        /// </summary>
        [OperationContract]
        bool TryGetMainRoutesV4(int index, out RouteInfo route);

        [OperationContract]
        bool TryGetMainRoutesV6(int index, out RouteInfo route);
    }
}
