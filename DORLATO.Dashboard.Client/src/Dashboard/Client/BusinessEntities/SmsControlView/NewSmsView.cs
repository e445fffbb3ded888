/*
 * View state for composing an SMS: the message being answered, the draft, and a reference message,
 * each raising change notifications through SetProperty.
 */
using System;
using DORLATO.Dashboard.Core.BusinessEntities;

namespace DORLATO.Dashboard.Client.BusinessEntities.SmsControlView
{
    public class NewSmsView : BaseSmsView
    {
        private Sms _smsToAnswer;
        private Sms _smsToWrite;
        private Sms _smsReference;

        public Sms SmsToAnswer
        {
            get { return _smsToAnswer; }
            set { SetProperty<Sms>("SmsToAnswer", ref _smsToAnswer, value); }
        }

        public Sms SmsToWrite
        {
            get { return _smsToWrite; }
            set { SetProperty<Sms>("SmsToWrite", ref _smsToWrite, value); }
        }

        public Sms SmsReference
        {
            get { return _smsReference; }
            set { SetProperty<Sms>("SmsReference", ref _smsReference, value); }
        }

        public override int Priority
        {
            get { return 1; }
        }

        /// <summary>
        /// Any two NewSmsView instances count as equal, whatever their SMS fields hold, so at most
        /// one such view stays distinct in an ordered set.
        /// </summary>
        public override Boolean Equals(Object obj)
        {
            return obj is NewSmsView;
        }

        /// <summary>
        /// Constant hash, consistent with the type-only Equals.
        /// </summary>
        public override Int32 GetHashCode()
        {
            return 200;
        }
    }
}
