/*
 * Event data for installing an application: launch info and whether the user started it.
 */
using System;
using DORLATO.Dashboard.Core.BusinessEntities.Updates;

namespace DORLATO.Dashboard.Core.EventArguments
{
    public class InstallApplicationEventArgs : EventArgs
    {
        public UpdateLauncherInfo Launch { get; set; }
        public bool IsUserInitiated { get; set; }
    }
}
