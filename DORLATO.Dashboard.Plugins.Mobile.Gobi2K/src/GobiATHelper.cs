/*
 * Assembles the Gobi 2K AT helper from sub-helpers that all reach the modem through one shared
 * NDIS interop helper. A static constructor builds that helper once for the type, wrapped around a
 * GobiNdisInterop. Each Create method then hands that same instance to the dongle-info, networks
 * and SMS helpers and to the NDIS API factory it builds. Startup and shutdown register and
 * unregister the dongle around the base lifecycle.
 */
using System;
using DORLATO.Dashboard.Core.Common;
using DORLATO.Dashboard.Core.Interfaces.MobileApiHelpers;
using DORLATO.Dashboard.Plugins.Mobile.Generic.CommandsHelpers;
using DORLATO.Dashboard.Core.BusinessEntities;
using DORLATO.Dashboard.Plugins.Mobile.Gobi.CommandsHelpers.Interop;
using DORLATO.Dashboard.Plugins.Mobile.Gobi.CommandsHelpers;
using DORLATO.Dashboard.Plugins.Mobile.Gobi2K.CommandsHelpers;
using DORLATO.Dashboard.Core.Interfaces;
using DeviceType = DORLATO.DashBoard.Core.BusinessEntities.DeviceType;

namespace DORLATO
{
	internal sealed partial class GobiATHelper : GenericATHelpers
	{		
		#region fields

		/// <summary>
		/// Ndis interop helper shared by all the command helpers
		/// </summary>
		private static NdisInteropHelper globalNdisInteropHelper;
		#endregion

		#region properties

		/// <summary>
		/// Gets the SupportedConnections.
		/// </summary>
		/// <returns>
		/// the mobile connection type supported by an IMobileApiHelpers.
		/// </returns>
		public override MobileConnectionType SupportedConnections
		{
			get{ return MobileConnectionType.NDIS;}
		}

		public override DeviceType ComPortsType
		{
			get{return DeviceType.DataModem;}
		}
		#endregion

		#region constructors
		/// <summary>
		/// Default constructor
		/// </summary>
		public GobiATHelper()
		{
			this.Name = "Gobi2KATSimHelper";			
		}

		/// <summary>
		///	static constructor 
		/// </summary>
		static GobiATHelper()
		{
			// This runs once, before the type is first used, so every GobiATHelper instance and
			// every sub-helper it creates share this one interop object and its device-open state.
			NdisInteropHelper lNdisInteropHelper = new NdisInteropHelper();
			lNdisInteropHelper.NdisInterop = new GobiNdisInterop();
			GlobalNdisInteropHelper = lNdisInteropHelper;
		}


		#endregion

		protected override IATDongleInfoHelper CreateDongleInfoHelper()
		{
			Gobi2KDongleInfoHelper lATDongleInfoHelper = new Gobi2KDongleInfoHelper();
			lATDongleInfoHelper.NdisInteropHelper = GlobalNdisInteropHelper;
			return lATDongleInfoHelper;
		}

		protected override IATNetworksHelper CreateNetworksHelper()
		{
			GobiATNetworksHelper lATNetworkHelper = new GobiATNetworksHelper();
			lATNetworkHelper.SetNdisInteropHelper(GlobalNdisInteropHelper);
			return lATNetworkHelper;
		}

		protected override IATSmsHelper CreateSmsHelper()
		{
			GobiATSmsHelper lATSmsHelper = new GobiATSmsHelper();
			lATSmsHelper.SetNdisInteropHelper(GlobalNdisInteropHelper);
			return lATSmsHelper;
		}
		
		protected override INdisApiHelperFactory CreateNdisApiHelperFactory()
		{
			
			GobiNdisApiHelperFactory lGobiNdisApiHelperFactory = new GobiNdisApiHelperFactory();
			lGobiNdisApiHelperFactory.NdisInteropHelper = GlobalNdisInteropHelper;
			return lGobiNdisApiHelperFactory;
		}
	
		public override Nullable<int> GetSupportMetric(CompositeDevice aDevice)
		{
			// A composite device this helper supports gets the Gobi-specific metric from settings;
			// any other device falls back to the base scoring.
			if(DoesSupport(aDevice))
			{
				return DORLATO.Dashboard.Plugins.Mobile.Gobi2K.Properties.Metrics.Default.GobiDevice;
			}
			return base.GetSupportMetric(aDevice);
		}

		protected override void OnStarted()
		{
			// Registration comes after base startup, and OnStopped unregisters before base
			// shutdown, so the two mirror each other inside the base's started span.
			base.OnStarted();
			this.RegisterDongle();
		}

		protected override void OnStopped()
		{
			this.UnregisterDongle();
			base.OnStopped();
		}
	}
}
