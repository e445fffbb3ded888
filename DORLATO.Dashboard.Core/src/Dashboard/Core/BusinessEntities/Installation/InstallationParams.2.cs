/*
 * Bundles a helper, a composite device and a main directory path as settable properties, with no
 * defaults or validation.
 */
using DORLATO.DashBoard.Core.Interfaces;
using CompositeDevice = DORLATO.Dashboard.Core.BusinessEntities.CompositeDevice;
using System;

namespace DORLATO.DashBoard.Core.BusinessEntities.Installation
{
    public class InstallationParams
    {
        public ISimHelper SimHelper { get; set; }
        public CompositeDevice Device { get; set; }
        public String MainDirectory { get; set; }
    }
}
