/*
 * Event data for asynchronous modem operations. It derives from HandledEventArgs, and the sinks
 * store the request id in ResultCode and the status in StatusCode through method-style setters.
 */
using System.ComponentModel;

namespace Broadband.Connectivity
{
    internal class ModemEventArgs : HandledEventArgs
    {
        private uint resultCode;
        private int statusCode;

        public uint ResultCode()
        {
            return resultCode;
        }

        public void ResultCode(uint value)
        {
            resultCode = value;
        }

        public int StatusCode()
        {
            return statusCode;
        }

        public void StatusCode(int value)
        {
            statusCode = value;
        }
    }
}
