using DORLATO.Dashboard.Core.Interfaces;

namespace DORLATO.Dashboard.Client.Helpers
{
    /// <summary>
    /// Joins the plug-in loader to the client before anything is loaded: a plug-in that fails to
    /// load or start reaches the application's exception handler (the older Initializer did this
    /// inline).
    /// </summary>
    internal static class PluginsInitializer
    {
        public static void Initialize(IServices services)
        {
            services.PluginsHandler.UnhandledException += ApplicationExceptionHandler.UnhandledDomainExceptionHandler;
        }
    }
}
