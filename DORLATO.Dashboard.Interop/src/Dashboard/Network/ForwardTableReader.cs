using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace DORLATO.Dashboard.Interop
{
    /// <summary>Represents a reader for the IP forward table</summary>
    internal static partial class ForwardTableReader
    {
        /// <summary>Error returned when the buffer is too small</summary>
        private const int ErrorInsufficientBuffer = 122;

        /// <summary>Gets all rows of the IP forward table</summary>
        /// <returns>All rows of the IP forward table</returns>
        public static IEnumerable<ForwardRow> GetForwardRows()
        {
            // A first call with no buffer only asks for the size needed, written into lSize.
            var lSize = 0;
            var lResult = NativeIpHelper.GetIpForwardTable(IntPtr.Zero, ref lSize, false);
            // Any result other than the too-small error, including success on an empty query,
            // yields no rows.
            if (lResult != ErrorInsufficientBuffer) yield break;
            var lBuffer = Marshal.AllocCoTaskMem(lSize);
            try
            {
                lResult = NativeIpHelper.GetIpForwardTable(lBuffer, ref lSize, false);
                // The iterator stops on failure, and the finally block still frees the buffer.
                if (lResult != 0) yield break;
                var lCount = Marshal.ReadInt32(lBuffer);
                // The table starts with a 32-bit row count, and the rows follow it directly, so
                // the first row is 4 bytes in.
                var lCurrent = new IntPtr(lBuffer.ToInt64() + Marshal.SizeOf(typeof (int)));
                for (var lIndex = 0; lIndex < lCount; lIndex++)
                {
                    yield return (ForwardRow) Marshal.PtrToStructure(lCurrent, typeof (ForwardRow));
                    lCurrent = new IntPtr(lCurrent.ToInt64() + Marshal.SizeOf(typeof (ForwardRow)));
                }
            }
            finally
            {
                // This runs when the loop ends, when a caller stops enumerating early, or when it
                // disposes the enumerator.
                Marshal.FreeCoTaskMem(lBuffer);
            }
        }
    }
}
