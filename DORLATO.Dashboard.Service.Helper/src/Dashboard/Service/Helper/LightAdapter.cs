using System.Runtime.Serialization;

namespace DORLATO.Dashboard.Service.Helper
{
    /// <summary>
    /// The part of an adapter that the admin service needs to set its routes. Gateway and Mask
    /// hold the int of IPAddress.Address; a Mask of -1 means no mask is known.
    /// </summary>
    [DataContract]
    public class LightAdapter
    {
        [DataMember]
        public int Index { get; set; }

        /// <summary>
        /// Null leaves the interface metric as it is.
        /// </summary>
        [DataMember]
        public int? Metric { get; set; }

        [DataMember]
        public int Gateway { get; set; }

        [DataMember]
        public int Mask { get; set; }
    }
}
