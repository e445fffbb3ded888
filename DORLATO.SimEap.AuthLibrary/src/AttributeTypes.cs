namespace DORLATO.SimEap.AuthLibrary
{
	/// <summary>
	/// Types des attributs des trames (numéros RADIUS). The server sends the EAP request that the
	/// SIM must answer in State; the client sends the SIM's answer in EAP-Message.
	/// </summary>
	internal static class AttributeTypes
	{
		/// <summary>User-Name (RFC 2865)</summary>
		public static byte GetUserName()
		{
			return 1;
		}

		/// <summary>Reply-Message (RFC 2865)</summary>
		public static byte GetReplyMessage()
		{
			return 18;
		}

		/// <summary>State (RFC 2865): the EAP request of the server for the SIM</summary>
		public static byte GetState()
		{
			return 24;
		}

		/// <summary>Vendor-Specific (RFC 2865): 4-byte vendor identifier, then sub-attributes</summary>
		public static byte GetVendorSpecific()
		{
			return 26;
		}

		/// <summary>Calling-Station-Id (RFC 2865): the MAC address of the Wi-Fi card</summary>
		public static byte GetCallingStationId()
		{
			return 31;
		}

		/// <summary>EAP-Message (RFC 3579): the SIM's EAP answer</summary>
		public static byte GetEapMessage()
		{
			return 79;
		}

		/// <summary>Message-Authenticator (RFC 3579): HMAC-MD5 of the frame with the shared secret</summary>
		public static byte GetMessageAuthenticator()
		{
			return 80;
		}

		/// <summary>Error-Cause (RFC 5176): the server's notification of a refused SIM</summary>
		public static byte GetNotification()
		{
			return 101;
		}

		/// <summary>Vendor sub-attribute: last date of validity of the access, as text</summary>
		public static byte GetValidityDate()
		{
			return 1;
		}
	}
}
