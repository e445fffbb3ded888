namespace DORLATO.DashBoard.Core.EventArguments
{
    using System;
    using System.Net;

    /// <summary>
    /// Update download event info.
    /// </summary>
    public class UpdateDownloadEventArgs : EventArgs
    {
        /// <summary>
        /// Gets or sets a client instance that has made update download request.
        /// </summary>
        public WebClient Client
        {
            // The client is handed to handlers so they can track or cancel the download made with
            // it.
            get; set;
        }

        /// <summary>
        /// Indicates whether the selected update is an automatic update or not.
        /// Automatic updates are not applied on user's request, but are just applied when required.
        /// </summary>
        public bool IsAutomatic
        {
            // Automatic updates are applied when required, not on the user's request.
            get; set;
        }
    }
}
