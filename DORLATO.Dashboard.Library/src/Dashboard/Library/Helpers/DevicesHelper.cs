/*
 * Reads the whole Windows Plug and Play device tree through cfgmgr32 into DeviceInfo records, and
 * reports on or waits for pending driver installation through setupapi. GetAllDevices walks the
 * tree depth first from the root node and passes each node to ReadDevice. ReadDevice fills in the
 * links, ids, text properties, port name, type and install state, using the static helpers below.
 * ReadProperty and ReadPortName turn the raw UTF-16 property bytes into strings. The rescan has no
 * native code here and is passed on to AdminHelper, which is created from the factory on first
 * use.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Text;
using DORLATO.Dashboard.Core.BusinessEntities;
using DORLATO.Dashboard.Core.Interfaces;
using DeviceProblem = DORLATO.DashBoard.Core.BusinessEntities.DeviceProblem;
using DeviceStatus = DORLATO.DashBoard.Core.BusinessEntities.DeviceStatus;
using DeviceType = DORLATO.DashBoard.Core.BusinessEntities.DeviceType;
using Factory = DORLATO.DashBoard.Core.Factory;
using InstallState = DORLATO.DashBoard.Core.BusinessEntities.InstallState;

namespace DORLATO.Dashboard.Library.Helpers
{
    /// <summary>
    /// The Plug and Play device tree of Windows (configuration manager, cfgmgr32), each node with
    /// its parent, first child and next sibling, its type (from its setup class), its state and
    /// its problem, and the port of a serial port or modem. The rescan is asked of the admin helper.
    /// </summary>
    public sealed class DevicesHelper : IDevicesHelper
    {
        /// <summary>
        /// CrSuccess is the success code of every CM_ call. WaitObject0 is what
        /// CMP_WaitNoPendingInstallEvents returns when no installation is pending. DnStarted and
        /// DnHasProblem are bits of the node status that GetInstallState tests.
        /// </summary>
        private const int CrSuccess = 0;
        private const uint WaitObject0 = 0;
        /// <summary>
        /// Property codes that ReadProperty passes to CM_Get_DevNode_Registry_Property.
        /// </summary>
        private const uint CmDrpDeviceDesc = 0x01;
        private const uint CmDrpClass = 0x08;
        private const uint CmDrpDriver = 0x0A;
        private const uint CmDrpMfg = 0x0C;
        private const uint CmDrpFriendlyName = 0x0D;
        private const uint DnStarted = 0x00000008;
        private const uint DnHasProblem = 0x00000400;
        private const uint CmProbFailedInstall = 0x1C;

        private IAdminDevicesHelper adminHelper;

        /// <summary>
        /// The helper the rescan goes to; by default the one of the admin helpers factory.
        /// </summary>
        public IAdminDevicesHelper AdminHelper
        {
            // Created on first read and cached; setting null makes the next read create a new one
            // from the factory.
            get { return adminHelper ?? (adminHelper = Factory.Instance.AdminHelpers.CreateAdminDevicesHelper()); }
            set { adminHelper = value; }
        }

        /// <summary>
        /// Every device node, parents before their children.
        /// </summary>
        public IEnumerable<DeviceInfo> GetAllDevices()
        {
            var devices = new List<DeviceInfo>();
            uint root;
            // When the root node cannot be located, the result is an empty list, never null.
            if (CM_Locate_DevNode(out root, null, 0) != CrSuccess)
            {
                return devices;
            }

            // Each entry pairs a node handle with its parent handle (null for the root), so
            // ReadDevice can store Parent without another native call.
            var pending = new Stack<KeyValuePair<uint, uint?>>();
            pending.Push(new KeyValuePair<uint, uint?>(root, null));
            while (pending.Count > 0)
            {
                KeyValuePair<uint, uint?> node = pending.Pop();
                DeviceInfo device = ReadDevice(node.Key, node.Value);
                devices.Add(device);

                var children = new List<uint>();
                uint child;
                // The children are collected by taking the first child and then following sibling
                // links until CM_Get_Sibling fails.
                if (CM_Get_Child(out child, node.Key, 0) == CrSuccess)
                {
                    children.Add(child);
                    uint sibling;
                    while (CM_Get_Sibling(out sibling, child, 0) == CrSuccess)
                    {
                        children.Add(sibling);
                        child = sibling;
                    }
                }

                // Pushing in reverse puts the first child on top, so it is popped next. For root R
                // with children A and B, where A has child A1, the order is R, A, A1, B: a
                // pre-order walk in sibling order.
                for (int index = children.Count - 1; index >= 0; index--)
                {
                    pending.Push(new KeyValuePair<uint, uint?>(children[index], node.Key));
                }
            }

            return devices;
        }

        /// <summary>
        /// True while Windows installs drivers.
        /// </summary>
        public bool IsInstalling()
        {
            // A zero timeout only polls. Any result other than WaitObject0, whether a timeout or a
            // failure, counts as installing.
            return CMP_WaitNoPendingInstallEvents(0) != WaitObject0;
        }

        public bool WaitForInstallationEnd(TimeSpan timeout)
        {
            // The value is clamped to the range 0 through uint.MaxValue - 1, so the cast cannot
            // overflow and never yields uint.MaxValue, which the wait treats as infinite. Two
            // seconds gives 2000; a negative span gives 0, which is only a poll.
            double milliseconds = Math.Max(0, Math.Min(timeout.TotalMilliseconds, uint.MaxValue - 1));
            // True once nothing is pending within the timeout; false on a timeout or a failure.
            return CMP_WaitNoPendingInstallEvents((uint)milliseconds) == WaitObject0;
        }

        public bool RescanPlugAndPlayDevices()
        {
            return AdminHelper.RescanPlugAndPlayDevices();
        }

        private static DeviceInfo ReadDevice(uint node, uint? parent)
        {
            // Any field whose native call fails below keeps its default value.
            var device = new DeviceInfo { ElementId = node, Parent = parent };

            uint value;
            // FirstChild and NextSibling stay unset when the call fails; GetAllDevices does its
            // own walk and does not read them.
            if (CM_Get_Child(out value, node, 0) == CrSuccess)
            {
                device.FirstChild = value;
            }

            if (CM_Get_Sibling(out value, node, 0) == CrSuccess)
            {
                device.NextSibling = value;
            }

            // Room for 512 characters. When the call fails, InstanceId and Id stay unset, and
            // GetDeviceType then gets a null id.
            var id = new StringBuilder(512);
            if (CM_Get_Device_ID(node, id, id.Capacity, 0) == CrSuccess)
            {
                device.InstanceId = id.ToString();
                device.Id = device.InstanceId;
            }

            device.Description = ReadProperty(node, CmDrpDeviceDesc);
            // A node without a friendly name shows its description instead; both can be null.
            device.FriendlyName = ReadProperty(node, CmDrpFriendlyName) ?? device.Description;
            device.Manufacturer = ReadProperty(node, CmDrpMfg);
            // For a port or a modem, RegValue is its port name; otherwise it is the driver
            // property.
            device.RegValue = ReadPortName(node) ?? ReadProperty(node, CmDrpDriver);
            device.Type = GetDeviceType(ReadProperty(node, CmDrpClass), device.InstanceId);

            uint status;
            uint problem;
            if (CM_Get_DevNode_Status(out status, out problem, node, 0) == CrSuccess)
            {
                // Status and Problem are cast directly from the native numbers.
                device.Status = (DeviceStatus)status;
                device.Problem = (DeviceProblem)problem;
                device.InstallState = GetInstallState(status, problem);
            }
            else
            {
                // A node whose status cannot be read is treated as needing its drivers installed
                // again; Status and Problem keep their defaults.
                device.InstallState = InstallState.NeedsReinstall;
            }

            return device;
        }

        /// <summary>
        /// The type of a device from its setup class (and, for USB, its instance id).
        /// </summary>
        internal static DeviceType GetDeviceType(string setupClass, string instanceId)
        {
            // Upper-casing makes the match case-insensitive; a null class falls through to the
            // default branch.
            switch ((setupClass ?? string.Empty).ToUpperInvariant())
            {
                case "MODEM":
                    return DeviceType.Modem;
                case "PORTS":
                    return DeviceType.InteractivePort;
                case "NET":
                    return DeviceType.NetworkCard;
                case "DISKDRIVE":
                case "CDROM":
                case "WPD":
                    return DeviceType.MassStorage;
                case "USB":
                    // In the USB class, only instance ids that contain HUB count as hubs; every
                    // other USB device is Unknown.
                    return (instanceId ?? string.Empty).IndexOf("HUB", StringComparison.OrdinalIgnoreCase) >= 0 ? DeviceType.UsbHub : DeviceType.Unknown;
                default:
                    // Outside the listed classes, an instance id that starts with USBSTOR\ makes
                    // the device mass storage whatever its class; everything else is Unknown.
                    return (instanceId ?? string.Empty).StartsWith("USBSTOR\\", StringComparison.OrdinalIgnoreCase) ? DeviceType.MassStorage : DeviceType.Unknown;
            }
        }

        /// <summary>
        /// Installed when started without a problem; FailedInstall for a failed installation;
        /// otherwise the drivers need to be installed again.
        /// </summary>
        internal static InstallState GetInstallState(uint status, uint problem)
        {
            // The problem flag is tested first, so a node that is started but flagged with a
            // problem is never Installed.
            if ((status & DnHasProblem) != 0)
            {
                // DnHasProblem with problem CmProbFailedInstall gives FailedInstall; the same flag
                // with any other problem gives NeedsReinstall.
                return problem == CmProbFailedInstall ? InstallState.FailedInstall : InstallState.NeedsReinstall;
            }

            // Without a problem flag, only a started node is Installed; a node that is neither
            // started nor flagged needs reinstalling.
            return (status & DnStarted) != 0 ? InstallState.Installed : InstallState.NeedsReinstall;
        }

        private static string ReadProperty(uint node, uint property)
        {
            uint type;
            uint length = 0;
            // The first call passes a null buffer only to learn the size. Its return code is
            // ignored because a zero length alone shows the property is absent or unreadable.
            CM_Get_DevNode_Registry_Property(node, property, out type, null, ref length, 0);
            if (length == 0)
            {
                return null;
            }

            var buffer = new byte[length];
            // The second call fills the buffer and sets length to the number of bytes written.
            if (CM_Get_DevNode_Registry_Property(node, property, out type, buffer, ref length, 0) != CrSuccess)
            {
                return null;
            }

            // Decoded as UTF-16 up to the returned length, with trailing null characters trimmed.
            return Encoding.Unicode.GetString(buffer, 0, (int)length).TrimEnd('\0');
        }

        /// <summary>
        /// The port name (COMn) that a serial port or a modem keeps in its hardware key, the port
        /// that AT commands are sent through; null for a device without one.
        /// </summary>
        private static string ReadPortName(uint node)
        {
            uint type;
            // A fixed 512-byte buffer. On success, length is cut to the bytes written, which
            // bounds the decode below. Any failure, including a device without PortName, returns
            // null.
            var buffer = new byte[512];
            var length = (uint)buffer.Length;
            if (CM_Get_DevNode_Custom_Property(node, "PortName", out type, buffer, ref length, 0) != CrSuccess)
            {
                return null;
            }

            return Encoding.Unicode.GetString(buffer, 0, (int)length).TrimEnd('\0');
        }

        [DllImport("cfgmgr32.dll", CharSet = CharSet.Unicode)]
        private static extern int CM_Locate_DevNode(out uint devInst, string deviceId, uint flags);

        [DllImport("cfgmgr32.dll")]
        private static extern int CM_Get_Child(out uint child, uint devInst, uint flags);

        [DllImport("cfgmgr32.dll")]
        private static extern int CM_Get_Sibling(out uint sibling, uint devInst, uint flags);

        [DllImport("cfgmgr32.dll", CharSet = CharSet.Unicode)]
        private static extern int CM_Get_Device_ID(uint devInst, StringBuilder buffer, int bufferLength, uint flags);

        [DllImport("cfgmgr32.dll")]
        private static extern int CM_Get_DevNode_Status(out uint status, out uint problemNumber, uint devInst, uint flags);

        /// <summary>
        /// The W entry point fills a raw byte buffer, which ReadProperty decodes itself.
        /// </summary>
        [DllImport("cfgmgr32.dll", EntryPoint = "CM_Get_DevNode_Registry_PropertyW")]
        private static extern int CM_Get_DevNode_Registry_Property(uint devInst, uint property, out uint regDataType, byte[] buffer, ref uint length, uint flags);

        [DllImport("cfgmgr32.dll", EntryPoint = "CM_Get_DevNode_Custom_PropertyW", CharSet = CharSet.Unicode)]
        private static extern int CM_Get_DevNode_Custom_Property(uint devInst, string propertyName, out uint regDataType, byte[] buffer, ref uint length, uint flags);

        /// <summary>
        /// Comes from setupapi rather than cfgmgr32 and returns a wait code that is compared with
        /// WaitObject0.
        /// </summary>
        [DllImport("setupapi.dll")]
        private static extern uint CMP_WaitNoPendingInstallEvents(uint timeOut);
    }
}
