using System;
using DORLATO.DashBoard.Core.BusinessEntities;

namespace DORLATO.DashBoard.Core.EventArguments
{
    public class QosCalculationEventArgs : EventArgs
    {
        /// <summary>
        /// Gets or sets quality rate.
        /// </summary>
        /// <value>A double value from 0.0 to 1.0 or null.</value>
        public double? Qos { get; set; }

        /// <summary>
        /// Gets or sets the switch type.
        /// </summary>
        public SwitchType Type { get; set; }

        /// <summary>
        /// Gets the current date time.
        /// </summary>
        public DateTime DateTime { get; private set; }

        /// <summary>
        /// The timestamp is taken once, at construction, in local time, not when the event is
        /// raised.
        /// </summary>
        public QosCalculationEventArgs()
        {
            DateTime = DateTime.Now;
        }
    }
}
