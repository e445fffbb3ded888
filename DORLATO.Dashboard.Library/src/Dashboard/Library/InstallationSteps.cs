using System;
using System.Globalization;
using System.IO;
using System.Threading;
using DORLATO.Dashboard.Core;
using DORLATO.Dashboard.Core.BusinessEntities;
using DORLATO.Dashboard.Core.BusinessEntities.Installation;
using DORLATO.Dashboard.Core.Interfaces;
using DORLATO.Dashboard.Library.Properties;
using Factory = DORLATO.DashBoard.Core.Factory;

namespace DORLATO.Dashboard.Library
{
    /// <summary>
    /// Runs the steps of an installation script (Launch, AT, Wait, Sleep, Ask, Inform,
    /// IsRebootPending, ContinueOnReboot, ExitWindows, Group) through the helpers of the run.
    /// A step gives true when it went through; a step that throws gives false.
    /// </summary>
    internal static class InstallationSteps
    {
        /// <summary>
        /// Window group of the questions and messages the steps show.
        /// </summary>
        private const string NotificationGroup = "Installation";

        private static readonly TimeSpan ExitPollInterval = TimeSpan.FromMilliseconds(500);

        public static bool Execute(this InstallationAction action, InstallationParams param, int index)
        {
            try
            {
                return ExecuteStep(action, param, index);
            }
            catch (Exception e)
            {
                TraceWriter.WriteFormattedLine(TraceWriterLevel.Error, DiagnosticSwitches.DiagnosticSwitch05,
                                               "Step {0} ({1}) failed: {2}", index, action.GetType().Name, e.Message);
                return false;
            }
        }

        private static bool ExecuteStep(InstallationAction action, InstallationParams param, int index)
        {
            // InstallationPlatform is a group too, so the test is on the base type.
            InstallationGroup group = action as InstallationGroup;
            if (group != null)
            {
                return ExecuteGroup(group, param);
            }

            InstallationLaunch launch = action as InstallationLaunch;
            if (launch != null)
            {
                return ExecuteLaunch(launch, param, index);
            }

            InstallationATCmd atCommand = action as InstallationATCmd;
            if (atCommand != null)
            {
                return ExecuteAtCommand(atCommand, param);
            }

            InstallationWait wait = action as InstallationWait;
            if (wait != null)
            {
                return ExecuteWait(wait, param, index);
            }

            InstallationSleep sleep = action as InstallationSleep;
            if (sleep != null)
            {
                Thread.Sleep(sleep.Timeout != null ? sleep.Timeout.TimeSpan : TimeSpan.Zero);
                return true;
            }

            InstallationAsk ask = action as InstallationAsk;
            if (ask != null)
            {
                return Follow(Ask(ask, param) ? ask.Yes : ask.No, param, index, true);
            }

            InstallationIsRebootPending rebootPending = action as InstallationIsRebootPending;
            if (rebootPending != null)
            {
                return Follow(IsRebootPending(param) ? rebootPending.Yes : rebootPending.No, param, index, true);
            }

            InstallationInform inform = action as InstallationInform;
            if (inform != null)
            {
                Inform(inform, param);
                return true;
            }

            if (action is InstallationContinueOnReboot)
            {
                param.ProcessHelper.MarkFinishInstall(FinishInstallReason.Reboot);
                return true;
            }

            InstallationExitWindows exitWindows = action as InstallationExitWindows;
            if (exitWindows != null)
            {
                IShutdownWindowsHelper shutdownHelper = Factory.Instance.Helpers.CreateShutdownHelper();
                return shutdownHelper.ExitWindows(exitWindows.Flag, ShutdownReasonFlag.MajorApplication | ShutdownReasonFlag.MinorInstallation | ShutdownReasonFlag.FlagPlanned) != 0;
            }

            // A Throw step, or a step of a kind not known here, fails the installation.
            TraceWriter.WriteFormattedLine(TraceWriterLevel.Warning, DiagnosticSwitches.DiagnosticSwitch05,
                                           "Step {0} ({1}) is not run: {2}", index, action.GetType().Name, action.Message);
            return false;
        }

