/*
 * Partial holder that bundles an ISimHelper, a CompositeDevice and a main directory path; all
 * three start null and nothing here checks them.
 */
using DORLATO.Dashboard.Core.Interfaces;

namespace DORLATO.Dashboard.Core.BusinessEntities.Installation
{
    public partial class InstallationParams
    {
        #region Properties

        public ISimHelper SimHelper { get; set; }

        public CompositeDevice Device { get; set; }

        public string MainDirectory { get; set; }

        #endregion
    }
}
