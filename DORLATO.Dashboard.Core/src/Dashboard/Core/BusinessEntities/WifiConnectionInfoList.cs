/*
 * Collection of WifiConnectionInfo items that can also be looked up by Ssid, built on
 * KeyedCollection.
 */
using System.Collections.ObjectModel;
using System.Xml.Serialization;
using DORLATO.Dashboard.Core.Common;
using System.Diagnostics.CodeAnalysis;

namespace DORLATO.Dashboard.Core.BusinessEntities
{
    #region WifiConnectionInfoList

    public class WifiConnectionInfoList : KeyedCollection<string, WifiConnectionInfo>
    {
        protected override string GetKeyForItem(WifiConnectionInfo item)
        {
            // The key uses the default string comparer, so lookups are case-sensitive even though
            // WifiConnectionInfo.Equals ignores case, and adding a second item with the same Ssid
            // throws ArgumentException.
            return item.Ssid;
        }
    }

    #endregion WifiConnectionInfoList
}
