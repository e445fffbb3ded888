/*
 * Runs the generic AT plug-in's SIM jobs against a Python modem program reached through the port
 * it prints on start. The constructor builds the chain first: it takes the plug-in service from
 * the operator tests, points the core factory at a temporary configuration folder and at proxy
 * factories that return the real plug-in listener and selector, starts the modem, and describes it
 * as a composite device. Each test then queues its PINs and hands the device to the SIM service
 * through BringUp before it queries the SIM helper. Dispose detaches the device, ends the modem
 * process and deletes the folder.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;
using DORLATO.Dashboard.Core.BusinessEntities;
using DORLATO.Dashboard.Core.EventArguments;
using DORLATO.Dashboard.Core.Interfaces;
using DORLATO.Dashboard.Core.Interfaces.MobileApiHelpers;
using DORLATO.Dashboard.Interop;
using DORLATO.Dashboard.Library;
using DORLATO.Dashboard.Library.Helpers;
using DORLATO.Dashboard.Library.Properties;
using DORLATO.Dashboard.Settings.ApplicationScope;
using Xunit;
using DeviceType = DORLATO.DashBoard.Core.BusinessEntities.DeviceType;
using Factory = DORLATO.DashBoard.Core.Factory;
using NetworkSelectionStatus = DORLATO.DashBoard.Core.BusinessEntities.NetworkSelectionStatus;
using RegistrationState = DORLATO.DashBoard.Core.BusinessEntities.RegistrationState;

namespace Dashboard.Tests
{
    /// <summary>
    /// The device jobs of the generic AT plug-in (018), loaded from out/app/Plugins/ by the plug-in
    /// service, against the modem stand-in of stubs/atmodem on a pseudo-terminal: the SIM helper of
    /// the Library chooses the plug-in's AT helper for the simulated device, and the SIM service
    /// brings the device up (PIN, device information, registration, messages).
    /// </summary>
    public sealed class GenericModemPluginTests : IDisposable
    {
        /// <summary>
        /// The modem's own number. Messages sent to it come back as received messages, which the
        /// read-back checks compare without the leading plus.
        /// </summary>
        private const string OwnNumber = "+33612345678";

        private readonly string _directory;
        private readonly Process _modem;
        private readonly CompositeDevice _device;
        private readonly SimHelper _sim;
        private readonly SimService _simService;
        /// <summary>
        /// PINs waiting to be given to the SIM service, oldest first. PasswordNeeded takes from the
        /// front and answers null once the list is empty.
        /// </summary>
        private readonly List<string> _pins = new List<string>();
        /// <summary>
        /// One AT+CPINR answer for each PasswordFailed event. The list stays empty as long as no
        /// PIN attempt has failed.
        /// </summary>
        private readonly List<string> _countsAfterFailure = new List<string>();

        public GenericModemPluginTests()
        {
            // The loader takes each assembly once for the process: the plug-ins of out/app/Plugins/
            // are those of the plug-in service that the operator tests start, as they set it up.
            PluginService plugins;
            // The operator tests fixture is disposed straight away. Only the reference to its
            // plug-in service is kept past this block.
            using (new OperatorServicesTests())
            {
                plugins = OperatorServicesTests.Application.Get().Plugins;
            }

            // A new folder for each test instance, used for both configuration paths and deleted
            // in Dispose.
            _directory = Path.Combine(Path.GetTempPath(), "dashboard-modem-" + Guid.NewGuid().ToString("N"));
            Factory.Instance.LocalUserConfigurationPath = _directory;
            Factory.Instance.AllUsersConfigurationPath = _directory;
            Factory.Instance.Lists = new DORLATO.Dashboard.Core.ListsFactory();
            Factory.Instance.SpecificHelpers = new DORLATO.Dashboard.Helpers.Specific.SpecificHelpersFactory();
            // Each call on this proxy is answered by the name of the factory method. Any method
            // not listed here returns null.
            Factory.Instance.Helpers = new Fake<IHelpersFactory>(name =>
                name == "CreateLockHelper" ? new LockHelper { DefaultTimeout = TimeSpan.FromMinutes(1) }
                : name == "CreateTaskManager" ? new TaskManager(null)
                : name == "CreateActionsLoop" ? new ActionsLoop()
                : name == "CreateOverflowHandler" ? (object)new SignalThrottle() : null).Object;
            var numbers = new PhoneNumberFormatter { InternationalCode = "33" };
            // Sets the static PhoneNumberHelper property through reflection, since the target is
            // null. Its country code 33 is what turns "0622222222" into "33622222222" in the
            // contacts test.
            typeof(SmsNumber).GetProperty("PhoneNumberHelper").SetValue(null, numbers, null);

            // The SIM helpers' selector and listener, as LibraryFactory creates them.
            Factory.Instance.Library = new Fake<ILibraryFactory>(name =>
            {
                // The listener is attached to the plug-in service taken above. Every other call
                // builds a new SIM helpers selector, but only "CreatePluginsSelector" gets it
                // back; any other name gets null.
                if (name == "CreatePluginsListener")
                {
                    var listener = new PluginsListener<IATSimHelper>();
                    listener.SetPluginsService(plugins);
                    return listener;
                }
                var selector = new PluginsSelector<CompositeDevice, IATSimHelper>();
                selector.SetGroupName(PluginsGroups.Default.SimHelpers);
                return name == "CreatePluginsSelector" ? selector : null;
            }).Object;

            // The path is quoted so the script is still found when the output directory contains
            // spaces. Standard input is redirected so that Dispose can close it.
            _modem = Process.Start(new ProcessStartInfo("python3", "\"" + Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "atmodem.py") + "\"")
            {
                UseShellExecute = false,
                RedirectStandardInput = true,
                RedirectStandardOutput = true,
            });
            // ReadLine blocks until the modem prints its port. The port has to be known before the
            // device's interactive port entry is built.
            string port = _modem.StandardOutput.ReadLine();

            // The simulated device of the user settings, built as the client's SimulatedDeviceHelper does.
            var settings = new UserSettings { IsSimulatedDevice = true, InteractivePort = port, ModemFriendlyName = "Simulated modem" };
            // Parent = 1 in both child entries matches this composite's Id. The first child
            // carries the friendly name and the second the interactive port. Validate runs once
            // both are added.
            _device = new CompositeDevice { Id = 1, VendorId = "SIMULATED", IsVirtual = true };
            _device.Devices.Add(new DeviceInfo { Id = settings.ModemFriendlyName, Parent = 1, FriendlyName = settings.ModemFriendlyName, RegValue = settings.ModemFriendlyName, Type = DeviceType.BetType1 });
            _device.Devices.Add(new DeviceInfo { Id = settings.InteractivePort, Parent = 1, RegValue = settings.InteractivePort, Type = DeviceType.BetType3 });
            _device.Validate();

            _sim = new SimHelper();
            _simService = new SimService { SimHelper = _sim };
            // An empty string from the queue is still passed as the password. Null is given only
            // when nothing is left to take.
            _simService.PasswordNeeded += (s, e) => e.Password = _pins.Count > 0 ? Take(_pins) : null;
            // The remaining-attempts line is read back from the modem at the moment of each
            // failure.
            _simService.PasswordFailed += (s, e) => _countsAfterFailure.Add(_sim.ExecuteSimpleCommand("AT+CPINR"));
        }

        /// <summary>
        /// Brings the device up, giving the PINs in turn when the SIM asks for one.
        /// </summary>
        private void BringUp(params string[] pins)
        {
            // The PINs are queued before SetDongle, so that any PIN request raised during bring-up
            // finds them.
            _pins.AddRange(pins);
            _simService.SetDongle(_device, true);
        }

        public void Dispose()
        {
            // The device is detached while the modem process is still running.
            _simService.SetDongle(null, true);
            _modem.StandardInput.Close();
            // The process gets 5000 ms to exit after its input closes and is killed if it has not.
            if (!_modem.WaitForExit(5000))
            {
                _modem.Kill();
            }
            if (Directory.Exists(_directory))
            {
                Directory.Delete(_directory, true);
            }
        }

        [Fact]
        public void TheSimAndTheModemTellAboutThemselves()
        {
            BringUp("1234");

            // The full type name shows that the selector picked the generic plug-in's AT helper
            // for this device.
            Assert.Equal("DORLATO.Dashboard.Plugins.Mobile.Generic.CommandsHelpers.GenericATHelpers", _sim.ATCommandsHelper.GetType().FullName);
            Assert.Equal("208011234567890", _sim.CurrentInfo.Imsi);
            Assert.Equal("20801", _sim.CurrentInfo.OwnerOperator);
            Assert.Equal("8933011234567890123", _sim.CurrentInfo.Iccid);
            Assert.Equal("AT modem stand-in", _sim.CurrentInfo.Manufacturer);
        }

        [Fact]
        public void AnEmptyPinIsNotSentAndTheSimStaysLocked()
        {
            BringUp(string.Empty);

            Assert.False(_simService.IsSimReady);
            Assert.True(_sim.IsLocked);
            Assert.Equal(SimLockState.Pin, _sim.GetPinState().State);
            // "3,3" means no PIN attempt was used, so the empty PIN never reached the SIM.
            Assert.Contains("SIM PIN,3,3", _sim.ExecuteSimpleCommand("AT+CPINR"));

            // EnterPinIfNeeded raises PasswordNeeded again and now takes "1234". The empty failure
            // list confirms that no attempt failed.
            _pins.Add("1234");
            Assert.True(_sim.EnterPinIfNeeded().IsEntred);
            Assert.Empty(_countsAfterFailure);
        }

        [Fact]
        public void OperatorsAreListedAndOneIsSelected()
        {
            BringUp("1234");
            IList<NetworkOperator> operators = _sim.GetFlatOperators();
            // The codes come back in the modem's listing order: index 0 is the current network and
            // index 3 is forbidden.
            Assert.Equal(new[] { 20801, 20810, 20820, 20815 }, operators.Select(o => o.Code));
            Assert.Equal("Second Network", operators[1].Name);
            Assert.Equal(NetworkSelectionStatus.Current, operators[0].Status);
            Assert.Equal(NetworkSelectionStatus.Forbidden, operators[3].Status);

            // The second operator, 20810, is selected manually. The checks below expect Manual
            // mode, that operator code, and index 1 becoming the current operator.
            _sim.SetManualOperator(operators[1]);

            var network = new MobileNetworkInformation();
            _sim.FillNetworkInformation(network);
            Assert.Equal(RegistrationState.Registred, network.RegistrationState);
            // The location area and the cell of the registration, without their quotes.
            Assert.Equal("1A2B", network.Lac);
            Assert.Equal("0001C3D4", network.CellInfo);
            Assert.Equal(SwitcherMode.Manual, network.RegistrationMode);
            Assert.Equal(20810, network.OperatorCode);
            Assert.Equal(21, network.SignalQuality.Current);
            Assert.Equal(NetworkSelectionStatus.Current, _sim.GetFlatOperators()[1].Status);
        }

        [Fact]
        public void MessagesAreSentListedReadAndDeleted()
        {
            BringUp("1234");
            var arrived = new List<int>();
            _sim.SmsArrived += (s, e) => arrived.Add(e.Element.Index);
            var store = new SmsStoreHelper { SimHelper = _sim };
            var unsent = new List<Sms>();
            store.SmsUnsent += (s, e) => unsent.Add(e.Element);

            // Sent to the modem's own number, each comes back as a received message.
            Assert.Equal(SmsSentResult.Sent, store.SendSms(NewSms(OwnNumber, "first message")));
            Assert.Equal(SmsSentResult.Sent, store.SendSms(NewSms(OwnNumber, "second message")));
            // The arrivals are processed here and raise SmsArrived with storage indexes 1 and 2.
            _sim.HandlePendingContent();
            Assert.Equal(new[] { 1, 2 }, arrived);
            Assert.Equal("33689004000", _sim.GetCenterNumber().Number);

            IList<SmsContainer> all = _sim.ReadAllSms();
            Assert.Equal(new[] { "first message", "second message" }, all.Select(c => c.Sms.Message));
            Assert.All(all, c => Assert.Equal("33612345678", c.Sms.User.Number.TrimStart('+')));
            // Reading by the index that ReadAllSms gave returns the same message.
            Assert.Equal("second message", _sim.ReadSms(all[1].Index).Sms.Message);

            // After the first message is deleted, the listing holds only "second message".
            Assert.True(_sim.DeleteSms(all[0].Index));
            Assert.Equal(new[] { "second message" }, _sim.ReadAllSms().Select(c => c.Sms.Message));

            // A message without a recipient is refused by the modem and told as unsent.
            Sms nowhere = NewSms(string.Empty, "lost");
            // The empty recipient gives NotSent and raises SmsUnsent with the same Sms instance.
            // Nothing new is stored, so one message remains.
            Assert.Equal(SmsSentResult.NotSent, store.SendSms(nowhere));
            Assert.Same(nowhere, Assert.Single(unsent));
            Assert.Single(_sim.ReadAllSms());
        }

        [Fact]
        public void ContactsAreWrittenAndReadBack()
        {
            BringUp("1234");
            // Selecting the principal memory fills in its index range, which is 1 to 50 here.
            var memory = new PhonebookMemory { Name = _sim.GetPrincipalMemoryName() };
            _sim.SelectMemory(memory);
            Assert.Equal(1, memory.RangeStart);
            Assert.Equal(50, memory.RangeEnd);

            // Indexes 1 and 7 are written, so the read-back must keep the gap between them. Both
            // number forms come back as "33…", without a plus or a leading 0.
            _sim.Update(new PhoneContact { Index = 1, Name = "Alice", Number = "+33611111111" }, memory);
            _sim.Update(new PhoneContact { Index = 7, Name = "Bob", Number = "0622222222" }, memory);

            List<PhoneContact> contacts = _sim.GetContacts(memory).ToList();
            Assert.Equal(new[] { 1, 7 }, contacts.Select(c => c.Index));
            Assert.Equal(new[] { "Alice", "Bob" }, contacts.Select(c => c.Name));
            Assert.Equal(new[] { "33611111111", "33622222222" }, contacts.Select(c => c.Number));

            // Removal goes by the contact read back, which carries its index; only Bob is left
            // afterwards.
            _sim.Remove(contacts[0]);
            Assert.Equal("Bob", Assert.Single(_sim.GetContacts(memory)).Name);
        }

        private static Sms NewSms(string number, string text)
        {
            return new Sms { User = new SmsNumber { Number = number }, Message = text };
        }

        /// <summary>
        /// Removes the oldest entry and returns it. The list must not be empty, which the
        /// PasswordNeeded handler checks before calling.
        /// </summary>
        private static string Take(List<string> values)
        {
            string value = values[0];
            values.RemoveAt(0);
            return value;
        }

        /// <summary>
        /// Stand-in for the client's helpers factory: each call gives what the handler returns for
        /// the method's name (null when it gives nothing).
        /// </summary>
        private sealed class Fake<T> : RealProxy
        {
            /// <summary>
            /// Maps a method name to the value that the call returns.
            /// </summary>
            private readonly Func<string, object> _calls;

            /// <summary>
            /// RealProxy needs T to be an interface or a MarshalByRefObject type; the factories
            /// used here are interfaces.
            /// </summary>
            public Fake(Func<string, object> calls) : base(typeof(T))
            {
                _calls = calls;
            }

            public T Object
            {
                // A transparent proxy is built on each read and cast to T. Every call on it goes
                // through Invoke.
                get { return (T)GetTransparentProxy(); }
            }

            public override IMessage Invoke(IMessage message)
            {
                var call = (IMethodCallMessage)message;
                // The call's arguments are ignored. The handler's value becomes the return value,
                // with no out arguments and with the caller's call context kept.
                return new ReturnMessage(_calls(call.MethodName), null, 0, call.LogicalCallContext, call);
            }
        }
    }
}
