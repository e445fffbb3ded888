/*
 * Builds on IRefreshService to manage SMS through a settable ISmsStoreHelper, ISimHelper,
 * repositories service and task manager. The preview events for received, sent and unsent SMS
 * carry CancelElementEventArgs, and each has a matching ElementEventArgs event. Deletion is
 * reported as soft or hard through events carrying an int, and RestoreSms and SmsRestored cover
 * restoring messages.
 */
using System;
using System.Collections.Generic;
using DORLATO.Dashboard.Core.BusinessEntities;
using DORLATO.Dashboard.Core.EventArguments;
using DORLATO.DashBoard.Core.EventArguments;

namespace DORLATO.Dashboard.Core.Interfaces
{
    /// <summary>
    /// Interface used to define the Sms store handlers.
    /// </summary>
    public interface ISmsStoreService : IRefreshService
    {
        TimeSpan RefreshInterval { get; set; }
        ITaskManager TaskManager { get; set; }
        ISimRepositoriesService SimRepositoriesService { get; set; }
        ISmsStoreHelper SmsStoreHelper { get; set; }
        ISimHelper SimHelper { get; set; }

        event EventHandler<SmsNotificationEventArgs> SmsNotification;
        event EventHandler<CancelElementEventArgs<Sms>> PreviewReceivedSms;
        event EventHandler<ElementEventArgs<Sms>> ReceivedSms;
        event EventHandler<ElementEventArgs<Sms>> WarnSms;
        event EventHandler<CancelElementEventArgs<Sms>> PreviewSentSms;
        event EventHandler<ElementEventArgs<Sms>> SentSms;
        event EventHandler<CancelElementEventArgs<Sms>> PreviewUnsentSms;
        event EventHandler<ElementEventArgs<Sms>> UnsentSms;
        event EventHandler<ElementEventArgs<Sms>> SmsDraft;
        event EventHandler<ElementEventArgs<Sms>> AddingSmsToSet;
        event EventHandler<ElementEventArgs<int>> SmsRestored;
        event EventHandler<ElementEventArgs<int>> SmsSoftDeleted;
        event EventHandler<ElementEventArgs<int>> SmsHardDeleted;

        void Initialize();
        bool CanReply(Sms sms);
        void SendSms(Sms sms);
        SmsLengthInfo GetMessageInfo(string message);
        /// <summary>
        /// Takes an ISmsGroup together with the selected messages to delete.
        /// </summary>
        void DeleteSms(ISmsGroup container, IEnumerable<Sms> selectedSms);
        void RestoreSms(IEnumerable<Sms> selectedSms);
        void AddDraft(Sms smsReference);
        /// <summary>
        /// Reads and writes the service-center number, which ISmsStoreHelper also exposes as its
        /// CenterNumber property.
        /// </summary>
        SmsNumber GetCenterNumber();
        void SetCenterNumber(SmsNumber value);
    }
}
