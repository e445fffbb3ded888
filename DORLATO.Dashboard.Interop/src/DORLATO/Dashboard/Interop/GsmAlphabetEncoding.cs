/*
 * Makes the GSM 7-bit default alphabet usable as a .NET Encoding, so the standard GetBytes,
 * GetString and count calls work on it. Lookup maps are built once from a 128-entry table and a
 * small extension table. Every public override funnels into one Encode and one Decode routine,
 * which write output or, given a null buffer, only count. Unmappable characters go to the encoder
 * fallback, and Decode masks each byte to seven bits, so any byte decodes.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace DORLATO.Dashboard.Interop
{
    /// <summary>
    /// The GSM 03.38 default alphabet, one unpacked septet per byte. Characters of the extension
    /// table take two: the escape 0x1B and their code. A character outside both tables goes to the
    /// encoder fallback, so a copy with an exception fallback tells whether a text fits the
    /// alphabet.
    /// </summary>
    internal sealed class GsmAlphabetEncoding : Encoding
    {
        /// <summary>
        /// It also sits at this index of the basic table, where the table holds the escape control
        /// character itself.
        /// </summary>
        private const byte Escape = 0x1B;

        /// <summary>
        /// The index is the septet code: eight rows of 16 give codes 0 to 127, so moving one
        /// character shifts every later code.
        /// </summary>
        private static readonly string BasicTable =
            "@\u00a3$\u00a5\u00e8\u00e9\u00f9\u00ec\u00f2\u00c7\n\u00d8\u00f8\r\u00c5\u00e5" +
            "\u0394_\u03a6\u0393\u039b\u03a9\u03a0\u03a8\u03a3\u0398\u039e\u001b\u00c6\u00e6\u00df\u00c9" +
            " !\"#\u00a4%&'()*+,-./" +
            "0123456789:;<=>?" +
            "\u00a1ABCDEFGHIJKLMNO" +
            "PQRSTUVWXYZ\u00c4\u00d6\u00d1\u00dc\u00a7" +
            "\u00bfabcdefghijklmno" +
            "pqrstuvwxyz\u00e4\u00f6\u00f1\u00fc\u00e0";

        /// <summary>
        /// Filled once by the static constructor and only read afterwards, including the decode map
        /// of extension codes.
        /// </summary>
        private static readonly Dictionary<char, byte> BasicCodes = new Dictionary<char, byte>();
        private static readonly Dictionary<char, byte> ExtensionCodes = new Dictionary<char, byte>();
        private static readonly Dictionary<byte, char> ExtensionChars = new Dictionary<byte, char>();

        static GsmAlphabetEncoding()
        {
            for (int code = 0; code < BasicTable.Length; code++)
            {
                if (code != Escape)
                {
                    BasicCodes[BasicTable[code]] = (byte)code;
                }
            }

            // Each entry fills both directions, so '{' encodes to 0x1B 0x28 and those two bytes
            // decode back to '{'.
            AddExtension(0x0A, '\f');
            AddExtension(0x14, '^');
            AddExtension(0x28, '{');
            AddExtension(0x29, '}');
            AddExtension(0x2F, '\\');
            AddExtension(0x3C, '[');
            AddExtension(0x3D, '~');
            AddExtension(0x3E, ']');
            AddExtension(0x40, '|');
            AddExtension(0x65, '\u20ac');
        }

        private static void AddExtension(byte code, char value)
        {
            ExtensionCodes[value] = code;
            ExtensionChars[code] = value;
        }

        public override string EncodingName
        {
            get { return "GSM 03.38"; }
        }

        public override int GetByteCount(char[] chars, int index, int count)
        {
            return this.Encode(chars, index, count, null, 0);
        }

        public override int GetBytes(char[] chars, int charIndex, int charCount, byte[] bytes, int byteIndex)
        {
            if (bytes == null)
            {
                throw new ArgumentNullException("bytes");
            }

            return this.Encode(chars, charIndex, charCount, bytes, byteIndex);
        }

        public override int GetCharCount(byte[] bytes, int index, int count)
        {
            return Decode(bytes, index, count, null, 0);
        }

        public override int GetChars(byte[] bytes, int byteIndex, int byteCount, char[] chars, int charIndex)
        {
            if (chars == null)
            {
                throw new ArgumentNullException("chars");
            }

            return Decode(bytes, byteIndex, byteCount, chars, charIndex);
        }

        public override int GetMaxByteCount(int charCount)
        {
            // Each character, and each fallback character, takes at most two bytes (escape plus
            // code), with one extra character allowed for; 10 chars with a one-character fallback
            // give 2 * 11 * 1 = 22.
            return 2 * (charCount + 1) * Math.Max(1, this.EncoderFallback.MaxCharCount);
        }

        public override int GetMaxCharCount(int byteCount)
        {
            // An escape pair gives one character for two bytes, so no input gives more characters
            // than bytes.
            return byteCount;
        }

        /// <summary>
        /// Writes the septets of chars to bytes, or only counts them when bytes is null.
        /// </summary>
        private int Encode(char[] chars, int index, int count, byte[] bytes, int byteIndex)
        {
            if (chars == null)
            {
                throw new ArgumentNullException("chars");
            }

            int written = 0;
            EncoderFallbackBuffer fallback = null;
            // Size bytes with GetByteCount or GetMaxByteCount first, because TryEncode writes at
            // byteIndex + written with no length check of its own.
            for (int i = index; i < index + count; i++)
            {
                char c = chars[i];
                if (TryEncode(c, bytes, byteIndex, ref written))
                {
                    continue;
                }

                if (fallback == null)
                {
                    fallback = this.EncoderFallback.CreateFallbackBuffer();
                }

                bool replaced;
                // A surrogate pair goes to the fallback as one unit and its low half is skipped,
                // so the pair yields one replacement.
                if (char.IsHighSurrogate(c) && i + 1 < index + count && char.IsLowSurrogate(chars[i + 1]))
                {
                    replaced = fallback.Fallback(c, chars[i + 1], i);
                    i++;
                }
                else
                {
                    replaced = fallback.Fallback(c, i);
                }

                // An exception fallback throws from Fallback instead of returning, which is how an
                // encoding copy rejects text; otherwise every replacement character is encoded
                // through the same tables.
                while (replaced && fallback.Remaining > 0)
                {
                    char replacement = fallback.GetNextChar();
                    if (!TryEncode(replacement, bytes, byteIndex, ref written))
                    {
                        // A replacement outside the alphabet becomes a question mark.
                        TryEncode('?', bytes, byteIndex, ref written);
                    }
                }
            }

            return written;
        }

        /// <summary>
        /// Counting and writing share this path because written always advances, so "a{" gives 1 +
        /// 2 = 3.
        /// </summary>
        private static bool TryEncode(char c, byte[] bytes, int byteIndex, ref int written)
        {
            byte code;
            if (BasicCodes.TryGetValue(c, out code))
            {
                if (bytes != null)
                {
                    bytes[byteIndex + written] = code;
                }

                written++;
                return true;
            }

            if (ExtensionCodes.TryGetValue(c, out code))
            {
                if (bytes != null)
                {
                    bytes[byteIndex + written] = Escape;
                    bytes[byteIndex + written + 1] = code;
                }

                written += 2;
                return true;
            }

            return false;
        }

        /// <summary>
        /// An escape followed by a code outside the extension table gives the basic character of
        /// that code; an escape at the end gives a space.
        /// </summary>
        private static int Decode(byte[] bytes, int index, int count, char[] chars, int charIndex)
        {
            if (bytes == null)
            {
                throw new ArgumentNullException("bytes");
            }

            int written = 0;
            for (int i = index; i < index + count; i++)
            {
                // Masking keeps the index within the 128-entry table, so 0xC1 decodes as its low
                // seven bits, 0x41, which is 'A'.
                int code = bytes[i] & 0x7F;
                char c;
                if (code == Escape)
                {
                    if (i + 1 < index + count)
                    {
                        i++;
                        byte extension = (byte)(bytes[i] & 0x7F);
                        if (!ExtensionChars.TryGetValue(extension, out c))
                        {
                            c = BasicTable[extension];
                        }
                    }
                    else
                    {
                        c = ' ';
                    }
                }
                else
                {
                    c = BasicTable[code];
                }

                if (chars != null)
                {
                    chars[charIndex + written] = c;
                }

                written++;
            }

            return written;
        }
    }
}
