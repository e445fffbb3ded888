/*
 * Drives a SIM-bearing device through a port. A caller acquires a port by name, issues commands
 * for PIN handling, registration, operator selection, SMS storage and sending, phonebook contacts
 * and network information, and frees the port when done. Events report command execution, password
 * needs and failures, SIM readiness, lock and errors, SMS arrival and PIN edits. The
 * RunLockedCommandsSet overloads run a caller's function or procedure as one group inside a lock,
 * optionally with a timeout.
 */
using System;
using System.Collections.Generic;
using DORLATO.DashBoard.Core.BusinessEntities;
using CompositeDevice = DORLATO.Dashboard.Core.BusinessEntities.CompositeDevice;
using DORLATO.DashBoard.Core.BusinessEntities.Installation;
using DORLATO.DashBoard.Core.EventArguments;
using DORLATO.DashBoard.Core.Exceptions;

namespace DORLATO.DashBoard.Core.Interfaces
{
    public interface ISimHelper : IDisposable
    {
        SimContext SimContext { get; }

        SimGeneralInfo CurrentInfo { get; }

        SimRepository CurrentRepository { get; set; }

        CompositeDevice CompositeDevice { get; set; }

        #region Events

        event EventHandler CommandExecuting;

        event EventHandler CommandExecuted;

        event EventHandler<PasswordNeededEventArgs> PasswordNeeded;

        event EventHandler<PasswordNeededEventArgs> PasswordFailed;


        event EventHandler RegistrationNotification;

        event EventHandler IsImsiReady;
        event EventHandler SimReady;
        event EventHandler SimLocked;

        event EventHandler SmsArrived;
        /// <summary>
        /// SMS send outcomes use settable Procedure properties rather than events, so each holds
        /// the one delegate last assigned.
        /// </summary>
        Procedure SmsSent { get; set; }
        Procedure SmsUnSent { get; set; }

        event EventHandler<ElementEventArgs<Exception>> SimError;

        event EventHandler<ElementEventArgs<PinAction>> PinEdited;

        #endregion

        #region Properties
        
        bool IsReady { get; }
        
        bool IsLocked { get; }
        
        bool SupportsManualOperators { get; }
        #endregion

        void SetPinActivation(bool isActivated, string pin);

        void AcquirePort(String portName);

        void FreePort();

        bool Register();

        bool DeactivateContext();


        /// <summary>
        /// Returns the PIN and the PIN state through out parameters, alongside a bool result.
        /// </summary>
        bool EnterPinIfNeeded(out string pin, out PinInfo pinState);

        void FullFunctionality();


        bool InitOperatorSelection();


        bool VerboseErrors();

        /// <summary>
        /// Spécifie le mode d'affichage du caractère enregistré dans la SIM ver l'utilisateur.
        /// </summary>
        void NoEcho();

        bool NotifyRegistrationChanges();

        bool InitializeMessagesStore();

        bool NotifySmsArrival();

        void ReadDeviceInfo();

        void UpdateAccessTechnology();

        IList<NetworkOperator> GetOperators();

        void SetManualOperator(NetworkOperator networkOperator);

        #region SMS

        IEnumerable<string> GetUnreadMemories();

        IEnumerable<string> ReadAllSms(string memory);

        bool DeleteSms(int index);

        /// <summary>
        /// Takes an already encoded PDU string and its length and returns a string result.
        /// </summary>
        string SendSms(string pdu, int pduLength);

        #endregion
                
        string ExecuteSimpleCommand(string cmd);

        bool SetPacketDomain();



        RegistrationState GetRegistrationState();

        /// <summary>
        /// Writes into the passed RasNetworkInformation object instead of returning a new one.
        /// </summary>
        void FillNetworkInformation(RasNetworkInformation rasNetworkInformation);

        PinInfo GetPinState();

        void ChangePin(string oldPin, string newPin);

        bool UnlockPin(string puk, string newPin);

        /// <summary>
        /// The generic overloads return the function's result; the TimeSpan overloads add a
        /// timeout, while the others take none.
        /// </summary>
        R RunLockedCommandsSet<R>(Function<R> function);

        R RunLockedCommandsSet<R>(TimeSpan timeout, Function<R> function);

        void RunLockedCommandsSet(Procedure procedure);

        void RunLockedCommandsSet(TimeSpan timeout, Procedure procedure);

        void Call(string p);

        void SelectMemory(PhonebookMemory memory);

        IEnumerable<PhoneContact> GetContacts(PhonebookMemory memory);

        void Update(PhoneContact contact, PhonebookMemory memory);

        void Remove(PhoneContact contact);
        string GetPrincipalMemoryName();
        SmsNumber GetCenterNumber();

        string GetOwnerOperatorId();
    }
}
