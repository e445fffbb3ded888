using System;
using System.Globalization;
using System.Security.Cryptography;
using System.Text.RegularExpressions;

using DORLATO.DashBoard.Core;

namespace DORLATO.SimEap.AuthLibrary
{
	/// <summary>
	/// Conversions des données échangées : authenticators des trames du serveur et réponses de la
	/// carte SIM aux commandes AT+CSIM.
	/// </summary>
	internal static class PayloadCodec
	{
		#region Static fields

		/// <summary>Answer of the modem to AT+CSIM: length in hex characters, then the hex bytes</summary>
		private static readonly Regex CardResponse = new Regex("\\+CSIM:\\s*(\\d+)\\s*,\\s*\"?([0-9A-Fa-f]*)\"?", RegexOptions.CultureInvariant);

		#endregion

		#region Methods public

		/// <summary>
		/// Builds the 16-byte Request Authenticator of an Access-Request from its first payload:
		/// the MD5 digest of 16 random bytes followed by the payload, so that it is unpredictable
		/// (RFC 2865 §3) and tied to the identity that opens the exchange.
		/// </summary>
		/// <param name="payload">First payload of the exchange (the SIM's EAP identity)</param>
		/// <returns>16 bytes</returns>
		public static byte[] ConvertToStandardOrder(byte[] payload)
		{
			byte[] data = new byte[16 + (payload == null ? 0 : payload.Length)];
			using (RandomNumberGenerator random = RandomNumberGenerator.Create())
			{
				byte[] nonce = new byte[16];
				random.GetBytes(nonce);
				nonce.CopyTo(data, 0);
			}
			if (payload != null)
			{
				payload.CopyTo(data, 16);
			}
			using (MD5 md5 = MD5.Create())
			{
				return md5.ComputeHash(data);
			}
		}

		/// <summary>
		/// Checks a reply of the server against the request it answers: its Response Authenticator
		/// must be MD5(code, identifier, length, request authenticator, attributes, secret)
		/// (RFC 2865 §3), and its Message-Authenticator, which must be present, the HMAC-MD5 of the
		/// reply computed with the request authenticator in place and the digest zeroed (RFC 3579).
		/// </summary>
		/// <param name="reply">Bytes of the reply, whose length the caller has checked</param>
		/// <param name="requestAuthenticator">Authenticator of the request (16 bytes)</param>
		/// <param name="secret">Secret shared with the server</param>
		/// <returns>true when both signatures match</returns>
		public static bool IsAuthentic(byte[] reply, byte[] requestAuthenticator, byte[] secret)
		{
			byte[] signed = (byte[])reply.Clone();
			Array.Copy(requestAuthenticator, 0, signed, 4, 16);

			byte[] expected;
			using (MD5 md5 = MD5.Create())
			{
				md5.TransformBlock(signed, 0, signed.Length, null, 0);
				md5.TransformFinalBlock(secret, 0, secret.Length);
				expected = md5.Hash;
			}
			if (!AreEqual(expected, 0, reply, 4))
			{
				return false;
			}

			// Looks for the Message-Authenticator; a malformed attribute list fails the check.
			int offset = 20;
			int digest = -1;
			while (offset < reply.Length)
			{
				if (offset + 1 >= reply.Length || reply[offset + 1] < 2 || offset + reply[offset + 1] > reply.Length)
				{
					return false;
				}
				if (reply[offset] == AttributeTypes.GetMessageAuthenticator() && reply[offset + 1] == 18)
				{
					digest = offset + 2;
				}
				offset += reply[offset + 1];
			}
			if (digest < 0)
			{
				return false;
			}

			Array.Clear(signed, digest, 16);
			using (HMACMD5 hmac = new HMACMD5(secret))
			{
				expected = hmac.ComputeHash(signed);
			}
			return AreEqual(expected, 0, reply, digest);
		}

		/// <summary>
		/// Reads the answer of the modem to an AT+CSIM command: the bytes of the card's response,
		/// status word (SW1 SW2) included.
		/// </summary>
		/// <param name="response">Text given back by the modem</param>
		/// <returns>The bytes, or null when the text holds no well-formed +CSIM answer</returns>
		public static byte[] ParseCardResponse(string response)
		{
			Match match = response == null ? Match.Empty : CardResponse.Match(response);
			if (!match.Success)
			{
				return null;
			}
			string hex = match.Groups[2].Value;
			int length;
			// The declared length counts hex characters and must agree with them; the status word
			// alone takes four.
			if (!int.TryParse(match.Groups[1].Value, NumberStyles.None, CultureInfo.InvariantCulture, out length)
				|| length != hex.Length || length < 4 || length % 2 != 0)
			{
				return null;
			}
			return Utils.FromHex(hex);
		}

		#endregion

		#region Methods private

		/// <summary>Compares 16 bytes without stopping at the first difference</summary>
		private static bool AreEqual(byte[] expected, int expectedOffset, byte[] actual, int actualOffset)
		{
			int difference = 0;
			for (int i = 0; i < 16; i++)
			{
				difference |= expected[expectedOffset + i] ^ actual[actualOffset + i];
			}
			return difference == 0;
		}

		#endregion
	}
}
