using System;

namespace DORLATO.Dashboard.Core.BusinessEntities.Cache
{
    /// <summary>
    /// Holds an element without keeping it alive: it stays reachable only while something else
    /// references it, so a lifetime has no meaning here.
    /// </summary>
    public class WeakElement<T> : BaseReferenceElement<T>
        where T : class
    {
        private readonly WeakReference _reference;

        public WeakElement(T element)
            : base()
        {
            _reference = new WeakReference(element);
        }

        public override bool IsAlive()
        {
            return _reference.Target != null;
        }

        /// <summary>
        /// The lifetime is ignored: a weak element is alive until it is collected.
        /// </summary>
        public override bool IsAlive(TimeSpan lifeDuration)
        {
            return IsAlive();
        }

        protected override T GetCoreElement()
        {
            return _reference.Target as T;
        }

        /// <summary>
        /// Reads the target once, so an element collected between a check and the read cannot be
        /// returned as null with true.
        /// </summary>
        public bool TryGetElement(out T element)
        {
            element = GetCoreElement();
            return element != null;
        }
    }
}
