using System.Collections.Generic;
using System.Text;
using DORLATO.Dashboard.Core.BusinessEntities;

namespace DORLATO.Dashboard.Interop
{
    internal
        sealed partial class SmsSegmenter
    {
        private static int GetFittingCharCount(Encoding encoding, string text, SmsLengthInfo encoder)
        {
            var chars = text.ToCharArray();

            int length = 0;
            int i = 0;
            for (; i < chars.Length; i++)
            {
                length += encoding.GetByteCount(chars, i, 1);

                // The character that pushes the total over the limit, the last one included, is
                // left for the next segment; at least one character is always taken.
                if (length > encoder.MaxBytesCount)
                {
                    return i == 0 ? 1 : i;
                }
            }

            return chars.Length;
        }

    }
}