        /// <summary>
        /// The group's steps in order: a failed optional step is passed over, any other failure
        /// ends the group with false, and a step marked BreakInstall ends the whole run.
        /// </summary>
        private static bool ExecuteGroup(InstallationGroup group, InstallationParams param)
        {
            for (int i = 0; i < group.Elements.Count && !param.Aborted; i++)
            {
                InstallationAction step = group.Elements[i];
                bool success = step.Execute(param, i);
                if (!success && step.IsOptional)
                {
                    continue;
                }
                if (!success)
                {
                    return false;
                }
                if (step.BreakInstall)
                {
                    param.Aborted = true;
                }
            }
            return true;
        }

        /// <summary>
        /// Runs the program (path relative to the platform's directory) as administrator and
        /// waits for its end. Without conditions an exit code of 0 is a success; otherwise the
        /// first condition that the exit code meets decides, through its step if it has one, and
        /// an exit code that meets none is a failure.
        /// </summary>
        private static bool ExecuteLaunch(InstallationLaunch launch, InstallationParams param, int index)
        {
            string path = Path.Combine(param.MainDirectory ?? string.Empty, launch.App);
            int processId = param.ProcessHelper.StartAdminProcess(path, launch.Args);
            if (processId <= 0)
            {
                return false;
            }

            int? exitCode = WaitForExit(param.ProcessHelper, processId, InstallSettings.Default.DefaultInstallationTimeout);
            if (!exitCode.HasValue)
            {
                return false;
            }
            if (launch.Result == null || launch.Result.Count == 0)
            {
                return exitCode.Value == 0;
            }

            foreach (InstallationCondition condition in launch.Result)
            {
                if (Meets(exitCode.Value, condition))
                {
                    return Follow(condition.Action, param, index, true);
                }
            }
            return false;
        }

        private static int? WaitForExit(IAdminProcessHelper processHelper, int processId, TimeSpan timeout)
        {
            DateTime end = DateTime.UtcNow + timeout;
            try
            {
                while (true)
                {
                    ProcessInfo info = processHelper.GetProcessInfo(processId);
                    if (info != null && info.ExitCode.HasValue)
                    {
                        return info.ExitCode;
                    }
                    if (DateTime.UtcNow >= end)
                    {
                        return null;
                    }
                    Thread.Sleep(ExitPollInterval);
                }
            }
            finally
            {
                processHelper.RemoveProcessInfo(processId);
            }
        }

        /// <summary>
        /// Equal: the exit code is the value; In: it is one of the values listed with ',' or ';';
        /// Not turns the answer over; None matches any exit code. Values are decimal or "0x"
        /// hexadecimal; one that is neither matches nothing. "Not, In" with "0;3010" meets 1.
        /// </summary>
        internal static bool Meets(int exitCode, InstallationCondition condition)
        {
            InstallationConditionOperator op = condition.Operator;
            bool result;
            if ((op & InstallationConditionOperator.In) != 0)
            {
                result = false;
                foreach (string text in (condition.Value ?? string.Empty).Split(',', ';'))
                {
                    int value;
                    if (TryParseCode(text, out value) && value == exitCode)
                    {
                        result = true;
                        break;
                    }
                }
            }
            else if ((op & InstallationConditionOperator.Equal) != 0)
            {
                int value;
                result = TryParseCode(condition.Value, out value) && value == exitCode;
            }
            else
            {
                result = true;
            }
            return (op & InstallationConditionOperator.Not) != 0 ? !result : result;
        }

        private static bool TryParseCode(string text, out int value)
        {
            text = (text ?? string.Empty).Trim();
            return text.StartsWith("0x", StringComparison.OrdinalIgnoreCase)
                ? int.TryParse(text.Substring(2), NumberStyles.AllowHexSpecifier, CultureInfo.InvariantCulture, out value)
                : int.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out value);
        }

