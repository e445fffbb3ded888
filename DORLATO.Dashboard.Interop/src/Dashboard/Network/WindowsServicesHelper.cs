/*
 * Starts a Windows service after recursively starting any of its dependencies that are not
 * running, and reports progress as a lazy sequence of step records, so nothing runs until the
 * caller enumerates it. Steps for each stopped dependency are yielded before the service's own
 * steps. The service is set to start automatically and then run through the admin process helper.
 * Success raises IsServiceUp, and failure adds a KO step.
 */
using System.Collections.Generic;
using System.ServiceProcess;
using DORLATO.Dashboard.Core;
using DORLATO.Dashboard.Core.BusinessEntities;
using DORLATO.Dashboard.Core.Common;
using DORLATO.Dashboard.Core.EventArguments;
using DORLATO.Dashboard.Core.Interfaces;
using DORLATO.DashBoard.Core.EventArguments;
using Factory = DORLATO.DashBoard.Core.Factory;

namespace DORLATO.Dashboard.Interop
{
    /// <summary>Represents a helper of Windows services</summary>
    internal sealed partial class WindowsServicesHelper : IWindowsServicesHelper
    {
        /// <summary>Starts a service after the stopped services it depends on</summary>
        /// <param name="pService">Service to start</param>
        /// <param name="pServiceName">Name of the service</param>
        /// <returns>The steps of the start</returns>
        private IEnumerable<ServiceRunStep> StartService(ServiceController pService, string pServiceName)
        {
            // Any exception from reading ServicesDependedOn becomes null, so a service whose
            // dependencies cannot be read ends the sequence instead of throwing.
            var lServices = RunWithTimeout(
                new Function<ServiceController[]>(() =>
                                                    {
                                                        try
                                                        {
                                                            return pService.ServicesDependedOn;
                                                        }
                                                        catch
                                                        {
                                                            return null;
                                                        }
                                                    }));
            // Null yields a single Unknown step, and no start is attempted for this service.
            if (lServices == null)
                yield return new ServiceRunStep
                                 {
                                     ServiceName = pServiceName,
                                     Status = ServiceRunStepStatus.Unknown
                                 };
            else
            {
                foreach (var lService in lServices)
                {
                    if (!IsRunning(lService))
                    {
                        // Recursion means that in a chain A→B→C, C's steps come first, then B's,
                        // then A's.
                        foreach (var lServiceRunStep in StartService(lService, lService.ServiceName))
                        {
                            yield return lServiceRunStep;
                        }
                    }
                }
                var lManagementScope = Factory.Instance.Library.Services;
                // OK is yielded before the start is attempted, so a failed start produces OK
                // followed by KO.
                yield return new ServiceRunStep
                                 {
                                     ServiceName = pService.DisplayName,
                                     Status = ServiceRunStepStatus.OK
                                 };
                ((IAdminProcessHelper) lManagementScope.ProcessHelper).MakeServiceStartAutomatic(pService.ServiceName);
                if (((IAdminProcessHelper) lManagementScope.ProcessHelper).RunService(pService.ServiceName))
                {
                    // Blocks until the service reports Running, since no timeout is passed.
                    pService.WaitForStatus(ServiceControllerStatus.Running);
                    // The event carries the name the caller passed, while steps carry the display
                    // name.
                    if (IsServiceUp != null)
                        IsServiceUp(this, new ElementEventArgs<string>(pServiceName));
                    // Ends here so the KO step is skipped after a successful start.
                    yield break;
                }
                yield return new ServiceRunStep
                                 {
                                     ServiceName = pService.DisplayName,
                                     Status = ServiceRunStepStatus.KO
                                 };
            }
        }
    }
}
