/*
 * Exception type for VPN client errors; its constructors pass any message and inner exception
 * straight to BaseException.
 */
using System;

namespace DORLATO.Dashboard.Core.Exceptions
{
    public class VpnClientException : BaseException
    {
        public VpnClientException() {}
        public VpnClientException(string message) : base(message) { }
        public VpnClientException(string message, Exception inner) : base(message, inner) { }
    }
}
