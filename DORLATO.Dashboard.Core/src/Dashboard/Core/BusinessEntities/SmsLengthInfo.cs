/*
 * Works out how many parts a message needs from the byte budget per part and the bytes per
 * character of its encoding.
 */
using System;

namespace DORLATO.Dashboard.Core.BusinessEntities
{
    public class SmsLengthInfo
    {
        public int MaxPartLength { get { return MaxBytesCount / MinBytesPerChar(); } }
        public int PartCount
        {
            get
            {
                if (PartLength == 0)
                    return 1;
                // Example: MaxBytesCount 140 with Ucs2 gives 70 characters per part, so PartLength
                // 71 yields ceiling(71/70) = 2 parts; a length of 0 still counts as one part.
                return (int)Math.Ceiling((float)PartLength / (float)MaxPartLength);
            }
        }
        public SmsEncoding Encoding { get; set; }
        public int MaxBytesCount { get; set; }
        public int PartLength { get; set; }

        protected int MinBytesPerChar()
        {
            switch (Encoding)
            {
                case SmsEncoding.Ucs2:
                    return 2;
                default:
                    return 1;
            }
        }
    }
}
