using DORLATO.Dashboard.Core.BusinessEntities.Collections.Specialized;

namespace DORLATO.Dashboard.Core.Interfaces.OperatorConfiguration
{
    /// <summary>
    /// Exposes urls used by the Dashboard to reference the operator and customize urls
    /// </summary>
    public interface IOperatorUrls
    {
        /// <summary>
        /// Gets the operator website uri
        /// </summary>
        string Website { get; }

        /// <summary>
        /// Gets the Wifi down help uri
        /// </summary>
        string WifiDownHelp { get; }

        /// <summary>
        /// Gets the "My Account" web site uri
        /// </summary>
        string MyAccount { get; }

        /// <summary>
        /// Gets the user profile updater location
        /// </summary>
        string UserProfileUpdater { get; }

        /// <summary>
        /// Gets the QualityReports website uri
        /// </summary>
        string QualityReports { get; }

        /// <summary>
        /// Gets the consumption uri
        /// </summary>
        string Consumption { get; }

        /// <summary>
        /// Gets the Billing website uri
        /// </summary>
        string Billing { get; }

        /// <summary>
        /// Gets the Url decorator
        /// </summary>
        string UrlDecorator { get; }

        /// <summary>
        /// Gets the Email edition
        /// </summary>
        string EmailEdition { get; }

        /// <summary>
        /// Gets the auto decorated urls
        /// </summary>
        StringCollection AutoDecoratedUrls { get; }
    }
}
