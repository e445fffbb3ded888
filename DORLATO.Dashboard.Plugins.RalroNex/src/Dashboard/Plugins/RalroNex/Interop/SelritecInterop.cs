/*
 * Declares the ixdelin.dll entry points for WISPr login, logout and internet-access checks, each
 * taking the session hash first and returning a string, plus registration of a NavigationCallback.
 */
using System.Runtime.InteropServices;



namespace DORLATO.Dashboard.Plugins.RalroNex.Interop
{
    public class SelritecInterop
    {
        [DllImport("ixdelin.dll")]
        public static extern string LoginWispr(string hash, string url, string username, string password);
        [DllImport("ixdelin.dll")]
        public static extern string LogoutWispr(string hash, string pLogOffUrl);
        [DllImport("ixdelin.dll")]
        public static extern string CanAccessInternet(string hash, string url);
        [DllImport("ixdelin.dll")]
        public static extern void SetWisprNavigationCallback(NavigationCallback fn);

    }

}
