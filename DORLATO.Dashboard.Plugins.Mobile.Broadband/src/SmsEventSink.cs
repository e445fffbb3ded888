/*
 * Receives SMS notifications from the mobile broadband interface manager's COM connection point
 * and forwards them as .NET events. Status, configuration and class 0 notifications go straight to
 * three public delegate fields. Send, delete, read and configuration-set completions go to private
 * delegates managed by the add and remove methods. Each is wrapped with ResultCode as the SMS id
 * and StatusCode as the error code, then passed to the base class through RaiseStatusEvent or
 * RaiseGenericEvent. A waiter matching on ResultCode, as ActivationWaiter does, therefore matches
 * on the SMS id. Callbacks catch and trace their own exceptions.
 */
using System;
using System.Threading;
using MbnApi;
using DORLATO.Dashboard.Core;
using DORLATO.DashBoard.Core.EventArguments;
using DORLATO.Dashboard.Core.BusinessEntities;
using DORLATO.Dashboard.Core.EventArguments;
using DORLATO.Dashboard.Core.Library;
using DORLATO.Dashboard.Plugins.Mobile.Broadband;

namespace Broadband.Connectivity
{
    /// <summary>
    /// Forwards the events of <see cref="MbnInterfaceManagerClass"/> and <see cref="IMbnSmsEvents" /> as C# events.
    /// </summary>
    internal sealed class SmsEventSink : ComEventSinkBase<MbnInterfaceManagerClass, IMbnSmsEvents>, IMbnSmsEvents
    {
        #region External event definitions
        /// <summary>
        /// These are public fields rather than events, so subscribers combine into them directly
        /// without the compare-and-swap used for the private completion delegates.
        /// </summary>
        public EventHandler StatusChanged;

        public EventHandler ConfigurationChanged;

        public EventHandler<ElementEventArgs<SmsSendParameters>> NewClass0Message;
        #endregion

        #region Internal event definitions
        /// <summary>
        /// The private completion delegates below change only through the add and remove methods.
        /// </summary>
        private EventHandler<ModemEventArgs> SMSConfigurationSetComplete;

        private EventHandler<ModemEventArgs> SMSSendComplete;

        private EventHandler<ModemEventArgs> SMSDeleteComplete;

        private EventHandler<GenericEventArgs<SmsSendParameters>> SMSReadComplete;
        #endregion

        #region SMS management

        /// <summary>
        /// Lock-free add: a combined delegate is built from the value read, and CompareExchange
        /// stores it only if the field still holds that value. Otherwise another thread got there
        /// first, and the loop retries with the value CompareExchange returned. Combining with a
        /// null field yields eventHandler alone.
        /// </summary>
        public void AddReadCompletedHandler(EventHandler<ModemEventArgs> eventHandler)
        {
            EventHandler<ModemEventArgs> initialHandler = this.SMSConfigurationSetComplete;
            EventHandler<ModemEventArgs> expectedHandler;

            do
            {
                expectedHandler = initialHandler;

                EventHandler<ModemEventArgs> combinedHandler = expectedHandler + eventHandler;
                initialHandler = Interlocked.CompareExchange(ref this.SMSConfigurationSetComplete, combinedHandler, expectedHandler);
            } while (initialHandler != expectedHandler);
        }

        /// <summary>
        /// Uses the same retry loop as adding. Removing an unregistered handler changes nothing,
        /// and removing the last one leaves the field null.
        /// </summary>
        public void RemoveReadCompletedHandler(EventHandler<ModemEventArgs> eventHandler)
        {
            EventHandler<ModemEventArgs> initialHandler = this.SMSConfigurationSetComplete;
            EventHandler<ModemEventArgs> expectedHandler;

            do
            {
                expectedHandler = initialHandler;

                EventHandler<ModemEventArgs> combinedHandler = expectedHandler - eventHandler;
                initialHandler = Interlocked.CompareExchange(ref this.SMSConfigurationSetComplete, combinedHandler, expectedHandler);
            } while (initialHandler != expectedHandler);
        }

        /// <summary>
        /// Same pattern, for the delegate that OnSmsSendComplete invokes.
        /// </summary>
        public void AddSendCompletedHandler(EventHandler<ModemEventArgs> eventHandler)
        {
            EventHandler<ModemEventArgs> initialHandler = this.SMSSendComplete;
            EventHandler<ModemEventArgs> expectedHandler;

            do
            {
                expectedHandler = initialHandler;

                EventHandler<ModemEventArgs> combinedHandler = expectedHandler + eventHandler;
                initialHandler = Interlocked.CompareExchange(ref this.SMSSendComplete, combinedHandler, expectedHandler);
            } while (initialHandler != expectedHandler);
        }

