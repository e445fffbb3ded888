namespace DORLATO.DashBoard.Core.BusinessEntities
{
    using System;
    using System.Threading;
    using System.Xml.Serialization;

    /// <summary>
    /// Represents a date and time value together with its time zone offset.
    /// </summary>
    public class DateTimeWithTimeZone : IComparable, IComparable<DateTimeWithTimeZone>
    {
        /// <summary>
        /// Cached offset of the local time zone.
        /// </summary>
        private static TimeSpan? _currentOffset;

        /// <summary>
        /// Initializes a new instance of the <see cref="DateTimeWithTimeZone"/> class.
        /// </summary>
        public DateTimeWithTimeZone()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DateTimeWithTimeZone"/> class.
        /// </summary>
        /// <param name="year">The year.</param>
        /// <param name="month">The month.</param>
        /// <param name="day">The day.</param>
        /// <param name="hour">The hour.</param>
        /// <param name="minute">The minute.</param>
        /// <param name="second">The second.</param>
        /// <param name="zone">The time zone offset.</param>
        public DateTimeWithTimeZone(int year, int month, int day, int hour, int minute, int second, TimeSpan zone)
        {
            // The time is built with DateTimeKind.Unspecified; the zone lives only in Offset, so
            // the two must be read together.
            DateTime = new DateTime(year, month, day, hour, minute, second);
            Offset = new SerializableTimeSpan { TimeSpan = zone };
        }

        /// <summary>
        /// Gets or sets the date and time value.
        /// </summary>
        public DateTime DateTime { get; set; }

        /// <summary>
        /// Gets or sets the time zone offset.
        /// </summary>
        public SerializableTimeSpan Offset { get; set; }

        /// <summary>
        /// Gets the current date and time in the local time zone.
        /// </summary>
        [XmlIgnore]
        public static DateTimeWithTimeZone Now
        {
            get
            {
                // Adding the cached local offset to UtcNow gives local wall-clock time without a
                // second DateTime.Now call, so DateTime and Offset always agree.
                return new DateTimeWithTimeZone
                {
                    DateTime = DateTime.UtcNow.Add(CurrentOffset),
                    Offset = new SerializableTimeSpan { TimeSpan = CurrentOffset }
                };
            }
        }

        /// <summary>
        /// Gets the offset of the local time zone.
        /// </summary>
        private static TimeSpan CurrentOffset
        {
            get
            {
                // The offset is computed once per process and cached, so a later daylight-saving
                // change or time zone change is not picked up until restart.
                if (!_currentOffset.HasValue)
                {
                    DateTime now = DateTime.Now;
                    // Subtracting the universal form from the local form gives the local offset;
                    // for UTC+03:00 this yields 03:00:00.
                    _currentOffset = now - now.ToUniversalTime();
                }

                return _currentOffset.Value;
            }
        }

        /// <summary>
        /// Returns the string representation, with the offset relative to the local time zone when it differs.
        /// </summary>
        public override string ToString()
        {
            // A null Offset or one equal to the local offset prints the plain short date and time.
            if (Offset != null && Offset.TimeSpan != CurrentOffset)
            {
                // Example: an offset of 05:30 seen from a local offset of 03:00 gives 02:30,
                // printed as "(02:30)" with the culture's time separator.
                TimeSpan difference = Offset.TimeSpan - CurrentOffset;
                string separator = Thread.CurrentThread.CurrentCulture.DateTimeFormat.TimeSeparator;
                return string.Format("{0:g} ({1:00}{2}{3:00})", DateTime, difference.Hours, separator, difference.Minutes);
            }

            return DateTime.ToString("g");
        }

        /// <summary>
        /// Compares the current instance with another object.
        /// </summary>
        public int CompareTo(object obj)
        {
            var other = obj as DateTimeWithTimeZone;
            if (other != null)
            {
                return CompareTo(other);
            }

            // Any non-matching object, including null, sorts before this instance.
            return 1;
        }

        /// <summary>
        /// Compares the current instance with another instance.
        /// </summary>
        public int CompareTo(DateTimeWithTimeZone other)
        {
            // Sharing the same Offset instance means both times are on one clock, so raw times
            // compare directly.
            if (other != null && ReferenceEquals(Offset, other.Offset))
            {
                return DateTime.CompareTo(other.DateTime);
            }

            // An instance without an offset sorts before one with an offset.
            if (other == null || other.Offset == null)
            {
                return 1;
            }

            if (Offset == null)
            {
                return -1;
            }

            // Each time has its own offset subtracted before comparing, so instances in different zones
            // are put on one scale.
            return (DateTime - Offset.TimeSpan).CompareTo(other.DateTime - other.Offset.TimeSpan);
        }
    }
}
