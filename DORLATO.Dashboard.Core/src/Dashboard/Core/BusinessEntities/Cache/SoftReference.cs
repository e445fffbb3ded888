/*
 * Wraps a value with a lifetime that counts from construction. A stopwatch starts in the
 * constructor, and the value is alive while the elapsed time is at or under the duration.
 * GetCoreElement returns the value whatever its age.
 */
using System;
using System.Diagnostics;

namespace DORLATO.Dashboard.Core.BusinessEntities.Cache
{
    public class SoftReference<T>: BaseReferenceElement<T>
    {
        private T _value;
        private readonly Stopwatch _stopwatchSet;
        private readonly TimeSpan _lifeDuration;

        public SoftReference(T value, TimeSpan lifeDuration)
            : base()
        {
            _value = value;
            _stopwatchSet = Stopwatch.StartNew();
            _lifeDuration = lifeDuration;
        }

        public override bool IsAlive()
        {
            return IsAlive(_lifeDuration);
        }

        /// <summary>
        /// Lets callers test against a duration other than the stored one. For example, after 5
        /// minutes IsAlive(10 minutes) is true even when the stored life is 2 minutes.
        /// </summary>
        public override bool IsAlive(TimeSpan lifeDuration)
        {
            return null != _stopwatchSet
                && _stopwatchSet.Elapsed <= lifeDuration;
        }

        protected override T GetCoreElement()
        {
            return _value;
        }
    }
}
