using System;
using System.Runtime.Serialization;

namespace DORLATO.Dashboard.Core.Exceptions
{
    /// <summary>
    /// Base of the Dashboard's own exceptions, so that handlers can tell them apart from system
    /// errors.
    /// </summary>
    [Serializable]
    public abstract class BaseException : Exception
    {
        protected BaseException()
        {
        }

        protected BaseException(string message)
            : base(message)
        {
        }

        protected BaseException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        protected BaseException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
