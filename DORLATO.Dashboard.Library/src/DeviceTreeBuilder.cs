/*
 * Splits the sub-devices of a composite device into separate composites grouped by an id taken
 * from each sub-device's instance id. Each sub-device whose InstanceId matches a mixed-device
 * pattern is added to the composite stored under that id in the caller's dictionary. That
 * composite is created from the input device on first use. IsDuplicateDevice returns true when at
 * least one sub-device was grouped.
 */
using System.Collections.Generic;
using DORLATO.Dashboard.Core.BusinessEntities;
using DORLATO.Dashboard.Core.BusinessEntities.Collections;
using DORLATO.Dashboard.Core.Helpers;
using DORLATO.Dashboard.Settings.Const;
using DeviceType = DORLATO.DashBoard.Core.BusinessEntities.DeviceType;

namespace DORLATO.Dashboard.Library
{
    internal sealed class DeviceTreeBuilder : IDuplicateDeviceFilter
    {
        public DeviceTreeBuilder()
        {
        }

        public bool IsDuplicateDevice(CompositeDevice mixedDevice, Dictionary<string, CompositeDevice> dic)
        {
            bool hasChanged = false;
            // Every sub-device is processed; the flag only records that some call succeeded, with
            // no early exit.
            mixedDevice.Devices.ForEach(isolatedDevice => { if (TryAddToMixedDevice(mixedDevice, isolatedDevice, dic)) hasChanged = true; });
            return hasChanged;
        }

        static bool TryAddToMixedDevice(CompositeDevice mixedDevice, DeviceInfo isolatedDevice, Dictionary<string, CompositeDevice> dic)
        {
            // Null when no pattern matched; an empty first group also counts as no match.
            string str = TryGetMixedId(isolatedDevice);
            if (!string.IsNullOrEmpty(str))
            {
                CompositeDevice concreteDevice = GetMixedConcreteDevice(mixedDevice, str, dic);
                TryStoreInfos(concreteDevice, mixedDevice, isolatedDevice);
                concreteDevice.Devices.Add(isolatedDevice);
                return true;
            }

            return false;
        }

        static string TryGetMixedId(DeviceInfo device)
        {
            // Patterns are tried in order and the first match wins, returning capture group 1 as
            // the id.
            foreach (string item in DevicesPaths.MixedDevicesPatterns)
            {
                System.Text.RegularExpressions.Match match = RegexHelper.RegexMatch(device.InstanceId, item);
                if (match.Success)
                    return match.Groups[1].Value;
            }

            return null;
        }

        static CompositeDevice GetMixedConcreteDevice(CompositeDevice mixedDevice, string id, Dictionary<string, CompositeDevice> dic)
        {
            CompositeDevice value;
            // A later sub-device with the same id, say "ABC", reuses the composite added by the
            // first one, so the dictionary gathers groups across calls.
            if (!dic.TryGetValue(id, out value))
            {
                value = DeviceFactory.ToCompositeDevice(mixedDevice);
                value.FunctionalId = id;
                dic.Add(id, value);
            }

            return value;
        }

        static void TryStoreInfos(CompositeDevice emptyDevice, CompositeDevice inputDevice, DeviceInfo subDeviceInfo)
        {
            // Vendor and product are filled only while empty, so the first value stored is kept.
            if (string.IsNullOrEmpty(emptyDevice.VendorId))
                emptyDevice.VendorId = inputDevice.VendorId;
            if (string.IsNullOrEmpty(emptyDevice.ProductId))
                emptyDevice.ProductId = inputDevice.ProductId;
            if (subDeviceInfo.Type == DeviceType.ModemPort || subDeviceInfo.Type == DeviceType.InterfacePort)
                emptyDevice.Id = inputDevice.Id;
        }
    }
}
