namespace DORLATO.DashBoard.Core.BusinessEntities
{
    /// <summary>
    /// Options for creating or configuring <see cref="System.Net.WebRequest"/>.
    /// </summary>
    public class WebRequestOptions
    {
        /// <summary>
        /// Specifies whether <see cref="System.Net.WebRequest"/> uses automatic redirects.
        /// </summary>
        public bool FollowRedirections { get; set; }

        /// <summary>
        /// Specifies whether <see cref="System.Net.WebRequest"/> request uses compression.
        /// </summary>
        public bool CompressData { get; set; }

        /// <summary>
        /// Specifies a content type.
        /// </summary>
        public WebRequestTypes ContentType { get; set; }
    }
}