        /// <summary>
        /// Counterpart of AddSendCompletedHandler, with the same retry loop.
        /// </summary>
        public void RemoveSendCompletedHandler(EventHandler<ModemEventArgs> eventHandler)
        {
            EventHandler<ModemEventArgs> initialHandler = this.SMSSendComplete;
            EventHandler<ModemEventArgs> expectedHandler;

            do
            {
                expectedHandler = initialHandler;

                EventHandler<ModemEventArgs> combinedHandler = expectedHandler - eventHandler;
                initialHandler = Interlocked.CompareExchange(ref this.SMSSendComplete, combinedHandler, expectedHandler);
            } while (initialHandler != expectedHandler);
        }

        /// <summary>
        /// Same pattern, for the delegate that OnSmsDeleteComplete invokes.
        /// </summary>
        public void AddDeleteCompletedHandler(EventHandler<ModemEventArgs> eventHandler)
        {
            EventHandler<ModemEventArgs> initialHandler = this.SMSDeleteComplete;
            EventHandler<ModemEventArgs> expectedHandler;

            do
            {
                expectedHandler = initialHandler;

                EventHandler<ModemEventArgs> combinedHandler = expectedHandler + eventHandler;
                initialHandler = Interlocked.CompareExchange(ref this.SMSDeleteComplete, combinedHandler, expectedHandler);
            } while (initialHandler != expectedHandler);
        }

        /// <summary>
        /// Counterpart of AddDeleteCompletedHandler.
        /// </summary>
        public void RemoveDeleteCompletedHandler(EventHandler<ModemEventArgs> eventHandler)
        {
            EventHandler<ModemEventArgs> initialHandler = this.SMSDeleteComplete;
            EventHandler<ModemEventArgs> expectedHandler;

            do
            {
                expectedHandler = initialHandler;

                EventHandler<ModemEventArgs> combinedHandler = expectedHandler - eventHandler;
                initialHandler = Interlocked.CompareExchange(ref this.SMSDeleteComplete, combinedHandler, expectedHandler);
            } while (initialHandler != expectedHandler);
        }

        /// <summary>
        /// Overload for read completions, whose event args carry the decoded SmsSendParameters as
        /// their result.
        /// </summary>
        public void AddReadCompletedHandler(EventHandler<GenericEventArgs<SmsSendParameters>> eventHandler)
        {
            EventHandler<GenericEventArgs<SmsSendParameters>> initialHandler = this.SMSReadComplete;
            EventHandler<GenericEventArgs<SmsSendParameters>> expectedHandler;

            do
            {
                expectedHandler = initialHandler;

                EventHandler<GenericEventArgs<SmsSendParameters>> combinedHandler = expectedHandler + eventHandler;
                initialHandler = Interlocked.CompareExchange(ref this.SMSReadComplete, combinedHandler, expectedHandler);
            } while (initialHandler != expectedHandler);
        }

        /// <summary>
        /// Counterpart of the read-completion add overload taking GenericEventArgs.
        /// </summary>
        public void RemoveReadCompletedHandler(EventHandler<GenericEventArgs<SmsSendParameters>> eventHandler)
        {
            EventHandler<GenericEventArgs<SmsSendParameters>> initialHandler = this.SMSReadComplete;
            EventHandler<GenericEventArgs<SmsSendParameters>> expectedHandler;

            do
            {
                expectedHandler = initialHandler;

                EventHandler<GenericEventArgs<SmsSendParameters>> combinedHandler = expectedHandler - eventHandler;
                initialHandler = Interlocked.CompareExchange(ref this.SMSReadComplete, combinedHandler, expectedHandler);
            } while (initialHandler != expectedHandler);
        }

        #endregion

        #region IMbnSmsEvents implementation
        /// <summary>
        /// Delete completion: the id and error code are wrapped for the private delegate and then
        /// forwarded to the base class.
        /// </summary>
        public void OnSmsDeleteComplete(IMbnSms MbnSms, uint uSmsId, int ErrorCode)
        {
            try
            {
                if (this.SMSDeleteComplete != null)
                {
                    ModemEventArgs eventArgs = new ModemEventArgs();
                    // ResultCode carries the SMS id, so a handler can tell which delete finished;
                    // StatusCode carries the COM error code.
                    eventArgs.ResultCode(uSmsId);
                    eventArgs.StatusCode(ErrorCode);
                    this.SMSDeleteComplete(MbnSms, eventArgs);
                }
                // Runs whether or not a private handler exists, but is skipped if that handler
                // throws, because the exception jumps straight to the catch.
                RaiseStatusEvent(MbnSms, uSmsId, ErrorCode);
            }
            catch (Exception e)
            {
                TraceWriter.WriteException(TraceWriterLevel.Info, DiagnosticSwitches.MobileBroadband, e);
            }
        }

        public void OnSmsConfigurationChange(IMbnSms MbnSms)
        {
            TraceWriter.WriteLine(TraceWriterLevel.Info, DiagnosticSwitches.MobileBroadband, "==> SmsEventsForwarder.OnSmsConfigurationChange");
            try
            {
                if (this.ConfigurationChanged != null)
                {
                    // Only a signal: EventArgs.Empty is passed, with no configuration data.
                    this.ConfigurationChanged(MbnSms, EventArgs.Empty);
                }
            }
            catch (Exception e)
            {
                TraceWriter.WriteException(TraceWriterLevel.Info, DiagnosticSwitches.MobileBroadband, e);
            }
        }

