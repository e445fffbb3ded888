/*
 * Supplies one shared icon, set once by the static constructor: the system icon if Windows
 * provides it, otherwise the bundled resource.
 */
using System;
using System.Drawing;
using System.Runtime.InteropServices;
using DORLATO.Dashboard.Client.Properties;

namespace DORLATO.Dashboard.Client.Icons
{
    public static class Shield
    {
        [DllImport("user32.dll", CharSet = CharSet.Auto, SetLastError = true)]
        static extern IntPtr LoadIcon(IntPtr hInst, IntPtr iconId);

        public static Icon Icon
        {
            get;
            private set;
        }

        static Shield()
        {
            // A null module handle asks Windows for a predefined icon by numeric ID; a zero result
            // means none was returned.
            IntPtr defaultIconHandle = LoadIcon(IntPtr.Zero, new IntPtr(32518));

            if (defaultIconHandle != IntPtr.Zero)
            {
                Icon = Icon.FromHandle(defaultIconHandle);
            }
            else
            {
                Icon = ClientResources.ShieldIcon;
            }
        }
    }
}
