/*
 * Operator-supplied URL strings for website, Wifi help, account, profile updates and quality
 * reports.
 */
namespace DORLATO.DashBoard.Core.Interfaces
{
    public interface IOperatorUrls
    {
        string Website { get; }

        string WifiDownHelp { get; }

        string MyAccount { get; }

        string UserProfileUpdater { get; }

        string QualityReports { get; }
    }
}
