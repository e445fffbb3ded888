using System.Linq;
using System.Text;
using DORLATO.Dashboard.Plugins.Mobile.Gobi.CommandsHelpers.Interop;
using DORLATO.Dashboard.Core.Common;
using DORLATO.Dashboard.Core.BusinessEntities;
using DORLATO.Dashboard.Core;

namespace DORLATO
{	
	/// <summary>
	/// Represents the NdisInterop for devices based on Gobi Chipsets
	/// </summary>
	internal sealed partial class GobiNdisInterop : INdisInterop
	{	
		#region Methods
		/// <summary>
		/// [The CloseDevice function closes a virtual port for a specified NDIS interface ]
		/// </summary>
		/// <see cref="http://msdn.microsoft.com/en-us/library/gg159945.aspx"/>
		/// <returns> error code</returns>
		public uint CloseDevice()
		{
			// The open flag is cleared whatever code the disconnect returns, so a failed
			// disconnect still counts as closed.
			uint lRes = QcWwanNative.QCWWANDisconnect();
			TraceWriter.WriteLine(TraceWriterLevel.Verbose, DiagnosticSwitches.Sim, "CloseDevice: " + lRes);
			this.openWasSuccessful = false;
			return lRes;
		}

		/// <summary>
		/// [The GetSignalStrength function returns the received signal strength for the specified Ndis Interface]
		/// </summary>
		/// <see cref="http://msdn.microsoft.com/en-us/library/gg159929.aspx"/>
		/// <returns>error code</returns>
		public uint GetSignalStrength(out sbyte aSignalStrength, out uint aSignalStrengthIndicator)
		{
			// Both outputs come from one native call; read them only when the returned code is
			// zero.
			return QcWwanNative.GetSignalStrength(out aSignalStrength, out aSignalStrengthIndicator);
		}

		/// <summary>
		/// [The GetServingNetwork function returns the registration state, the network operator, line status, current mobile
		/// technology and the network registration used to connect to the network.  ]
		/// </summary>
		/// <see cref="http://msdn.microsoft.com/en-us/library/gg159936.aspx"/>
		/// <param name="aRegistrationState">registration status</param>
		/// <param name="aPacketLineStatus">  Indicates whether the packet line is attached: </param>
		/// <param name="aVoiceLineStatus">Indicates whether the voice line is attached: NDIS_ATTACH_STATE_NOT_ATTACHED, 
		/// NDIS_ATTACH_STATE_ATTACHED, NDIS_ATTACH_STATE_EMERGENCY_ONLY.</param>
		public uint GetServingNetwork(out NdisRegistrationState aRegistrationState, out NdisAttachState aPacketLineStatus, out NdisAttachState aVoiceLineStatus, out NdisMobileType aCurrentMobileType, ref byte aRadioInterfaceListSize, NdisRadioInterfaceType[] aRadioInterfaceArray , out NdisRoamingType aRoamingType, out ushort aCurrentMCC, out ushort aCurrentMNC, byte aNetworkNameSize , StringBuilder aNetworkName)
		{
			// aRadioInterfaceListSize is passed by reference, so the native call may change it; it
			// should start at the length of aRadioInterfaceArray. aNetworkName is filled in place,
			// so its capacity must be at least aNetworkNameSize.
			return QcWwanNative.GetServingNetwork(out aRegistrationState , out  aPacketLineStatus , out  aVoiceLineStatus , out  aCurrentMobileType , ref  aRadioInterfaceListSize , aRadioInterfaceArray , out  aRoamingType , out  aCurrentMCC , out  aCurrentMNC , aNetworkNameSize , aNetworkName);
		}

		/// <summary>
		/// [The GetDataBearerTechnology function returns the type of data being transmitted by the specified Ndis Interface]
		/// </summary>
		/// <see cref="http://msdn.microsoft.com/en-us/library/gg159918.aspx"/>
		/// <param name="aBearerTechnology">data bearer technology</param>
		/// <returns>error code</returns>
		public uint GetDataBearerTechnology(out NdisBearerTechnology aBearerTechnology)
		{
			// Read aBearerTechnology only when the returned code is zero.
			return QcWwanNative.GetDataBearerTechnology(out aBearerTechnology);
		}

		/// <summary>
		/// [The SetNewSMSCallback function sets a function that is called when a new short message service (SMS) message arrives on the Ndis interface.]
		/// </summary>
		/// <see cref="http://msdn.microsoft.com/en-us/library/gg159949.aspx"/>
		/// <param name="aNewSmsCallback"> The callback function</param>
		/// <returns>error code</returns>
		public uint SetNewSMSCallback(NdisNewSmsCallback aNewSmsCallback)
		{
			// Native code keeps this delegate. The caller must hold a reference to it for as long
			// as it stays registered, or the garbage collector may reclaim it.
			return QcWwanNative.SetNewSMSCallback(aNewSmsCallback);
		}

		/// <summary>
		/// [The SetDataCapabilitiesCallback function sets a function that is called the data capabilities change on the modem ]
		/// </summary>
		/// <see cref="http://msdn.microsoft.com/en-us/library/gg159937.aspx"/>
		/// <param name="aDataCapbbilitiesCb">the callback function</param>
		/// <returns>error code</returns>
		public uint SetDataCapabilitiesCallback(NdisDataCapabilitiesCallback aDataCapbbilitiesCb)
		{
			// The same lifetime rule applies: the caller keeps the delegate referenced while it is
			// registered.
			return QcWwanNative.SetDataCapabilitiesCallback(aDataCapbbilitiesCb);
		}

