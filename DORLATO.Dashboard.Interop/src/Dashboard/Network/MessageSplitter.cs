/*
 * Converts SMS messages to and from hex PDU strings. DecodeSms walks the hex text with one shared
 * index that every Read helper advances, then hands the user data to AssembleSms, which merges
 * concatenated parts into a waiting message from Sms.IncompleteSms. On the sending side,
 * SplitMessage sizes the text with MeasureSmsLength and passes the result to SplitParts, where
 * EncodeSmsPdu writes the PDU fields. Encodings and the random reference are static and set once
 * in the static constructor. The service centre is per instance and must be set before encoding,
 * or GetAddressLength throws.
 */
using System;
using System.Collections.Generic;
using System.Text;
using DORLATO.Dashboard.Core;
using DORLATO.Dashboard.Core.BusinessEntities;
using DORLATO.Dashboard.Core.Exceptions;
using DORLATO.Dashboard.Core.Helpers;
using DORLATO.Dashboard.Resources.Interop;

namespace DORLATO.Dashboard.Interop
{
    internal sealed partial class MessageSplitter
    {
        /// <summary>
        /// Unlike gsmEncoding, this one throws EncoderFallbackException for any character outside
        /// the alphabet; MeasureSmsLength relies on that to switch to Unicode.
        /// </summary>
        static Encoding strictEncoding;
        static Encoding gsmEncoding;
        static Encoding utf8Encoding;
        static Encoding unicodeEncoding;
        static int reference;

        static MessageSplitter()
        {
            SetGsmEncoding(new GsmAlphabetEncoding());
            // Clone gives a writable copy, so setting the exception fallback below leaves
            // gsmEncoding with its own fallback.
            SetStrictEncoding((Encoding)GetGsmEncoding().Clone());
            GetStrictEncoding().EncoderFallback = new EncoderExceptionFallback();
            SetUtf8Encoding(Encoding.UTF8);
            SetUnicodeEncoding(Encoding.BigEndianUnicode);

            // Chosen once per process; BuildUdh keeps only the low byte of a reference it is
            // given.
            SetReference(new Random().Next());
        }

        public MessageSplitter()
        {
        }

        public static Encoding GetStrictEncoding()
        {
            return strictEncoding;
        }

        public static void SetStrictEncoding(Encoding value)
        {
            strictEncoding = value;
        }

        public static Encoding GetGsmEncoding()
        {
            return gsmEncoding;
        }

        public static void SetGsmEncoding(Encoding value)
        {
            gsmEncoding = value;
        }

        public static Encoding GetUtf8Encoding()
        {
            return utf8Encoding;
        }

        public static void SetUtf8Encoding(Encoding value)
        {
            utf8Encoding = value;
        }

        public static Encoding GetUnicodeEncoding()
        {
            return unicodeEncoding;
        }

        public static void SetUnicodeEncoding(Encoding value)
        {
            unicodeEncoding = value;
        }

        private static int GetReference()
        {
            return reference;
        }

        private static void SetReference(int value)
        {
            reference = value;
        }


        private SmsNumber serviceCenter;

        public SmsNumber GetServiceCenter()
        {
            return serviceCenter;
        }

        public void SetServiceCenter(SmsNumber value)
        {
            serviceCenter = value;
        }

        public Sms DecodeSms(string pdu)
        {
            Sms sms = new Sms();
            int i = 0;
            // centerSize counts the type byte plus the digit octets, so (centerSize - 1) * 2 is
            // the number of hex characters holding digits; 07 gives 12 characters, that is up to
            // 12 digits.
            byte centerSize = ReadHexByte(pdu, ref i);
            sms.Center = ReadAddress(pdu, ref i, (centerSize - 1) * 2);
            sms.Header = (SmsHeader)ReadHexByte(pdu, ref i);

            bool hasUDH = EnumHelper.HasFlag(sms.Header, SmsHeader.HasUDH);

            // The low two bits of the first octet give the message type; any other value skips
            // both header readers.
            switch ((SmsHeader)(((byte)sms.Header) & 3))
            {
                case SmsHeader.SmsSubmitMessage:
                    ReadValidityHeader(sms, sms.Header, pdu, ref i);
                    break;
                case SmsHeader.SmsDeliverMessage:
                    ReadTimestampedHeader(sms, sms.Header, pdu, ref i);
                    break;
            }

            // Passed on as the length limit that SeptetPacker.Unpack uses for GSM data; the other
            // schemes ignore it.
            byte userDataLength = ReadHexByte(pdu, ref i);

            // Everything left is user data, with any UDH still at its start.
            string message = pdu.Substring(i, pdu.Length - i);
            byte[] messageBytes = HexHelper.FromHex(message);
            Sms ret = AssembleSms(sms, hasUDH, messageBytes, userDataLength);

            return ret;
        }

