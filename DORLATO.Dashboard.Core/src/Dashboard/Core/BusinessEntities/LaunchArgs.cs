/*
 * Event data naming a file to launch, with its arguments, separate arguments for automatic
 * launches, and a flag.
 */
using System;

namespace DORLATO.DashBoard.Core.BusinessEntities
{
    public class LaunchArgs : EventArgs
    {
        public string Filename { get; set; }

        public string Arguments { get; set; }

        public string ArgumentsWhenAuto { get; set; }

        public bool IsAutomatic { get; set; }
    }
}
