namespace DORLATO.Dashboard.Core.BusinessEntities.Updates
{
    /// <summary>
    /// Information used for launching an other application at first start after an update.
    /// </summary>
    /// <example>
    /// Code exemple :
    /// <code>
    ///	<![CDATA[
    ///	<Launcher FileName="%ProgramFiles%\DORLATO\Dashboard\Updates\E150_Dash_Firmware_R1d_0_2_1_H07_D\autorun.exe" Arguments="/S" RunAsAdmin="false" />
    /// ]]>
    /// </code>
    /// </example>
    public class UpdateLauncherInfo : LaunchFile
    {
        /// <summary>
        /// Gets or sets a value indicating whether Dashboard should close after the <see cref="Updates.UpdateInfo.Version"/> update.
        /// </summary>
        public bool CloseDashboard { get; set; }
    }
}
