/*
 * Event data carrying a proposed APN value and an IsSilent flag.
 */
using System;

namespace DORLATO.DashBoard.Core.EventArguments
{
    public class ApnProposedEventArgs : EventArgs
    {
        public string Value { get; set; }
        public bool IsSilent { get; set; }
    }
}
