/*
 * Builds and parses authentication frames: a code byte, an identifier byte, a 2-byte length, a
 * 16-byte authenticator, then type-length-value attributes. The byte-array constructor fills the
 * fields only when the length at offset 2 equals the buffer length; otherwise the frame keeps only
 * its empty dictionaries. Attributes are keyed by type, so a repeated type keeps its last value,
 * and the vendor-specific attribute is also split into sub-attributes. ToBytes writes the header
 * and attributes, then appends a Message-Authenticator attribute whose HMAC-MD5 covers the whole
 * buffer.
 */
using System;
using System.Collections.Generic;
using System.Security.Cryptography;

using DORLATO.DashBoard.Core;
using DORLATO.DashBoard.Core.BusinessEntities;

namespace DORLATO.SimEap.AuthLibrary
{
	/// <summary>Trame d'authentification (code, identifiant, authenticator et attributs)</summary>
	internal sealed class EapFrame
	{
		#region Member fields

		/// <summary>Code de la trame</summary>
		private byte code;

		/// <summary>Identifiant de la trame</summary>
		private byte identifier;

		/// <summary>Authenticator de 16 octets</summary>
		private byte[] authenticator;

		/// <summary>Attributs de la trame</summary>
		private IDictionary<byte, byte[]> attributes;

		/// <summary>Attributs spécifiques au fournisseur</summary>
		private IDictionary<byte, byte[]> vendorAttributes;

		#endregion

		#region Constructors

		/// <summary>Initialise une nouvelle instance vide de la classe EapFrame</summary>
		public EapFrame()
		{
			// Created here so that a frame whose length check fails still has empty, non-null
			// collections.
			this.SetAttributes(new Dictionary<byte, byte[]>());
			this.SetVendorAttributes(new Dictionary<byte, byte[]>());
		}

		/// <summary>Initialise une nouvelle instance de la classe EapFrame à partir des octets reçus</summary>
		/// <param name="buffer">Octets de la trame</param>
		public EapFrame(byte[] buffer) : this()
		{
			// With reversed false on a little-endian machine, ReadInt16 swaps the two bytes, so
			// the length is read big-endian: bytes 0x00 0x2A give 42.
			short length = ByteOrderConverter.GetHostOrder().ReadInt16(buffer, 2);
			// On a mismatch, code and identifier stay 0 and the authenticator stays null.
			if (buffer.Length == length)
			{
				this.SetCode(buffer[0]);
				this.SetIdentifier(buffer[1]);
				this.SetAuthenticator(new byte[16]);
				Array.Copy(buffer, 4, this.GetAuthenticator(), 0, 16);

				// Attributes start after the 20-byte header (1 + 1 + 2 + 16).
				int offset = 20;
				while (offset < length)
				{
					byte type;
					byte[] value;
					ReadAttribute(buffer, ref offset, out type, out value);
					this.GetAttributes()[type] = value;
					// The raw vendor value stays in the attributes too; its sub-attributes go into
					// the vendor dictionary.
					if (type == AttributeTypes.GetVendorSpecific())
					{
						this.ParseVendorSpecific(value);
					}
				}
			}
		}

		#endregion

		#region Getters & setters

		public byte GetCode()
		{
			return this.code;
		}

		public void SetCode(byte value)
		{
			this.code = value;
		}

		public byte GetIdentifier()
		{
			return this.identifier;
		}

		public void SetIdentifier(byte value)
		{
			this.identifier = value;
		}

		public byte[] GetAuthenticator()
		{
			return this.authenticator;
		}

		public void SetAuthenticator(byte[] value)
		{
			this.authenticator = value;
		}

		public IDictionary<byte, byte[]> GetAttributes()
		{
			return this.attributes;
		}

		private void SetAttributes(IDictionary<byte, byte[]> value)
		{
			this.attributes = value;
		}

		public IDictionary<byte, byte[]> GetVendorAttributes()
		{
			return this.vendorAttributes;
		}

		private void SetVendorAttributes(IDictionary<byte, byte[]> value)
		{
			this.vendorAttributes = value;
		}

