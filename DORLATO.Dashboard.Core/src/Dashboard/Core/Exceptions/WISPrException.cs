/*
 * Serializable exception for WISPr errors, built on BaseException; each constructor forwards its
 * message and inner exception to the base unchanged.
 */
using System;

namespace DORLATO.Dashboard.Core.Exceptions
{
    [Serializable]
    public class WisprException : BaseException
    {

        public WisprException() { }

        public WisprException(string message) : base(message)
        {
        }

        public WisprException(string message, Exception inner) : base(message, inner)
        {
        }
    }
}