        public IEnumerable<string> SplitMessage(Sms sms)
        {
            SmsLengthInfo smsLength = MeasureSmsLength(sms.Message);

            IEnumerable<string> pdus = SplitParts(sms, smsLength);

            return pdus;
        }

        public SmsLengthInfo MeasureSmsLength(string message)
        {
            int decodingErrorBytesCount;
            int partLength;
            int maxPartLength;
            int udhLength;
            SmsEncoding encoding;

            try
            {
                // A null or empty message counts as zero bytes, so it gets no UDH and stays on the
                // GSM path.
                decodingErrorBytesCount = string.IsNullOrEmpty(message) ? 0 : GetStrictEncoding().GetByteCount(message);
                maxPartLength = 160;
                // A UDH is reserved only when the text will not fit in one 160-septet part.
                udhLength = (decodingErrorBytesCount <= maxPartLength ? 0 : SeptetPacker.GetSeptetsCount(GetUdhLength()));
                partLength = decodingErrorBytesCount;
                encoding = SmsEncoding.PDUASCII;
            }
            catch (EncoderFallbackException)
            {
                // Reached when the strict GSM encoder meets an unmappable character. For example,
                // 100 characters give 200 bytes, which is over 140, so 6 bytes are reserved and
                // MaxBytesCount becomes 134 while PartLength is 100.
                decodingErrorBytesCount = GetUnicodeEncoding().GetByteCount(message);
                maxPartLength = 140;
                udhLength = (decodingErrorBytesCount <= maxPartLength ? 0 : GetUdhLength());
                partLength = message.Length;
                encoding = SmsEncoding.PDUUnicode;
            }

            SmsLengthInfo result = new SmsLengthInfo
            {
                Encoding = encoding,
                PartLength = partLength,
                MaxBytesCount = maxPartLength - udhLength
            };
            return result;
        }

        private Sms AssembleSms(Sms sms, bool hasUDH, byte[] messageBytes, int length)
        {
            int headerSize = 0;
            ConcatenationKey header = null;

            // SplitUserDataParts returns headerSize in octets; for GSM data it is turned into
            // septets because DecodeUserData skips it after unpacking to one byte per septet.
            if (hasUDH)
            {
                IList<EncodedKeyBase> udHeaders = SplitUserDataParts(messageBytes, out headerSize);

                if (sms.CodingScheme == SmsEncoding.PDUASCII)
                {
                    headerSize = SeptetPacker.GetSeptetsCount(headerSize);
                }

                // Only the first concatenation element is used; other UDH elements are ignored.
                foreach (EncodedKeyBase udHeader in udHeaders)
                {
                    header = udHeader as ConcatenationKey;

                    if (header != null)
                    {
                        break;
                    }
                }
            }

            if (header == null)
            {
                // A message with no concatenation element is treated as part 1 of 1.
                header = new ConcatenationKey();
                header.SetPartsCount(1);
            }
            else
            {
                // A message is keyed by sender number, reference and part count; when one is
                // already waiting, this part is added to that object and the later timestamp is
                // kept.
                MultiPartId id = new MultiPartId();
                id.User = sms.User.Number;
                id.Reference = header.GetReference();
                id.PartsCount = header.GetPartsCount();
                MultiPartId multiPartId = id;

                Sms incompleteSms;

                if (Sms.IncompleteSms.TryGetValue(multiPartId, out incompleteSms))
                {
                    if (incompleteSms.DateTimeOffSet < sms.DateTimeOffSet)
                    {
                        incompleteSms.DateTimeOffSet = sms.DateTimeOffSet;
                    }

                    sms = incompleteSms;
                }
                else
                {
                    sms.MultiPartId = multiPartId;
                }
            }

            string content = DecodeUserData(messageBytes, headerSize, length, sms.CodingScheme);
            sms.AddPart(header.GetPartIndex(), header.GetPartsCount(), content);

            return sms;
        }