        /// <summary>
        /// Sends the command on the device's AT port. Without a SIM helper in the run, the port
        /// is opened for the command and freed after it.
        /// </summary>
        private static bool ExecuteAtCommand(InstallationATCmd atCommand, InstallationParams param)
        {
            if (param.SimHelper != null)
            {
                return param.SimHelper.ExecuteSimpleCommand(atCommand.Command) != null;
            }

            CompositeDevice device = param.Device;
            if (device == null || device.SelectedPort == null)
            {
                return false;
            }

            ISimHelper simHelper = Factory.Instance.Helpers.CreateSimHelper();
            simHelper.CompositeDevice = device;
            if (simHelper.AcquirePort(device.SelectedPort.RegValue) != ActionStatus.Success)
            {
                return false;
            }
            try
            {
                return simHelper.ExecuteSimpleCommand(atCommand.Command) != null;
            }
            finally
            {
                simHelper.FreePort();
            }
        }

        /// <summary>
        /// Waits for Windows to start installing the device, then for the end of that
        /// installation. No installation started: the NoInstallStart step, or success (nothing
        /// was left to install). Ended in time: the InstallSuccess step, or success. Timed out:
        /// the InstallTimeout step, or failure.
        /// </summary>
        private static bool ExecuteWait(InstallationWait wait, InstallationParams param, int index)
        {
            IDevicesHelper devicesHelper = param.DevicesHelper;
            TimeSpan startTimeout = wait.InstallationStart != null ? wait.InstallationStart.TimeSpan : InstallSettings.Default.BreakInstallationTimeout;
            TimeSpan installationTimeout = wait.Installation != null ? wait.Installation.TimeSpan : InstallSettings.Default.DefaultInstallationTimeout;

            DateTime startEnd = DateTime.UtcNow + startTimeout;
            while (!devicesHelper.IsInstalling())
            {
                if (DateTime.UtcNow >= startEnd)
                {
                    return Follow(wait.NoInstallStart, param, index, true);
                }
                Thread.Sleep(ExitPollInterval);
            }

            return devicesHelper.WaitForInstallationEnd(installationTimeout)
                ? Follow(wait.InstallSuccess, param, index, true)
                : Follow(wait.InstallTimeout, param, index, false);
        }

        private static bool Follow(InstallationAction next, InstallationParams param, int index, bool withoutStep)
        {
            return next == null ? withoutStep : next.Execute(param, index);
        }

        /// <summary>
        /// Without a notification handler the default answer is taken.
        /// </summary>
        private static bool Ask(InstallationAsk ask, InstallationParams param)
        {
            INotificationHandler handler = param.NotificationHandler;
            if (handler == null)
            {
                return ask.DefaultIsYes;
            }

            object question = ask.FormatText ? handler.FormatText(ask.Message) : ask.Message;
            return ask.IsPopup
                ? handler.PopupAsk(NotificationGroup, question, ask.PopupLinkText)
                : handler.Ask(null, NotificationGroup, question, ask.DefaultIsYes);
        }

        private static void Inform(InstallationInform inform, InstallationParams param)
        {
            INotificationHandler handler = param.NotificationHandler;
            if (handler == null)
            {
                return;
            }

            if (inform.IsPopup)
            {
                handler.PopupMessage(NotificationGroup, inform.Message);
            }
            else
            {
                handler.Inform(null, NotificationGroup, inform.Message);
            }
        }

        /// <summary>
        /// A restart asked by an earlier step of this run, or one still awaited from an earlier
        /// installation.
        /// </summary>
        private static bool IsRebootPending(InstallationParams param)
        {
            return param.RebootPending
                || (param.ProcessHelper != null
                    && param.ProcessHelper.IsFinishInstallPending(FinishInstallReason.Reboot) != FinishInstallReason.None);
        }
    }
}
