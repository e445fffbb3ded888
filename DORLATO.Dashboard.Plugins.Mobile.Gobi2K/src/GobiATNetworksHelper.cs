/*
 * Adapts the generic AT networks helper to Gobi modems. It marks registration auto-notifications
 * as supported and registers NDIS callbacks: bearer, roaming and signal callbacks once the SIM is
 * ready, and the data-capabilities callback when registration notifications are requested. Signal
 * quality, registration state and network name come from last-known values read through logging
 * wrappers. A configured switcher mode is stored when access technology is initialised, a manual
 * operator is set or the base reports a mode, and GetNetworkInfo uses it to pick persisted or
 * fresh info.
 */
using DORLATO.Dashboard.Core.Common;
using DORLATO.Dashboard.Core.Interfaces;
using DORLATO.Dashboard.Core.Interfaces.MobileApiHelpers;
using DORLATO.Dashboard.Core.BusinessEntities;
using DORLATO.Dashboard.Plugins.Mobile.Gobi.CommandsHelpers.Interop;
using DORLATO.Dashboard.Plugins.Mobile.Generic.CommandsHelpers;
using DORLATO.Dashboard.Core;
using DORLATO.Dashboard.Core.Extensions;
using RegistrationState = DORLATO.DashBoard.Core.BusinessEntities.RegistrationState;

namespace DORLATO
{
	internal sealed partial class GobiATNetworksHelper : GenericATNetworksHelper
	{
		#region Fields

		/// <summary>
		/// dataCapabilitiesCallback
		/// </summary>
		private readonly NdisDataCapabilitiesCallback dataCapabilitiesCallback;

		/// <summary>
		/// data bearer callback
		/// </summary>
		private readonly NdisDataBearerCallback dataBearerCallback;

		private readonly NdisRoamingIndicatorCallback roamingIndicatorCallback;

		private readonly NdisSignalStrengthCallback signalStrengthCallback;

		/// <summary>
		/// Last known swither mode
		/// </summary>
		private SwitcherMode? switcherMode;

		private NdisInteropHelper ndisInteropHelper;
		#endregion

		#region properties	
		public GobiATNetworksHelper()
		{
			this.SupportsRegistrationAutoNotifications = true;
			
			// The delegates are built once and held in readonly fields, so the same instances stay
			// referenced for as long as this helper lives while native code may call them.
			this.dataCapabilitiesCallback =  new NdisDataCapabilitiesCallback(DataCapabilitiesCallback);
			this.dataBearerCallback=  new NdisDataBearerCallback(DataCapabilitiesCallback);
			this.roamingIndicatorCallback = new NdisRoamingIndicatorCallback(DataCapabilitiesCallback);
			this.signalStrengthCallback= new NdisSignalStrengthCallback(DataCapabilitiesCallback);
		}

		public override void OnSimReady()
		{
			// Base SIM-ready handling runs first; then each callback is registered through
			// RecordLogActionResult under its own name for logging.
			base.OnSimReady();
			
			// set callbacks:
			this.RecordLogActionResult<NdisDataBearerCallback>(Ndis.SetDataBearerCallback, this.dataBearerCallback,"SetDataBearerCallback");
			this.RecordLogActionResult<NdisRoamingIndicatorCallback>(Ndis.SetRoamingIndicatorCallback, this.roamingIndicatorCallback, "SetRoamingIndicatorCallback");
			this.RecordLogActionResult<NdisSignalStrengthCallback>(Ndis.SetSignalStrengthCallback, this.signalStrengthCallback, "SetSignalStrengthCallback");
		}

		#region IATNetworksHelper Members

		public override bool NotifyRegistrationChanges()
		{
			return this.RecordLogActionResult<NdisDataCapabilitiesCallback>(Ndis.SetDataCapabilitiesCallback,this.dataCapabilitiesCallback,"SetDataCapabilitiesCallback");
		}

		public override uint GetSignalQuality()
		{
			return this.RecordLogResultFunction<uint>(GetLastSignalQuality);
		}

		public override BrutNetworkInfo GetNetworkInfo()
		{
			BrutNetworkInfo lInfo;
			SwitcherMode? lLastSwitcherMode = this.GetConfiguredSwitcherMode();
			// With a known mode, the persisted info for that mode is returned; otherwise the base
			// query runs and its Mode is stored, so the next call takes the persisted branch.
			if(lLastSwitcherMode != null)
			{
				return this.GetPersistedNetworkInfo<SwitcherMode, BrutNetworkInfo>(this.LookupNetworkWithSwitcherMode,this.GetConfiguredSwitcherMode().Value);
			}
			else
			{
				lInfo = base.GetNetworkInfo();
				this.SetCofiguredSwitcherMod(lInfo.Mode);
			}			
			return lInfo;			
		}

		protected override bool InitAccessTechnology(MobileAccessTechnologyChoice aInitMethod, bool aEmergencyFlag)
		{
			// For example, aEmergencyFlag true records Automatic and false records Manual, before
			// the base initialisation runs.
			this.SetCofiguredSwitcherMod(aEmergencyFlag?SwitcherMode.Automatic:SwitcherMode.Manual);
			return base.InitAccessTechnology(aInitMethod, aEmergencyFlag);
		}

		public override RegistrationState GetRegistrationInfo(out string aAreaCode, out string aCellId)
		{
			#region Controls
			// Area code and cell id are never filled here, so callers always receive null for
			// both.
			aAreaCode = null;
			aCellId = null;
			#endregion

			return this.RecordLogResultFunction<RegistrationState>(GetLastRegistrationInfo);
		}

		public override string GetNetworkName()
		{
			return this.RecordLogResultFunction<string>(GetLastNetworkName);
		}

		public override void SetManualOperator(NetworkOperator aNetworkOp)
		{
			// Manual is recorded before the base call, so it stays recorded even if the base call
			// throws.
			this.SetCofiguredSwitcherMod(SwitcherMode.Manual);
			base.SetManualOperator(aNetworkOp);
		}
		#endregion	
	}
		#endregion

}
