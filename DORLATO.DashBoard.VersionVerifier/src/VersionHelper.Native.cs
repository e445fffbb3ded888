using System;
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace DORLATO.DashBoard.VersionVerifier
{
    partial class VersionHelper
    {
        /// <summary>
        /// Reads the file version from the VS_FIXEDFILEINFO at the root of the file's version block.
        /// The root block is binary, so it is queried through the pointer overload.
        /// </summary>
        unsafe Version GetFileVersionInfo(String path)
        {
            Int32 handle;
            var size = VersionInterop.GetFileVersionInfoSize(path, out handle);
            if (size <= 0)
            {
                throw new Win32Exception(Marshal.GetLastWin32Error());
            }

            var buffer = new Byte[size];
            fixed (Byte* pinned = buffer)
            {
                if (!VersionInterop.GetFileVersionInfo(path, handle, size, buffer))
                {
                    throw new Win32Exception(Marshal.GetLastWin32Error());
                }

                Int16* info;
                UInt32 length;
                if (!VersionInterop.VerQueryValue(buffer, "\\", out info, out length) || length == 0)
                {
                    throw new InvalidOperationException("No fixed file info in " + path);
                }

                // dwFileVersionMS and dwFileVersionLS follow dwSignature and dwStrucVersion;
                // each holds two 16-bit parts, the higher one first in the version.
                var words = (UInt16*)info;
                return new Version(words[5], words[4], words[7], words[6]);
            }
        }
    }
}
