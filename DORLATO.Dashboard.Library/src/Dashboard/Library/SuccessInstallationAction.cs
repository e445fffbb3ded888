using DORLATO.Dashboard.Core.BusinessEntities.Installation;

namespace DORLATO.Dashboard.Library
{
    /// <summary>
    /// The last step yielded by a platform's run when all its steps went through; it carries the
    /// run's final state.
    /// </summary>
    internal sealed class SuccessInstallationAction : InstallationAction
    {
        public SuccessInstallationAction(InstallationParams param)
        {
            Params = param;
            Message = Properties.Resources.InstallationSucceeded;
        }

        public InstallationParams Params { get; private set; }
    }
}
