/*
 * Translates between the Mobile Broadband API's enumerations and bit masks and the dashboard's own
 * entities, as stateless extension methods that can be called in any order. Most conversions are
 * switches in which an unlisted value falls to an Unknown, Other or catch-all result instead of
 * throwing. The mask conversions test flags in a fixed order, and that order sets both precedence
 * and list order. ToAccessTecnhnology builds on ToMobileAccessTechnologies, and
 * ToDashboardEntityList uses ToSmsState for each message.
 */
using System.Collections.Generic;
using MbnApi;
using DORLATO.Dashboard.Core.BusinessEntities;
using ConnectionState = DORLATO.DashBoard.Core.BusinessEntities.ConnectionState;
using NetworkSelectionStatus = DORLATO.DashBoard.Core.BusinessEntities.NetworkSelectionStatus;
using RegistrationState = DORLATO.DashBoard.Core.BusinessEntities.RegistrationState;

namespace Broadband.Connectivity
{
    /// <summary>
    /// Turns the Mobile Broadband API's values into the dashboard's and back.
    /// </summary>
    internal static class MbnConversions
    {
        /// <summary>
        /// Total attempts reported for every PIN state except the unblock state.
        /// </summary>
        private const int PinAttempts = 3;
        /// <summary>
        /// Total attempts reported only when the SIM is in the unblock state.
        /// </summary>
        private const int PukAttempts = 10;

        /// <summary>
        /// Maps the four activation states one to one; any other value gives Unknown.
        /// </summary>
        public static ConnectionState ToDashboardEntity(this MBN_ACTIVATION_STATE state)
        {
            switch (state)
            {
                case MBN_ACTIVATION_STATE.MBN_ACTIVATION_STATE_ACTIVATED: return ConnectionState.Connected;
                case MBN_ACTIVATION_STATE.MBN_ACTIVATION_STATE_ACTIVATING: return ConnectionState.Connecting;
                case MBN_ACTIVATION_STATE.MBN_ACTIVATION_STATE_DEACTIVATED: return ConnectionState.Disconnected;
                case MBN_ACTIVATION_STATE.MBN_ACTIVATION_STATE_DEACTIVATING: return ConnectionState.Disconnecting;
                default: return ConnectionState.Unknown;
            }
        }

        /// <summary>
        /// Only the manual mode gives Manual; every other value, unknown ones included, gives
        /// Automatic.
        /// </summary>
        public static SwitcherMode ToDashboardEntity(this MBN_REGISTER_MODE mode)
        {
            return mode == MBN_REGISTER_MODE.MBN_REGISTER_MODE_MANUAL ? SwitcherMode.Manual : SwitcherMode.Automatic;
        }

        /// <summary>
        /// Roaming and partner registration both count as roaming; an unlisted value gives Unknown.
        /// </summary>
        public static RegistrationState ToRegistrationState(this MBN_REGISTER_STATE state)
        {
            switch (state)
            {
                case MBN_REGISTER_STATE.MBN_REGISTER_STATE_HOME: return RegistrationState.Registred;
                case MBN_REGISTER_STATE.MBN_REGISTER_STATE_ROAMING:
                case MBN_REGISTER_STATE.MBN_REGISTER_STATE_PARTNER: return RegistrationState.Roaming;
                case MBN_REGISTER_STATE.MBN_REGISTER_STATE_SEARCHING: return RegistrationState.Searching;
                case MBN_REGISTER_STATE.MBN_REGISTER_STATE_DENIED: return RegistrationState.RegistrationDenied;
                case MBN_REGISTER_STATE.MBN_REGISTER_STATE_DEREGISTERED: return RegistrationState.NotRegistred;
                default: return RegistrationState.Unknown;
            }
        }

        /// <summary>
        /// The fastest technology of a data class.
        /// </summary>
        public static MobileAccessTechnology ToAccessTecnhnology(this uint dataClass)
        {
            IList<MobileAccessTechnology> technologies = dataClass.ToMobileAccessTechnologies();
            // An empty list, as for a data class of 0, gives UNKNOWN; otherwise the first entry is
            // the fastest because of the order the list is built in.
            return technologies.Count == 0 ? MobileAccessTechnology.UNKNOWN : technologies[0];
        }

        /// <summary>
        /// The technologies of a data class, fastest first.
        /// </summary>
        public static IList<MobileAccessTechnology> ToMobileAccessTechnologies(this uint dataClass)
        {
            // The data class is a mask, so several technologies can be set at once and each flag
            // is tested on its own.
            var technology = (NetworkTechnology)dataClass;
            var result = new List<MobileAccessTechnology>();
            // The tests run from fastest to slowest, which puts the fastest first: a mask with the
            // FourG and ThreeG flags gives LteOnly then UMTS. Bits outside these five flags are
            // ignored.
            if ((technology & NetworkTechnology.FourG) != 0) result.Add(MobileAccessTechnology.LteOnly);
            if ((technology & NetworkTechnology.ThreeGPlus) != 0) result.Add(MobileAccessTechnology.HSPA);
            if ((technology & NetworkTechnology.ThreeG) != 0) result.Add(MobileAccessTechnology.UMTS);
            if ((technology & NetworkTechnology.Edge) != 0) result.Add(MobileAccessTechnology.EDGE);
            if ((technology & NetworkTechnology.Gprs) != 0) result.Add(MobileAccessTechnology.GPRS);
            return result;
        }

