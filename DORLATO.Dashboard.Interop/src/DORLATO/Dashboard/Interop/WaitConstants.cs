using System;

namespace DORLATO.Dashboard.Interop
{
    internal static class WaitConstants
    {
        /// <summary>
        /// INVALID_HANDLE_VALUE; as a RAS connection handle it stands for every connection.
        /// </summary>
        public static readonly IntPtr InvalidHandleValue = new IntPtr(-1);
    }
}
