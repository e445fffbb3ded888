using System.Diagnostics;

namespace DORLATO.Dashboard.Client.Common
{
    /// <summary>
    /// Each switch reads its on/off state from the system.diagnostics switches section of the
    /// application config file, keyed by the name string passed here, so renaming a name string
    /// silently disconnects the switch from its existing config entry. A switch with no config
    /// entry stays off. The value is read when the class is first touched, so config edits take
    /// effect only after a restart. The empty description strings carry no behaviour.
    /// </summary>
    internal static class DiagnosticSwitches
    {
        /// <summary>
        /// Display GUI debug information (eg: calltrace)
        /// </summary>
        public static readonly BooleanSwitch Gui = new BooleanSwitch("Gui", "");
        /// <summary>
        /// Display Info debug informations (eg: tracing steps)
        /// </summary>
        public static readonly BooleanSwitch Infos = new BooleanSwitch("Infos", "");
        /// <summary>
        /// Display exceptions
        /// </summary>
        public static readonly BooleanSwitch Exceptions = new BooleanSwitch("Exceptions", "");
        /// <summary>
        /// Log passwords
        /// </summary>
        public static readonly BooleanSwitch PasswordActions = new BooleanSwitch("PasswordActions", "");
        /// <summary>
        /// Display SelfUpdate Service debug informations (eg: DORLATO_Dashbaord.exe.config values)
        /// </summary>
        public static readonly BooleanSwitch UpdateService = new BooleanSwitch("UpdateService", "");
        /// <summary>
        /// Display Settings Read/Write debug informations
        /// </summary>
        public static readonly BooleanSwitch Settings = new BooleanSwitch("Settings", "");
        /// <summary>
        /// Display Plugins debug informations
        /// </summary>
        public static readonly BooleanSwitch Plugins = new BooleanSwitch("Plugins", "");
        /// <summary>
        /// Display Driver DeployTool debug informations
        /// </summary>
        public static readonly BooleanSwitch DriverInstallation = new BooleanSwitch("DriverInstallation", "");
        /// <summary>
        /// force application Language (define in Settings files)
        /// </summary>
        public static readonly BooleanSwitch UICulture = new BooleanSwitch("UICulture", "");
        /// <summary>
        /// Display INIT security debug informations
        /// </summary>
        public static readonly BooleanSwitch Initialization = new BooleanSwitch("Initialization", "");
        /// <summary>
        /// Auto fill for DSM (inputs, profile, operator)
        /// </summary>
        public static readonly BooleanSwitch Auto = new BooleanSwitch("Auto", "");

        /// <summary>
        /// VPN connections
        /// </summary>
        public static readonly BooleanSwitch Vpn = new BooleanSwitch("Vpn", "");
    }
}
