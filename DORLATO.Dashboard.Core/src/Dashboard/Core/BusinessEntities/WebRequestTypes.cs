namespace DORLATO.Dashboard.Core.BusinessEntities
{
    /// <summary>
    /// TextXml is the default value 0.
    /// </summary>
    public enum WebRequestTypes
    {
        TextXml,
        FormData,
        DataStream,

        /// <summary>
        /// An update request: an XML document posted to an update server.
        /// </summary>
        Update
    }
}
