/*
 * Keeps the current ConnectionStats and the highest one seen since construction or the last
 * RestoreHighest call. ConnectionStats.IsLess decides which is higher.
 */
using DORLATO.DashBoard.Core.BusinessEntities;
namespace DORLATO.Dashboard.Core.BusinessEntities
{
    public class MonitoredStats
    {
        #region Private Properties

        private ConnectionStats _value;

        #endregion

        #region Public Properties

        public ConnectionStats Value
        {
            get
            {
                return _value;
            }
            set
            {
                // Assigning the same instance again is ignored, so HighestValue is only
                // reconsidered when a different object arrives.
                if (!ReferenceEquals(_value, value))
                {
                    _value = value;

                    // HighestValue starts null, so the first assignment, which is Empty from the
                    // constructor, always becomes the highest.
                    if (HighestValue == null || HighestValue.IsLess(value))
                    {
                        HighestValue = value;
                    }
                }
            }
        }

        public ConnectionStats HighestValue { get; private set; }

        #endregion

        #region Constructor

        public MonitoredStats()
        {
            Value = ConnectionStats.Empty;
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Drops the recorded peak and restarts tracking from the current value.
        /// </summary>
        public void RestoreHighest()
        {
            HighestValue = Value;
        }
        #endregion
    }
}
