/*
 * Counts traffic for a connection session and turns successive snapshots into per-interval
 * figures. MinimalConnectionStats keeps the byte counters, session duration and consumption limit,
 * and raises TotalChanged or DurationChanged when they move. ConnectionStats adds error counts and
 * per-direction SignalStrength readings. Calculate compares a snapshot with the one before it to
 * fill Current, Maximum and Period, so callers keep the previous snapshot and pass it to Calculate
 * on each new one.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace DORLATO.DashBoard.Core.BusinessEntities
{
    public class MinimalConnectionStats
    {
        private long _totalBytesSent;
        private long _totalBytesReceived;
        private SerializableTimeSpan _duration;

        /// <summary>
        /// Raised when TotalBytesSent or TotalBytesReceived changes, and so Total.
        /// </summary>
        public event EventHandler TotalChanged;

        /// <summary>
        /// Raised when another Duration is set.
        /// </summary>
        public event EventHandler DurationChanged;

        public long TotalBytesSent
        {
            get { return _totalBytesSent; }
            set
            {
                // The event fires only on a real change, so writing the same count twice raises
                // nothing.
                if (_totalBytesSent != value)
                {
                    _totalBytesSent = value;
                    OnTotalChanged();
                }
            }
        }

        public long TotalBytesReceived
        {
            get { return _totalBytesReceived; }
            set
            {
                if (_totalBytesReceived != value)
                {
                    _totalBytesReceived = value;
                    OnTotalChanged();
                }
            }
        }

        public DateTime CreationDateTime { get; set; }

        /// <summary>
        /// Not written by XmlSerializer, so it is lost on a save and reload.
        /// </summary>
        [XmlIgnore]
        public int SessionHandle { get; set; }

        public SerializableTimeSpan Duration
        {
            get { return _duration; }
            set
            {
                // Compared by reference, so assigning a new SerializableTimeSpan with the same
                // span still raises DurationChanged.
                if (!ReferenceEquals(_duration, value))
                {
                    _duration = value;
                    OnDurationChanged();
                }
            }
        }

        public long Total
        {
            get { return TotalBytesReceived + TotalBytesSent; }
        }

        /// <summary>
        /// How the consumption is counted against its limit: as a volume of bytes or as a time.
        /// </summary>
        public DORLATO.Dashboard.Core.BusinessEntities.UnitType ConsumptionType { get; set; }

        /// <summary>
        /// The consumption limit, in megabytes for a volume or in hours for a time.
        /// </summary>
        public float MaxConsumption { get; set; }

        /// <summary>
        /// Starts a session at the current local time with a zero duration, so Duration is not
        /// null, unlike after the plain constructor.
        /// </summary>
        public static MinimalConnectionStats New()
        {
            return new MinimalConnectionStats
            {
                CreationDateTime = DateTime.Now,
                Duration = new SerializableTimeSpan {TimeSpan = TimeSpan.Zero}
            };
        }

        private void OnTotalChanged()
        {
            // Copying to a local keeps the handler from turning null between the check and the
            // call.
            EventHandler handler = TotalChanged;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }

        private void OnDurationChanged()
        {
            EventHandler handler = DurationChanged;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }
    }
    
    public class ConnectionStats : MinimalConnectionStats
    {
        private static readonly TimeSpan OneSecond;

        static ConnectionStats()
        {
            OneSecond = new TimeSpan(0, 0, 1);
            // Empty is a single shared instance and is the starting CurrentStats of every
            // WifiConnection, so changing it in place would change them all.
            Empty = new ConnectionStats();
        }

        public static ConnectionStats Empty { get; private set; }

        public IDictionary<ConnectionErrorType, uint> Errors { get; private set; }

        public uint Speed { get; set; }

        public SignalStrength Sent { get; set; }

        public SignalStrength Received { get; set; }

        public TimeSpan Period { get; set; }

        public ConnectionStats()
        {
            CreationDateTime = DateTime.Now;
            Sent = new SignalStrength();
            Received = new SignalStrength();
            Errors = new Dictionary<ConnectionErrorType, uint>();
        }

        /// <summary>
        /// With no previous snapshot, the raw totals stand in for the current readings. Otherwise
        /// each direction gets the bytes moved since previous and the largest such value so far.
        /// Period gets the time between the two snapshots, taken from the session durations when
        /// both exist, else from the creation times.
        /// </summary>
        public void Calculate(ConnectionStats previous)
        {
            if (previous == null)
            {
                Received.Current = TotalBytesReceived;
                Sent.Current = TotalBytesSent;
                Received.Maximum = Received.Current;
                Sent.Maximum = Sent.Current;
                Period = Duration == null ? TimeSpan.Zero : Duration.TimeSpan;
                return;
            }
            // Example: previous received 5000 and now 8000 gives 3000; if the counter dropped to
            // 1200, the result is 0.
            Received.Current = Difference(TotalBytesReceived, previous.TotalBytesReceived);
            Sent.Current = Difference(TotalBytesSent, previous.TotalBytesSent);
            Received.Maximum = Math.Max(previous.Received.Maximum, Received.Current);
            Sent.Maximum = Math.Max(previous.Sent.Maximum, Sent.Current);

            if (Duration != null && previous.Duration != null)
            {
                // Durations of 00:10:05 and 00:10:00 give 5 seconds; a shorter new duration gives
                // one second rather than a negative span.
                Period = Difference(Duration.TimeSpan, previous.Duration.TimeSpan);
            } 
            else
            {
                Period = Difference(CreationDateTime, previous.CreationDateTime);
            }
        }

        /// <summary>
        /// Negative differences are clamped to zero, so a counter that went down never yields a
        /// negative byte count.
        /// </summary>
        private static long Difference(long newValue, long oldValue)
        {
            if (newValue >= oldValue)
            {
                return newValue - oldValue;
            }
            return 0;
        }

        /// <summary>
        /// A backwards step gives one second instead of a negative span; equal values give zero.
        /// </summary>
        private static TimeSpan Difference(TimeSpan newValue, TimeSpan oldValue)
        {
            if (newValue >= oldValue)
            {
                return newValue - oldValue;
            }
            return OneSecond;
        }

        private static TimeSpan Difference(DateTime newValue, DateTime oldValue)
        {
            if (newValue >= oldValue)
            {
                return newValue - oldValue;
            }
            return OneSecond;
        }

        public void AddError(ConnectionErrorType connectionErrorType, uint errorsCount)
        {
            // Zero counts are not stored, and a later call for the same type replaces the earlier
            // count rather than adding to it.
            if (errorsCount > 0)
            {
                Errors[connectionErrorType] = errorsCount;
            }
        }

        public bool IsLess(ConnectionStats stats)
        {
            // True when either counter is below the other snapshot's; a null argument gives false.
            return stats != null && (TotalBytesReceived < stats.TotalBytesReceived
                                     || TotalBytesSent < stats.TotalBytesSent);
        }
    }
}
