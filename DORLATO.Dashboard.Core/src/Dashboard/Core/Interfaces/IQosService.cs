/*
 * Declares a quality-of-service calculation that returns a nullable double, and a PageDownloaded
 * event carrying calculation data. It also covers making a URI use Wifi, through a settable
 * IRoutingHelper.
 */
using System;
using DORLATO.Dashboard.Core.EventArguments;
using DORLATO.DashBoard.Core.EventArguments;

namespace DORLATO.Dashboard.Core.Interfaces
{
    public interface IQosService
    {
        IRoutingHelper RoutingHelper { get; set; }
        bool UsePing { get; set; }
        event EventHandler<QosCalculationEventArgs> PageDownloaded;
        double? CalculateQos();
        bool MakeUrlUseWifi(Uri uri);
        void RemoveWifiUrls();
    }
}
