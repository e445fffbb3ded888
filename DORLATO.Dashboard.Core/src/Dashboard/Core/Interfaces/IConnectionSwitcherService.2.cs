/*
 * Service that proposes switching between 3G and Wi-Fi: its Mode, its parameters for each
 * direction and its dependencies are settable, and it reports QoS calculations and each switch,
 * accepted or refused, through events.
 */
using System;
using DORLATO.DashBoard.Core.BusinessEntities;
using DORLATO.DashBoard.Core.EventArguments;

namespace DORLATO.DashBoard.Core.Interfaces
{
    public interface IConnectionSwitcherService : IService
    {
        event EventHandler<QosCalculationEventArgs> QosCalculated;

        event EventHandler<SwitchEventArgs> Switching;

        event EventHandler<SwitchEventArgs> SwitchAccepted;

        event EventHandler<SwitchEventArgs> SwitchRefused;

        bool IsActive { get; }

        SwitcherMode Mode { get; set; }

        SwitchParams SwitchTo3GParams { get; set; }

        SwitchParams SwitchToWifiParams { get; set; }

        /// <summary>
        /// Read-only, unlike SwitchTo3GParams and SwitchToWifiParams, which callers set.
        /// </summary>
        SwitchParams CurrentParams { get; }

        ITaskManager TaskManager { get; set; }

        IConnection3GService Connection3GService { get; set; }

        IQosService QosService { get; set; }

        /// <summary>
        /// Start takes a TimeSpan delay; Pause, Resume and Refresh control the switcher afterwards.
        /// </summary>
        void Start(TimeSpan delay);

        void Pause();

        void Resume();

        void Refresh();
    }
}
