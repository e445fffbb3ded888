/*
 * View over one SMS group (folder), tied to a phone contacts service that raises change
 * notifications. Two views are equal when their groups share the same Reference, or when both have
 * no group. The hash follows the same rule, using Reference or -1.
 */
using System;
using DORLATO.Dashboard.Core.BusinessEntities;
using DORLATO.Dashboard.Core.Interfaces;

namespace DORLATO.Dashboard.Client.BusinessEntities.SmsControlView
{
    public class SmsGroupView : SmsReaderView
    {
        private IPhoneContactsService _phoneContactsService;

        public ISmsGroup Group { get; set; }
        public IPhoneContactsService PhoneContactsService
        {
            get { return _phoneContactsService; }
            set
            {
                SetProperty("PhoneContactsService", ref _phoneContactsService, value);
            }
        }

        /// <summary>
        /// Group views do not resend at once, unlike the chat view, which returns true.
        /// </summary>
        public override Boolean ResendImmediatly { get { return false; } }

        public override Int32 Priority
        {
            get { return 3; }
        }

        public override Boolean Equals(Object obj)
        {
            SmsGroupView smsView = obj as SmsGroupView;
            if (smsView == null)
                return false;

            // Different group objects that share a Reference count as the same view.
            if (Group != null && smsView.Group != null)
                return Group.Reference == smsView.Group.Reference;

            return Group == null && smsView.Group == null;
        }

        override public Int32 GetHashCode()
        {
            if (Group == null)
                return -1;

            return Group.Reference;
        }
    }
}
