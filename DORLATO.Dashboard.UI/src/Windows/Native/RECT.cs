/*
 * Mirrors the Win32 RECT field order so native calls can fill it.
 */
using System.Runtime.InteropServices;

namespace DORLATO.Dashboard.UI.Windows.Native
{
    /// <summary>
    /// Win32 RECT: edges in device pixels.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct RECT
    {
        public int Left;
        public int Top;
        public int Right;
        public int Bottom;

        /// <summary>
        /// Right minus Left: edges 10 and 110 give 100; reversed edges go negative.
        /// </summary>
        public int Width
        {
            get { return Right - Left; }
        }

        public int Height
        {
            get { return Bottom - Top; }
        }
    }
}
