/*
 * Attribute for properties that records a cache type, given once to the constructor and read-only
 * afterwards.
 */
using System;

namespace DORLATO.Dashboard.Core.BusinessEntities.Cache
{
    [AttributeUsage(AttributeTargets.Property)]
    public class CacheableAttribute : Attribute
    {
        public CacheableAttribute(Type cacheType)
        {
            CacheType = cacheType;
        }

        public Type CacheType { get; private set; }
    }
}