        /// <summary>
        /// Reads the SMS-SUBMIT fields in order: message reference, destination length and address,
        /// protocol id, coding scheme and validity period. Bits 3-4 of the first octet equal to 16
        /// mean a one-byte relative period; 8 or 24 mean seven octets, which are read as a
        /// timestamp and discarded.
        /// </summary>
        private void ReadValidityHeader(Sms sms, SmsHeader header, string pdu, ref int i)
        {
            bool validityPeriodType = ((int)(header) & 24) == 16;

            ReadHexByte(pdu, ref i);
            // This is a digit count, used directly as the hex-character size of the address.
            byte numberLength = ReadHexByte(pdu, ref i);
            sms.User = ReadAddress(pdu, ref i, numberLength);
            // Skips the protocol identifier.
            ReadHexByte(pdu, ref i);

            byte encoding = ReadHexByte(pdu, ref i);
            sms.CodingScheme = GetEncodingFromScheme(encoding);

            if (validityPeriodType)
            {
                ReadHexByte(pdu, ref i);
            }
            else if (((int)(header) & 24) != 0)
            {
                ReadTimestamp(pdu, ref i);
            }

            // A submit PDU carries no timestamp, so the decode time is used.
            sms.DateTimeOffSet = DateTimeWithTimeZone.Now;
        }

        /// <summary>
        /// Reads the SMS-DELIVER fields in order: originating address, protocol id, coding scheme
        /// and the service centre timestamp.
        /// </summary>
        private void ReadTimestampedHeader(Sms sms, SmsHeader header, string pdu, ref int i)
        {
            byte numberLength = ReadHexByte(pdu, ref i);
            sms.User = ReadAddress(pdu, ref i, numberLength);
            ReadHexByte(pdu, ref i);

            byte encoding = ReadHexByte(pdu, ref i);
            sms.CodingScheme = GetEncodingFromScheme(encoding);

            sms.DateTimeOffSet = ReadTimestamp(pdu, ref i);
        }

        private IEnumerable<string> SplitParts(Sms sms, SmsLengthInfo smsLength)
        {
            IEnumerable<string> pdus;
            // Without content, exactly one PDU is built, with no UDH, the GSM scheme, zero length
            // and no user data.
            bool hasContent = !string.IsNullOrEmpty(sms.Message);

            if (!hasContent)
            {
                pdus = new[] { EncodeSmsPdu(sms, false, SmsEncoding.PDUASCII, 0, string.Empty) }; // sms without any content.
            }
            else
            {
                pdus = CreatePartEnumerable(sms, smsLength);
            }

            return pdus;
        }

        private static int GetUdhLength()
        {
            return 6;
        }

        /// <summary>
        /// Builds a concatenation UDH: length 5, element id 0, element length 3, then reference,
        /// total parts and the 1-based part number. Reference 0x1234ABCD, part 0 of 3 gives 05 00
        /// 03 CD 03 01.
        /// </summary>
        static byte[] BuildUdh(int reference, int partNumber, int partsCount)
        {
            byte[] buffer = new byte[GetUdhLength()];

            buffer[0] = (byte)(buffer.Length - 1);
            buffer[1] = 0;
            buffer[2] = 3;
            buffer[3] = (byte)reference;
            buffer[4] = (byte)partsCount;
            buffer[5] = (byte)(1 + partNumber);

            byte[] result = buffer;

            return result;
        }

        /// <summary>
        /// For GSM, the data is first unpacked to one byte per septet with length as the limit, so
        /// headerSize must already be in septets to skip the UDH.
        /// </summary>
        private string DecodeUserData(byte[] messageBytes, int headerSize, int length, SmsEncoding codingScheme)
        {
            Encoding encoding = GetEncoding(codingScheme);

            if (codingScheme == SmsEncoding.PDUASCII)
            {
                messageBytes = SeptetPacker.Unpack(messageBytes, length);
            }

            string ret = encoding.GetString(messageBytes, headerSize, messageBytes.Length - headerSize);

            return ret;
        }
        
