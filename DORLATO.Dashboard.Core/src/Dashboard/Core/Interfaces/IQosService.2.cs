using System;
using DORLATO.DashBoard.Core.EventArguments;

namespace DORLATO.DashBoard.Core.Interfaces
{
    /// <summary>
    /// Allows you to retrieve information about the Virtual Network traffic state.
    /// </summary>
    public interface IQosService
    {
        /// <summary>
        /// Used by MakeUrlUseWifi to send traffic for a given host over Wi-Fi.
        /// </summary>
        IRoutingHelper RoutingHelper { get; set; }

        /// <summary>
        /// When set, measurement uses ping instead of a page download.
        /// </summary>
        bool UsePing { get; set; }

        /// <summary>
        /// Occurs when the QOS has finished to download a page
        /// and knows the downdloading speed.
        /// </summary>
        event EventHandler<QosCalculationEventArgs> PageDownloaded;

        /// <summary>
        /// Returns null when no measurement could be made.
        /// </summary>
        double? CalculateQos();

        /// <summary>
        /// Assign a wifi link to an Uri.
        /// </summary>
        /// <param name="uri"></param>
        /// <returns></returns>
        bool MakeUrlUseWifi(Uri uri);
        
        
        /// <summary>
        /// Removes the routes added by MakeUrlUseWifi.
        /// </summary>
        void RemoveWifiUrls();
    }
}