		#endregion

		#region Methods public

		/// <summary>Construit les octets de la trame, suivis de l'attribut Message-Authenticator</summary>
		/// <returns>Octets de la trame</returns>
		public byte[] ToBytes()
		{
			// 38 is the 20-byte header plus the 18-byte Message-Authenticator attribute; each
			// attribute adds 2 bytes for type and length, so one 5-byte attribute gives 45.
			int size = 38;
			foreach (KeyValuePair<byte, byte[]> attribute in this.GetAttributes())
			{
				size += 2 + attribute.Value.Length;
			}

			byte[] buffer = new byte[size];
			buffer[0] = this.GetCode();
			buffer[1] = this.GetIdentifier();
			Array.Copy(ByteOrderConverter.GetHostOrder().GetBytesInt16((short)size), 0, buffer, 2, 2);
			// The authenticator must be set and hold at least 16 bytes, or Array.Copy throws.
			Array.Copy(this.GetAuthenticator(), 0, buffer, 4, 16);

			int offset = 20;
			foreach (KeyValuePair<byte, byte[]> attribute in this.GetAttributes())
			{
				WriteAttribute(buffer, ref offset, attribute.Key, attribute.Value);
			}
			// The last 18 bytes are still zero at this point and are filled by the appended
			// attribute.
			this.AppendMessageAuthenticator(buffer, offset);
			return buffer;
		}

		#endregion

		#region Methods private

		/// <summary>Lit les sous-attributs d'un attribut spécifique au fournisseur</summary>
		private void ParseVendorSpecific(byte[] value)
		{
			// Sub-attributes begin after the first 4 bytes of the vendor value.
			int offset = 4;
			while (offset < value.Length)
			{
				byte type;
				byte[] data;
				ReadAttribute(value, ref offset, out type, out data);
				this.GetVendorAttributes()[type] = data;
			}
		}

		/// <summary>Écrit un attribut (type, longueur, valeur)</summary>
		private static void WriteAttribute(byte[] buffer, ref int offset, byte type, byte[] value)
		{
			buffer[offset] = type;
			offset = offset + 1;
			// The length byte counts the 2 header bytes; the cast keeps only the low 8 bits, so
			// values must stay at or below 253 bytes.
			buffer[offset] = (byte)(value.Length + 2);
			offset = offset + 1;
			value.CopyTo(buffer, offset);
			offset = offset + value.Length;
		}

		/// <summary>Lit un attribut (type, longueur, valeur)</summary>
		private static void ReadAttribute(byte[] buffer, ref int offset, out byte type, out byte[] value)
		{
			type = buffer[offset];
			offset = offset + 1;
			// Rejects a missing length byte, a length below 2, or an attribute running past the
			// buffer; with the type at 20 and length 6, the buffer needs at least 26 bytes.
			if (offset >= buffer.Length || buffer[offset] < 2 || offset - 1 + buffer[offset] > buffer.Length)
			{
				throw new EapException(EapErrorType.InvalidEapPacket, ExceptionMessages.GetInvalidEapPacket());
			}
			// A declared length of 2 yields an empty value.
			value = new byte[buffer[offset] - 2];
			offset = offset + 1;
			Array.Copy(buffer, offset, value, 0, value.Length);
			offset = offset + value.Length;
		}

		/// <summary>Ajoute l'attribut Message-Authenticator (HMAC-MD5 de la trame)</summary>
		private void AppendMessageAuthenticator(byte[] buffer, int offset)
		{
			buffer[offset] = AttributeTypes.GetMessageAuthenticator();
			offset++;
			buffer[offset] = 18;
			offset++;

			byte[] hash;
			// The hash covers the whole buffer while its own 16 bytes are still zero, then is
			// copied into them.
			using (HashAlgorithm hmac = new HMACMD5(HmacKeys.GetSharedSecret()))
			{
				hash = hmac.ComputeHash(buffer);
			}
			hash.CopyTo(buffer, offset);
		}

		#endregion
	}
}
