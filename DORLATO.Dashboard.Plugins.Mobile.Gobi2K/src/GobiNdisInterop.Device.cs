using DORLATO.Dashboard.Core.Common;
using DORLATO.Dashboard.Plugins.Mobile.Gobi.CommandsHelpers.Interop;
using DORLATO.Dashboard.Core.BusinessEntities;
using DORLATO.Dashboard.Core.Extensions;
using DORLATO.Dashboard.Core;

namespace DORLATO
{
	/// <summary>
	/// Represents the INdisInterop for devices based on Gobi Chipsets
	/// </summary>
	internal sealed partial class GobiNdisInterop : INdisInterop
	{
		#region Fields
		/// <summary>
		/// This is set only when QCWWAN2kConnect returns zero. It is cleared by a failed lookup and
		/// by CloseDevice.
		/// </summary>
		private bool openWasSuccessful;

		/// <summary>
		/// The API's code for a device that is not there (eGOBI_ERR_NO_DEVICE).
		/// </summary>
		private const uint NoDeviceErrorCode = 6;
		#endregion

		#region methods

		/// <summary>
		/// [The IsSupported function determines whether a specified Ndis interface is supported.]
		/// </summary>
		/// <see cref="http://msdn.microsoft.com/en-us/library/gg159914.aspx"/>
		/// <param name="aFriendlyName">  is a case-sensitive array of the full device name of the modem, for example: “(USB PC 5740 MultiMode Device)” </param>
		/// <returns>indicates if the interface is supported </returns>
		public bool IsSupported(string aFriendlyName) 
		{			
			// A modem counts as supported exactly when GetInformationModem finds an identifier for
			// the friendly name.
			return (this.GetInformationModem(aFriendlyName) != null);
		}

		/// <summary>
		/// [The OpenDevice function opens a modem and returns a unique device identifier used to address the modem for all other NDIS Interface functions. ]
		/// </summary>
		/// <see cref="http://msdn.microsoft.com/en-us/library/gg159937.aspx"/>
		/// <param name="aFriendlyName">is a case-sensitive array of the full device name of the modem</param>
		/// <returns>error code</returns>
		public uint OpenDevice(string aFriendlyName)
		{	
			DeviceIdentifier? lModemInfo = this.GetInformationModem(aFriendlyName);
			// When no identifier matches the name, no connect is attempted and the open is
			// recorded and returned as failed.
			if(lModemInfo == null)
			{
				this.openWasSuccessful = false;
				return NoDeviceErrorCode;
			}

			TraceWriter.WriteLine(TraceWriterLevel.Verbose, DiagnosticSwitches.Sim, "OpenDevice " + lModemInfo.Value.Id);			
			
			uint lRes = QcWwanNative.QCWWAN2kConnect(lModemInfo.Value.Id,lModemInfo.Value.Key);
			// A zero code from the connect call is the only case that marks the device open.
			this.openWasSuccessful = (lRes == 0);
			return lRes;
		}
		#endregion
	}
}
