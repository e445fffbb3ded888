/*
 * Counters of one RAS connection in the fixed layout native code fills; each counter is a 32-bit
 * unsigned value, so a ConnectDuration of 90000 reads as 90 seconds.
 */
using System.Runtime.InteropServices;

namespace DORLATO.Dashboard.Interop
{
    /// <summary>
    /// RAS_STATS: counters of a connection since it was made. ConnectDuration is in milliseconds.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 4)]
    internal struct RasLinkStatistics
    {
        /// <summary>
        /// Set to Marshal.SizeOf of this struct before the query so Windows knows which structure
        /// it is filling.
        /// </summary>
        public int Size;
        public uint BytesTransmitted;
        public uint BytesReceived;
        public uint FramesTransmitted;
        public uint FramesReceived;
        public uint CrcErrors;
        public uint TimeoutErrors;
        public uint AlignmentErrors;
        public uint HardwareOverrunErrors;
        public uint FramingErrors;
        public uint BufferOverrunErrors;
        public uint CompressionRatioIn;
        public uint CompressionRatioOut;
        public uint BitsPerSecond;
        public uint ConnectDuration;
    }
}
