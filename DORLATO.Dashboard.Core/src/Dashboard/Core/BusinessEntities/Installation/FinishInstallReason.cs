/*
 * Flag reasons for finishing an install; All combines FirstLaunch and Reboot (0x3).
 */
using System;

namespace DORLATO.Dashboard.Core.BusinessEntities.Installation
{
    [Flags]
    public enum FinishInstallReason
    {
        None = 0x00000000,
        FirstLaunch = 0x00000001,
        Reboot = 0x00000002,
        All = 0x00000003
    }
}
