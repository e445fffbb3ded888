/*
 * Handles SMS through an assigned SIM helper and operator configuration service: it starts with
 * TryStart, sends, deletes and refreshes messages, measures a message's length, and stops. Events
 * report new, sent and unsent messages.
 */
using System;
using DORLATO.DashBoard.Core.BusinessEntities;
using DORLATO.DashBoard.Core.EventArguments;

namespace DORLATO.DashBoard.Core.Interfaces
{
    public interface ISmsStoreHelper
    {
        ISimHelper SimHelper { get; set; }

        IOperatorConfigurationService OperatorConfigService { get; set; }
        event EventHandler<ElementsChangedEventArgs<SmsContainer>> NewSms;

        event EventHandler<ElementEventArgs<Sms>> SmsSent;
        event EventHandler<ElementEventArgs<Sms>> SmsUnsent;
        bool TryStart();

        void Stop();


        bool DeleteSms(int index);

        SmsSentResult SendSms(Sms sms);

        void RefreshSms();

        SmsLengthInfo GetMessageInfo(string message);

        void Initialize();
    }
}
