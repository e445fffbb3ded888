using System;
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;
using System.Threading;
using DORLATO.Dashboard.Core.BusinessEntities;
using DORLATO.Dashboard.Core.Common;
using DORLATO.Dashboard.Core.Exceptions;
using DORLATO.Dashboard.Core.Interfaces;
using DORLATO.Dashboard.Core.Interfaces.MobileApiHelpers;
using DORLATO.Dashboard.Interop;
using DiagnosticSwitches = DORLATO.Dashboard.Plugins.Mobile.Generic.DiagnosticSwitches;

namespace DORLATO.Dashboard.Core.Executors
{
    /// <summary>
    /// Runs the AT commands of the helpers on the serial port of the modem, one at a time. A reply
    /// is the lines the modem sends up to its final result (OK, ERROR, +CME ERROR, +CMS ERROR...):
    /// the echo of the command is dropped, a line that the command's pattern does not take and
    /// that an unsolicited answer (+CREG, +CMTI, +CMGS...) recognises goes to that answer, the
    /// others are the reply. A command with a suffix (a message to send) sends it after the "> "
    /// prompt, ended by Ctrl-Z.
    /// </summary>
    public sealed class SimExecutor : ISimCommandsExecutor
    {
        private const string MessageEnd = "\x1A";
        private static readonly string[] FinalErrors = { "ERROR", "+CME ERROR:", "+CMS ERROR:", "NO CARRIER", "NO DIALTONE", "NO ANSWER", "BUSY" };

        private readonly object _portLock = new object();
        private readonly IATAsyncAnswers _answers;
        private ISerialDevice _device;

        public SimExecutor(IATAsyncAnswers answers)
        {
            _answers = answers;
        }

        #region Port

        /// <summary>
        /// Opens the port with the serial client that suits the device; a port already open is
        /// closed first.
        /// </summary>
        public ActionStatus AcquirePort(string portName, CompositeDevice device)
        {
            lock (_portLock)
            {
                FreePort();
                ISerialDevice serial = ConnectionFactory.CreateForDevice(device);
                try
                {
                    serial.PortName = portName;
                    serial.Open();
                }
                catch (Exception e)
                {
                    TraceWriter.WriteException(TraceWriterLevel.Warning, DiagnosticSwitches.Sim, e);
                    serial.Dispose();
                    return e is TimeoutException ? ActionStatus.Timeout : ActionStatus.Failure;
                }
                _device = serial;
                return ActionStatus.Success;
            }
        }

        public void FreePort()
        {
            lock (_portLock)
            {
                if (_device == null)
                {
                    return;
                }
                try
                {
                    _device.Close();
                }
                catch (IOException e)
                {
                    TraceWriter.WriteException(TraceWriterLevel.Warning, DiagnosticSwitches.Sim, e);
                }
                _device.Dispose();
                _device = null;
            }
        }

        /// <summary>
        /// The port went away with its device: the next commands fail at once.
        /// </summary>
        public void SignalPortClosed()
        {
            FreePort();
        }

        #endregion

        #region Commands

        public ATCommandAnswer ExecuteSimpleCommand(CmdExecutionParams ep)
        {
            List<string> lines;
            if (!Run(ep, out lines))
            {
                return new ATCommandAnswer(null, null);
            }

            if (string.IsNullOrEmpty(ep.Pattern))
            {
                return new ATCommandAnswer(string.Join("\n", lines), null);
            }

            foreach (string line in lines)
            {
                Match match = Regex.Match(line, ep.Pattern, ep.PatternOptions);
                if (match.Success)
                {
                    return new ATCommandAnswer(line, match);
                }
            }

            if (!ep.AcceptAnyLine && !ep.SwallowErrors)
            {
                throw new SimGeneralException(ep.Command, string.Join("\n", lines), ep.SpecificErrorMessage, null);
            }
            return new ATCommandAnswer(lines.Count > 0 ? lines[0] : string.Empty, null);
        }

        public string ExecuteSimpleCommand(string cmd)
        {
            return ExecuteSimpleCommand(new CmdExecutionParams { Command = cmd }).Line;
        }

        /// <summary>
        /// True when the modem answers OK; an error answer gives false.
        /// </summary>
        public bool ExecuteSimpleCommand(string command, string specificErrorMessage, string traceMessage = null)
        {
            List<string> lines;
            return Run(new CmdExecutionParams { Command = command, SpecificErrorMessage = specificErrorMessage, CommandTraceMessage = traceMessage, SwallowErrors = true }, out lines);
        }

