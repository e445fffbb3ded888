/*
 * Converts native interface statistics rows, in two record shapes, into the dashboard's
 * StatsHandle entity. The V6-shaped row needs each counter cast to long and its status translated
 * through ToOperationalStatus, which folds each v4/v6 pair of adapter states into one
 * OperationalStatus. The V4-shaped record already carries compatible types and is copied field by
 * field.
 */
namespace DORLATO.Dashboard.Interop
{
    using System.Net.NetworkInformation;
    using DORLATO.Dashboard.Core.BusinessEntities;

    internal static class NetworkMapper
    {
        /// <summary>
        /// Each pair of protocol-specific adapter states collapses to one value, so for example
        /// Dormant_v4 and Dormant_v6 both give Dormant.
        /// </summary>
        public static OperationalStatus ToOperationalStatus(AdapterOperationalStatus adapterOperationalStatus)
        {
            switch (adapterOperationalStatus)
            {
                case AdapterOperationalStatus.Down_v4:
                case AdapterOperationalStatus.Down_v6:
                    return OperationalStatus.Down;
                case AdapterOperationalStatus.Dormant_v4:
                case AdapterOperationalStatus.Dormant_v6:
                    return OperationalStatus.Dormant;
                case AdapterOperationalStatus.Up_v4:
                case AdapterOperationalStatus.Up_v6:
                    return OperationalStatus.Up;
            }
            // Any value not named in the cases above, including a number outside the enum's
            // members, ends here as Unknown instead of throwing.
            return OperationalStatus.Unknown;
        }

        public static StatsHandle ToNetworkStatistics(StatsQueryV6 interfaceRow)
        {
            StatsHandle statistics = new StatsHandle();
            statistics.Mtu = (long) interfaceRow.Mtu;
            statistics.BytesReceived = (long) interfaceRow.InOctets;
            statistics.UnicastPacketsReceived = (long) interfaceRow.InUcastPkts;
            statistics.Speed = (long) interfaceRow.Speed;
            statistics.NonUnicastPacketsReceived = (long) interfaceRow.InNUcastPkts;
            statistics.OperationalStatus = ToOperationalStatus(interfaceRow.OperStatus);
            statistics.BytesSent = (long) interfaceRow.OutOctets;
            statistics.UnicastPacketsSent = (long) interfaceRow.OutUcastPkts;
            statistics.IncomingPacketsDiscarded = (long) interfaceRow.InDiscards;
            return statistics;
        }

        /// <summary>
        /// Unlike the method above, no cast and no status translation is done, so OperStatus must
        /// already have the entity's status type.
        /// </summary>
        public static StatsHandle ToNetworkStatisticsFromRecord(StatsQueryV4 singleRecord)
        {
            StatsHandle statistics = new StatsHandle();
            statistics.UnicastPacketsReceived = singleRecord.InUcastPkts;
            statistics.NonUnicastPacketsReceived = singleRecord.InNUcastPkts;
            statistics.Speed = singleRecord.Speed;
            statistics.IncomingPacketsDiscarded = singleRecord.InDiscards;
            statistics.BytesSent = singleRecord.OutOctets;
            statistics.UnicastPacketsSent = singleRecord.OutUcastPkts;
            statistics.BytesReceived = singleRecord.InOctets;
            statistics.OperationalStatus = singleRecord.OperStatus;
            statistics.Mtu = singleRecord.Mtu;
            return statistics;
        }
    }
}
