using DORLATO.Dashboard.Core.BusinessEntities;

namespace DORLATO.Dashboard.Library
{
    internal abstract partial class UpdaterBase<T>
    {
        /// <summary>
        /// User agent sent with the update requests; null keeps the web helper's one.
        /// </summary>
        protected virtual string GetUserAgent()
        {
            return null;
        }

        /// <summary>
        /// The options of one request: the configured ones with the user agent of this updater.
        /// </summary>
        protected WebRequestOptions GetRequestOptions()
        {
            WebRequestOptions options = GetWebRequestOptions().Clone();
            string userAgent = GetUserAgent();
            if (!string.IsNullOrEmpty(userAgent))
            {
                options.UserAgent = userAgent;
            }

            return options;
        }

        /// <summary>
        /// A check needs the services the request is built from.
        /// </summary>
        protected virtual bool IsReady()
        {
            return Services != null;
        }

        /// <summary>
        /// Forgets the server answers kept in the cache.
        /// </summary>
        protected void PurgeCache()
        {
            GetResponseCache().Clear();
        }

        /// <summary>
        /// A refresh that passed the quick-refresh rules checks for updates.
        /// </summary>
        protected override void PerformCheckForUpdates()
        {
            base.PerformCheckForUpdates();
            CheckForUpdates();
        }
    }
}
