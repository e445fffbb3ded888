/*
 * Pairs a launch file with the rules for judging its process's exit. ProcessExitInfo holds only
 * settable values and has no logic, so whoever reads it decides how the waits, codes, delays and
 * kill flags apply.
 */
using System.IO;
using System.Xml.Serialization;
using DORLATO.Dashboard.Core.BusinessEntities;

namespace DORLATO.Dashboard.Plugins.VpnClient.BusinessEntities
{
    public class ProcessExitInfo
    {
        /// <summary>
        /// A new instance has WaitForExit and every kill flag false and both exit codes zero.
        /// </summary>
        public bool WaitForExit { get; set; }

        public SerializableTimeSpan DelayIfNoWait { get; set; }


        public int SuccessCode { get; set; }

        public SerializableTimeSpan SuccessDelay { get; set; }


        public int AlreadySuccessCode { get; set; }

        public SerializableTimeSpan AlreadySuccessDelay { get; set; }


        public bool KillBeforeLaunch { get; set; }

        public bool KillAfterLaunch { get; set; }

        public bool KillIfNoReturn { get; set; }
    }

    public class VpnLaunchInfo
    {
        public LaunchFile File { get; set; }
        public ProcessExitInfo ProcessExitInfo { get; set; }
    }
}
