using System.Globalization;
using System.Resources;

namespace DORLATO.Dashboard.Resources
{
    /// <summary>
    /// Names of the device plug-ins and of their helpers.
    /// </summary>
    public static class GenericSettings
    {
        public static ResourceManager ResourceManager { get; } = new ResourceManager("DORLATO.Dashboard.Resources.GenericSettings", typeof(GenericSettings).Assembly);

        public static string WebTrotter_Plugin_Name { get { return ResourceManager.GetString("WebTrotter_Plugin_Name", CultureInfo.CurrentUICulture); } }

        public static string WebTrotter_NetworksHelper_FriendlyName { get { return ResourceManager.GetString("WebTrotter_NetworksHelper_FriendlyName", CultureInfo.CurrentUICulture); } }

        public static string WebTrotter_PinHelper_FriendlyName { get { return ResourceManager.GetString("WebTrotter_PinHelper_FriendlyName", CultureInfo.CurrentUICulture); } }

        public static string WebTrotter_PhonebookHelper_FriendlyName { get { return ResourceManager.GetString("WebTrotter_PhonebookHelper_FriendlyName", CultureInfo.CurrentUICulture); } }
    }
}
