using System.Diagnostics;

namespace DORLATO.Dashboard.Plugins.RasConfiguration
{
    /// <summary>
    /// Trace switches of the plug-in.
    /// </summary>
    internal static class DiagnosticSwitches
    {
        public static readonly BooleanSwitch Ras = new BooleanSwitch("Ras", string.Empty);
    }
}

namespace DORLATO.Dashboard.Plugins.RasConfiguration.Properties
{
    /// <summary>
    /// The texts of the RAS configuration tab (their keys are hidden strings).
    /// </summary>
    internal static class RasConfigurationRes
    {
        private static global::System.Resources.ResourceManager resourceMan;

        internal static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if (object.ReferenceEquals(resourceMan, null))
                {
                    resourceMan = new global::System.Resources.ResourceManager("DORLATO.Dashboard.Plugins.RasConfiguration.Properties.RasConfigurationRes", typeof(RasConfigurationRes).Assembly);
                }

                return resourceMan;
            }
        }
    }
}
