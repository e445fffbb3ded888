// Stand-in for the Dashboard's admin Windows service, which is not in the tree: a console program
// hosting 040's IAdminWcfService with a BasicHttpBinding on 127.0.0.1 (Mono has no named pipes).
// Each operation is done on this machine: routes on the table of the iphlpapi stand-in through
// Interop's NetworkRouteService (share it with the client through IPHLPAPI_ROUTE_TABLE), an
// interface's main routes and gateway from its default routes there (041's RouterActions), processes
// started and their exit codes kept, files copied or moved, software paths and module versions
// read from the disk. What is Windows' own (services, USB autorun, driver updates, Plug and Play,
// kill protection) is recorded in the state file, as are the pending-install marks and the
// install date, so that they persist from one start to the next.
//   ServiceHandler.exe --serve <base address> [state file [--attached]]
//                                                             hosts <base>AdminServiceWcfLimited and
//                                                             <base>AdminServiceWcf until killed, or
//                                                             (attached) until its standard input ends
//   ServiceHandler.exe <service name>                         what the client's watchdog runs: starts
//                                                             the host at appSettings' AdminServiceAddress
//                                                             and returns once it answers
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Reflection;
using System.ServiceModel;
using System.Threading;
using System.Xml.Linq;
using DORLATO.Dashboard.Core.BusinessEntities;
using DORLATO.Dashboard.Core.BusinessEntities.Installation;
using DORLATO.Dashboard.Interop;
using DORLATO.Dashboard.Service.Helper;
using DORLATO.Dashboard.Service.Router;

