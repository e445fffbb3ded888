using System;

namespace DORLATO.SimEap.AuthLibrary
{
	/// <summary>Conversion des entiers en octets selon un ordre donné</summary>
	internal sealed class ByteOrderConverter
	{
		#region Static fields

		/// <summary>Convertisseur sans inversion de l'ordre</summary>
		private static ByteOrderConverter hostOrder;

		/// <summary>Convertisseur avec inversion de l'ordre</summary>
		private static ByteOrderConverter networkOrder;

		#endregion

		#region Member fields

		/// <summary>Indique l'ordre des octets attendu</summary>
		private bool reversed;

		#endregion

		#region Constructors

		/// <summary>Initialise les convertisseurs partagés</summary>
		static ByteOrderConverter()
		{
			// Two shared converters are built once: reversed false for the host order and reversed
			// true for the network order.
			ByteOrderConverter host = new ByteOrderConverter();
			host.SetReversed(false);
			SetHostOrder(host);

			ByteOrderConverter network = new ByteOrderConverter();
			network.SetReversed(true);
			SetNetworkOrder(network);
		}

		/// <summary>Initialise une nouvelle instance de la classe ByteOrderConverter</summary>
		public ByteOrderConverter()
		{
		}

		#endregion

		#region Getters & setters

		/// <summary>
		/// Bytes are swapped whenever IsReversed equals the machine's little-endian flag inverted.
		/// So false always yields big-endian and true little-endian. Example: 0x0102 gives 01 02
		/// here and 02 01 from GetNetworkOrder.
		/// </summary>
		public static ByteOrderConverter GetHostOrder()
		{
			return hostOrder;
		}

		private static void SetHostOrder(ByteOrderConverter value)
		{
			hostOrder = value;
		}

		public static ByteOrderConverter GetNetworkOrder()
		{
			return networkOrder;
		}

		private static void SetNetworkOrder(ByteOrderConverter value)
		{
			networkOrder = value;
		}

		public bool IsReversed()
		{
			return this.reversed;
		}

		public void SetReversed(bool value)
		{
			this.reversed = value;
		}

		#endregion

		#region Conversion methods

		/// <summary>Convertit un entier 16 bits en octets</summary>
		public byte[] GetBytesInt16(short value)
		{
			return this.ApplyOrder(BitConverter.GetBytes(value));
		}

		/// <summary>Convertit un entier 32 bits en octets</summary>
		public byte[] GetBytesInt32(int value)
		{
			return this.ApplyOrder(BitConverter.GetBytes(value));
		}

		/// <summary>Lit un entier 16 bits à la position donnée</summary>
		public short ReadInt16(byte[] buffer, int offset)
		{
			byte[] data;
			// Swapping works on a two-byte copy, so the caller's buffer is never modified. The
			// offset resets to 0 because it now indexes the copy.
			if (this.IsReversed() != BitConverter.IsLittleEndian)
			{
				data = new byte[2];
				Array.Copy(buffer, offset, data, 0, data.Length);
				Array.Reverse(data);
				offset = 0;
			}
			else
			{
				data = buffer;
			}
			return BitConverter.ToInt16(data, offset);
		}

		/// <summary>Lit un entier 32 bits à la position donnée</summary>
		public int ReadInt32(byte[] buffer, int offset)
		{
			byte[] data;
			if (this.IsReversed() != BitConverter.IsLittleEndian)
			{
				data = new byte[4];
				Array.Copy(buffer, offset, data, 0, data.Length);
				Array.Reverse(data);
				offset = 0;
			}
			else
			{
				data = buffer;
			}
			return BitConverter.ToInt32(data, offset);
		}

		/// <summary>Inverse les octets si l'ordre attendu diffère de celui de la machine</summary>
		private byte[] ApplyOrder(byte[] bytes)
		{
			if (this.IsReversed() != BitConverter.IsLittleEndian)
			{
				// Reverses in place. This is harmless because BitConverter.GetBytes returns a
				// fresh array.
				Array.Reverse(bytes);
			}
			return bytes;
		}

		#endregion
	}
}
