/*
 * Flag values for ending a session; LogOff is zero, so it is what a value with no bit set reads
 * as, and Force or ForceIfHung can be OR-ed onto another value, e.g. Reboot | Force = 0x06.
 */
using System.Xml.Serialization;

namespace DORLATO.DashBoard.Core.BusinessEntities.Installation
{
    [System.Serializable]
    [System.Flags]
    public enum ExitWindowsFlag : uint
    {
        LogOff		 = 0x00,
        ShutDown	 = 0x01,
        Reboot		 = 0x02,
        PowerOff	 = 0x08,
        RestartApps	 = 0x40,
        Force		 = 0x04,
        ForceIfHung	 = 0x10
    }
}
