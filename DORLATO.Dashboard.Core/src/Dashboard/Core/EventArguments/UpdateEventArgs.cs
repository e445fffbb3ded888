/*
 * Event data for an update of info type T, with its state and whether a user started it.
 */
using System;

using DORLATO.Dashboard.Core.BusinessEntities;
using DORLATO.Dashboard.Core.BusinessEntities.Updates;

namespace DORLATO.Dashboard.Core.EventArguments
{
    public class UpdateEventArgs<T> : EventArgs where T : UpdateInfo
    {
        public T Info { get; set; }
        public UpdateState State { get; set; }
        public bool IsUserInitiated { get; set; }
    }
}
