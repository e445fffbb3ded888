using System;

namespace DORLATO.Dashboard.Interop
{
    /// <summary>
    /// Packs GSM septets (one per byte) into octets, seven bits each, low bits first, and unpacks
    /// them again.
    /// </summary>
    internal static class SeptetPacker
    {
        /// <summary>
        /// Septets that cover the given number of octets: 6 octets of a concatenation header take
        /// 7 septets, the last bit of which is a fill bit.
        /// </summary>
        public static int GetSeptetsCount(int octets)
        {
            return (octets * 8 + 6) / 7;
        }

        /// <summary>
        /// Unpacks at most septetCount septets; fewer when the octets hold fewer.
        /// </summary>
        public static byte[] Unpack(byte[] packed, int septetCount)
        {
            int available = (int)((long)packed.Length * 8 / 7);
            int count = Math.Min(septetCount, available);
            byte[] septets = new byte[count];
            for (int i = 0; i < count; i++)
            {
                int bit = i * 7;
                int octet = bit / 8;
                int shift = bit % 8;
                int value = packed[octet] >> shift;
                if (shift > 1 && octet + 1 < packed.Length)
                {
                    value |= packed[octet + 1] << (8 - shift);
                }

                septets[i] = (byte)(value & 0x7F);
            }

            return septets;
        }

        /// <summary>
        /// Packs the septets as if headerLength septets stood before them, then leaves out the
        /// first headerLength octets, where the header goes. The caller puts one character in
        /// front of the text for a header whose bits do not end on a septet: its top bit is the
        /// fill bit, and the text starts on the first septet after the header.
        /// </summary>
        public static byte[] Pack(int headerLength, byte[] septets, out int septetsCount)
        {
            septetsCount = septets.Length;
            int totalBits = (headerLength + septets.Length) * 7;
            byte[] packed = new byte[(totalBits + 7) / 8];
            for (int i = 0; i < septets.Length; i++)
            {
                int bit = (headerLength + i) * 7;
                int octet = bit / 8;
                int shift = bit % 8;
                int value = septets[i] & 0x7F;
                packed[octet] |= (byte)(value << shift);
                if (shift > 1)
                {
                    packed[octet + 1] |= (byte)(value >> (8 - shift));
                }
            }

            int length = Math.Max(0, packed.Length - headerLength);
            byte[] result = new byte[length];
            Array.Copy(packed, packed.Length - length, result, 0, length);
            return result;
        }
    }
}
