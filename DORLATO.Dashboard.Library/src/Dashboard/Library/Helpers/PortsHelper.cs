/*
 * Lists modems, COM ports and the network adapters of managed devices by running WMI queries, each
 * result as display names sorted case-insensitively. All three public methods share Query, which
 * runs one WQL statement and copies its rows into a list before disposing the searcher and the
 * collection. Each method then filters or formats the rows it gets back. Every call runs a fresh
 * query; nothing is cached.
 */
using System;
using System.Collections.Generic;
using System.Management;
using DORLATO.Dashboard.Core.BusinessEntities;
using DORLATO.Dashboard.Core.Interfaces;

namespace DORLATO.Dashboard.Library.Helpers
{
    /// <summary>
    /// The ports of the modems, read through WMI, sorted by name: the modems with the port they
    /// are attached to, the COM ports ("Ports" class, the interactive ports of the devices), and
    /// the network adapters of the devices the Dashboard manages (CompositeDevice.IsCorp).
    /// </summary>
    public sealed class PortsHelper : IPortsHelper
    {
        /// <summary>
        /// GetInteractivePorts requires this setup class GUID in addition to the name match, so an
        /// entry whose name merely contains (COM but is not a port is left out.
        /// </summary>
        private const string PortsClassGuid = "{4d36e978-e325-11ce-bfc1-08002be10318}";

        public IList<string> GetModemDevices()
        {
            var modems = new List<string>();
            foreach (ManagementBaseObject modem in Query("SELECT Name, AttachedTo FROM Win32_POTSModem"))
            {
                // Convert.ToString turns a missing value into an empty string, so a modem without
                // AttachedTo is listed by its name alone, and one with it as, for example, Name
                // (COM3).
                string name = Convert.ToString(modem["Name"]);
                string port = Convert.ToString(modem["AttachedTo"]);
                modems.Add(string.IsNullOrEmpty(port) ? name : name + " (" + port + ")");
            }

            modems.Sort(StringComparer.OrdinalIgnoreCase);
            return modems;
        }

        public IList<string> GetInteractivePorts()
        {
            var ports = new List<string>();
            // The LIKE clause narrows the query to entities whose name contains (COM, such as one
            // ending in (COM4).
            foreach (ManagementBaseObject port in Query("SELECT Name, ClassGuid FROM Win32_PnPEntity WHERE Name LIKE '%(COM%'"))
            {
                if (string.Equals(Convert.ToString(port["ClassGuid"]), PortsClassGuid, StringComparison.OrdinalIgnoreCase))
                {
                    ports.Add(Convert.ToString(port["Name"]));
                }
            }

            ports.Sort(StringComparer.OrdinalIgnoreCase);
            return ports;
        }

        public IList<string> GetNdisDevices()
        {
            var adapters = new List<string>();
            foreach (ManagementBaseObject adapter in Query("SELECT Name, PNPDeviceID FROM Win32_NetworkAdapter"))
            {
                // CompositeDevice.IsCorp, applied to the adapter's PNP device id, decides whether
                // the adapter is listed.
                if (CompositeDevice.IsCorp(Convert.ToString(adapter["PNPDeviceID"])))
                {
                    adapters.Add(Convert.ToString(adapter["Name"]));
                }
            }

            adapters.Sort(StringComparer.OrdinalIgnoreCase);
            return adapters;
        }

        private static IEnumerable<ManagementBaseObject> Query(string query)
        {
            var results = new List<ManagementBaseObject>();
            using (var searcher = new ManagementObjectSearcher(query))
            using (ManagementObjectCollection collection = searcher.Get())
            {
                foreach (ManagementBaseObject item in collection)
                {
                    // The rows are copied out so they stay usable after the using blocks dispose
                    // the searcher and the collection.
                    results.Add(item);
                }
            }

            return results;
        }
    }
}
