namespace DORLATO.Dashboard.Interop
{
    using System;
    using System.Runtime.InteropServices;

    using DORLATO.Dashboard.Core.Helpers;

    /// <summary>
    /// Helper class for the windows version checks.
    /// </summary>
    internal sealed class WindowsVersionHelper
    {
        #region Methods

        /// <summary>
        /// Checks the windows version and returns the path to use for it.
        /// </summary>
        /// <returns>The path for the current windows version.</returns>
        /// <exception cref="PlatformNotSupportedException">If the windows version is not supported.</exception>
        public static string GetWindowsPath()
        {
            // Systems below Vista fall through to the exception.
            if (WindowsVersions.IsEqualOrAbove(WindowsBrand.Windows7))
            {
                return MessageResources.GetStringResourceD();
            }

            if (WindowsVersions.IsEqualOrAbove(WindowsBrand.WindowsVista))
            {
                return MessageResources.GetStringResourceC();
            }

            throw new PlatformNotSupportedException();
        }

        /// <summary>
        /// Checks a value indicating whether the library can be loaded.
        /// </summary>
        /// <returns><c>true</c> if the library could be loaded; otherwise <c>false</c>.</returns>
        public static bool HasValidHandle()
        {
            // Only probes whether the library loads; the handle is released at once and nothing is
            // kept loaded.
            IntPtr handle = KernelNativeMethods.LoadLibrary(MessageResources.GetStringResourceB());
            if (handle == IntPtr.Zero)
            {
                return false;
            }

            KernelNativeMethods.FreeLibrary(handle);
            return true;
        }

        /// <summary>
        /// Returns whether the windows version is Vista or later.
        /// </summary>
        /// <returns><c>true</c> if Vista or later; otherwise <c>false</c>.</returns>
        internal static bool IsWindowsVistaOrLater()
        {
            bool result = WindowsVersions.IsEqualOrAbove(WindowsBrand.WindowsVista);
            return result;
        }
        #endregion
    }

    /// <summary>
    /// Native buffer holding a wide character string and its length in bytes.
    /// </summary>
    internal struct WideStringBuffer
    {
        /// <summary>
        /// Length of the string in bytes.
        /// </summary>
        private uint length;

        /// <summary>
        /// String characters.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 126)]
        private ushort[] characters;

        /// <summary>
        /// Returns the used characters of the buffer.
        /// </summary>
        /// <returns>The characters.</returns>
        public ushort[] ToArray()
        {
            // length counts bytes and each UTF-16 unit is 2 bytes, so a length of 10 yields 5
            // units; an odd byte is dropped. A length above 252 (126 units) makes Array.Copy
            // throw.
            var result = new ushort[this.length / 2];
            Array.Copy(this.characters, result, result.Length);
            return result;
        }
    }
}
