namespace DORLATO.DashBoard.Core.BusinessEntities.ServicesBar
{
    /// <summary>
    /// Services bar command that launches the application found through the registry entries of
    /// Parameter, or opens its Url when the application is not installed.
    /// </summary>
    public class LaunchOrNavigateCommand : ServicesBarItemCommand
    {
        public LaunchOrNavigateCommand()
        {
            Type = ServicesBarItemCommandType.LaunchOrNavigate;
            Parameter = new LaunchOrNavigate();
        }

        public LaunchOrNavigate Parameter { get; set; }
    }
}
