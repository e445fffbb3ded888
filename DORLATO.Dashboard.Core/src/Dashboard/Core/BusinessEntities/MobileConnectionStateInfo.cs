/*
 * Holds a connection state together with a numeric error code.
 */
using System;

namespace DORLATO.Dashboard.Core.BusinessEntities
{
    public class MobileConnectionStateInfo
    {
        public ConnectionState State { get; set; }

        public UInt32 ErrorCode { get; set; }
    }
}
