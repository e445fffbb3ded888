/*
 * Works with a dongle's SIM at service level: SetDongle assigns the CompositeDevice, and a
 * settable SimHelper and child services for SMS, MSISDN, network info, repositories and contacts
 * hang off it. Its events reuse several ISimHelper event names and argument types, and add
 * initializing, error-overflow and APN-proposal notices. Initialize, Connect, Disconnect, Suspend
 * and Stop drive its lifecycle.
 */
using System;
using System.Collections.Generic;
using DORLATO.Dashboard.Core.BusinessEntities;
using DORLATO.Dashboard.Core.BusinessEntities.RemoteConfiguration;
using DORLATO.Dashboard.Core.EventArguments;
using DORLATO.DashBoard.Core.BusinessEntities;
using DORLATO.DashBoard.Core.EventArguments;
using NetworkOperator = DORLATO.Dashboard.Core.BusinessEntities.NetworkOperator;

namespace DORLATO.Dashboard.Core.Interfaces
{
    /// <summary>
    /// Interface defining the basic functionnalities used to define a SimHandle.
    /// </summary>
    public interface ISimService : IDisposable
    {
        ISimHelper SimHelper { get; set; }
        bool IsSimReady { get; }
        CompositeDevice Dongle { get; }
        ISmsStoreService SmsStoreService { get; set; }
        IMsisdnService MsisdnService { get; set; }
        IMobileNetworkInfoService MobileNetworkInfoService { get; set; }
        ISimRepositoriesService SimRepositoriesService { get; set; }
        IPhoneContactsService PhoneContactsService { get; set; }
        ITaskManager TaskManager { get; set; }

        /// <summary>
        /// Dongle has no setter, so this method is the interface's only way to change it;
        /// forceChange is passed along with the new device.
        /// </summary>
        void SetDongle(CompositeDevice value, bool forceChange);

        event EventHandler<ElementEventArgs<PinAction>> PinEdited;
        event EventHandler<PasswordNeededEventArgs> PasswordNeeded;
        event EventHandler<PasswordNeededEventArgs> PasswordFailed;
        event EventHandler InitializingATDevice;
        event EventHandler SimReady;
        event EventHandler SimLocked;
        event EventHandler PortClosed;
        event EventHandler SimErrorsOverflow;
        event EventHandler DeviceNeedsReload;
        event EventHandler<ElementEventArgs<AccessPointConfiguration>> ApnProposed;

        void Initialize();
        bool Connect();
        bool Disconnect();
        void Suspend();
        void Stop();
        IList<NetworkOperator> GetOperators();
    }
}
