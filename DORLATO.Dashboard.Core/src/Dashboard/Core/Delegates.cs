/*
 * Delegates for functions (returning R, the last type parameter) and procedures (returning
 * nothing) of zero to three arguments, plus the bit layout of an SMS header byte.
 */
using System;

namespace DORLATO.DashBoard.Core
{
    public delegate R Function<R>();

    public delegate void Procedure();

    public delegate R Function<T, R>(T x);

    public delegate void Procedure<T>(T x);

    public delegate R Function<T1, T2, R>(T1 x, T2 y);

    public delegate void Procedure<T1, T2>(T1 x, T2 y);

    public delegate R Function<T1, T2, T3, R>(T1 x, T2 y, T3 z);

    public delegate void Procedure<T1, T2, T3>(T1 x, T2 y, T3 z);

    /// <summary>
    /// Bits 0-1 hold the message type, read by masking with MessageType (3); bits 3-4 hold the time
    /// stamp format, where Absolute 24 = Enhanced 8 | Relative 16, so mask with 24 before
    /// comparing. Deliver is 0, so it matches an empty type field.
    /// </summary>
    [Flags]
    public enum SmsHeader : byte
    {
        Deliver = 0,
        Submit = 1,
        StatusReport = 2,
        MessageType = 3,
        TimeStampEnhancedFormat = 8,
        TimeStampRelativeFormat = 16,
        TimeStampAbsoluteFormat = 24,
        NoMoreMessageToSend = 4,
        HasStatusReport = 32,
        HasUserDataHeader = 64,
        ReplyPathExists = 128
    }
}
