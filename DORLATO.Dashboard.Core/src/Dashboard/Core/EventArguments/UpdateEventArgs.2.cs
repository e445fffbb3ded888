/*
 * Event data pairing an update description of type T with its update state and an automatic flag.
 */
using System;

namespace DORLATO.DashBoard.Core.EventArguments
{
    public class UpdateEventArgs<T> : EventArgs where T : BusinessEntities.UpdateInfo
    {
        public T Info { get; set; }
        public BusinessEntities.UpdateState State { get; set; }
        public bool IsAutomatic { get; set; }
    }
}
