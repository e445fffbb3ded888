namespace DORLATO.Dashboard.Core.BusinessEntities
{
    using System;
    using System.Globalization;
    using System.Xml.Serialization;

    /// <summary>
    /// Contains a Datetime with a timezone
    /// </summary>
    public class DateTimeWithTimeZone : IComparable, IComparable<DateTimeWithTimeZone>, IFormattable
    {
        /// <summary>
        /// Computed once on first use from the machine clock and kept for the life of the process;
        /// local 14:00 against UTC 12:00 stores +02:00.
        /// </summary>
        private static TimeSpan? _currentOffset;

        #region Properties

        /// <summary>
        /// Gets or sets the date time.
        /// </summary>
        /// <value>
        /// The date time.
        /// </value>
        public DateTime DateTime { get; set; }

        /// <summary>
        /// Gets or sets the offset.
        /// </summary>
        /// <value>
        /// The offset.
        /// </value>
        public SerializableTimeSpan Offset { get; set; }

        #endregion Properties

        #region Constructors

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
        /// <param name="zone">The zone.</param>
        public DateTimeWithTimeZone(int year, int month, int day, int hour, int minute, int second, TimeSpan zone)
        {
            this.DateTime = new DateTime(year, month, day, hour, minute, second);
            this.Offset = new SerializableTimeSpan() { TimeSpan = zone };
        }

        #endregion Constructors

        #region Operators

        /// <summary>
        /// Implements the operator ==.
        /// </summary>
        /// <param name="first">The first.</param>
        /// <param name="second">The second.</param>
        /// <returns></returns>
        public static bool operator ==(DateTimeWithTimeZone first, DateTimeWithTimeZone second)
        {
            // Goes through Equals and CompareTo, so two values are equal when they name the same
            // instant, even with different fields.
            return Object.Equals(first, second);
        }

        /// <summary>
        /// Implements the operator !=.
        /// </summary>
        /// <param name="first">The first.</param>
        /// <param name="second">The second.</param>
        /// <returns></returns>
        public static bool operator !=(DateTimeWithTimeZone first, DateTimeWithTimeZone second)
        {
            return !Object.Equals(first, second);
        }

        /// <summary>
        /// Implements the operator &lt;.
        /// </summary>
        /// <param name="first">The first.</param>
        /// <param name="second">The second.</param>
        /// <returns></returns>
        public static bool operator <(DateTimeWithTimeZone first, DateTimeWithTimeZone second)
        {
            return Compare(first, second) < 0;
        }

        /// <summary>
        /// Implements the operator &gt;.
        /// </summary>
        /// <param name="first">The first.</param>
        /// <param name="second">The second.</param>
        /// <returns></returns>
        public static bool operator >(DateTimeWithTimeZone first, DateTimeWithTimeZone second)
        {
            return Compare(first, second) > 0;
        }

        #endregion Operators

        #region Methods

        /// <summary>
        /// Gets the now.
        /// </summary>
        /// <value>
        /// The now.
        /// </value>
        [XmlIgnore]
        public static DateTimeWithTimeZone Now
        {
            get
            {
                // DateTime holds local wall time for CurrentOffset; UTC 10:00 with +01:00 gives
                // 11:00.
                return new DateTimeWithTimeZone()
                {
                    DateTime = DateTime.UtcNow.Add(CurrentOffset),
                    Offset = new SerializableTimeSpan() { TimeSpan = CurrentOffset }
                };
            }
        }

        /// <summary>
        /// Gets the current offset.
        /// </summary>
        /// <value>
        /// The current offset.
        /// </value>
        public static TimeSpan CurrentOffset
        {
            get
            {
                if (_currentOffset.HasValue == false)
                {
                    DateTime currentDate = DateTime.Now;
                    _currentOffset = new TimeSpan(currentDate.Ticks - currentDate.ToUniversalTime().Ticks);
                }

                return _currentOffset.Value;
            }
        }

        /// <summary>
        /// Converts to string.
        /// </summary>
        /// <returns>A string that represents the current object.</returns>
        public override string ToString()
        {
            return this.FormatWithTimeZone(CultureInfo.CurrentCulture);
        }

        /// <summary>
        /// Converts to string.
        /// </summary>
        /// <param name="format">string: s = small format, L = large format.</param>
        /// <param name="provider">The provider.</param>
        /// <returns>A string that represents the current object.</returns>
        public string ToString(string format, IFormatProvider provider)
        {
            switch (format)
            {
                case "s":
                    return this.FormatSmall(provider);

                // Always the long form, even for today, unlike the default branch.
                case "L":
                    return this.FormatWithTimeZone("g", provider);
                default:
                    return this.FormatWithTimeZone(provider);
            }
        }

        /// <summary>
        /// Formats the small.
        /// </summary>
        /// <param name="provider">The provider.</param>
        /// <returns></returns>
        private string FormatSmall(IFormatProvider provider)
        {
            DateTime now = DateTime.Now;
            string format;

            // Today gives the time, an earlier day within the last seven gives the weekday, the
            // same year gives month and day, and anything older gives the short date. A future
            // date on another day also takes the weekday branch, since the difference is negative.
            if (this.DateTime.Date == now.Date)
            {
                format = "t";
            }
            else if (now - this.DateTime < TimeSpan.FromDays(7))
            {
                format = "dddd";
            }
            else
            {
                if (this.DateTime.Year == now.Year)
                {
                    format = "M";
                }
                else
                {
                    format = "d";
                }
            }

            return this.DateTime.ToString(format, provider);
        }

        /// <summary>
        /// Formats the with time zone.
        /// </summary>
        /// <param name="provider">The provider.</param>
        /// <returns></returns>
        private string FormatWithTimeZone(IFormatProvider provider)
        {
            // For today only the time is shown; any other day also shows the date.
            if (DateTime.Date == DateTime.Now.Date)
            {
                return this.FormatWithTimeZone("t", provider);
            }

            return this.FormatWithTimeZone("g", provider);
        }

        /// <summary>
        /// Formats the with time zone.
        /// </summary>
        /// <param name="dateTimeFormat">The date time format.</param>
        /// <param name="provider">The provider.</param>
        /// <returns></returns>
        private string FormatWithTimeZone(string dateTimeFormat, IFormatProvider provider)
        {
            // The suffix shows the difference from the machine's own offset, not from UTC; an
            // Offset of +05:00 on a +01:00 machine prints "(+04:00)". With no Offset, or one
            // matching the machine, no suffix is added.
            if (this.Offset != null && this.Offset.TimeSpan != CurrentOffset)
            {
                TimeSpan offset = (this.Offset.TimeSpan - CurrentOffset);
                // A custom TimeSpan format never writes a sign, so the sign is supplied separately
                // and the hh:mm part is always unsigned.
                char symbol = offset >= TimeSpan.Zero ? '+' : '-';
                string format = "{0:" + dateTimeFormat + "} ({1}{2:hh\\:mm})";

                return string.Format(provider, format, this.DateTime, symbol, offset);
            }
            else
            {
                return this.DateTime.ToString(dateTimeFormat, provider);
            }
        }

        /// <summary>
        /// Compares the specified first.
        /// </summary>
        /// <param name="first">The first.</param>
        /// <param name="second">The second.</param>
        /// <returns></returns>
        public static int Compare(DateTimeWithTimeZone first, DateTimeWithTimeZone second)
        {
            // A null sorts before any instance, and two nulls compare as equal.
            if (first == null)
            {
                return second == null ? 0 : -1;
            }
            else
            {
                return first.CompareTo(second);
            }
        }

        /// <summary>
        /// Compares to.
        /// </summary>
        /// <param name="obj">The obj.</param>
        /// <returns></returns>
        public int CompareTo(object obj)
        {
            // Null or any other type sorts before this instance, so Equals is false for them.
            DateTimeWithTimeZone other = obj as DateTimeWithTimeZone;
            if (other == null)
            {
                return 1;
            }

            return this.CompareTo(other);
        }

        /// <summary>
        /// Compares to.
        /// </summary>
        /// <param name="other">The other.</param>
        /// <returns></returns>
        public int CompareTo(DateTimeWithTimeZone other)
        {
            if (other == null)
            {
                return 1;
            }

            if (Object.ReferenceEquals(this, other))
            {
                return 0;
            }

            DateTime date;
            DateTime otherDate;

            // With matching offsets the local values are compared directly; otherwise both are
            // shifted to UTC, so 12:00 at +02:00 and 11:00 at +01:00 compare as equal.
            if (this.Offset == other.Offset)
            {
                date = this.DateTime;
                otherDate = other.DateTime;
            }
            else
            {
                date = this.ToUniversalTime();
                otherDate = other.ToUniversalTime();
            }

            return date.CompareTo(otherDate);
        }

        /// <summary>
        /// Gets the hash code.
        /// </summary>
        /// <returns></returns>
        public override int GetHashCode()
        {
            return this.ToUniversalTime().GetHashCode();
        }

        /// <summary>
        /// Equalses the specified OBJ.
        /// </summary>
        /// <param name="obj">The OBJ.</param>
        /// <returns></returns>
        public override bool Equals(object obj)
        {
            return CompareTo(obj) == 0;
        }

        /// <summary>
        /// Coordinated Universal Time
        /// </summary>
        /// <returns></returns>
        public DateTime ToUniversalTime()
        {
            // With no Offset, DateTime is taken as already being UTC.
            if (Offset == null)
            {
                return this.DateTime;
            }
            else
            {
                // 14:00 at +02:00 gives 12:00 UTC.
                return this.DateTime.Subtract(Offset.TimeSpan);
            }
        }

        #endregion
    }
}
