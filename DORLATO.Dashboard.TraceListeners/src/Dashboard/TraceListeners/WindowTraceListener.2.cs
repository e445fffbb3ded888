using System;
using System.Diagnostics;
using DORLATO.DashBoard.Core;
using DORLATO.DashBoard.Core.Interfaces;

namespace DORLATO.DashBoard.TraceListeners
{
    /// <summary>
    /// Writes trace messages to the graphical WindowTraceViewer
    /// </summary>
    public class WindowTraceListener : TraceListener
    {
        /// <summary>
        /// The lock object
        /// </summary>
        private readonly object WindowInstanceLock = new object();

        /// <summary>
        /// The window instance
        /// </summary>
        private WindowTraceViewer _windowInstance;

        /// <summary>
        /// The _trace helper
        /// </summary>
        private IQueueHandlerHelper<string> _traceHelper;

        /// <summary>
        /// Gets or sets the task manager.
        /// </summary>
        /// <value>
        /// The task manager.
        /// </value>
        public ITaskManager TaskManager { get; set; }

        /// <summary>
        /// Gets the window instance.
        /// </summary>
        /// <value>
        /// The window instance.
        /// </value>
        public WindowTraceViewer WindowInstance
        {
            // Double-checked creation: the unlocked test keeps the common path lock-free, and the
            // second test inside the lock stops two threads from each creating a viewer. A closed
            // viewer is replaced, so closing the window does not end tracing.
            get
            {
                if (_windowInstance == null || _windowInstance.IsClosed)
                {
                    lock (WindowInstanceLock)
                    {
                        if (_windowInstance == null || _windowInstance.IsClosed)
                            _windowInstance = WindowTraceViewer.CreateInstanceTS();
                    }
                }

                return _windowInstance;
            }
        }

        /// <summary>
        /// Gets the trace helper.
        /// </summary>
        /// <value>
        /// The trace helper.
        /// </value>
        IQueueHandlerHelper<string> TraceHelper
        {
            // Stays null until the factory exposes Helpers, so callers may get null before the
            // factory is set up. Once created, queued messages are handed to WriteToWindow.
            get
            {
                if (_traceHelper == null && Factory.Instance.Helpers != null)
                {
                    _traceHelper = Factory.Instance.Helpers.CreateAsynchronousHelper<string>();
                    _traceHelper.Action = WriteToWindow;
                }
                return _traceHelper;
            }
            // Any assigned value is ignored; assigning only drops the current helper so the next
            // get builds a new one.
            set
            {
                _traceHelper = null;
            }
        }

        /// <summary>
        /// When overridden in a derived class, writes the specified message to the listener you create in the derived class.
        /// </summary>
        /// <param name="message">A message to write.</param>
        /// <PermissionSet>
        /// 	<IPermission class="System.Security.Permissions.EnvironmentPermission, mscorlib, Version=2.0.0.0, Culture=neutral, PublicKeyToken=b77a5c561934e089" version="1" Unrestricted="true"/>
        /// 	<IPermission class="System.Security.Permissions.FileIOPermission, mscorlib, Version=2.0.0.0, Culture=neutral, PublicKeyToken=b77a5c561934e089" version="1" Unrestricted="true"/>
        /// </PermissionSet>
        public override void Write(string message)
        {
            // Write and WriteLine both send whole messages, so each call becomes one entry in the
            // viewer.
            WriteLineSafe(message);
        }

        /// <summary>
        /// When overridden in a derived class, writes a message to the listener you create in the derived class, followed by a line terminator.
        /// </summary>
        /// <param name="message">A message to write.</param>
        /// <PermissionSet>
        /// 	<IPermission class="System.Security.Permissions.EnvironmentPermission, mscorlib, Version=2.0.0.0, Culture=neutral, PublicKeyToken=b77a5c561934e089" version="1" Unrestricted="true"/>
        /// 	<IPermission class="System.Security.Permissions.FileIOPermission, mscorlib, Version=2.0.0.0, Culture=neutral, PublicKeyToken=b77a5c561934e089" version="1" Unrestricted="true"/>
        /// </PermissionSet>
        public override void WriteLine(string message)
        {
            WriteLineSafe(message);
        }

        /// <summary>
        /// Writes the line safe.
        /// </summary>
        /// <param name="message">The message.</param>
        void WriteLineSafe(string message)
        {
            // With the switch off, nothing is queued and no viewer window is ever created.
            if (!DiagnosticSwitches.WinDebug.Enabled)
                return;
            var helper = TraceHelper;
            if (helper != null)
                helper.Enqueue(message);
        }

        /// <summary>
        /// Writes to window.
        /// </summary>
        /// <param name="message">The message.</param>
        void WriteToWindow(string message)
        {
            // Runs on the queue helper's action, so window creation and writing happen there and
            // not on the tracing thread.
            WindowInstance.WriteLineTS(message);
        }
    }
}
