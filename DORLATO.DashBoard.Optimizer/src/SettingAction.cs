/*
 * Event arguments that report what was done to a setting; the error variant also carries the
 * exception raised.
 */
using System;

namespace DORLATO.DashBoard.Optimizer
{
    public class SettingAction<T> : EventArgs
    {
        public Setting<T> Setting { get; set; }
        public PersistanceAction Action { get; set; }
    }

    public class ErrorSettingAction<T> : SettingAction<T>
    {
        public Exception Error { get; set; }
    }
}
