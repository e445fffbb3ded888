/*
 * Groups the SIM helper with the services built on it (SMS store, network information,
 * repositories and contacts) around one device. It exposes PIN, readiness, lock, error-overflow
 * and APN proposal events and offers connect, disconnect, stop and operator listing.
 */
using System;
using System.Collections.Generic;
using DORLATO.DashBoard.Core.BusinessEntities;
using CompositeDevice = DORLATO.Dashboard.Core.BusinessEntities.CompositeDevice;
using DORLATO.DashBoard.Core.EventArguments;

namespace DORLATO.DashBoard.Core.Interfaces
{
    /// <summary>
    /// Declares its own Stop alongside IDisposable.Dispose instead of deriving from IService.
    /// </summary>
    public interface ISimService : IDisposable
    {
        ISimHelper SimHelper { get; }

        bool IsSimReady { get; }

        CompositeDevice DeviceInfo { get; }

        ISmsStoreService SmsStoreService { get; }
                
        IRasNetworkInfoService RasNetworkInfoService { get; }

        ISimRepositoriesService SimRepositoriesService { get; }

        IPhoneContactsService PhoneContactsService { get; }

        event EventHandler<ElementEventArgs<PinAction>> PinEdited;

        void SetDeviceInfo(CompositeDevice value, bool forceChange);

        #region Events
        event EventHandler<PasswordNeededEventArgs> PasswordNeeded;

        event EventHandler<PasswordNeededEventArgs> PasswordFailed;

        event EventHandler SimReady;

        event EventHandler SimLocked;

        event EventHandler SimErrorsOverflow;

        event EventHandler<ApnProposedEventArgs> ApnProposed;

        #endregion

        void Initialize();

        bool Connect();

        bool Disconnect();

        void Stop();

        IList<NetworkOperator> GetOperators();
    }
}