        /// <summary>
        /// Class 0 notifications carry no SMS id or error code, so no ModemEventArgs is built and
        /// nothing reaches the base class.
        /// </summary>
        public void OnSmsNewClass0Message(IMbnSms MbnSms, MBN_SMS_FORMAT format, Array pArray)
        {
            TraceWriter.WriteLine(TraceWriterLevel.Info, DiagnosticSwitches.MobileBroadband, "==> SmsEventsForwarder.OnSmsNewClass0Message");
            try
            {
                // The message is decoded only when a subscriber exists.
                if (this.NewClass0Message != null)
                {
                    SmsSendParameters sms = new SmsSendParameters();
                    // The COM array must be an object[]. Any other array type throws
                    // InvalidCastException here, which the catch below traces.
                    sms.Parameters((object[])pArray);
                    sms.SmsFormat(format);

                    this.NewClass0Message(MbnSms, new ElementEventArgs<SmsSendParameters>(sms));
                }
            }
            catch (Exception e)
            {
                TraceWriter.WriteException(TraceWriterLevel.Info, DiagnosticSwitches.MobileBroadband, e);
            }
        }

        /// <summary>
        /// The id becomes ResultCode and ErrorCode becomes StatusCode, as for the other
        /// completions, but the decoded message also travels with them.
        /// </summary>
        public void OnSmsReadComplete(IMbnSms MbnSms, MBN_SMS_FORMAT format, Array pArray, bool bIsReadMore, uint uSmsId, int ErrorCode)
        {
            try
            {
                // Built before the subscriber check because RaiseGenericEvent below needs it even
                // when no private handler is registered.
                SmsSendParameters sms = new SmsSendParameters();
                sms.Parameters((object[])pArray);
                sms.SmsFormat(format);
                // The read-more flag is stored through DeliveryReport.
                sms.DeliveryReport(bIsReadMore);

                if (this.SMSReadComplete != null)
                {
                    GenericEventArgs<SmsSendParameters> eventArgs = new GenericEventArgs<SmsSendParameters>();
                    eventArgs.ResultCode(uSmsId);
                    eventArgs.StatusCode(ErrorCode);
                    eventArgs.Result(sms);
                    this.SMSReadComplete(MbnSms, eventArgs);
                }
                // Passes the decoded message along with the id and error code, unlike the
                // status-only completions.
                RaiseGenericEvent(MbnSms, uSmsId, ErrorCode, sms);
            }
            catch (Exception e)
            {
                TraceWriter.WriteException(TraceWriterLevel.Info, DiagnosticSwitches.MobileBroadband, e);
            }
        }

        /// <summary>
        /// Send completion: the same wrapping as delete, with the id identifying which send
        /// finished.
        /// </summary>
        public void OnSmsSendComplete(IMbnSms MbnSms, uint uSmsId, int ErrorCode)
        {
            try
            {
                if (this.SMSSendComplete != null)
                {
                    ModemEventArgs eventArgs = new ModemEventArgs();
                    eventArgs.ResultCode(uSmsId);
                    eventArgs.StatusCode(ErrorCode);
                    this.SMSSendComplete(MbnSms, eventArgs);
                }
                RaiseStatusEvent(MbnSms, uSmsId, ErrorCode);
            }
            catch (Exception e)
            {
                TraceWriter.WriteException(TraceWriterLevel.Info, DiagnosticSwitches.MobileBroadband, e);
            }
        }

        public void OnSmsStatusChange(IMbnSms MbnSms)
        {
            TraceWriter.WriteLine(TraceWriterLevel.Info, DiagnosticSwitches.MobileBroadband, "==> SmsEventsForwarder.OnSmsStatusChange");
            try
            {
                if (this.StatusChanged != null)
                {
                    // Raised with EventArgs.Empty; the new status is not included.
                    this.StatusChanged(MbnSms, EventArgs.Empty);
                }
            }
            catch (Exception e)
            {
                TraceWriter.WriteException(TraceWriterLevel.Info, DiagnosticSwitches.MobileBroadband, e);
            }
        }

        /// <summary>
        /// Configuration-set completions use the same id and error wrapping as send and delete, and
        /// are forwarded to the base class afterwards.
        /// </summary>
        public void OnSetSmsConfigurationComplete(IMbnSms MbnSms, uint uSmsId, int ErrorCode)
        {
            try
            {
                if (this.SMSConfigurationSetComplete != null)
                {
                    ModemEventArgs eventArgs = new ModemEventArgs();
                    eventArgs.ResultCode(uSmsId);
                    eventArgs.StatusCode(ErrorCode);
                    this.SMSConfigurationSetComplete(MbnSms, eventArgs);
                }
                RaiseStatusEvent(MbnSms, uSmsId, ErrorCode);
            }
            catch (Exception e)
            {
                TraceWriter.WriteException(TraceWriterLevel.Info, DiagnosticSwitches.MobileBroadband, e);
            }
        }

        #endregion
    }
}
