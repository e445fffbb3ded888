/*
 * Cancelable event data for navigating to a target Uri; handlers can set Cancel.
 */
using System;
using System.ComponentModel;

namespace DORLATO.DashBoard.Core.EventArguments
{
    public class NavigationEventArgs : CancelEventArgs
    {
        public Uri Uri { get; set; }
    }
}
