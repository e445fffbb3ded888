using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Runtime.InteropServices;
using DORLATO.Dashboard.Core;
using DORLATO.Dashboard.Core.BusinessEntities;

namespace DORLATO.Dashboard.Interop
{
    internal static partial class ForwardTableReader
    {
        /// <summary>
        /// The rows of the IPv4 routing table (legacy interface).
        /// </summary>
        public static IEnumerable<ForwardRow> GetForwardTable()
        {
            return ForwardTableReader.GetForwardRows();
        }

        /// <summary>
        /// The rows of the IPv4 routing table, as the routing service walks them.
        /// </summary>
        public static IEnumerable<ForwardRow> EnumerateRoutes()
        {
            return ForwardTableReader.GetForwardRows();
        }

        /// <summary>
        /// The rows of the routing table for the family (Unspecified for IPv4 and IPv6), read
        /// through the extended interface. On failure no rows are given. The table holds a 32-bit
        /// count, then, 8-byte aligned, the rows; it is freed when the enumeration ends.
        /// </summary>
        public static IEnumerable<ForwardRowEx> GetForwardTable(AddressFamilyKind family)
        {
            IntPtr table;
            int result = NativeIpHelper.GetIpForwardTable2(family, out table);
            if (result != 0)
            {
                TraceWriter.WriteFormattedLine(TraceWriterLevel.Error, TraceSwitches.Routing, "GetIpForwardTable2 failed with code {0}.", new object[] { result });
                yield break;
            }
            try
            {
                int count = Marshal.ReadInt32(table);
                int rowSize = Marshal.SizeOf(typeof(ForwardRowEx));
                long first = table.ToInt64() + 8;
                for (int index = 0; index < count; index++)
                {
                    yield return (ForwardRowEx)Marshal.PtrToStructure(new IntPtr(first + (long)index * rowSize), typeof(ForwardRowEx));
                }
            }
            finally
            {
                NativeIpHelper.FreeMibTable(table);
            }
        }

        public static bool CreateForwardEntry(ForwardRow row)
        {
            return ForwardTableReader.Succeeded("CreateIpForwardEntry", NativeIpHelper.CreateIpForwardEntry(ref row));
        }

        public static bool SetForwardEntry(ForwardRow row)
        {
            return ForwardTableReader.Succeeded("SetIpForwardEntry", NativeIpHelper.SetIpForwardEntry(ref row));
        }

        public static bool DeleteForwardEntry(ForwardRow row)
        {
            return ForwardTableReader.Succeeded("DeleteIpForwardEntry", NativeIpHelper.DeleteIpForwardEntry(ref row));
        }

        public static bool CreateForwardEntry(ForwardRowEx row)
        {
            return ForwardTableReader.Succeeded("CreateIpForwardEntry2", NativeIpHelper.CreateIpForwardEntry2(ref row));
        }

        public static bool SetForwardEntry(ForwardRowEx row)
        {
            return ForwardTableReader.Succeeded("SetIpForwardEntry2", NativeIpHelper.SetIpForwardEntry2(ref row));
        }

        public static bool DeleteForwardEntry(ForwardRowEx row)
        {
            return ForwardTableReader.Succeeded("DeleteIpForwardEntry2", NativeIpHelper.DeleteIpForwardEntry2(ref row));
        }

        /// <summary>
        /// Runs the program with the arguments, waits for it to end and gives its exit code; -1
        /// when it could not be started. With hideWindow the program runs without a window.
        /// </summary>
        public static int RunProcess(string fileName, string arguments, bool hideWindow)
        {
            ProcessStartInfo startInfo = new ProcessStartInfo(fileName, arguments);
            startInfo.UseShellExecute = false;
            startInfo.CreateNoWindow = hideWindow;
            if (hideWindow)
            {
                startInfo.WindowStyle = ProcessWindowStyle.Hidden;
            }
            try
            {
                using (Process process = Process.Start(startInfo))
                {
                    process.WaitForExit();
                    TraceWriter.WriteFormattedLine(TraceWriterLevel.Verbose, TraceSwitches.Routing, "{0} {1} exited with code {2}.", new object[] { fileName, arguments, process.ExitCode });
                    return process.ExitCode;
                }
            }
            catch (Win32Exception exception)
            {
                TraceWriter.WriteException(TraceWriterLevel.Error, TraceSwitches.Routing, exception);
                return -1;
            }
        }

        private static bool Succeeded(string function, int result)
        {
            if (result != 0)
            {
                TraceWriter.WriteFormattedLine(TraceWriterLevel.Error, TraceSwitches.Routing, "{0} failed with code {1}.", new object[] { function, result });
                return false;
            }
            return true;
        }
    }
}
