using System;
using System.Threading;
using DORLATO.Dashboard.Core;
using DORLATO.Dashboard.Core.BusinessEntities;
using DORLATO.Dashboard.Core.Common;
using Microsoft.Win32.SafeHandles;

namespace DORLATO.Dashboard.Interop
{
    /// <summary>
    /// Owns an auto-reset event that native code signals, and raises Signaled on a pool thread
    /// each time it is set. Start creates the event and hands its handle to the registration
    /// function (for example RasConnectionNotification); Stop closes it, which ends the native
    /// signalling too.
    /// </summary>
    internal sealed class WaitHandleWatcher : IDisposable
    {
        private readonly object syncRoot = new object();
        private readonly Function<SafeWaitHandle, bool> register;
        private EventHandler signaled;
        private AutoResetEvent waitEvent;
        private RegisteredWaitHandle registration;
        private bool disposed;

        /// <summary>
        /// The registration function returns false when native code refused the handle.
        /// </summary>
        public WaitHandleWatcher(Function<SafeWaitHandle, bool> register)
        {
            if (register == null)
            {
                throw new ArgumentNullException("register");
            }
            this.register = register;
        }

        public void AddSignaledHandler(EventHandler handler)
        {
            lock (this.syncRoot)
            {
                this.signaled = (EventHandler)Delegate.Combine(this.signaled, handler);
            }
        }

        public void RemoveSignaledHandler(EventHandler handler)
        {
            lock (this.syncRoot)
            {
                this.signaled = (EventHandler)Delegate.Remove(this.signaled, handler);
            }
        }

        public bool IsWatching()
        {
            lock (this.syncRoot)
            {
                return this.registration != null;
            }
        }

        /// <summary>
        /// Does nothing while already watching. Returns false, and watches nothing, when the
        /// registration is refused.
        /// </summary>
        public bool Start()
        {
            lock (this.syncRoot)
            {
                if (this.disposed)
                {
                    throw new ObjectDisposedException(typeof(WaitHandleWatcher).Name);
                }
                if (this.registration != null)
                {
                    return true;
                }
                AutoResetEvent created = new AutoResetEvent(false);
                bool registered;
                try
                {
                    registered = this.register.Invoke(created.SafeWaitHandle);
                }
                catch
                {
                    created.Close();
                    throw;
                }
                if (!registered)
                {
                    TraceWriter.WriteLine(TraceWriterLevel.Error, TraceSwitches.NativeApi, "The wait handle could not be registered for notifications.");
                    created.Close();
                    return false;
                }
                this.waitEvent = created;
                this.registration = ThreadPool.RegisterWaitForSingleObject(created, this.OnEventSet, null, Timeout.Infinite, false);
                return true;
            }
        }

        public void Stop()
        {
            lock (this.syncRoot)
            {
                if (this.registration != null)
                {
                    this.registration.Unregister(null);
                    this.registration = null;
                }
                if (this.waitEvent != null)
                {
                    this.waitEvent.Close();
                    this.waitEvent = null;
                }
            }
        }

        public void Dispose()
        {
            lock (this.syncRoot)
            {
                this.Stop();
                this.disposed = true;
            }
        }

        /// <summary>
        /// Handler exceptions are traced here, since they would otherwise end the process from a
        /// pool thread.
        /// </summary>
        private void OnEventSet(object state, bool timedOut)
        {
            EventHandler handlers;
            lock (this.syncRoot)
            {
                handlers = this.registration != null ? this.signaled : null;
            }
            if (handlers == null)
            {
                return;
            }
            try
            {
                handlers(this, EventArgs.Empty);
            }
            catch (Exception exception)
            {
                TraceWriter.WriteException(TraceWriterLevel.Error, TraceSwitches.NativeApi, exception);
            }
        }
    }
}
