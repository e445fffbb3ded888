/*
 * Works out how many parts a text of a given length needs under an encoding and a per-part byte
 * limit.
 */
using System;

namespace DORLATO.DashBoard.Core.BusinessEntities
{
    public class SmsLengthInfo
    {
        public SmsEncoding Encoding { get; set; }

        public int MaxBytesCount { get; set; }

        public int PartLength { get; set; }

        public int MaxPartLength
        {
            get
            {
                return MaxBytesCount / MinBytesPerChar();
            }
        }

        public int PartCount
        {
            get
            {
                // Decimal division keeps the fraction for Math.Ceiling: with Ucs2 and
                // MaxBytesCount 140 a part holds 70 characters, so PartLength 71 needs 2 parts. A
                // MaxPartLength of zero makes this throw DivideByZeroException.
                return (int)Math.Ceiling((decimal)PartLength / MaxPartLength);
            }
        }

        protected int MinBytesPerChar()
        {
            switch (Encoding)
            {
                case SmsEncoding.Default:
                case SmsEncoding.EightBit:
                    return 1;
                case SmsEncoding.Ucs2:
                    return 2;
            }
            // Encodings not listed count as one byte per character.
            return 1;
        }
    }
}
