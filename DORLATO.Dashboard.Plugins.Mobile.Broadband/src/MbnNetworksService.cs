/*
 * Serves the AT networks helper interface by forwarding every query and command to the object from
 * GetSingleton, so registration state lives there rather than in this instance. The event
 * accessors attach handlers to that object, while Context and OperatorsNames, set from outside,
 * only shape the arguments of the forwarded calls.
 */
using System;
using System.Collections.Generic;
using DORLATO.Dashboard.Core.BusinessEntities;
using DORLATO.Dashboard.Core.Interfaces.MobileApiHelpers;
using DORLATO.DashBoard.Core.EventArguments;
using RegistrationState = DORLATO.DashBoard.Core.BusinessEntities.RegistrationState;

namespace Broadband.Connectivity
{
    /// <summary>
    /// Registration, networks and signal through the Mobile Broadband API, for the devices that
    /// have no AT port: the shared manager does the work, and its events are the helper's.
    /// </summary>
    internal sealed class MbnNetworksService : ModemServiceBase, IATNetworksHelper
    {
        public override string FriendlyName
        {
            get { return "Mobile Broadband networks"; }
        }

        public SimContext Context { get; set; }

        public bool SupportsRegistrationAutoNotifications
        {
            get { return true; }
        }

        public bool SupportsManualOperators
        {
            get { return true; }
        }

        public bool ShouldRefreshApnEveryTime
        {
            get { return false; }
        }

        public IDictionary<int, string> OperatorsNames { get; set; }

        public event EventHandler RegistrationStateChanged
        {
            // Handlers are kept by the object GetSingleton returns, not by this service, so
            // removing one must go through this same accessor.
            add { GetSingleton().AddRegistrationChangedHandler(value); }
            remove { GetSingleton().RemoveRegistrationChangedHandler(value); }
        }

        /// <summary>
        /// The API reports no change of technology of its own; the technology is read on demand.
        /// </summary>
        public event EventHandler<ElementEventArgs<MobileAccessTechnology>> AccessTechnologyChanged;

        public event EventHandler<ElementEventArgs<uint>> SignalQualityChanged
        {
            // Signal quality handlers are attached through the shared object's connection status
            // handler list.
            add { GetSingleton().AddConnectionStatusHandler(value); }
            remove { GetSingleton().RemoveConnectionStatusHandler(value); }
        }

        public string GetNetworkName()
        {
            return GetSingleton().GetProviderName();
        }

        public uint GetSignalQuality()
        {
            return GetSingleton().GetSignalStrength();
        }

        public IList<NetworkOperator> GetNetworksOperators()
        {
            // A null name table is replaced by an empty one, so the scan never receives null.
            return GetSingleton().ScanOperators(OperatorsNames ?? new Dictionary<int, string>());
        }

        public BrutNetworkInfo GetNetworkInfo()
        {
            return GetSingleton().GetNetworkInfo();
        }

        public void SetManualOperator(NetworkOperator networkOperator)
        {
            // A null operator throws NullReferenceException here.
            GetSingleton().RegisterOperator(networkOperator.Code, networkOperator.CurrentTechnology);
        }

        public bool HasSameAccessTechnologyPreferences(bool isAutomatic)
        {
            // Reads the network info afresh on each call and compares only its mode with the one
            // asked for.
            return GetNetworkInfo().Mode == (isAutomatic ? SwitcherMode.Automatic : SwitcherMode.Manual);
        }

        public bool ApplyAccessTechnology(bool isAutomatic)
        {
            // Without a Context the technology choice falls back to Automatic.
            return GetSingleton().SetRegistration(isAutomatic, Context == null ? MobileAccessTechnologyChoice.Automatic : Context.AccessTechnologyToUse);
        }

        public bool Register()
        {
            // Registering always means automatic registration with the context's technology
            // choice.
            return ApplyAccessTechnology(true);
        }

        public bool NotifyRegistrationChanges()
        {
            return true;
        }

        public RegistrationState GetRegistrationInfo(out string lac, out string cellInfo)
        {
            // Neither value is read here, so both always come back null and only the state is
            // returned.
            lac = null;
            cellInfo = null;
            return GetSingleton().GetRegistrationState();
        }
    }
}
