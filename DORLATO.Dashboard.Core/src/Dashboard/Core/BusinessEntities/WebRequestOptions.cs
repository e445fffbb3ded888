/*
 * A set of options for a web request, covering proxy, redirects, compression, content type,
 * encoding, timeout, cache policy and user agent. Clone returns a shallow copy.
 */
using System;
using System.Net.Cache;
using System.Text;

using DORLATO.Dashboard.Core.Interfaces;

namespace DORLATO.Dashboard.Core.BusinessEntities
{
    public class WebRequestOptions : ICloneable<WebRequestOptions>
    {
        #region Properties

        public bool RetryWithoutProxy { get; set; }
        public bool AutoProxyForbidden { get; set; }
        public bool FollowRedirections { get; set; }
        public bool CompressData { get; set; }

        public WebRequestTypes ContentType { get; set; }
        
        public Encoding DataEncoding { get; set; }

        public TimeSpan? Timeout { get; set; }
        public RequestCachePolicy CachePolicy { get; set; }

        /// <summary>
        /// Null leaves the user agent of the web helper.
        /// </summary>
        public string UserAgent { get; set; }

        #endregion

        #region Methods

         /// <summary>
         /// MemberwiseClone copies fields one by one, so the copy shares the same Encoding and
         /// RequestCachePolicy objects as the original.
         /// </summary>
         public WebRequestOptions Clone()
         {
             return (WebRequestOptions)MemberwiseClone();
         }

        #endregion

    }
    
}
