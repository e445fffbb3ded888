using System.Linq;

namespace DORLATO.Dashboard.Core.BusinessEntities
{
    /// <summary>
    /// Update check timings. SerializableTimeSpan lets each duration be stored as XML.
    /// </summary>
    public class UpdateServiceTimers
    {
        /// <summary>
        /// The frequency of auto-check timer. When this timer trigger, the service try to check for update
        /// </summary>
        public SerializableTimeSpan AutoCheck { get; set; }

        /// <summary>
        /// The number of times a user can request a update check.
        /// </summary>
        public int PerUserMaximumShots { get; set; }

        /// <summary>
        /// The duration the update service ignore Check for update request after a previous one from the same user
        /// </summary>
        public SerializableTimeSpan PerUserIgnoreInterval { get; set; }

        /// <summary>
        /// The duration the update service ignore Check for update request after a previous one from the any user
        /// </summary>
        public SerializableTimeSpan GlobalIgnoreInterval { get; set; }

        /// <summary>
        /// The duration the update service wait on start before beining auto-check
        /// </summary>
        public SerializableTimeSpan StartDelay { get; set; }


        public SerializableTimeSpan TimerCancelled { get; set; }
    }
}
