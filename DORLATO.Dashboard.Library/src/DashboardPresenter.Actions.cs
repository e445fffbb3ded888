/*
 * Runs a device's installation steps in two passes and records which devices were installed.
 * CreateInstallActions first runs the platform's test steps. It runs the install steps only when
 * that pass ends with a success marker, or when there are no tests. Both passes go through
 * CreateDeviceInstallActions, which executes each step with one shared InstallationParams and
 * stops on a required failure or a break step. A successful install pass adds the device to an
 * in-memory list and to a persisted identifier set, which the constructor loads from the settings
 * file and which is saved after each addition. The helpers handed to the steps all live in one
 * HelperContainer, and the public accessors forward to it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using DORLATO.Dashboard.Core;
using DORLATO.Dashboard.Core.BusinessEntities;
using DORLATO.Dashboard.Core.BusinessEntities.Installation;
using DORLATO.Dashboard.Core.Helpers;
using DORLATO.Dashboard.Core.Helpers.Xml;
using DORLATO.Dashboard.Core.Interfaces;
using DORLATO.Dashboard.Library.Properties;
using DORLATO.DashBoard.Core.BusinessEntities;

namespace DORLATO.Dashboard.Library
{
    internal sealed class InstallationController
    {
        private object stateObject;
        /// <summary>
        /// In-memory record of devices installed by this instance. It starts empty and is not
        /// filled from the persisted file, so ContainsIdentifier sees only successes since
        /// construction.
        /// </summary>
        private IList<ICompositeDeviceIdentifier> deviceIdentifiers;
        /// <summary>
        /// Persisted identifier set, loaded once in the constructor and saved after each successful
        /// install pass. FindIdentifier searches this set.
        /// </summary>
        private PersistentElements<CompositeDeviceIdentifier> persistentIdentifiers;
        private HelperContainer helperContainer;

        public InstallationController()
        {
            SetStateObject(new object());
            SetDeviceIdentifiers(new List<ICompositeDeviceIdentifier>());
            SetPersistentIdentifiers(new PersistentElements<CompositeDeviceIdentifier>()
                                           {
                                               FileName =
                                                   InstallSettings.Default.
                                                   FileName
                                           });
            // Load runs before any lookup, so FindIdentifier sees the identifiers already saved in
            // the file from its first call.
            GetPersistentIdentifiers().Load();
            SetHelperContainer(new HelperContainer());
        }

        protected object GetStateObject()
        {
            return stateObject;
        }

        private void SetStateObject(object value)
        {
            stateObject = value;
        }

        protected IList<ICompositeDeviceIdentifier> GetDeviceIdentifiers()
        {
            return deviceIdentifiers;
        }

        private void SetDeviceIdentifiers(IList<ICompositeDeviceIdentifier> value)
        {
            deviceIdentifiers = value;
        }

        protected PersistentElements<CompositeDeviceIdentifier> GetPersistentIdentifiers()
        {
            return persistentIdentifiers;
        }

        private void SetPersistentIdentifiers(PersistentElements<CompositeDeviceIdentifier> value)
        {
            persistentIdentifiers = value;
        }

        public HelperContainer GetHelperContainer()
        {
            return helperContainer;
        }

        public void SetHelperContainer(HelperContainer value)
        {
            helperContainer = value;
        }

        /// <summary>
        /// These accessors forward to the shared HelperContainer. CreateDeviceInstallActions
        /// fetches the helpers each time it builds its params, so replacing a helper here changes
        /// what later passes receive.
        /// </summary>
        public IDevicesHelper GetDevicesHelper()
        {
            return GetHelperContainer().GetDevicesHelper();
        }

        public void SetDevicesHelper(IDevicesHelper value)
        {
            GetHelperContainer().SetDevicesHelper(value);
        }

        public IProcessLauncherHelper GetProcessLauncherHelper()
        {
            return GetHelperContainer().GetProcessLauncherHelper();
        }

        public void SetProcessLauncherHelper(IProcessLauncherHelper value)
        {
            GetHelperContainer().SetProcessLauncherHelper(value);
        }

        public IProcessHelper GetProcessHelper()
        {
            return GetHelperContainer().GetProcessHelper();
        }

        public void SetProcessHelper(IProcessHelper value)
        {
            GetHelperContainer().SetProcessHelper(value);
        }

        public INotificationHandler GetNotificationHandler()
        {
            return GetHelperContainer().GetNotificationHandler();
        }

        public void SetNotificationHandler(INotificationHandler value)
        {
            GetHelperContainer().SetNotificationHandler(value);
        }

        /// <summary>
        /// Checks only the in-memory list, using the list's own equality.
        /// ContainsIdentifierForPlatform checks the persisted set instead.
        /// </summary>
        public bool ContainsIdentifier(ICompositeDeviceIdentifier composite)
        {
            return GetDeviceIdentifiers().Contains(composite);
        }

        public void RegisterDevice(CompositeDevice log)
        {
            GetHelperContainer().RegisterDevice(log);
        }

        /// <summary>
        /// Looks the device up in the persisted set. The platform only decides whether the device
        /// path takes part in the comparison.
        /// </summary>
        public bool ContainsIdentifierForPlatform(ICompositeDeviceIdentifier composite,
                              InstallationPlatform platform)
        {
            return FindIdentifier(composite, platform.IncludePathInEquality);
        }

        /// <summary>
        /// An iterator, so no step runs until the caller enumerates it. testsPassed starts true
        /// only when there are no test steps. Otherwise it turns true once the test pass yields its
        /// SuccessInstallationAction, which is swallowed rather than passed on.
        /// </summary>
        public IEnumerable<InstallationAction> CreateInstallActions(
            CompositeDevice log, InstallationPlatform platform, bool
                                                                    useOptionals)
        {
            var testsPassed = platform.Tests.Count == 0;
            foreach (var test in CreateDeviceInstallActions(log, log, platform, true))
            {
                if (test is SuccessInstallationAction)
                {
                    testsPassed = true;
                    continue;
                }
                yield return test;
            }

            // A test pass that aborted or ended unsuccessfully yields no success action, so the
            // install steps never run.
            if (!testsPassed)
            {
                yield break;
            }

            // In the install pass, its SuccessInstallationAction, if any, is passed on to the
            // caller.
            foreach (var install in CreateDeviceInstallActions(log, log, platform, false))
            {
                yield return install;
            }
        }

        private IEnumerable<InstallationAction> CreateDeviceInstallActions(
            CompositeDevice log, CompositeDeviceIdentifier
                                     composite,
            InstallationPlatform
                platform, bool test)
        {
            // The test flag selects which step list runs; the same loop serves both passes.
            var opered = test ? platform.Tests : platform.Installs;

            var actions = new InstallationGroup(opered);
            TraceWriter.WriteFormattedLine(TraceWriterLevel.Information,
                                           DiagnosticSwitches.DiagnosticSwitch05,
                                           "Executing {0} elements of the {1}",
                                           actions.Elements.Count,
                                           actions.GetType().Name);

            // init params
            var param = new InstallationParams(
                log, platform, GetDevicesHelper(), GetProcessHelper(),
                GetProcessLauncherHelper(), GetNotificationHandler(), actions);

            // begin action loop
            for (var i = 0; i < actions.Elements.Count && !param.Aborted; i++)
            {
                var action = actions.Elements[i];

                TraceWriter.WriteFormattedLine(
                    TraceWriterLevel.Information,
                    DiagnosticSwitches.DiagnosticSwitch05,
                    "Executing {0}: {1}",
                    action.GetType().Name, action.ToString());

                // ui notification
                param.NotifyWorking();

                // Execute service with param
                param.Success = action.Execute(param, i);

                // Ignoring error
                if (!param.Success && action.IsOptional)
                {
                    // Example with steps A, B (optional) and C: if B fails, a warning is logged,
                    // Success is reset to true, and C still runs with the params as A left them.
                    TraceWriter.WriteFormattedLine(
                        TraceWriterLevel.Warning,
                        DiagnosticSwitches.DiagnosticSwitch05,
                        "Executed optional service failed: {0}: {1}",
                        action.GetType().Name, action.ToString());

                    // An optional failure does not count against the group's result.
                    param.Success = true;
                    continue;
                }

                // check for failure or short circuit
                if (!param.Success || action.BreakInstall)
                {
                    // A failed required step, or any step marked BreakInstall even when it
                    // succeeded, ends the pass here. Nothing is yielded, nothing is recorded, and
                    // the finish trace is not written.
                    param.Aborted = true;
                    yield break;
                }

                // UpdatePower may return a different params object; the reassignment lets the next
                // step and the final Success check use it. Failed optional steps continue before
                // reaching this line, so they never update params.
                param = param.UpdatePower(action);
            }

            TraceWriter.WriteLine(TraceWriterLevel.Information,
                                  DiagnosticSwitches.DiagnosticSwitch05,
                                  "Finished installation");

            // Recording happens only in the install pass when the last executed step succeeded;
            // identifiers are kept in memory and saved to disk before the success action is yielded.
            if (param.Success)
            {
                // This code runs inside the iterator, so the save happens only when the caller
                // advances the enumerator this far. A caller that stops enumerating earlier
                // records nothing.
                if (!test)
                {
                    GetDeviceIdentifiers().Add(log);
                    GetPersistentIdentifiers().Element.Add(log);
                    GetPersistentIdentifiers().Save();
                }
                yield return new SuccessInstallationAction(param);
            }
        }

        /// <summary>
        /// Determines whether the partial path exits within the 
        /// persisted flashed directories
        /// </summary>
        /// <param name="composite"></param>
        /// <param name="includePathInEquality"></param>
        /// <returns></returns>
        private bool FindIdentifier(ICompositeDeviceIdentifier
                                                              composite, bool
                                                                             includePathInEquality)
        {
            // Linear scan of the persisted set; the first identifier that AreEqual accepts ends
            // the search.
            foreach (CompositeDeviceIdentifier identifier in
                GetPersistentIdentifiers().Element)
            {
                if (CompositeDeviceIdentifier
                    .AreEqual(composite,
                              identifier, includePathInEquality))
                    return true;
            }

            return false;
        }

        private IEnumerable<InstallationAction> CreateUninstallActions(
            CompositeDevice log, InstallationPlatform
                platform, bool test)
        {
            // Yields the chosen step list as is, without executing any step or building params.
            var opered = test ? platform.Tests : platform.Installs;

            foreach (var action in opered)
            {
                yield return action;
            }
        }

        /// <summary>
        /// Traces the names of the steps that would run. With useOptionals true, optional steps are
        /// left out, and the list stops after the first listed step marked BreakInstall. Example:
        /// for A, B (optional), C (BreakInstall) and D, useOptionals true gives tab-separated A and
        /// C, while false gives A, B and C.
        /// </summary>
        private static void TraceInstallActions
            (InstallationPlatform platform,
             bool useOptionals)
        {
            var builder = new StringBuilder();
            foreach (var item in platform.Elements)
            {
                if (!useOptionals || !item.IsOptional)
                {
                    builder.AppendFormat("\t{0}",
                                         item.GetType().Name);

                    if (item.BreakInstall)
                    {
                        break;
                    }
                }
            }
            TraceWriter.WriteFormattedLine(
                TraceWriterLevel.Information,
                DiagnosticSwitches.DiagnosticSwitch05,
                StringResolver.GetString(-940370552),
                builder);
        }

        /// <summary>
        /// Lazily threads param through UpdatePower before each action is yielded. The updated
        /// param stays local to this iterator, so callers receive only the actions.
        /// </summary>
        private IEnumerable<InstallationAction> CreateActionsWithParams(
            IEnumerable<InstallationAction> list,
            bool test,
            InstallationParams param)
        {
            foreach (var action in list)
            {
                param = param.UpdatePower(action);
                yield return action;
            }
        }

        /// <summary>
        /// Frees the port held by param.SimHelper and clears the reference, so a second call with
        /// the same params does nothing.
        /// </summary>
        public void ReleaseSimHelper(InstallationParams param)
        {
            if (null != param.SimHelper)
            {
                TraceWriter.WriteLine(TraceWriterLevel.Error,
                                      DiagnosticSwitches.DiagnosticSwitch05,
                                      "Freeing Sim server port");

                param.SimHelper.FreePort();
                param.SimHelper = null;
            }
        }
    }
}
