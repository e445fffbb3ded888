namespace DORLATO.DashBoard.Core.BusinessEntities
{
    using System;
    using System.Xml.Serialization;

    /// <summary>
    /// Is able to serialize timespan to XML.
    /// </summary>
    [Serializable]
    public class SerializableTimeSpan
    {
        /// <summary>
        /// Gets or sets a time span value.
        /// </summary>
        [XmlIgnore]
        public TimeSpan TimeSpan { get; set; }

        /// <summary>
        /// Serves as <see cref="TimeSpan"/> value serialization. Is used by XML serializer.
        /// </summary>
        [XmlText]
        public string Value
        {
            get
            {
                // TimeSpan.ToString gives the invariant "[-][d.]hh:mm:ss[.fffffff]" form, for
                // example "01:30:00", which TryParse below reads back.
                return TimeSpan.ToString();
            }

            set
            {
                TimeSpan ts;
                // Text that does not parse is silently ignored and the previous value is kept, so
                // bad XML never throws here.
                if (TimeSpan.TryParse(value, out ts))
                {
                    TimeSpan = ts;
                }
            }
        }

        /// <summary>
        /// Gets a total milliseconds of the whole time span value.
        /// </summary>
        [XmlIgnore]
        public double TotalMilliseconds
        {
            get
            {
                return TimeSpan.TotalMilliseconds;
            }
        }

        /// <summary>
        /// Returns <see cref="TimeSpan"/> string representation.
        /// </summary>
        public override string ToString()
        {
            return TimeSpan.ToString();
        }
    }
}
