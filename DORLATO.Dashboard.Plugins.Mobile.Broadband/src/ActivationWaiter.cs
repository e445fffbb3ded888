/*
 * Lets a caller block until a modem completion with a chosen result code arrives. The constructor
 * registers two handlers with the shared handler lists of ConnectionEventSourceBase. One takes
 * plain ModemEventArgs completions and the other takes GenericEventArgs<object> completions that
 * carry an output, and both lead into one matching method. The caller sets ActivationState, starts
 * the operation, calls WaitForActivation and then reads the error code, result and success flag.
 * Dispose removes the handlers and then signals and closes the event, so waiting on the event must
 * happen before disposal.
 */
using System;
using System.Threading;
using MbnApi;
using DORLATO.Dashboard.Core;
using DORLATO.DashBoard.Core.EventArguments;
using DORLATO.Dashboard.Core.BusinessEntities;
using DORLATO.Dashboard.Core.Library;
using DORLATO.Dashboard.Plugins.Mobile.Broadband;

namespace Broadband.Connectivity
{
    /// <summary>
    /// Allows synchronous waiting for <see cref="IMbnSmsEvents.OnSmsReadComplete"/>,
    /// <see cref="IMbnSmsEvents.OnSmsSendComplete"/> or <see cref="IMbnSmsEvents.OnSmsDeleteComplete"/>.
    /// <remarks>The waiter is designed to be used with a <code>using</code> statement.</remarks>
    /// </summary>
    internal sealed class ActivationWaiter : IDisposable
    {
        #region Fields

        /// <summary>
        /// Result code the waiter looks for. It is volatile because the caller writes it and the
        /// thread raising completions reads it. It must be set before the operation starts, or a
        /// fast completion will not match.
        /// </summary>
        public volatile uint ActivationState;
        /// <summary>
        /// Manual-reset, so once set it stays signalled and every later WaitForActivation returns
        /// true at once.
        /// </summary>
        protected readonly ManualResetEvent activationEvent;

        private int lastErrorCode;
        private bool isActivated;
        /// <summary>
        /// Output carried by a GenericEventArgs completion; it stays null after a plain
        /// ModemEventArgs completion.
        /// </summary>
        private object activationResult;

        #endregion

        /// <summary>
        /// Initializes a new instance of the <see cref="ActivationWaiter"/> class.
        /// </summary>
        public ActivationWaiter()
        {
            this.activationEvent = new ManualResetEvent(false);
            ConnectionEventSourceBase.AddSharedGenericHandler(new EventHandler<ModemEventArgs>(this.OnSMSCompletedEvent));
            ConnectionEventSourceBase.AddSharedGenericHandler(new EventHandler<GenericEventArgs<object>>(this.OnSMSCompletedWithOutputEvent));
        }

        #region Accessors

        public int GetLastErrorCode()
        {
            return this.lastErrorCode;
        }

        private void SetLastErrorCode(int errorCode)
        {
            this.lastErrorCode = errorCode;
        }

        public bool GetIsActivated()
        {
            return this.isActivated;
        }

        private void SetIsActivated(bool activated)
        {
            this.isActivated = activated;
        }

        public object GetActivationResult()
        {
            return this.activationResult;
        }

        private void SetActivationResult(object result)
        {
            this.activationResult = result;
        }

        /// <summary>
        /// True only when a matching completion arrived with status code 0. For example, a matching
        /// completion with status 5 gives false, and so does no completion at all.
        /// </summary>
        public bool IsCompletedSuccessfully()
        {
            if (this.GetIsActivated())
            {
                return this.GetLastErrorCode() == 0;
            }
            return false;
        }

        #endregion

        #region Methods

        ~ActivationWaiter()
        {
            this.ReleaseActivationHandlers(false);
        }

        /// <summary>
        /// Returns false on timeout. A true result alone does not prove a match, because disposing
        /// also sets the event, so check GetIsActivated or IsCompletedSuccessfully afterwards.
        /// </summary>
        public bool WaitForActivation(TimeSpan timeout)
        {
            return this.activationEvent.WaitOne(timeout);
        }

        #region IDiposable implementation

        public void Dispose()
        {
            this.ReleaseActivationHandlers(true);
            GC.SuppressFinalize(this);
        }

        #endregion

        /// <summary>
        /// Fresh delegates are built for removal; they compare equal to the registered ones because
        /// target and method match. Setting before closing wakes any thread still blocked in
        /// WaitForActivation instead of leaving it to its timeout.
        /// </summary>
        protected void ReleaseActivationHandlers(bool disposing)
        {
            ConnectionEventSourceBase.RemoveSharedGenericHandler(new EventHandler<ModemEventArgs>(this.OnSMSCompletedEvent));
            ConnectionEventSourceBase.RemoveSharedGenericHandler(new EventHandler<GenericEventArgs<object>>(this.OnSMSCompletedWithOutputEvent));
            this.activationEvent.Set();
            this.activationEvent.Close();
        }

        private void OnSMSCompletedEvent(object senderObject, ModemEventArgs eventArgs)
        {
            this.OnSMSCompletedEvent(eventArgs, (object)null);
        }

        private void OnSMSCompletedWithOutputEvent(object senderObject, GenericEventArgs<object> eventArgs)
        {
            this.OnSMSCompletedEvent(eventArgs, eventArgs.Result());
        }

        private void OnSMSCompletedEvent(ModemEventArgs eventArgs, object result)
        {
            // Only a completion whose ResultCode equals ActivationState counts; others are left
            // for other waiters and change nothing here.
            if (this.ActivationState == eventArgs.ResultCode())
            {
                this.SetIsActivated(true);
                this.SetLastErrorCode(eventArgs.StatusCode());
                this.SetActivationResult(result);
                // Marks the completion as consumed by this waiter.
                eventArgs.Handled = true;
                if (this.GetLastErrorCode() != 0)
                {
                    TraceWriter.WriteFormattedLine(TraceWriterLevel.Info, DiagnosticSwitches.MobileBroadband, "==> SyncEventsWaiter Error {0}", this.GetLastErrorCode());
                }
                // Results are stored before signalling, so a waiter woken here reads the values
                // from this completion.
                this.activationEvent.Set();
            }
        }

        #endregion
    }
}
