/*
 * Event data for an update download, holding the web client used and whether a user started it.
 */
using System;

using DORLATO.Dashboard.Core.Interfaces;

namespace DORLATO.Dashboard.Core.EventArguments
{
    public class UpdateDownloadEventArgs : EventArgs
    {
        public IWebClient Client { get; set; }
        public bool IsUserInitiated { get; set; }
    }
}
