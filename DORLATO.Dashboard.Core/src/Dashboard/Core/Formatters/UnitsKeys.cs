namespace DORLATO.Dashboard.Core.Formatters
{
    /// <summary>
    /// Names of the unit resource files (as registered with the UI culture helper) and of their keys.
    /// </summary>
    public static class UnitsKeys
    {
        public const string SpeedBitsFile = "SpeedBits";
        public const string SpeedBytesFile = "SpeedBytes";
        public const string VolumeBytesFile = "VolumeBytes";
        public const string TimeFile = "TimeUnits";

        public const string One = "One";
        public const string Kilo = "Kilo";
        public const string Mega = "Mega";
        public const string Giga = "Giga";
        public const string Tera = "Tera";

        public const string Seconds = "Seconds";
        public const string Minutes = "Minutes";
        public const string Hours = "Hours";
        public const string Days = "Days";
    }
}
