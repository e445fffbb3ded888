using System.Linq;
using DORLATO.Dashboard.Core.BusinessEntities;
using DORLATO.Dashboard.Core.Interfaces;
using DORLATO.Dashboard.Core.Library;
using ConnectionState = DORLATO.DashBoard.Core.BusinessEntities.ConnectionState;
using Factory = DORLATO.DashBoard.Core.Factory;
using RtcSettings = DORLATO.Dashboard.Plugins.Rtc.Properties.Settings;

namespace DORLATO.Dashboard.Plugins.Rtc
{
    /// <summary>
    /// The dial-up connection over the telephone network (RTC) through a modem, with the RAS
    /// helper the helpers factory makes for it. The entry, named by the operator's RAS
    /// configuration, dials the access number of the settings (the international one when the
    /// SIM is abroad); its user name is the line's number at the realm, in the settings' format.
    /// A refresh reads the state of the connection.
    /// </summary>
    internal sealed class RtcService : RefreshService
    {
        private IRasHelper rasHelper;

        public IDongleService DongleService { get; set; }

        public IOperatorConfigurationService OperatorService { get; set; }

        public IDevicesService DevicesService { get; set; }

        public ConnectionState State { get; private set; }

        public override string FriendlyName
        {
            get { return "RtcService"; }
        }

        public void Initialize()
        {
            rasHelper = Factory.Instance.Helpers.CreateRtcHelper();
        }

        internal string GetEntryName()
        {
            return OperatorService.Current.RasConfiguration.RtcConnectivityName;
        }

        /// <summary>
        /// Writes the entry (number, first modem, credentials) and dials it.
        /// </summary>
        public ActionStatus Connect()
        {
            string modem = rasHelper.GetModemDevices().FirstOrDefault();
            if (modem == null)
            {
                return ActionStatus.Failure;
            }

            string entryName = GetEntryName();
            var properties = new RasProperties
                                 {
                                     Name = entryName,
                                     PortName = modem,
                                     PhoneNumber = GetPhoneNumber(),
                                     DialProperties = new DialProperties { EntryName = entryName, UserName = GetUserName(), Password = string.Empty }
                                 };
            if (!rasHelper.SetConnectionProperties(properties) || !rasHelper.SetRasCredentials(properties))
            {
                return ActionStatus.Failure;
            }

            return rasHelper.ConnectAsync();
        }

        public ActionStatus Disconnect()
        {
            return rasHelper.DisconnectSync(RtcSettings.Default.DisconnectionTimeout);
        }

        internal string GetPhoneNumber()
        {
            CompositeDevice dongle = DongleService == null ? null : DongleService.CurrentDongle;
            return dongle != null && dongle.NetworkInformation.IsAbroad ? RtcSettings.Default.InternationalPhoneNumber : RtcSettings.Default.NationalPhoneNumber;
        }

        internal string GetUserName()
        {
            ISimService sim = DongleService == null ? null : DongleService.SimService;
            string number = sim == null || sim.MsisdnService == null ? null : sim.MsisdnService.CurrentNumber;
            return string.Format(RtcSettings.Default.UserNameFormat, number, RtcSettings.Default.Realm);
        }

        protected override void DoWork()
        {
            ConnectionErrorInfo errorInfo;
            State = rasHelper.GetConnectionState(out errorInfo);
        }
    }

    /// <summary>
    /// The strings of this assembly are hidden behind numbers and are not decoded here: each
    /// lookup gives back the number it is given, as text.
    /// </summary>
    internal static class StringProtector
    {
        public static string aa(int id)
        {
            return id.ToString(System.Globalization.CultureInfo.InvariantCulture);
        }
    }
}
