using System.Collections.Generic;
using System.Net.NetworkInformation;
using DORLATO.Dashboard.Core;
using DORLATO.Dashboard.Core.BusinessEntities;
using DORLATO.Dashboard.Service.Router.Properties;
namespace DORLATO.Dashboard.Service.Router
{
	/// <summary>
	/// Orders interfaces so that a positive result means the first one is better, by preferred type
	/// and then by speed.
	/// </summary>
	internal class NetworkInterfaceComparer : IComparer<NetworkInterface>
	{
		public IList<ExNetworkInterfaceType> TypesPreferences { get; set; }

		public NetworkInterfaceComparer()
		{
			TypesPreferences = RoutesSettings.Default.NetworkPreferences;
		}

		public int Compare(NetworkInterface first, NetworkInterface second)
		{
			// Comparison
			// 1 = first is better
            // 0 = both are equal
            // -1 = second is better
            if (ReferenceEquals(first, second)) return 0;
            // Null sorts below any interface, so it never wins a comparison.
            if (first == null) return int.MinValue;
            if (second == null) return int.MaxValue;

            // Compare first according to preferences
            if (TypesPreferences != null)
            {
	            var typeIndexOfFirst = TypesPreferences.IndexOf((ExNetworkInterfaceType)first.NetworkInterfaceType);
	            var typeIndexOfSecond = TypesPreferences.IndexOf((ExNetworkInterfaceType)second.NetworkInterfaceType);
	            // If first type has index greater than -1, that means it is mentioned in Preferences. If
	            // its index is lower than the second's, or the second is not mentioned - first is better (1)
	            if (typeIndexOfFirst != -1 && (typeIndexOfSecond == -1 || typeIndexOfFirst < typeIndexOfSecond))
	            {
		            return 1;
	            }
	            // Compare second to type if the second one is preferred. If second has better index than the
	            // first, or the first is not mentioned, the second is better (-1)
	            if (typeIndexOfSecond != -1 && (typeIndexOfFirst == -1 || typeIndexOfFirst > typeIndexOfSecond))
	            {
		            return -1;
	            }
            }

            // No opinion here - simple check of interfaces speed
        	return first.Speed.CompareTo(second.Speed);
		}
	}
}
