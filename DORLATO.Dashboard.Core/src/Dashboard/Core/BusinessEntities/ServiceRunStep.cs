/*
 * Turns a service name and run status into display text from resource format strings. Launching
 * gives the launching message, and every other status gives the failed message.
 */
using DORLATO.Dashboard.Resources.Client;

namespace DORLATO.Dashboard.Core.BusinessEntities
{
    /// <summary>
    /// Represent a run step for a windows client service
    /// </summary>
    public class ServiceRunStep
    {
        public string ServiceName { get; set; }
        public ServiceRunStepStatus Status { get; set; }

        public override string ToString()
        {
            // Failed, DependenciesError and the default case all produce the same failed text.
            switch (Status)
            {
                case ServiceRunStepStatus.Launching:
                    return string.Format(GlobalResources.WindowsServiceLaunching, ServiceName);                    

                case ServiceRunStepStatus.Failed:
                case ServiceRunStepStatus.DependenciesError:
                    return string.Format(GlobalResources.WindowsServiceLaunchingFailed, ServiceName);

                default:
                    return string.Format(GlobalResources.WindowsServiceLaunchingFailed, ServiceName);
            }
        }
    }
}
