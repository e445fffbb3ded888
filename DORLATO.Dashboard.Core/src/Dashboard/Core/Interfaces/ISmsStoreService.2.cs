/*
 * Service over the SMS store built on the SIM repositories service: it sends, refreshes, deletes,
 * restores and drafts messages and measures message length. Events report notifications, warnings,
 * sent and unsent messages, drafts, additions to a set, and restore, soft delete and hard delete
 * by integer value.
 */
using System;
using System.Collections.Generic;
using DORLATO.DashBoard.Core.BusinessEntities;
using DORLATO.DashBoard.Core.EventArguments;

namespace DORLATO.DashBoard.Core.Interfaces
{
    public interface ISmsStoreService : IService
    {
        ITaskManager TaskManager { get; }

        ISimRepositoriesService SimRepositoriesService { get; }

        string CurrentNumber { get; set; }

        ParrotState ParrotState { get; }

        bool PhoneNumberLookupEnabled { get; set; }

        event EventHandler PhoneNumberReceived;

        event EventHandler<SmsNotificationEventArgs> SmsNotification;

        event EventHandler<ElementEventArgs<Sms>> WarnSms;

        event EventHandler<ElementEventArgs<Sms>> SentSms;

        event EventHandler<ElementEventArgs<Sms>> UnsentSms;

        event EventHandler<ElementEventArgs<Sms>> SmsDraft;

        event EventHandler<ElementEventArgs<Sms>> AddingSmsToSet;

        event EventHandler<ElementEventArgs<int>> SmsRestored;

        event EventHandler<ElementEventArgs<int>> SmsSoftDeleted;

        event EventHandler<ElementEventArgs<int>> SmsHardDeleted;
                
        void Initialize();

        void SendSms(Sms sms);

        void RefreshSms();

        SmsLengthInfo GetMessageInfo(string Message);

        /// <summary>
        /// Deletion takes the containing group together with the selected messages, while
        /// RestoreSms takes only the messages.
        /// </summary>
        void DeleteSms(ISmsGroup container, IEnumerable<Sms> SelectedSms);

        void RestoreSms(IEnumerable<Sms> SelectedSms);
        void AddDraft(Sms SmsReference);
    }
}
