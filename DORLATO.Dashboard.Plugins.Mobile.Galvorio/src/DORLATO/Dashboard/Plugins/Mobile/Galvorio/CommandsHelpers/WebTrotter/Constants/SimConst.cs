/*
 * Integer SIM state codes from 255 to 261, plus one encoding flag.
 */
namespace DORLATO.Dashboard.Plugins.Mobile.Galvorio.CommandsHelpers.WebTrotter.Constants
{
    /// <summary>
    /// As const fields, these values are copied into the assemblies that use them at compile time,
    /// so changing one requires rebuilding those assemblies.
    /// </summary>
    public static class SimConst
    {
        public const int Failed = 256;
        public const int Disabled = 258;
        public const int Verifierd = 259;
        public const int Invalid = 255;
        public const int Ready = 257;
        public const int PinRequired = 260;
        public const int PukRequired = 261;
        public const int Gsm7BitEncoding = 1;
    }
}
