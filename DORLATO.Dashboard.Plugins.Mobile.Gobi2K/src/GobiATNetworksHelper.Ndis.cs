/*
 * Answers the network helper's registration, operator name, signal and bearer queries by calling
 * the Gobi API through the INdisInterop that ndisInteropHelper supplies. Each query calls the API
 * again rather than caching, and any non-zero result becomes an "unknown" value or null. The
 * DataCapabilitiesCallback overloads receive the API's change notifications and raise the helper's
 * events. Raw dBm values are converted to the AT+CSQ scale, and bearer types are converted to
 * access technologies.
 */
using System;
using System.Text;
using DORLATO.Dashboard.Core.BusinessEntities;
using DORLATO.Dashboard.Plugins.Mobile.Gobi.CommandsHelpers.Interop;
using RegistrationState = DORLATO.DashBoard.Core.BusinessEntities.RegistrationState;

namespace DORLATO
{
    /// <summary>
    /// Registration, network name, signal and bearer read through the Gobi API, and its change
    /// callbacks turned into the helper's events.
    /// </summary>
    internal sealed partial class GobiATNetworksHelper
    {
        /// <summary>
        /// Serves both as the StringBuilder capacity and as the size passed to GetServingNetwork,
        /// and it fits the API's byte parameter.
        /// </summary>
        private const byte NetworkNameSize = 255;

        /// <summary>
        /// Resolved on every use, so SetNdisInteropHelper must run before any query. Otherwise this
        /// throws NullReferenceException.
        /// </summary>
        private INdisInterop Ndis
        {
            get { return ndisInteropHelper.NdisInterop; }
        }

        public void SetNdisInteropHelper(NdisInteropHelper helper)
        {
            ndisInteropHelper = helper;
        }

        /// <summary>
        /// Null until SetCofiguredSwitcherMod has stored a mode.
        /// </summary>
        private SwitcherMode? GetConfiguredSwitcherMode()
        {
            return switcherMode;
        }

        private void SetCofiguredSwitcherMod(SwitcherMode mode)
        {
            switcherMode = mode;
        }

        /// <summary>
        /// Simply applies lookup to key, with no caching.
        /// </summary>
        private TResult GetPersistedNetworkInfo<TKey, TResult>(Func<TKey, TResult> lookup, TKey key)
        {
            return lookup(key);
        }

        private BrutNetworkInfo LookupNetworkWithSwitcherMode(SwitcherMode mode)
        {
            NdisBearerTechnology bearer;
            // A failed bearer query yields UNKNOWN rather than throwing.
            MobileAccessTechnology technology = Ndis.GetDataBearerTechnology(out bearer) == 0 ? ToAccessTechnology(bearer) : MobileAccessTechnology.UNKNOWN;
            // The name comes from a second, separate GetServingNetwork call.
            return new BrutNetworkInfo { Mode = mode, AccessTechno = technology, Name = GetLastNetworkName() };
        }

        /// <summary>
        /// The signal on the AT+CSQ scale (0 to 31, 99 unknown) from the dBm the API gives.
        /// </summary>
        private uint GetLastSignalQuality()
        {
            sbyte signal;
            uint radioInterface;
            // 99 is the AT+CSQ value for "unknown", used when the API call fails.
            return Ndis.GetSignalStrength(out signal, out radioInterface) == 0 ? ToSignalQuality(signal) : 99;
        }

        private RegistrationState GetLastRegistrationInfo()
        {
            NdisRegistrationState registration;
            NdisRoamingType roaming;
            // A null name marks a failed call, and in that case registration and roaming are not
            // used.
            if (ReadServingNetwork(out registration, out roaming) == null)
            {
                return RegistrationState.Unknown;
            }

            switch (registration)
            {
                // Any roaming value other than Home counts as Roaming.
                case NdisRegistrationState.Registered: return roaming == NdisRoamingType.Home ? RegistrationState.Registred : RegistrationState.Roaming;
                case NdisRegistrationState.Searching: return RegistrationState.Searching;
                case NdisRegistrationState.Denied: return RegistrationState.RegistrationDenied;
                case NdisRegistrationState.NotRegistered: return RegistrationState.NotRegistred;
                default: return RegistrationState.Unknown;
            }
        }

