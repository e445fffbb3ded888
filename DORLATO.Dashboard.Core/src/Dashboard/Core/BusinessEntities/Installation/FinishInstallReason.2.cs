/*
 * Why an installation still has work to finish: as flags, None is 0 and All = FirstLaunch | Reboot
 * = 0x3, so one value can hold both reasons.
 */
using System;
using DORLATO.DashBoard.Core.Interfaces;
using System.Xml.Serialization;

namespace DORLATO.DashBoard.Core.BusinessEntities.Installation
{
    [Flags]
    public enum FinishInstallReason
    {
        None = 0x0,
        FirstLaunch = 0x1,
        Reboot = 0x2,

        All = FirstLaunch | Reboot
    }
}