        /// <summary>
        /// The first byte is the UDH length, so headerSize includes it. Each element is id, size,
        /// then size bytes. For 05 00 03 CD 03 01, headerSize is 6 and there is one element, id 0,
        /// with data CD 03 01. Empty input gives 0 and no elements.
        /// </summary>
        private static IList<EncodedKeyBase> SplitUserDataParts(byte[] messageBytes, out int headerSize)
        {
            if (messageBytes.Length == 0)
            {
                headerSize = 0;

                IList<EncodedKeyBase> results = new EncodedKeyBase[0];
                return results;
            }

            headerSize = 1 + messageBytes[0];

            List<EncodedKeyBase> ret = new List<EncodedKeyBase>();

            for (int i = 1; i < headerSize; )
            {
                byte id = messageBytes[i];
                byte size = messageBytes[i + 1];
                byte[] data = new byte[size];
                Array.Copy(messageBytes, i + 2, data, 0, data.Length);
                ret.Add(EncodedKeyBase.Create(id, data));
                i += size + 2;
            }

            return ret;
        }

        /// <summary>
        /// Binary and Unicode lengths are in octets. GSM text is packed after header.Length octets
        /// and counted in septets. The returned hex is the header followed by the payload.
        /// </summary>
        private EncodedUserData EncodeUserData(byte[] header, string message, SmsLengthInfo smsLength)
        {
            EncodedUserData result = new EncodedUserData();
            byte[] messageBytes;

            if (header == null)
            {
                header = new byte[0];
            }

            switch (smsLength.Encoding)
            {
                case SmsEncoding.PDUBinary:
                    messageBytes = GetUtf8Encoding().GetBytes(message);
                    result.SetLength(messageBytes.Length);
                    break;
                case SmsEncoding.PDUUnicode:
                    messageBytes = GetUnicodeEncoding().GetBytes(message);
                    result.SetLength(messageBytes.Length);
                    break;
                default:
                    // When the header does not fill a whole number of septets, a resolved resource
                    // string is put in front of the text before packing.
                    if (SeptetPacker.GetSeptetsCount(header.Length) != header.Length)
                    {
                        message = ResourceKeyResolver.aue(-778095753) + message;
                    }

                    int septetsCount;
                    messageBytes = GetStrictEncoding().GetBytes(message);
                    messageBytes = SeptetPacker.Pack(header.Length, messageBytes, out septetsCount);
                    result.SetLength(septetsCount);
                    break;
            }

            // The reported length adds header.Length to the payload length.
            result.SetLength(result.GetLength() + header.Length);

            string headerHex = HexHelper.ToHex(header, false);
            string messageHex = HexHelper.ToHex(messageBytes, false);
            result.SetHex(headerHex + messageHex);

            return result;
        }

        /// <summary>
        /// Writes the service centre address, first octet, message reference 0, destination
        /// address, protocol id 0, the coding byte, the validity byte 0xAA and the user data
        /// length, then appends the already encoded user data hex. partLength is cast to a byte.
        /// </summary>
        private string EncodeSmsPdu(Sms sms, bool hasUDH, SmsEncoding smsEncoding, int partLength, string message)
        {
            StringBuilder stringBuilder = new StringBuilder();

            SmsNumber centerService = GetServiceCenter();
            int centerNumberPDULength = GetAddressLength(centerService);

            WriteAddress(stringBuilder, centerService, centerNumberPDULength);

            byte pduType = (byte)(SmsHeader.HeaderError | SmsHeader.SmsSubmitMessage);

            if (hasUDH)
            {
                pduType |= (byte)SmsHeader.HasUDH;
            }

            WriteByteHex(stringBuilder, pduType);
            WriteByteHex(stringBuilder, (byte)0);
            // The destination length field is the digit count, while the service centre field uses
            // GetAddressLength's octet count.
            WriteAddress(stringBuilder, sms.User, sms.User.Number.Length);
            WriteByteHex(stringBuilder, (byte)0);

            // SmsEncoding values are written unchanged as the coding byte, the same bit layout
            // GetEncodingFromScheme reads back.
            WriteByteHex(stringBuilder, ((byte)smsEncoding));
            WriteByteHex(stringBuilder, (byte)0xAA);

            WriteByteHex(stringBuilder, (byte)partLength);

            stringBuilder.Append(message);

            string result = stringBuilder.ToString();

            return result;
        }

        /// <summary>
        /// Counts the type byte plus one octet per two digits: 11 digits give 1 + 6 = 7, the same
        /// count that DecodeSms reads as centerSize. A null centre throws
        /// SimMessageUnsentException.
        /// </summary>
        private static int GetAddressLength(SmsNumber centerService)
        {
            if (centerService == null) { throw new SimMessageUnsentException(SimErrorMessages.UndefinedCenterService); }

            return (int)(1 + Math.Ceiling(centerService.Number.Length / 2d));
        }