        private string GetLastNetworkName()
        {
            NdisRegistrationState registration;
            NdisRoamingType roaming;
            return ReadServingNetwork(out registration, out roaming);
        }

        /// <summary>
        /// The serving network's name, or null when the API cannot tell.
        /// </summary>
        private string ReadServingNetwork(out NdisRegistrationState registration, out NdisRoamingType roaming)
        {
            NdisAttachState circuit, packet;
            NdisMobileType mobileType;
            // Starts at the array's length and is passed by ref so the API can change it. The
            // value it returns is not read.
            byte interfaceCount = 8;
            var interfaces = new NdisRadioInterfaceType[interfaceCount];
            ushort mcc, mnc;
            var name = new StringBuilder(NetworkNameSize);
            uint result = Ndis.GetServingNetwork(out registration, out circuit, out packet, out mobileType, ref interfaceCount, interfaces, out roaming, out mcc, out mnc, NetworkNameSize, name);
            // Null only when the API returns non-zero.
            return result == 0 ? name.ToString() : null;
        }

        /// <summary>
        /// These four overloads differ only by signature to match the separate callback delegates.
        /// This one ignores the capability list and just asks listeners to re-read the registration
        /// state.
        /// </summary>
        private void DataCapabilitiesCallback(byte capabilitiesCount, IntPtr capabilities)
        {
            OnRegistrationStateChanged();
        }

        private void DataCapabilitiesCallback(NdisBearerTechnology bearer)
        {
            OnAccessTechnologyChanged(ToAccessTechnology(bearer));
        }

        /// <summary>
        /// The roaming value is ignored, and listeners re-read registration through
        /// GetLastRegistrationInfo.
        /// </summary>
        private void DataCapabilitiesCallback(NdisRoamingType roaming)
        {
            OnRegistrationStateChanged();
        }

        private void DataCapabilitiesCallback(sbyte signal, uint radioInterface)
        {
            OnSignalQualityChanged(ToSignalQuality(signal));
        }

        private static uint ToSignalQuality(sbyte dbm)
        {
            // Maps −113 dBm to 0 and −51 dBm to 31, with integer division truncating toward zero.
            // For example, −75 gives 38/2 = 19, −120 gives −7/2 = −3, which is clamped to 0, and
            // −50 gives 63/2 = 31. The sbyte is widened to int before the addition, so it cannot
            // overflow.
            return (uint)Math.Max(0, Math.Min(31, (dbm + 113) / 2));
        }

        private static MobileAccessTechnology ToAccessTechnology(NdisBearerTechnology bearer)
        {
            // The three HSPA variants collapse into HSPA, and the three CDMA-family bearers into
            // CDMA. Any other bearer, including ones added later, maps to UNKNOWN.
            switch (bearer)
            {
                case NdisBearerTechnology.Gprs: return MobileAccessTechnology.GPRS;
                case NdisBearerTechnology.Edge: return MobileAccessTechnology.EDGE;
                case NdisBearerTechnology.Wcdma: return MobileAccessTechnology.UMTS;
                case NdisBearerTechnology.Hsdpa:
                case NdisBearerTechnology.Hsupa:
                case NdisBearerTechnology.HsdpaHsupa: return MobileAccessTechnology.HSPA;
                case NdisBearerTechnology.Cdma1X:
                case NdisBearerTechnology.EvdoRev0:
                case NdisBearerTechnology.EvdoRevA: return MobileAccessTechnology.CDMA;
                default: return MobileAccessTechnology.UNKNOWN;
            }
        }
    }
}