namespace DORLATO.Stubs.AdminService
{
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single, ConcurrencyMode = ConcurrencyMode.Multiple)]
    internal sealed class AdminService : IAdminWcfService
    {
        private readonly NetworkRouteService _routes = new NetworkRouteService();
        private readonly Dictionary<int, Process> _processes = new Dictionary<int, Process>();
        private readonly string _stateFile;
        private readonly object _sync = new object();

        public AdminService(string stateFile)
        {
            _stateFile = stateFile;
            lock (_sync)
            {
                XElement state = LoadState();
                if (state.Element("Installed") == null)
                {
                    state.Add(new XElement("Installed", DateTime.Now.ToString("o")));
                    state.Save(_stateFile);
                }
            }
        }

        private XElement LoadState()
        {
            return File.Exists(_stateFile) ? XElement.Load(_stateFile) : new XElement("AdminService");
        }

        /// <summary>
        /// Adds a record (an element with the value) to the state file.
        /// </summary>
        private void Record(string name, string value)
        {
            lock (_sync)
            {
                XElement state = LoadState();
                state.Add(new XElement(name, value));
                state.Save(_stateFile);
            }
        }

        private FinishInstallReason PendingReasons()
        {
            lock (_sync)
            {
                XElement marks = LoadState().Element("FinishInstall");
                return marks == null ? FinishInstallReason.None : (FinishInstallReason)int.Parse(marks.Value);
            }
        }

        private void SetPendingReasons(FinishInstallReason reasons)
        {
            lock (_sync)
            {
                XElement state = LoadState();
                state.SetElementValue("FinishInstall", ((int)reasons).ToString());
                state.Save(_stateFile);
            }
        }

        private static IPAddress ToAddress(int address)
        {
            return new IPAddress((long)(uint)address);
        }

        /// <summary>
        /// The host route to the address through the adapter's gateway, on its interface.
        /// </summary>
        private static RouteInfo HostRoute(int ip, LightAdapter adapter)
        {
            return new RouteInfo
            {
                Destination = ToAddress(ip),
                Mask = IPAddress.Broadcast,
                PrefixLength = 32,
                NextHop = ToAddress(adapter.Gateway),
                InterfaceIndex = adapter.Index,
                Metric = adapter.Metric ?? 1
            };
        }

        public bool SetAdapterRoute(int ip, LightAdapter adapter)
        {
            return _routes.CreateRoute(HostRoute(ip, adapter));
        }

        public bool RemoveAdapterRoute(int ip, LightAdapter adapter)
        {
            return _routes.DeleteRoute(HostRoute(ip, adapter));
        }

        /// <summary>
        /// Gives the adapter's default routes the metric asked for.
        /// </summary>
        public bool UpdateInterface(LightAdapter adapter, bool isBlocked, int? interfaceMetric, int? defaultRouteMetric)
        {
            bool updated = true;
            if (defaultRouteMetric.HasValue)
            {
                foreach (RouteInfo route in _routes.GetRoutes().Where(r => r.InterfaceIndex == adapter.Index && r.PrefixLength == 0 && IPAddress.Any.Equals(r.Destination)))
                {
                    route.Metric = defaultRouteMetric.Value;
                    route.Mask = IPAddress.Any;
                    updated &= _routes.UpdateRoute(route);
                }
            }
            return updated;
        }

        public ActionStatus BlacklistAdapter(Guid id)
        {
            return _routes.BlacklistAdapter(id);
        }

        public ActionStatus UnblacklistAdapter(Guid id)
        {
            return _routes.UnblacklistAdapter(id);
        }

        /// <summary>
        /// The gateway kept when the adapter was blacklisted, else the next hop of the main route
        /// of the interface whose id it is (IPv4 first).
        /// </summary>
        public bool TryGetGateway(Guid id, out IPAddress address)
        {
            address = null;
            if (_routes.TryGetGateway(id, out address))
            {
                return true;
            }
            Guid candidate;
            NetworkInterface adapter = NetworkInterface.GetAllNetworkInterfaces().FirstOrDefault(i => Guid.TryParse(i.Id, out candidate) && candidate == id);
            RouteInfo route;
            if (adapter != null && (TryGetMainRoutesV4(adapter.GetIPProperties().GetIPv4Properties().Index, out route) || TryGetMainRoutesV6(adapter.GetIPProperties().GetIPv6Properties().Index, out route)))
            {
                address = route.NextHop;
                return true;
            }
            return false;
        }

        /// <summary>
        /// The interface's default route of the family in the table; of several, the last read
        /// (as the router's main routes take it).
        /// </summary>
        private bool TryGetDefaultRoute(int index, AddressFamily family, out RouteInfo route)
        {
            route = _routes.GetRoutes().LastOrDefault(r => r.InterfaceIndex == index && RouterActions.IsDefaultRoute(r) && r.Destination.AddressFamily == family);
            return route != null;
        }

        /// <summary>
        /// The default route the router took from the interface (kept by NetworkRouteService),
        /// else its default route in the table now.
        /// </summary>
        public bool TryGetMainRoutesV4(int index, out RouteInfo route)
        {
            return _routes.TryGetMainRoutesV4(index, out route) || TryGetDefaultRoute(index, AddressFamily.InterNetwork, out route);
        }

        public bool TryGetMainRoutesV6(int index, out RouteInfo route)
        {
            return _routes.TryGetMainRoutesV6(index, out route) || TryGetDefaultRoute(index, AddressFamily.InterNetworkV6, out route);
        }

        public int StartAdminProcess(string path, string args)
        {
            Process process = Process.Start(new ProcessStartInfo(path, args) { UseShellExecute = false });
            lock (_processes)
            {
                _processes[process.Id] = process;
            }
            return process.Id;
        }

        public ProcessInfo GetProcessInfo(int processId)
        {
            Process process;
            lock (_processes)
            {
                if (!_processes.TryGetValue(processId, out process))
                {
                    return null;
                }
            }
            return new ProcessInfo { ProcessId = processId, ExitCode = process.HasExited ? process.ExitCode : (int?)null };
        }

        public void RemoveProcessInfo(int processId)
        {
            lock (_processes)
            {
                _processes.Remove(processId);
            }
        }

        public void PreventKill(int processId)
        {
            Record("PreventKill", processId.ToString());
        }

        /// <summary>
        /// The program's path under the directory, or null when it is not there.
        /// </summary>
        public string ReadSoftwarePath(string directory, string appName, ref string args)
        {
            string path = Path.Combine(directory ?? string.Empty, appName ?? string.Empty);
            return File.Exists(path) ? path : null;
        }

        public Version ReadModuleVersion(string name)
        {
            if (!File.Exists(name))
            {
                return null;
            }
            FileVersionInfo info = FileVersionInfo.GetVersionInfo(name);
            return new Version(info.FileMajorPart, info.FileMinorPart, info.FileBuildPart, info.FilePrivatePart);
        }

        public DateTime? ReadInstallDateTime()
        {
            lock (_sync)
            {
                XElement installed = LoadState().Element("Installed");
                return installed == null ? (DateTime?)null : DateTime.Parse(installed.Value, null, System.Globalization.DateTimeStyles.RoundtripKind);
            }
        }

        public bool RunService(string name)
        {
            Record("RunService", name);
            return true;
        }

        public bool MakeServiceStartAutomatic(string serviceName)
        {
            Record("StartAutomatic", serviceName);
            return true;
        }

        public void RegisterForUsbAutoRun(string path)
        {
            Record("UsbAutoRun", path);
        }

        public void DeactivateWindowsUpdateForDrivers()
        {
            Record("DriverUpdates", "Deactivated");
        }

        public void RollbackWindowsUpdateForDrivers()
        {
            Record("DriverUpdates", "RolledBack");
        }

        public bool RescanPlugAndPlayDevices()
        {
            Record("Rescan", DateTime.Now.ToString("o"));
            return true;
        }

        public void MarkFinishInstall(FinishInstallReason reason)
        {
            SetPendingReasons(PendingReasons() | reason);
        }

        public void RemoveFinishInstall(FinishInstallReason reason)
        {
            SetPendingReasons(PendingReasons() & ~reason);
        }

        public FinishInstallReason IsFinishInstallPending(FinishInstallReason reason)
        {
            return PendingReasons() & reason;
        }

        public FinishInstallReason ShouldFinishInstall(FinishInstallReason reason)
        {
            return PendingReasons() & reason;
        }

        public void CopyFileContent(string source, string destination)
        {
            File.Copy(source, destination, true);
        }

        public void MoveFileContent(string source, string destination)
        {
            if (File.Exists(destination))
            {
                File.Delete(destination);
            }
            File.Move(source, destination);
        }
    }

    internal static class Program
    {
        private static int Main(string[] args)
        {
            string program = Assembly.GetExecutingAssembly().Location;
            if (args.Length >= 2 && args[0] == "--serve")
            {
                string baseAddress = args[1].EndsWith("/", StringComparison.Ordinal) ? args[1] : args[1] + "/";
                string stateFile = args.Length > 2 ? args[2] : Path.Combine(Path.GetDirectoryName(program), "adminservice-state.xml");
                var host = new ServiceHost(new AdminService(stateFile));
                host.AddServiceEndpoint(typeof(IAdminWcfService), new BasicHttpBinding(), new Uri(baseAddress + "AdminServiceWcfLimited"));
                host.AddServiceEndpoint(typeof(IAdminWcfService), new BasicHttpBinding(), new Uri(baseAddress + "AdminServiceWcf"));
                host.Open();
                Console.WriteLine("listening");
                if (args.Length > 3 && args[3] == "--attached")
                {
                    // Started by a program that holds its standard input: it ends with it.
                    Console.In.ReadToEnd();
                    return 0;
                }
                Thread.Sleep(Timeout.Infinite);
                return 0;
            }
            if (args.Length == 1)
            {
                // The watchdog's call: the service is started, and this returns once it answers.
                string address = ConfigurationManager.AppSettings["AdminServiceAddress"];
                string baseAddress = address.Substring(0, address.LastIndexOf('/') + 1);
                Process.Start(new ProcessStartInfo("mono", "\"" + program + "\" --serve " + baseAddress) { UseShellExecute = false });
                for (int attempt = 0; attempt < 100; attempt++)
                {
                    var request = WebRequest.Create(address);
                    try
                    {
                        request.GetResponse().Close();
                        return 0;
                    }
                    catch (WebException e)
                    {
                        if (e.Response != null)
                        {
                            return 0;
                        }
                    }
                    Thread.Sleep(100);
                }
                return 1;
            }
            Console.Error.WriteLine("usage: ServiceHandler.exe --serve <base address> [state file] | ServiceHandler.exe <service name>");
            return 2;
        }
    }
}
