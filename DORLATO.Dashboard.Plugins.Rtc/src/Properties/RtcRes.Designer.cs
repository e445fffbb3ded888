namespace DORLATO.Dashboard.Plugins.Rtc.Properties {
    /// <summary>
    /// The texts of the RTC plug-in (their keys are hidden strings).
    /// </summary>
    internal static class RtcRes {
        private static global::System.Resources.ResourceManager resourceMan;

        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    resourceMan = new global::System.Resources.ResourceManager("DORLATO.Dashboard.Plugins.Rtc.Properties.RtcRes", typeof(RtcRes).Assembly);
                }
                return resourceMan;
            }
        }
    }
}
