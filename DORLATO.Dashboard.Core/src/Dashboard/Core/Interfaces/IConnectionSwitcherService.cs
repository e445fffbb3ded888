/*
 * Connection switching under a SwitcherMode. It holds switch parameters for each direction and the
 * current ones, and counts rejected popups. It raises events around QoS calculation, preparation,
 * switching, and the acceptance or refusal of a switch.
 */
using System;
using DORLATO.Dashboard.Core.BusinessEntities;
using DORLATO.Dashboard.Core.Common;
using DORLATO.Dashboard.Core.EventArguments;
using DORLATO.DashBoard.Core.BusinessEntities;
using DORLATO.DashBoard.Core.EventArguments;
using SwitcherMode = DORLATO.Dashboard.Core.BusinessEntities.SwitcherMode;
using SwitchType = DORLATO.Dashboard.Core.BusinessEntities.SwitchType;

namespace DORLATO.Dashboard.Core.Interfaces
{
    public interface IConnectionSwitcherService : IService
    {
        SwitcherMode Mode { get; set; }

        bool WasCanceled { get; }

        int RejectedPopupCount { get; set; }

        SwitchParams SwitchTo3GParams { get; }
        SwitchParams SwitchToWifiParams { get; }
        SwitchParams CurrentParams { get; }


        ITaskManager TaskManager { get; set; }

        event EventHandler<QosCalculationEventArgs> QosCalculated;
        event EventHandler<PreparingSwitchEventArgs> PreparingSwitch;
        /// <summary>
        /// Switching, SwitchAccepted and SwitchRefused carry the SwitchType in cancel-style args.
        /// </summary>
        event EventHandler<CancelElementEventArgs<SwitchType>> Switching;
        event EventHandler<CancelElementEventArgs<SwitchType>> SwitchAccepted;
        event EventHandler<CancelElementEventArgs<SwitchType>> SwitchRefused;
        event EventHandler SwitchModeChanged;

        IDongleService DongleService { get; set; }
        IQosService QosService { get; set; }

        /// <summary>
        /// Initialize and StartAndRefresh are separate calls; StartAndRefresh takes the refresh
        /// delay as a TimeSpan.
        /// </summary>
        void Initialize();
        void StartAndRefresh(TimeSpan refreshDelay);

        void Pause();
        void Resume();
        void Refresh();

        bool CanSwitch();
        void OnSwitchAccepted();
        void OnSwitchRefused();

        /// <summary>
        /// ExecuteOnce takes a Procedure, the void delegate from Common.
        /// </summary>
        void ExecuteOnce(Procedure action);
    }
}