		/// <summary>
		/// [The SetDataBearerCallback function sets a function that is called when the data bearer technology changes on the modem ]
		/// </summary>
		/// <see cref="http://msdn.microsoft.com/en-us/library/gg159919.aspx"/>
		/// <param name="aDataBearerCallback">the callback function</param>
		/// <returns>error code</returns>
		public uint SetDataBearerCallback(NdisDataBearerCallback aDataBearerCallback)
		{
			// The caller keeps this delegate referenced while it is registered.
			return QcWwanNative.SetDataBearerCallback(aDataBearerCallback);
		}

		/// <summary>
		/// [The SetRoamingIndicatorCallback function sets a function that is called when the modem roaming indicator changes.]
		/// </summary>
		/// <see cref="http://msdn.microsoft.com/en-us/library/gg159906.aspx"/>
		/// <param name="aRoamingIndicatorCallback">the callback function</param>
		/// <returns>error code</returns>
		public uint SetRoamingIndicatorCallback(NdisRoamingIndicatorCallback aRoamingIndicatorCallback)
		{
			// The caller keeps this delegate referenced while it is registered.
			return QcWwanNative.SetRoamingIndicatorCallback(aRoamingIndicatorCallback);
		}

		/// <summary>
		/// [The SetSignalStrengthCallback function sets a function that is called when the received signal strength for the specified Ndis interface reaches the value specified with the SetRSSIThresholds function.]
		/// </summary>
		/// <see cref="http://msdn.microsoft.com/en-us/library/gg159941.aspx"/>
		/// <param name="aSignalStrengthCallback">the callback function</param>
		/// <param name="aNumberOfThreshold">the number of thresholds</param>
		/// <param name="aThresholdsList">the thresholds list</param>
		/// <returns>error code</returns>
		public uint SetSignalStrengthCallback(NdisSignalStrengthCallback aSignalStrengthCallback, byte aNumberOfThreshold, sbyte[] aThresholdsList)
		{
			// aNumberOfThreshold tells the native side how many entries of aThresholdsList to
			// read, so it must not exceed the array length. The delegate follows the same lifetime
			// rule as the other callbacks.
			return QcWwanNative.SetSignalStrengthCallback(aSignalStrengthCallback, aNumberOfThreshold, aThresholdsList);
		}

		/// <summary>
		/// [The StartDataSession2 function connects the modem to the defined Internet Protocol (IP) data traffic packet data network.  ]
		/// </summary>
		/// <see cref="http://msdn.microsoft.com/en-us/library/gg159950.aspx"/>
		public uint StartDataSession2( ref NdisConnectionTechnology aNdisConnectionTechnology, ref uint aMode, ref uint aLinger, ref uint aRoamFlag, ref  uint aRdu, string aAccessString, ref uint aTotalSize, ref AuthenticationMode aAuthProt, string aUserName, string aPassword, out uint aRmProfileID, out uint aLmProfileID)
		{
			// Every ref argument may be rewritten by the native call, so read them back
			// afterwards. aRmProfileID and aLmProfileID are set only by the call.
			return QcWwanNative.StartDataSession2(ref aNdisConnectionTechnology,ref aMode,ref aLinger,ref aRoamFlag,ref aRdu,aAccessString,ref aTotalSize,ref aAuthProt, aUserName, aPassword,out aRmProfileID,out aLmProfileID);
		}

		/// <summary>
		/// [The GetSessionState function returns the connection state of the modem to the header packet data network.]
		/// </summary>
		/// <see cref="http://msdn.microsoft.com/en-us/library/gg159927.aspx"/>
		/// <param name="aSessionState">session state</param>
		/// <returns>error code</returns>
		public uint GetSessionState(out NdisConnectionState aSessionState)
		{
			// Read aSessionState only when the returned code is zero.
			return QcWwanNative.GetSessionState(out aSessionState);
		}	

		/// <summary>
		/// [The StopDataSession function disconnects the Internet Protocol (IP) data packet network session based on the request ID for
		/// one of the existing sessions. ]
		/// </summary>
		/// <see cref="http://msdn.microsoft.com/en-us/library/gg159951.aspx"/>
		/// <param name="aSessionId">session identifier</param>
		/// <returns>error code</returns>
		public uint StopDataSession(uint aSessionId)
		{
			return QcWwanNative.StopDataSession(aSessionId);
		}

		/// <summary>
		/// [The SetSessionStateCallback function sets a function that is called when a session state change occurs.]
		/// </summary>
		/// <see cref="http://msdn.microsoft.com/en-us/library/gg159946.aspx"/>
		/// <param name="aSessionCb">session callback</param>
		/// <returns>error code</returns>
		public uint SetSessionStateCallback(NdisConnectionCallback aSessionCb)
		{
			// This delegate is kept by native code, so the caller must hold a reference to it for
			// as long as it is registered.
			return QcWwanNative.SetSessionStateCallback(aSessionCb);
		}

		/// <summary>
		/// [The UIMGetICCID function returns the Integrated Circuit Card ID (ICCID) from the modem associated with the device interface.]
		/// </summary>
		/// <see cref="http://msdn.microsoft.com/en-us/library/gg159953.aspx"/>
		/// <param name="aICCID">the iccid code</param>
		/// <returns>error code</returns>
		public uint UIMGetICCID(byte aSlot, StringBuilder aICCID)
		{
			// aICCID is filled in place, so give it enough capacity for the full ID before the
			// call. aSlot selects the card slot to read.
			return QcWwanNative.UIMGetICCID(aSlot, aICCID);
		}
		#endregion
	}
}
