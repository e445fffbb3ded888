/*
 * XORs a byte array in place with a keystream seeded from profile bytes 0 to 2 and the array
 * length, each step also mixing in the previous input byte.
 */
namespace DORLATO
{
    /// <summary>
    /// Raw cryptography algorithm implementation.
    /// </summary>
    internal static class PayloadCipher
    {
        #region Imperatives

        public static byte[] Scramble(byte[] profile, byte[] arrayToDecrypt)
        {
            byte cmdSize = profile[1];
            int toConvertSize = arrayToDecrypt.Length;
            // Binds as (length + 0x0B) ^ (cmdSize + 7); e.g. length 5, cmdSize 1 gives 16 ^ 8 =
            // 24, so profile[2]=1, profile[0]=2 seeds 0x102 + 0xC0 = 0x1C2.
            byte qword_4C = (byte)(toConvertSize + 0x0B ^ cmdSize + 7);
            uint dword_68 = ((uint)((int)profile[2] << 8) + profile[0]) + ((uint)qword_4C << 3);
            ushort local11 = 0;

            for (int i = 0; i < toConvertSize; ++i)
            {
                // Even indexes draw 16 new bits: the low byte keys this byte, the high byte the
                // next.
                if ((i & 1) == 0)
                {
                    dword_68 = (uint)((int)dword_68 * 0x343FD + 0x269EC3);
                    local11 = (ushort)(dword_68 >> 16);
                }

                byte byteLocal23 = (byte)local11;
                local11 >>= 8;
                byte b = arrayToDecrypt[i];
                arrayToDecrypt[i] = (byte)(arrayToDecrypt[i] ^ cmdSize ^ qword_4C + 3 ^ byteLocal23);
                qword_4C = b;
            }

            return arrayToDecrypt;
        }
        #endregion
    }
}
