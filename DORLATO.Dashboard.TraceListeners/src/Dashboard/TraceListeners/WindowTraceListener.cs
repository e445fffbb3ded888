using System;
using System.Diagnostics;
using System.Threading;
using DORLATO.Dashboard.Core;
using DORLATO.Dashboard.Core.Common;
using DORLATO.Dashboard.Core.Interfaces;
using Factory = DORLATO.DashBoard.Core.Factory;

namespace DORLATO.Dashboard.TraceListeners
    {
    /// <summary>
    /// Represent a <see cref="WindowTraceListener"/>.
    /// </summary>
    public class WindowTraceListener : TraceListener
        {
        /// <summary>
        /// Lock for <see cref="_windowInstance"/>.
        /// </summary>
        private readonly object _windowInstanceLock = new object();


        /// <summary>
        /// Reference for the <see cref="WindowTraceViewer"/> instance.
        /// </summary>
        private WindowTraceViewer _windowInstance;

        /// <summary>
        /// Reference for the <see cref="TraceHelper"/>.
        /// </summary>
        private IQueueHandlerHelper<string> _traceHelper;

        #region "Public properties"
        /// <summary>
        /// Gets or sets the task manager.
        /// </summary>
        /// <value>The task manager.</value>
        public ITaskManager TaskManager { get; set; }


        /// <summary>
        /// Gets the threadsafe instance of the trace viewer window.
        /// </summary>
        /// <value>The window instance.</value>
        public WindowTraceViewer WindowInstance
            {
            get
                {
                // Double-checked lock: the outer check avoids the lock once a window exists, and
                // the inner one stops two threads from both creating a window. A closed window is
                // replaced by a new one.
                if (_windowInstance == null || _windowInstance.IsClosed)
                    {
                    lock (_windowInstanceLock)
                        {
                        if (_windowInstance == null || _windowInstance.IsClosed)
                            {
                            // Can store null when the application is not ready; the next call then
                            // tries to create the window again.
                            _windowInstance = WindowTraceViewer.CreateInstanceTS();
                            }
                        }
                    }

                return _windowInstance;
                }
            }


        /// <summary>
        /// Gets the helper that enqueue trace messages for asynchronous operations.
        /// </summary>
        /// <value>The trace messages helper.</value>
        private IQueueHandlerHelper<string> TraceHelper
            {
            get
                {
                // Nothing is created while the factory's helpers are missing. The getter then
                // returns null, and Enqueue in WriteLineSafe would throw.
                if (_traceHelper == null && Factory.Instance.Helpers != null)
                    {
                    _traceHelper = Factory.Instance.Helpers.CreateAsynchronousHelper<string>();
                    // Messages are handled asynchronously by the queue, so tracing threads do not
                    // wait for the UI.
                    _traceHelper.Action = WriteToWindow;
                    }

                return _traceHelper;
                }

            // Any value assigned only clears the cached helper, so the next get creates a new one.
            set => _traceHelper = null;
            }
        #endregion

        #region "TraceListener Members"
        /// <summary>
        /// When overridden in a derived class, writes the specified message to the trace listener.
        /// </summary>
        /// <param name="message">A message to write.</param>
        public override void Write(string message)
            {
            // Write is handled like WriteLine, so every fragment becomes its own line in the
            // window.
            WriteLineSafe(message);
            }


        /// <summary>
        /// When overridden in a derived class, writes the specified message to the trace listener followed by a line terminator.
        /// </summary>
        /// <param name="message">A message to write.</param>
        public override void WriteLine(string message)
            {
            WriteLineSafe(message);
            }

        /// <summary>
        /// Writes the line safe.
        /// </summary>
        /// <param name="message">The message.</param>
        private void WriteLineSafe(string message)
            {
            // Nothing is queued, and no window is created, while visual tracing is switched off.
            if (!TraceWriter.VisualTraceEnabled)
                return;

            TraceHelper.Enqueue(message);
            }

        /// <summary>
        /// Writes to the <see cref="WindowInstance"/>.
        /// </summary>
        /// <param name="message"> The message. </param>
        private void WriteToWindow(string message)
            {
            // Reading WindowInstance may create and show a window, and creates a new one if the
            // user has closed it.
            WindowTraceViewer window = WindowInstance;

            if (window != null)
                {
                window.WriteLine(message);
                }
            }
        #endregion
        }
    }
