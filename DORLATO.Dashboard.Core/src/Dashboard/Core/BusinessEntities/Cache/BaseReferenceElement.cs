using System;

namespace DORLATO.Dashboard.Core.BusinessEntities.Cache
{
    /// <summary>
    /// A cached element that lives for a limited time. Subclasses say how long the element stays
    /// alive and hold the element itself.
    /// </summary>
    public abstract class BaseReferenceElement<T>
    {
        protected BaseReferenceElement()
        {
        }

        /// <summary>
        /// Tells whether the element is still alive for the lifetime the subclass was given.
        /// </summary>
        public abstract bool IsAlive();

        /// <summary>
        /// Tells whether the element is still alive for the given lifetime instead.
        /// </summary>
        public abstract bool IsAlive(TimeSpan lifeDuration);

        protected abstract T GetCoreElement();

        /// <summary>
        /// Gives the element only while it is alive for the given lifetime; otherwise returns
        /// false with the default value.
        /// </summary>
        public bool TryGetElement(TimeSpan lifeDuration, out T element)
        {
            if (IsAlive(lifeDuration))
            {
                element = GetCoreElement();
                return true;
            }

            element = default(T);
            return false;
        }
    }
}
