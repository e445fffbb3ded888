/*
 * Answers network queries for the device by calling the helper returned by GetSharedHelper and
 * turning its raw status, PLMN and registration records into dashboard types with
 * DashboardConverters. Signal quality and network info ask for a forced refresh of the monitoring
 * status, while the name, operator list and PLMN reads use the helper's plain calls. The access
 * technology methods read their choice from Context, so Context must be set before
 * HasSameAccessTechnologyPreferences or ApplyAccessTechnology runs. Each of the three events is
 * raised only through its protected On... method.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using DORLATO.Dashboard.Core;
using DORLATO.Dashboard.Core.BusinessEntities;
using DORLATO.Dashboard.Core.BusinessEntities.Cache;
using DORLATO.Dashboard.Core.Common;
using DORLATO.Dashboard.Core.EventArguments;
using DORLATO.Dashboard.Core.Exceptions;
using DORLATO.Dashboard.Core.Interfaces;
using DORLATO.Dashboard.Core.Interfaces.MobileApiHelpers;
using DORLATO.Dashboard.Plugins.Mobile.Galvorio.Properties;
using DORLATO.Dashboard.Plugins.Mobile.Galvorio.WT.BusinessEntities;
using DORLATO.Dashboard.Resources;
using RegistrationState = DORLATO.DashBoard.Core.BusinessEntities.RegistrationState;
using DORLATO.DashBoard.Core.EventArguments;



namespace Core
{
    [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "No Proper Refactoring perf")]
    internal sealed class NetworksHelper : MobileApiBase, IATNetworksHelper
    {
        #region Member Declarations

        /// <summary>
        /// Holds the access technology choice that ApplyAccessTechnology and
        /// HasSameAccessTechnologyPreferences read; it is set from outside only through the Context
        /// property.
        /// </summary>
        private SimContext _context;
        private IDictionary<int, string> _operatorsNames;

        #endregion

        #region Constructors

        [SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors", Justification = "Ok")]
        public NetworksHelper()
        {
        }

        #endregion

        #region Events

        public event EventHandler RegistrationStateChanged;


        public event EventHandler<ElementEventArgs<MobileAccessTechnology>> AccessTechnologyChanged;


        public event EventHandler<ElementEventArgs<uint>> SignalQualityChanged;

        #endregion

        #region Public Properties

        public override string FriendlyName { get { return GenericSettings.WebTrotter_NetworksHelper_FriendlyName; } }

        public SimContext Context
        {
            get { return _context; }
            set { _context = value; }
        }

        public IDictionary<int, string> OperatorsNames
        {
            get { return _operatorsNames; }
            set { _operatorsNames = value; }
        }

        /// <summary>
        /// Reports false, matching NotifyRegistrationChanges, which throws NotSupportedException;
        /// registration state is read only on request through GetRegistrationInfo.
        /// </summary>
        public bool SupportsRegistrationAutoNotifications { get { return false; } }

        public bool SupportsManualOperators { get { return true; } }

        public bool ShouldRefreshApnEveryTime { get { return false; } }
        #endregion

        #region Public Methods

        public string GetNetworkName()
        {
            var plmn = GetSharedHelper().GetCurrentPlmn();
            // Prefers the full operator name and falls back to the short one only when FullName is
            // null; an empty FullName is returned as it is.
            return plmn.FullName ?? plmn.ShortName;
        }

        public uint GetSignalQuality()
        {
            var status = GetSharedHelper().GetMonitoringStatus(CacheMode.ForceRefresh);
            int signalStrength;
            // Tries the numeric SignalStrength first and treats 0 or an unparsable value as
            // absent, then tries the SignalIcon level, and returns 0 when neither parses. Example:
            // SignalStrength "0" with SignalIcon "3" skips the first branch and returns
            // MapQualityToLevel(3).
            if ( int.TryParse(status.SignalStrength, out signalStrength) && signalStrength != 0)
                return DashboardConverters.MapSignalStrength(signalStrength);

            int signalIcon;
            if (int.TryParse(status.SignalIcon, out signalIcon))
                return DashboardConverters.MapQualityToLevel(signalIcon);

            return 0;
        }

        public IList<NetworkOperator> GetNetworksOperators()
        {
            var networkList = GetSharedHelper().GetPlmnList();
            return DashboardConverters.ToNetworkOperators(networkList.Networks);
        }

        public BrutNetworkInfo GetNetworkInfo()
        {
            // Resolves the access technology in up to three steps, each used only while the one
            // before gave Unknown: CurrentNetworkTypeEx, then CurrentNetworkType, then the RAT of
            // the current PLMN.
            var status = GetSharedHelper().GetMonitoringStatus(CacheMode.ForceRefresh);

            MobileAccessTechnology rat = DashboardConverters.ParseTechnologyName(status.CurrentNetworkTypeEx);
            if (rat == MobileAccessTechnology.Unknown)
                rat = DashboardConverters.ParseTechnologyName(status.CurrentNetworkType);

            // The PLMN is read even when the technology is already known, because the mode and the
            // name below come from it.
            var plmn = GetSharedHelper().GetCurrentPlmn();
            if (rat == MobileAccessTechnology.Unknown)
                rat = DashboardConverters.ParseAccessTechnology(plmn.Rat);

            BrutNetworkInfo info = new BrutNetworkInfo();
            info.Mode = DashboardConverters.MapSwitcherMode(plmn.State);
            // Name takes the numeric PLMN code, not the display name that GetNetworkName returns.
            info.Name = plmn.Numeric;
            info.AccessTechno = rat;

            return info;
        }

        public void SetManualOperator(NetworkOperator op)
        {
            // Registers on the chosen operator by its code, with the operator's current technology
            // converted to the code passed to the device.
            var rat = DashboardConverters.GetTechnologyCode( op.CurrentTechnology );
            GetSharedHelper().RegisterNetwork(op.Code, rat);
        }

        public bool HasSameAccessTechnologyPreferences(bool isGsmPreferenceActivated)
        {
            var techSelctedOnDongle = GetSharedHelper().GetNetworkTechnologyPreference();
            // Compares the mode index stored on the device with the index that
            // Context.AccessTechnologyToUse maps to; a null Context throws here.
            var techToSet = DashboardConverters.GetTechnologyChoiceIndex(Context.AccessTechnologyToUse);
            return (techSelctedOnDongle.NetworkMode == techToSet);
        }

        public bool ApplyAccessTechnology(bool isGsmPreferenceActivated)
        {
            var dongleTech = DashboardConverters.GetTechnologyChoiceIndex(Context.AccessTechnologyToUse);
            
            var modeParamNotUsedOnDORLATODevices = string.Empty;
            // True only for ActionStatus.Success; any other status counts as a failure.
            var result = GetSharedHelper().SetNetworkTechnologyPreference(dongleTech, modeParamNotUsedOnDORLATODevices);
            
            return (result == ActionStatus.Success);
        }

        public bool Register()
        {
            // Asks for automatic operator selection, the counterpart of SetManualOperator.
            return (GetSharedHelper().RegisterNetworkAutomatic() == ActionStatus.Success);
        }

        public bool NotifyRegistrationChanges()
        {
            throw new NotSupportedException();
        }

        public RegistrationState GetRegistrationInfo(out string ip, out string reason)
        {
            var state = GetSharedHelper().GetNetworkRegistrationState();
            RegistrationState regState = DashboardConverters.CastRegistrationState(state.csstate);

            // When csstate gives NotRegistred or Searching, the psstate result replaces it unless
            // that one is Searching. Example: csstate Searching with psstate NotRegistred gives
            // NotRegistred; csstate NotRegistred with psstate Searching keeps NotRegistred.
            if (regState == RegistrationState.NotRegistred || regState == RegistrationState.Searching)
            {
                RegistrationState altRegState = DashboardConverters.CastRegistrationState(state.psstate);
                if (altRegState != RegistrationState.Searching)
                    regState = altRegState;
            }

            // Neither output is filled from the device state; both are always null.
            ip = null;
            reason = null;

            return regState;
        }

        #endregion

        #region Protected Methods and Event Raisers

        /// <summary>
        /// Raises the event only when a handler is attached; the two raisers below follow the same
        /// pattern.
        /// </summary>
        protected void OnRegistrationStateChanged()
        {
            if (RegistrationStateChanged != null)
                RegistrationStateChanged(this, EventArgs.Empty);
        }

        protected void OnAccessTechnologyChanged(MobileAccessTechnology tech)
        {
            if (AccessTechnologyChanged != null)
                AccessTechnologyChanged(this, new ElementEventArgs<MobileAccessTechnology>(tech));
        }

        protected void OnSignalQualityChanged(uint strength)
        {
            if (SignalQualityChanged != null)
                SignalQualityChanged(this, new ElementEventArgs<uint>(strength));
        }

        #endregion
    }
}
