/*
 * Service for the 3G connection: it holds a default composite device, exposes the SIM, RAS and
 * phone services and a task manager, connects and disconnects, and reports state through events.
 */
using System;
using DORLATO.DashBoard.Core.BusinessEntities;
using CompositeDevice = DORLATO.Dashboard.Core.BusinessEntities.CompositeDevice;
using DORLATO.DashBoard.Core.EventArguments;

namespace DORLATO.DashBoard.Core.Interfaces
{
    public interface IConnection3GService : IService
    {
        ITaskManager TaskManager { get; }

        /// <summary>
        /// The alias points CompositeDevice at the DORLATO.Dashboard namespace, whose casing
        /// differs from this file's DashBoard namespace.
        /// </summary>
        CompositeDevice DefaultDevice { get; }

        bool IsSimReady { get; }

        IRasService RasService { get; }

        ISimService SimService { get; }

        IPhoneService PhoneService { get; }

        event EventHandler DefaultDeviceChanged;

        event EventHandler<ConnectionStateEventArgs> ConnectionStateChanged;

        /// <summary>
        /// Connected and Disconnected are plain events beside ConnectionStateChanged, which carries
        /// ConnectionStateEventArgs.
        /// </summary>
        event EventHandler Connected;

        event EventHandler Disconnected;

        event EventHandler DeviceReloadOverflow;

        void Initialize();

        void SetDefaultDevice(CompositeDevice device, bool forceChange);

        void Connect();

        void Disconnect();

        ConnectionState GetConnectionState();
    }
}
