using System;

namespace DORLATO.DashBoard.Core.BusinessEntities
{
    /// <summary>
    /// Value whose content expires after lifeDuration; being a struct, copies expire independently.
    /// </summary>
    public struct SoftReference<T>
    {
        private T _value;
        private DateTime _setDate;
        private TimeSpan _lifeDuration;

        public SoftReference(T value, TimeSpan lifeDuration)
        {
            _value = value;
            _setDate = DateTime.Now;
            _lifeDuration = lifeDuration;
        }

        /// <summary>
        /// Gets the value.
        /// </summary>
        public T Value
        {
            get
            {
                // Once expired, the getter clears the stored value, so a later read returns
                // default(T) as well; on a copy, only that copy is cleared.
                if (!IsAlive())
                {
                    _value = default(T);
                }

                return _value;
            }
        }

        /// <summary>
        /// Determines whether the value is still alive .
        /// </summary>
        /// <returns><c>true</c> if the value is alive; otherwise, <c>false</c>.</returns>
        public bool IsAlive()
        {
            // A value counts as alive up to and including the exact expiry instant; for example,
            // set at 10:00 with 5 minutes it is still alive at 10:05:00.
            return DateTime.Now <= _setDate + _lifeDuration;
        }
    }
}