        public bool ExecuteQuickCommand(string command, string specificErrorMessage)
        {
            return ExecuteSimpleCommand(command, specificErrorMessage, null);
        }

        /// <summary>
        /// A match of the pattern, or a failed match when no reply line matches; an error answer
        /// throws.
        /// </summary>
        public Match ExecuteRegexCommand(string command, string pattern, string specificErrorMessage, uint timeoutRetry)
        {
            return ExecuteSimpleCommand(new CmdExecutionParams
            {
                Command = command,
                Pattern = pattern,
                SpecificErrorMessage = specificErrorMessage,
                TimeoutRetry = timeoutRetry,
                AcceptAnyLine = true,
            }).PatternMatch;
        }

        /// <summary>
        /// The reply that matches the pattern; on an error, a timeout or no match, the fallback
        /// answer with a failed match.
        /// </summary>
        public ATCommandAnswer ExecuteOptionalCommand(string command, string pattern, string fallbackAnswer)
        {
            try
            {
                ATCommandAnswer answer = ExecuteSimpleCommand(new CmdExecutionParams { Command = command, Pattern = pattern, SwallowErrors = true });
                if (answer.PatternMatch.Success)
                {
                    return answer;
                }
            }
            catch (Exception e)
            {
                if (!HandleError(e))
                {
                    throw;
                }
            }
            return new ATCommandAnswer(fallbackAnswer, null);
        }

        /// <summary>
        /// Runs the command whatever happens: the reply, or null when it failed.
        /// </summary>
        public string ExecuteSilentCommand(string command)
        {
            try
            {
                List<string> lines;
                return Run(new CmdExecutionParams { Command = command, SwallowErrors = true, SignalError = false }, out lines) ? string.Join("\n", lines) : null;
            }
            catch (Exception e)
            {
                if (!HandleError(e))
                {
                    throw;
                }
                return null;
            }
        }

        public IList<string> ExecuteCommandMultiReplies(CmdExecutionParams ep)
        {
            List<string> lines;
            Run(ep, out lines);
            return lines;
        }