        public static NetworkSelectionStatus ToProviderStatus(this uint providerState)
        {
            var state = (MBN_PROVIDER_STATE)providerState;
            // The first matching flag wins, so a provider that is registered and visible is
            // Current, and Forbidden outranks Available; no matching flag gives Unknown.
            if ((state & MBN_PROVIDER_STATE.MBN_PROVIDER_STATE_REGISTERED) != 0) return NetworkSelectionStatus.Current;
            if ((state & MBN_PROVIDER_STATE.MBN_PROVIDER_STATE_FORBIDDEN) != 0) return NetworkSelectionStatus.Forbidden;
            if ((state & MBN_PROVIDER_STATE.MBN_PROVIDER_STATE_VISIBLE) != 0) return NetworkSelectionStatus.Available;
            return NetworkSelectionStatus.Unknown;
        }

        /// <summary>
        /// UmtsOnly and HighSpeed both include ThreeGPlus; Automatic or any other choice allows
        /// All.
        /// </summary>
        public static NetworkTechnology ToDataClass(this MobileAccessTechnologyChoice choice)
        {
            switch (choice)
            {
                case MobileAccessTechnologyChoice.GsmOnly: return NetworkTechnology.SecondG;
                case MobileAccessTechnologyChoice.EGprs: return NetworkTechnology.Edge;
                case MobileAccessTechnologyChoice.UmtsOnly: return NetworkTechnology.ThreeG | NetworkTechnology.ThreeGPlus;
                case MobileAccessTechnologyChoice.HighSpeed: return NetworkTechnology.ThreeGPlus | NetworkTechnology.FourG;
                case MobileAccessTechnologyChoice.UmtsGsmOnly: return NetworkTechnology.SecondG | NetworkTechnology.ThreeG | NetworkTechnology.ThreeGPlus;
                case MobileAccessTechnologyChoice.LteOnly: return NetworkTechnology.FourG;
                default: return NetworkTechnology.All;
            }
        }

        /// <summary>
        /// GSM and GPRS share the Gprs flag; any unlisted technology gives All.
        /// </summary>
        public static NetworkTechnology ToDataClass(this MobileAccessTechnology technology)
        {
            switch (technology)
            {
                case MobileAccessTechnology.GSM:
                case MobileAccessTechnology.GPRS: return NetworkTechnology.Gprs;
                case MobileAccessTechnology.EDGE: return NetworkTechnology.Edge;
                case MobileAccessTechnology.UMTS: return NetworkTechnology.Umts;
                case MobileAccessTechnology.HSPA: return NetworkTechnology.ThreeGPlus;
                case MobileAccessTechnology.LteOnly: return NetworkTechnology.Lte;
                default: return NetworkTechnology.All;
            }
        }

        /// <summary>
        /// What the SIM waits for: nothing, the PIN, or the PUK that unblocks it.
        /// </summary>
        public static SimLockState ToLockState(this MBN_PIN_STATE state, MBN_PIN_TYPE type)
        {
            // Only PIN2 selects the second-PIN states; every other type gives Pin or Puk.
            bool second = type == MBN_PIN_TYPE.MBN_PIN_TYPE_PIN2;
            switch (state)
            {
                case MBN_PIN_STATE.MBN_PIN_STATE_NONE: return SimLockState.Ready;
                case MBN_PIN_STATE.MBN_PIN_STATE_ENTER: return second ? SimLockState.Pin2 : SimLockState.Pin;
                case MBN_PIN_STATE.MBN_PIN_STATE_UNBLOCK: return second ? SimLockState.Puk2 : SimLockState.Puk;
                default: return SimLockState.Other;
            }
        }

        public static int ToTotalRetries(this MBN_PIN_STATE state)
        {
            // NONE included, any state but unblock reports 3.
            return state == MBN_PIN_STATE.MBN_PIN_STATE_UNBLOCK ? PukAttempts : PinAttempts;
        }

        /// <summary>
        /// The messages a read returned; each keeps its store index, state and PDU.
        /// </summary>
        public static IList<SmsContainer> ToDashboardEntityList(this object[] messages, MBN_SMS_FORMAT format)
        {
            var result = new List<SmsContainer>();
            // A null array or a non-PDU format gives an empty list, never null.
            if (messages == null || format != MBN_SMS_FORMAT.MBN_SMS_FORMAT_PDU)
            {
                return result;
            }

            // The foreach casts each element to IMbnSmsReadMsgPdu, so an element that does not
            // implement it throws InvalidCastException and ends the whole conversion.
            foreach (IMbnSmsReadMsgPdu message in messages)
            {
                result.Add(new SmsContainer { Index = (int)message.Index, Pdu = message.PduData, State = ToSmsState(message.Status) });
            }

            return result;
        }

        /// <summary>
        /// Only new, sent and draft are told apart; every other status is shown as Read.
        /// </summary>
        private static SmsState ToSmsState(MBN_MSG_STATUS status)
        {
            switch (status)
            {
                case MBN_MSG_STATUS.MBN_MSG_STATUS_NEW: return SmsState.Unread;
                case MBN_MSG_STATUS.MBN_MSG_STATUS_SENT: return SmsState.Sent;
                case MBN_MSG_STATUS.MBN_MSG_STATUS_DRAFT: return SmsState.Draft;
                default: return SmsState.Read;
            }
        }
    }
}