        private static void WriteAddress(StringBuilder buffer, SmsNumber centerService, int centerNumberPDULength)
        {
            WriteByteHex(buffer, (byte)centerNumberPDULength);
            // The type-of-address byte always has bit 7 set, with the number type and numbering
            // plan values ORed in.
            WriteByteHex(buffer, (byte)(0x80 | (byte)centerService.NumberType | (byte)centerService.NumberingPlan));
            WriteSwappedDigits(buffer, centerService.Number);
        }

        /// <summary>
        /// Swaps each digit pair and pads an odd final digit with F: "12345" becomes "2143F5".
        /// DecodeBcdAddress reverses this.
        /// </summary>
        static void WriteSwappedDigits(StringBuilder buffer, string number)
        {
            int i = 0;

            while (i < number.Length)
            {
                if (i + 1 < number.Length)
                {
                    buffer.Append(number[i + 1]);
                }
                else
                {
                    buffer.Append('F');
                }

                buffer.Append(number[i]);

                i += 2;
            }
        }

        static void WriteByteHex(StringBuilder buffer, byte value)
        {
            buffer.Append(value.ToString("X2"));
        }

        /// <summary>
        /// Writes the two characters of the formatted value in reverse order; the value is assumed
        /// to format to at least two characters.
        /// </summary>
        private void WriteSwappedByte(StringBuilder buffer, byte value)
        {
            string text = value.ToString(ResourceKeyResolver.aue(-778095770));
            buffer.Append(text[1]);
            buffer.Append(text[0]);
        }

        /// <summary>
        /// Writes the year modulo 100 (2024 gives 24), month, day, time and the offset in quarter
        /// hours (+2h gives 8), each through WriteSwappedByte.
        /// </summary>
        private void WriteTimestamp(StringBuilder buffer, DateTimeOffset dateTimeOffset)
        {
            byte halfOfYear = (byte)(dateTimeOffset.Year - (dateTimeOffset.Year / 100) * 100);

            WriteSwappedByte(buffer, halfOfYear);

            WriteSwappedByte(buffer, (byte)dateTimeOffset.Month);
            WriteSwappedByte(buffer, (byte)dateTimeOffset.Day);
            WriteSwappedByte(buffer, (byte)dateTimeOffset.Hour);
            WriteSwappedByte(buffer, (byte)dateTimeOffset.Minute);
            WriteSwappedByte(buffer, (byte)dateTimeOffset.Second);

            byte offset = (byte)(dateTimeOffset.Offset.TotalMinutes / 15d);

            WriteSwappedByte(buffer, offset);
        }

        /// <summary>
        /// Date fields are BCD with units first, and the year is taken as 2000 plus two digits. In
        /// the offset byte, the high nibble is the units, the low three bits are the tens and bit 3
        /// is the sign, counting quarter hours. 0x80 gives +120 minutes, and 0x4A gives -24
        /// quarters, that is -6 hours.
        /// </summary>
        private DateTimeWithTimeZone ReadTimestamp(string pdu, ref int index)
        {
            byte year = ReadBcdByte(pdu, ref index);
            byte month = ReadBcdByte(pdu, ref index);
            byte day = ReadBcdByte(pdu, ref index);
            byte hour = ReadBcdByte(pdu, ref index);
            byte minute = ReadBcdByte(pdu, ref index);
            byte second = ReadBcdByte(pdu, ref index);
            byte offSet = ReadHexByte(pdu, ref index);
            TimeSpan offSetTimeSpan;
            int offSetMinutes = ((offSet & 0x07) * 10 + (offSet >> 4)) * 15;

            if ((offSet & 0x08) == 0x08)
            {
                offSetMinutes = -offSetMinutes;
            }

            offSetTimeSpan = TimeSpan.FromMinutes(offSetMinutes);
            // Offsets beyond ±14 hours are replaced with zero.
            if (offSetTimeSpan > TimeSpan.FromHours(14) || offSetTimeSpan < TimeSpan.FromHours(-14))
            {
                offSetTimeSpan = TimeSpan.Zero;
            }

            DateTimeWithTimeZone result;

            try
            {
                result = new DateTimeWithTimeZone(
                    2000 + year,
                    month,
                    day,
                    hour,
                    minute,
                    second,
                    offSetTimeSpan
                );
            }
            catch (Exception e)
            {
                TraceWriter.WriteException(TraceWriterLevel.Critical, TraceSwitches.ShortMessages, e);
                result = DateTimeWithTimeZone.Now;
            }

            return result;
        }

