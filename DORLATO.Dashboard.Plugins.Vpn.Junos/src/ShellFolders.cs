/*
 * Declares the shell32 SHGetFolderPath entry point for looking up Windows special folder paths.
 */
using System;
using System.Text;
using System.Runtime.InteropServices;

namespace DORLATO {
    internal static class ShellFolders {
        /// <summary>
        /// SetLastError is false, so failures are reported only by the returned HRESULT.
        /// </summary>
        [DllImport("shell32.dll", CharSet = CharSet.Auto, SetLastError = false)]
        private static extern int SHGetFolderPath(
          IntPtr hwndOwner,
          int nFolder,
          IntPtr hToken,
          int dwFlags,
          [Out] StringBuilder pszPath
        );
    }
}
