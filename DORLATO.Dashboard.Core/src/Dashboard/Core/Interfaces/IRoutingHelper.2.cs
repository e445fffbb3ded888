using System.Net;
using DORLATO.DashBoard.Core.BusinessEntities;

namespace DORLATO.DashBoard.Core.Interfaces
{
    /// <summary>
    /// Chooses whether traffic to each address goes over Wi-Fi or 3G.
    /// </summary>
    public interface IRoutingHelper
    {
        /// <summary>
        /// True once SetWifi has supplied a Wi-Fi connection.
        /// </summary>
        bool IsWifiReady { get; }

        /// <summary>
        /// Used to initialize RoutingHelper at start and BEFORE authentication,
        /// for this reason, it differs from <see cref="SetWifi"/>.
        /// </summary>
        /// <param name="rasEntryName">Name of the ras entry.</param>
        void SetRas(string rasEntryName);

        /// <summary>
        /// Used to initialize RoutingHelper at start and AFTER authentication,
        /// for this reason, it differs from <see cref="SetRas"/>.
        /// </summary>
        /// <param name="connection">The connection.</param>
        void SetWifi(WifiConnection connection);
        
        /// <summary>
        /// Changes the default routes when 3G is up or not.
        /// </summary>
        void ChangeDefaultRoutes();

        /// <summary>
        /// Removes all routes loaded in configuration file.
        /// </summary>
        void MakeAllAutomatic();

        /// <summary>
        /// Does the next best route uses Wifi.
        /// </summary>
        /// <param name="ip">The ip.</param>
        /// <returns></returns>
        bool IsBestRouteUseWifi(IPAddress ip);

        /// <summary>
        /// Adds a route to address using Wifi.
        /// </summary>
        /// <param name="ip">The ip.</param>
        void SetWifiRoute(IPAddress ip);

        /// <summary>
        /// Remove a route to a specific address using Wifi.
        /// </summary>
        /// <param name="ip">The ip.</param>
        void RemoveWifiRoute(IPAddress ip);
        
        /// <summary>
        /// Does the next best route uses 3G.
        /// </summary>
        /// <param name="ip">The ip.</param>
        /// <returns></returns>
        bool IsBestRouteUse3G(IPAddress ip);

        /// <summary>
        /// Adds a route to address using 3G.
        /// </summary>
        /// <param name="ip">The ip.</param>
        void Set3GRoute(IPAddress ip);
        /// <summary>
        /// Gets the WiFi info.
        /// </summary>
        ConnectionStats GetWifiStats();
    }
}
