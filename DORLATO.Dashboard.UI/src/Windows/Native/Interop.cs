using System.Runtime.InteropServices;

namespace DORLATO.Dashboard.UI.Windows.Native
{
    /// <summary>
    /// The user32 calls of the UI.
    /// </summary>
    internal static class Interop
    {
        /// <summary>
        /// SystemParametersInfoW with a RECT argument (for example SPI_GETWORKAREA = 48).
        /// </summary>
        [DllImport("user32.dll", EntryPoint = "SystemParametersInfoW", SetLastError = true)]
        [return: MarshalAs(UnmanagedType.Bool)]
        public static extern bool SystemParametersInfo(int uiAction, int uiParam, ref RECT pvParam, int fWinIni);
    }
}
