/*
 * Event data for a version of info type T, with flags for user start, acceptance and an old
 * version.
 */
using System;

using DORLATO.Dashboard.Core.BusinessEntities.Updates;

namespace DORLATO.Dashboard.Core.EventArguments
{
    public class VersionEventArgs<T> : EventArgs
        where T : UpdateInfo
    {
        public T Info { get; set; }
        public bool IsUserInitiated { get; set; }
        public bool IsAccepted { get; set; }

        public bool IsOldVersion { get; set; }
    }
}
