/*
 * Declares a check for whether a composite device duplicates one in a string-keyed device
 * dictionary.
 */
namespace DORLATO.Dashboard.Library
{
    internal interface IDuplicateDeviceFilter
    {
        bool IsDuplicateDevice(DORLATO.Dashboard.Core.BusinessEntities.CompositeDevice CompositeDevice, System.Collections.Generic.Dictionary<string, DORLATO.Dashboard.Core.BusinessEntities.CompositeDevice> DeviceList);
    }
}
