using System.Collections.Generic;
using System.Text;
using DORLATO.Dashboard.Core.BusinessEntities;

namespace DORLATO.Dashboard.Interop
{
    internal
        sealed class SmsSegmenter
    {
        /// <summary>
        /// Always yields at least one segment; an empty text yields one empty string.
        /// </summary>
        public static IEnumerable<string> SplitMessage(string text, SmsLengthInfo encoding)
        {
            while (true)
            {
                // This check runs before the current character's bytes are added, so the total can
                // exceed MaxBytesCount by up to one character before it stops.
                int currentLength = GetFittingCharCount(encoding.Encoding, text, encoding);
                yield return text.Substring(0, currentLength);

                text = text.Substring(currentLength);

                if (text.Length == 0)
                {
                    break;
                }
            }
        }

        private static int GetFittingCharCount(Encoding encoding, string text, SmsLengthInfo encoder)
        {
            var chars = text.ToCharArray();

            int length = 0;
            int i = 0;
            for (; i < chars.Length; i++)
            {
                // Returns i - 1 so the character that pushed the total over the limit and the one
                // after it are left for the next segment.
                if (length > encoder.MaxBytesCount)
                {
                    return i - 1;
                }

                length += encoding.GetByteCount(chars, i, 1);
            }

            return chars.Length;
        }

    }
}
