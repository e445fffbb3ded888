using System;

using DORLATO.DashBoard.Core;

namespace DORLATO.SimEap.AuthLibrary
{
	/// <summary>Paquet EAP composé d'un en-tête de 5 octets et de données</summary>
	internal sealed class EapPacket
	{
		#region Member fields

		/// <summary>En-tête du paquet</summary>
		private readonly byte[] header;

		/// <summary>Données du paquet</summary>
		private byte[] payload;

		#endregion

		#region Constructor

		/// <summary>Initialise une nouvelle instance de la classe EapPacket</summary>
		public EapPacket()
		{
			// Five header bytes at fixed indexes: type, flags, code, identifier, length.
			this.header = new byte[5];
		}

		#endregion

		#region Getters & setters

		public byte GetMessageType()
		{
			return this.header[0];
		}

		public void SetMessageType(byte value)
		{
			this.header[0] = value;
		}

		public byte GetFlags()
		{
			return this.header[1];
		}

		public void SetFlags(byte value)
		{
			this.header[1] = value;
		}

		public byte GetCode()
		{
			return this.header[2];
		}

		public void SetCode(byte value)
		{
			this.header[2] = value;
		}

		public byte GetIdentifier()
		{
			return this.header[3];
		}

		public void SetIdentifier(byte value)
		{
			this.header[3] = value;
		}

		public byte GetLength()
		{
			return this.header[4];
		}

		public void SetLength(byte value)
		{
			this.header[4] = value;
		}

		public byte[] GetPayload()
		{
			return this.payload;
		}

		public void SetPayload(byte[] value)
		{
			this.payload = value;
		}

		#endregion

		#region Methods public

		/// <summary>Représentation hexadécimale du paquet (met à jour la longueur de l'en-tête)</summary>
		public override string ToString()
		{
			byte length;
			if (this.GetPayload() != null)
			{
				// ToString writes the payload length into header byte 4. The byte cast keeps only
				// the low 8 bits, so a 300-byte payload records 44. A null payload leaves the
				// header length untouched.
				length = (byte)this.GetPayload().Length;
				this.SetLength(length);
			}
			else
			{
				length = 0;
			}

			// Hex character count: 10 for the 5 header bytes plus 2 per payload byte. A 3-byte
			// payload gives 16.
			int size = 10 + length * 2;
			return String.Format(MessageStrings.GetMessageText2(), size, Utils.ToHex(this.header), Utils.ToHex(this.GetPayload()));
		}

		#endregion
	}
}
