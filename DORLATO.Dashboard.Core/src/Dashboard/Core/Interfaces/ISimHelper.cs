/*
 * Presents a SIM device as state flags and a command surface: port handling, PIN entry and
 * changes, registration and operator selection, SMS storage and sending, phonebook contacts and a
 * Wifi access switch. Its events report command execution, password requests and failures, SIM
 * state changes, arriving SMS and errors. SmsSent and SmsUnSent are settable Procedure callbacks,
 * not events. It is IDisposable, and RunLockedCommandsSet groups calls under a lock with an
 * optional timeout.
 */
using System;
using System.Collections.Generic;
using DORLATO.Dashboard.Core.BusinessEntities;
using DORLATO.Dashboard.Core.Common;
using DORLATO.Dashboard.Core.EventArguments;
using DORLATO.Dashboard.Core.Interfaces.MobileApiHelpers;
using DORLATO.DashBoard.Core.BusinessEntities;
using DORLATO.DashBoard.Core.EventArguments;
using SmsNumber = DORLATO.Dashboard.Core.BusinessEntities.SmsNumber;
using SmsContainer = DORLATO.Dashboard.Core.BusinessEntities.SmsContainer;
using Sms = DORLATO.Dashboard.Core.BusinessEntities.Sms;
using SimRepository = DORLATO.Dashboard.Core.BusinessEntities.SimRepository;
using SimGeneralInfo = DORLATO.Dashboard.Core.BusinessEntities.SimGeneralInfo;
using SimContext = DORLATO.Dashboard.Core.BusinessEntities.SimContext;
using PinInfo = DORLATO.Dashboard.Core.BusinessEntities.PinInfo;
using PhonebookMemory = DORLATO.Dashboard.Core.BusinessEntities.PhonebookMemory;
using PhoneContact = DORLATO.Dashboard.Core.BusinessEntities.PhoneContact;
using NetworkOperator = DORLATO.Dashboard.Core.BusinessEntities.NetworkOperator;

namespace DORLATO.Dashboard.Core.Interfaces
{
    public interface ISimHelper : IDisposable
    {
        SimContext SimContext { get; }
        SimGeneralInfo CurrentInfo { get; }
        SimRepository CurrentRepository { get; set; }
        CompositeDevice CompositeDevice { get; set; }
        IATSimHelper ATCommandsHelper { get; }
        /// <summary>
        /// These three read-only flags share their names with the SimReady, SimLocked and SimIdle
        /// events below.
        /// </summary>
        bool IsReady { get; }
        bool IsLocked { get; }
        bool IsIdle { get; }
        bool SupportsManualOperators { get; }
        bool SupportsPhonebook { get; }
        bool SupportsWifiAccess { get; }
        bool IsOverWifiAccess { get; }
        bool CanSaveAuthenticationCredentials { get; }

        bool SetPinActivation(bool isActivated, string pin);
        void CheckCommandsHelpers();
        /// <summary>
        /// This AcquirePort takes only a port name, while ISimCommandsExecutor's version also takes
        /// a CompositeDevice, which this interface holds as a settable property.
        /// </summary>
        ActionStatus AcquirePort(string portName);
        void SuspendPort();
        void FreePort();
        bool Register();
        bool DeactivateContext();
        EnterPinResult EnterPinIfNeeded();
        void FullFunctionality();
        bool InitOperatorSelection();
        bool VerboseErrors();
        void NoEcho();
        bool NotifyRegistrationChanges();
        bool InitializeMessagesStore();
        bool NotifySmsArrival();
        void WakeUp();
        void ReadDeviceInfo();
        /// <summary>
        /// The return type is nullable, so callers check for null before use.
        /// </summary>
        BatteryInfo? GetBatteryInfo();
        void UpdateAccessTechnology();
        IList<NetworkOperator> GetGroupedOperators();
        IList<NetworkOperator> GetFlatOperators();
        void SetManualOperator(NetworkOperator networkOperator);

        event EventHandler CommandExecuting;
        event EventHandler CommandExecuted;
        event EventHandler<PasswordNeededEventArgs> PasswordNeeded;
        event EventHandler<PasswordNeededEventArgs> PasswordFailed;
        event EventHandler RegistrationNotification;
        event EventHandler IsImsiReady;
        event EventHandler SimReady;
        event EventHandler SimLocked;
        event EventHandler SimIdle;
        event EventHandler<ElementEventArgs<SmsContainerPosition>> SmsArrived;
        event EventHandler PortClosed;
        event EventHandler<ElementEventArgs<Exception>> SimError;
        event EventHandler<ElementEventArgs<PinAction>> PinEdited;
        event EventHandler DeviceNeedsReload;

        /// <summary>
        /// These are single settable delegates, so assigning one replaces the earlier handler
        /// instead of adding to it, as an event would.
        /// </summary>
        Procedure SmsSent { get; set; }
        Procedure SmsUnSent { get; set; }
        IList<string> GetSmsStorages();
        SmsStorages GetSmsStoragesInfo();
        SmsStorage SelectSmsStorage(string name);
        IList<SmsContainer> ReadAllSms();
        bool CanReadSingleSms();
        SmsContainer ReadSms(int index);
        bool DeleteSms(int index);
        void SendPduSms(string pdu, int pduContentLength);
        void SendPlainTextSms(Sms sms);

        bool CanExecute();
        string ExecuteSimpleCommand(string cmd);
        void HandlePendingContent();
        bool SetPacketDomain();
        RegistrationState GetRegistrationState();
        void FillNetworkInformation(MobileNetworkInformation rasNetworkInformation);
        PinInfo GetPinState();
        bool ChangePin(string oldPin, string newPin);
        bool UnlockPin(string puk, string newPin);
        /// <summary>
        /// These are the same four overloads as ISimCommandsExecutor's RunLockedCommandsSet: with
        /// or without a timeout, and returning a result or not.
        /// </summary>
        TResult RunLockedCommandsSet<TResult>(Function<TResult> function);
        TResult RunLockedCommandsSet<TResult>(TimeSpan timeout, Function<TResult> function);
        void RunLockedCommandsSet(Procedure procedure);
        void RunLockedCommandsSet(TimeSpan timeout, Procedure procedure);
        void Call(string p);
        void SelectMemory(PhonebookMemory memory);
        void InitializePhonebookEncodings(bool allowUcs2);
        void SelectContactsNextEncoding();
        IEnumerable<PhoneContact> GetContacts(PhonebookMemory memory);
        void Update(PhoneContact contact, PhonebookMemory memory);
        void Remove(PhoneContact contact);
        string GetPrincipalMemoryName();
        SmsNumber GetCenterNumber();

        /// <summary>
        /// SetWifiAccessActivation reports success as a bool; IsWifiAccessActivated reads the same
        /// switch back.
        /// </summary>
        bool IsWifiAccessActivated();
        bool SetWifiAccessActivation(bool enabled);
    }
}