        /// <summary>
        /// The errors of the modem and its port: traced, and told to the caller as handled.
        /// </summary>
        public bool HandleError(Exception e)
        {
            if (e is SimException || e is TimeoutException || e is IOException || e is InvalidOperationException || e is UnauthorizedAccessException)
            {
                TraceWriter.WriteException(TraceWriterLevel.Warning, DiagnosticSwitches.Sim, e);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Sends the command and reads its reply. Returns false on an error answer that the
        /// parameters swallow, and throws on one that they do not.
        /// </summary>
        private bool Run(CmdExecutionParams ep, out List<string> lines)
        {
            string response;
            lock (_portLock)
            {
                ISerialDevice device = _device;
                if (device == null)
                {
                    throw new SimGeneralException(ep.Command, null, ep.SpecificErrorMessage ?? "The modem port is not open.", null);
                }

                TraceWriter.WriteLine(TraceWriterLevel.Verbose, DiagnosticSwitches.Sim, ep.CommandTraceMessage ?? "Sending " + ep.Command);
                device.ReadTimeout = (int)ep.Timeout.TotalMilliseconds;
                for (uint attempt = 0; ; attempt++)
                {
                    try
                    {
                        response = device.Write(ep.Command + device.NewLine);
                        if (ep.CmdSuffix != null && response.EndsWith("> ", StringComparison.Ordinal))
                        {
                            response = response.Substring(0, response.Length - 2) + device.Write(ep.CmdSuffix + MessageEnd);
                        }
                        break;
                    }
                    catch (TimeoutException)
                    {
                        if (attempt >= ep.TimeoutRetry)
                        {
                            throw;
                        }
                    }
                }
            }

            TraceWriter.WriteLine(TraceWriterLevel.Verbose, DiagnosticSwitches.Sim, "Received " + response.Trim());
            lines = new List<string>();
            string final = null;
            foreach (string raw in response.Split(new[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries))
            {
                string line = raw.Trim();
                if (line.Length == 0 || line == ep.Command || line == ep.CmdSuffix)
                {
                    continue;
                }
                if (line == "OK" || IsError(line))
                {
                    final = line;
                    continue;
                }
                bool ownLine = !string.IsNullOrEmpty(ep.Pattern) && Regex.IsMatch(line, ep.Pattern, ep.PatternOptions);
                if (ownLine || !HandleAnswer(line, ep, true))
                {
                    lines.Add(line);
                }
            }

            if (final == null || final == "OK")
            {
                return true;
            }

            HandleAnswer(final, ep, false);
            if (ep.SwallowErrors)
            {
                TraceWriter.WriteLine(TraceWriterLevel.Warning, DiagnosticSwitches.Sim, (ep.SpecificErrorMessage ?? ep.Command) + ": " + final);
                return false;
            }
            throw new SimGeneralException(ep.Command, final, ep.SpecificErrorMessage, null);
        }

        private static bool IsError(string line)
        {
            foreach (string error in FinalErrors)
            {
                if (line == error || (error.EndsWith(":", StringComparison.Ordinal) && line.StartsWith(error, StringComparison.Ordinal)))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Gives the line to the first enabled answer that recognises it. Inside a reply, only
        /// the answers that do something with their line take it.
        /// </summary>
        private bool HandleAnswer(string line, CmdExecutionParams ep, bool withActionOnly)
        {
            if (_answers == null)
            {
                return false;
            }
            foreach (AsyncSimAnswer answer in _answers.Answers)
            {
                if ((ep != null && ep.DisabledAsyncAnswers.Contains(answer)) || (withActionOnly && answer.Action == null))
                {
                    continue;
                }
                if (answer.TryHandle(line))
                {
                    return true;
                }
            }
            return false;
        }

        #endregion

        #region Locked sets and pending content

        public void RunLockedCommandsSet(Procedure procedure)
        {
            RunLockedCommandsSet(TimeSpan.FromMilliseconds(Timeout.Infinite), procedure);
        }

        public void RunLockedCommandsSet(TimeSpan timeout, Procedure procedure)
        {
            RunLockedCommandsSet<bool>(timeout, delegate
            {
                procedure();
                return true;
            });
        }

        public TResult RunLockedCommandsSet<TResult>(Function<TResult> function)
        {
            return RunLockedCommandsSet(TimeSpan.FromMilliseconds(Timeout.Infinite), function);
        }

        /// <summary>
        /// No other command goes to the modem while the set runs; a set that cannot begin within
        /// the timeout throws a TimeoutException.
        /// </summary>
        public TResult RunLockedCommandsSet<TResult>(TimeSpan timeout, Function<TResult> function)
        {
            if (!Monitor.TryEnter(_portLock, timeout))
            {
                throw new TimeoutException("The modem port stayed busy for " + timeout + ".");
            }
            try
            {
                return function();
            }
            finally
            {
                Monitor.Exit(_portLock);
            }
        }

        /// <summary>
        /// Reads what the modem sent on its own since the last command, and gives each line to
        /// the unsolicited answers.
        /// </summary>
        public void HandlePendingContent()
        {
            string content;
            lock (_portLock)
            {
                if (_device == null)
                {
                    return;
                }
                content = _device.ReadResponse();
            }
            HandleAsynchronousAnswersOnly(content);
        }

        /// <summary>
        /// Reads from the port until the value comes (within the default command timeout), and
        /// gives back what came before it.
        /// </summary>
        public string ReadTo(string value)
        {
            var content = new System.Text.StringBuilder();
            DateTime end = DateTime.UtcNow + new CmdExecutionParams().Timeout;
            lock (_portLock)
            {
                while (_device != null)
                {
                    content.Append(_device.ReadResponse());
                    int index = content.ToString().IndexOf(value, StringComparison.Ordinal);
                    if (index >= 0)
                    {
                        return content.ToString(0, index);
                    }
                    if (DateTime.UtcNow > end)
                    {
                        throw new TimeoutException("No " + value + " came from the modem.");
                    }
                    Thread.Sleep(10);
                }
            }
            return content.ToString();
        }

        public void HandleAsynchronousAnswersOnly(string content)
        {
            if (string.IsNullOrEmpty(content))
            {
                return;
            }
            foreach (string line in content.Split(new[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries))
            {
                if (line.Trim().Length > 0)
                {
                    HandleAnswer(line.Trim(), null, false);
                }
            }
        }

        #endregion
    }
}
