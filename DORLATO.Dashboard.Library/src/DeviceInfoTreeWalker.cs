using DORLATO.Dashboard.Core.BusinessEntities;
using System.Collections.Generic;

/// <summary>
/// Walks the children of a device, depth first.
/// </summary>
sealed internal class DeviceInfoTreeWalker
{
    /// <summary>Enumerates all descendants of a device.</summary>
    /// <param name="device">The device.</param>
    /// <param name="devices">The devices.</param>
    /// <returns></returns>
    internal IEnumerable<DeviceInfo> GetDescendants(DeviceInfo device, Dictionary<uint, DeviceInfo> devices)
    {
        DeviceInfo child;

        // A child id missing from the dictionary ends the walk at that level without error.
        if (device.FirstChild.HasValue && devices.TryGetValue(device.FirstChild.Value, out child))
        {
            do
            {
                // Pre-order: each child is yielded before its own descendants, then its next
                // sibling follows.
                yield return child;

                if (child.FirstChild.HasValue)
                {
                    foreach (var item in GetDescendants(child, devices))
                    {
                        yield return item;
                    }
                }
            } while (child.NextSibling.HasValue && devices.TryGetValue(child.NextSibling.Value, out child));
        }
    }
}