        /// <summary>
        /// The top two bits select the coding group. Group 00 keeps bits 2-3 as the alphabet; the
        /// message-class group keeps only bit 2; every other group falls back to GSM.
        /// </summary>
        static SmsEncoding GetEncodingFromScheme(byte codingByte)
        {
            SmsCodingScheme chr = (SmsCodingScheme)(codingByte & 0xC0);

            SmsEncoding ret;
            switch (chr)
            {
                case SmsCodingScheme.DefaultEncoding:
                    ret = (SmsEncoding)(codingByte & 12);
                    break;
                case SmsCodingScheme.MessageClass:
                    ret = (SmsEncoding)(codingByte & 4);
                    break;
                default:
                    ret = SmsEncoding.PDUASCII;
                    break;
            }

            return ret;
        }

        /// <summary>
        /// size is in hex characters after the type byte; the decoded type decides between the
        /// packed-text and swapped-digit readers.
        /// </summary>
        private SmsNumber ReadAddress(string pdu, ref int index, int size)
        {
            byte type = ReadHexByte(pdu, ref index);
            SmsNumber result = new SmsNumber();
            result.SetType(type);

            if (result.NumberType == SmsNumberType.AlphaNumeric)
            {
                result.Number = DecodeAlphanumericAddress(pdu, ref index, size);
            }
            else
            {
                result.Number = DecodeBcdAddress(pdu, ref index, size);
            }

            return result;
        }

        /// <summary>
        /// Copies size characters in pairs, so an odd size reads one extra character. The
        /// int.MaxValue limit unpacks every septet present.
        /// </summary>
        private string DecodeAlphanumericAddress(string pdu, ref int index, int size)
        {
            StringBuilder result = new StringBuilder(size);

            int offset = index + size;

            while (index < offset)
            {
                result.Append(pdu[index]);
                result.Append(pdu[index + 1]);

                index += 2;
            }

            byte[] resultBytes = HexHelper.FromHex(result.ToString());

            resultBytes = SeptetPacker.Unpack(resultBytes, int.MaxValue);

            string ret = GetGsmEncoding().GetString(resultBytes);

            return ret;
        }

        /// <summary>
        /// Undoes the digit swapping and drops the F filler. For "2143F5" with size 5, the loop
        /// reads three pairs and returns "12345", leaving the index 6 characters on.
        /// </summary>
        private string DecodeBcdAddress(string pdu, ref int index, int size)
        {
            StringBuilder result = new StringBuilder(size);

            int offset = index + size;

            while (index < offset)
            {
                result.Append(pdu[index + 1]);

                if (pdu[index] != 'F')
                {
                    result.Append(pdu[index]);
                }

                index += 2;
            }

            string ret = result.ToString();

            return ret;
        }

        private static byte ReadHexByte(string pdu, ref int index)
        {
            // Throws on characters that are not hex and on reading past the end of the string.
            byte result = byte.Parse(pdu.Substring(index, 2), System.Globalization.NumberStyles.HexNumber);

            index += 2;

            return result;
        }

        private byte ReadBcdByte(string pdu, ref int index)
        {
            // The first character is the units and the second the tens, unchecked: "42" gives 24.
            byte result = (byte)((pdu[index] - 48) + (pdu[index + 1] - 48) * 10);

            index += 2;

            return result;
        }

        internal int GetTpduOffset(string header)
        {
            // Turns a hex header length into octets, minus one and the service centre address
            // length. For 40 hex characters and an 11-digit centre, that is 20 - 1 - 7 = 12.
            int result = (header.Length / 2) - 1 - GetAddressLength(GetServiceCenter());

            return result;
        }

        /// <summary>
        /// Decoding GSM text uses the strict copy; its exception fallback only affects encoding.
        /// </summary>
        internal static Encoding GetEncoding(SmsEncoding smsEncoding)
        {
            Encoding result;

            switch (smsEncoding)
            {
                case SmsEncoding.PDUBinary:
                    result = GetUtf8Encoding();
                    break;
                case SmsEncoding.PDUUnicode:
                    result = GetUnicodeEncoding();
                    break;
                default:
                    result = GetStrictEncoding();
                    break;
            }

            return result;
        }
    }
}
