using System.Net.NetworkInformation;

namespace DORLATO.Dashboard.Interop
{
    /// <summary>
    /// Counters of one network interface, read from either MIB_IFROW or MIB_IF_ROW2. Counters that
    /// the reading did not fill stay zero. The Get methods give the values in the units that
    /// ConnectionStats keeps: byte totals as they are, speed and error counts as 32-bit values.
    /// </summary>
    internal sealed class StatsHandle
    {
        public long Mtu { get; set; }

        /// <summary>
        /// Bits per second.
        /// </summary>
        public long Speed { get; set; }

        public OperationalStatus OperationalStatus { get; set; }

        public long BytesReceived { get; set; }

        public long BytesSent { get; set; }

        public long UnicastPacketsReceived { get; set; }

        public long UnicastPacketsSent { get; set; }

        public long NonUnicastPacketsReceived { get; set; }

        public long NonUnicastPacketsSent { get; set; }

        public long IncomingPacketsDiscarded { get; set; }

        public long OutgoingPacketsDiscarded { get; set; }

        public long IncomingPacketsWithErrors { get; set; }

        public long OutgoingPacketsWithErrors { get; set; }

        public long IncomingUnknownProtocolPackets { get; set; }

        public long GetBytesReceived()
        {
            return this.BytesReceived;
        }

        public long GetBytesSent()
        {
            return this.BytesSent;
        }

        /// <summary>
        /// A speed above the 32-bit range (over about 4.29 Gbit/s) is given as uint.MaxValue.
        /// </summary>
        public uint GetSpeed()
        {
            return StatsHandle.ToCount(this.Speed);
        }

        /// <summary>
        /// Incoming packets with errors.
        /// </summary>
        public uint GetErrors()
        {
            return StatsHandle.ToCount(this.IncomingPacketsWithErrors);
        }

        /// <summary>
        /// Incoming packets discarded without error.
        /// </summary>
        public uint GetDiscards()
        {
            return StatsHandle.ToCount(this.IncomingPacketsDiscarded);
        }

        public uint GetUnknownProtocols()
        {
            return StatsHandle.ToCount(this.IncomingUnknownProtocolPackets);
        }

        /// <summary>
        /// Outgoing packets that could not be sent because of errors.
        /// </summary>
        public uint GetInterruptions()
        {
            return StatsHandle.ToCount(this.OutgoingPacketsWithErrors);
        }

        /// <summary>
        /// Outgoing packets discarded without error.
        /// </summary>
        public uint GetOutOfRange()
        {
            return StatsHandle.ToCount(this.OutgoingPacketsDiscarded);
        }

        /// <summary>
        /// Clamps a 64-bit counter into 0..uint.MaxValue.
        /// </summary>
        private static uint ToCount(long value)
        {
            if (value <= 0)
            {
                return 0;
            }
            if (value >= uint.MaxValue)
            {
                return uint.MaxValue;
            }
            return (uint)value;
        }
    }
}
