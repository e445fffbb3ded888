using System.Collections.Generic;
using System.Text.RegularExpressions;
using DORLATO.Dashboard.Core.BusinessEntities;
using DeviceType = DORLATO.DashBoard.Core.BusinessEntities.DeviceType;

namespace DORLATO.Dashboard.Library
{
    /// <summary>
    /// Builds the composite devices from the Plug and Play device nodes: each node whose instance
    /// id is one the Dashboard manages (CompositeDevice.IsCorp), and whose parent is not, becomes
    /// one device holding itself and its descendants. A device whose parts belong to several
    /// functions is split by the duplicate filters.
    /// </summary>
    internal sealed class DeviceInfoTree
    {
        private static readonly Regex VendorProductPattern = new Regex(@"VID_([0-9A-F]{4}).*?PID_([0-9A-F]{4})", RegexOptions.IgnoreCase);

        private readonly DeviceInfoTreeWalker walker = new DeviceInfoTreeWalker();
        private readonly IList<IDuplicateDeviceFilter> filters;

        public DeviceInfoTree()
        {
            filters = new List<IDuplicateDeviceFilter> { new DeviceTreeBuilder() };
        }

        /// <summary>
        /// Gets the filters that split a device into one device per function.
        /// </summary>
        public IList<IDuplicateDeviceFilter> GetFilters()
        {
            return filters;
        }

        /// <summary>
        /// Builds the devices, in the order of the node ids; each one is validated.
        /// </summary>
        /// <param name="devices">The device nodes by ElementId.</param>
        public IList<CompositeDevice> BuildDevices(Dictionary<uint, DeviceInfo> devices)
        {
            var result = new List<CompositeDevice>();
            var ids = new List<uint>(devices.Keys);
            ids.Sort();

            foreach (uint id in ids)
            {
                DeviceInfo node = devices[id];
                if (!CompositeDevice.IsCorp(node.InstanceId) || HasManagedParent(node, devices))
                {
                    continue;
                }

                CompositeDevice device = CreateDevice(node);
                AddPart(device, node);
                foreach (DeviceInfo descendant in walker.GetDescendants(node, devices))
                {
                    AddPart(device, descendant);
                }

                var functions = new Dictionary<string, CompositeDevice>();
                bool split = false;
                foreach (IDuplicateDeviceFilter filter in filters)
                {
                    split |= filter.IsDuplicateDevice(device, functions);
                }

                if (split)
                {
                    foreach (CompositeDevice function in functions.Values)
                    {
                        function.Validate();
                        result.Add(function);
                    }
                }
                else
                {
                    device.Validate();
                    result.Add(device);
                }
            }

            return result;
        }

        private static bool HasManagedParent(DeviceInfo node, Dictionary<uint, DeviceInfo> devices)
        {
            DeviceInfo parent;
            return node.Parent.HasValue && devices.TryGetValue(node.Parent.Value, out parent) && CompositeDevice.IsCorp(parent.InstanceId);
        }

        private static CompositeDevice CreateDevice(DeviceInfo node)
        {
            var device = new CompositeDevice
                             {
                                 Id = node.ElementId,
                                 DeviceId = node.InstanceId,
                                 DevicePath = node.InstanceId,
                                 Description = string.IsNullOrEmpty(node.FriendlyName) ? node.Description : node.FriendlyName,
                                 Manufacturer = node.Manufacturer
                             };

            Match match = VendorProductPattern.Match(node.InstanceId ?? string.Empty);
            if (match.Success)
            {
                device.VendorId = match.Groups[1].Value.ToUpperInvariant();
                device.ProductId = match.Groups[2].Value.ToUpperInvariant();
            }

            return device;
        }

        /// <summary>
        /// Hubs and the storage of the installation CD are not parts of the device.
        /// </summary>
        private static void AddPart(CompositeDevice device, DeviceInfo node)
        {
            if (node.Type != DeviceType.UsbHub && node.Type != DeviceType.MassStorage)
            {
                device.Devices.Add(node);
            }
        }
    }
}
