/*
 * Extends IRefreshService with SMS store handling over a settable ISimHelper. Sending returns an
 * SmsSentResult, deletion works by Sms or by index, GetMessageInfo returns length info for a text,
 * and events report new, sent and unsent messages.
 */
using System;
using DORLATO.Dashboard.Core.BusinessEntities;
using DORLATO.Dashboard.Core.EventArguments;
using DORLATO.DashBoard.Core.EventArguments;

namespace DORLATO.Dashboard.Core.Interfaces
{
    /// <summary>
    /// Interface defining the Sms store helper.
    /// </summary>
    public interface ISmsStoreHelper : IRefreshService
    {
        SmsNumber CenterNumber { get; set; }
        TimeSpan Interval { get; set; }
        ISimHelper SimHelper { get; set; }

        void Initialize();

        event EventHandler GlobalNewSmsNotification;
        event EventHandler<NewSmsEventArgs> NewSms;
        event EventHandler<ElementEventArgs<Sms>> SmsSent;
        event EventHandler<ElementEventArgs<Sms>> SmsUnsent;

        bool DeleteSms(Sms sms);
        bool DeleteSms(int index);
        SmsSentResult SendSms(Sms sms);
        SmsLengthInfo GetMessageInfo(string message);
    }
}
