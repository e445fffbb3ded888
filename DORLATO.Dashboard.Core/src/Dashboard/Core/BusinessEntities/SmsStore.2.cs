/*
 * Keeps every SMS folder in SmsGroups, the only part that is serialized, and binds the folders to
 * the Inbox, Draft, Outbox, Sent and Deleted properties by their Reference number. Initialize must
 * run after deserialization; until then those properties are null. Folders that are missing are
 * created then and added to SmsGroups, so a later save includes them.
 */
using System.Collections.ObjectModel;
using System.Xml.Serialization;
using System.Diagnostics.CodeAnalysis;
using DORLATO.DashBoard.Core.Interfaces;

namespace DORLATO.DashBoard.Core.BusinessEntities
{
    public class SmsStore
    {
        public Collection<SmsGroup> SmsGroups { get; set; }

        [XmlIgnore]
        public ISmsGroup Inbox { get; set; }

        [XmlIgnore]
        public ISmsGroup Draft { get; set; }

        [XmlIgnore]
        public ISmsGroup Outbox { get; set; }

        [XmlIgnore]
        public ISmsGroup Sent { get; set; }

        [XmlIgnore]
        public ISmsGroup Deleted { get; set; }

        public SmsStore()
        {
            SmsGroups = Factory.Instance.Lists.CreateCollection<SmsGroup>();
        }

        public void Initialize()
        {
            foreach (SmsGroup smsGroup in SmsGroups)
            {
                // References 0 to 4 map to Inbox, Draft, Outbox, Sent and Deleted. Other values
                // stay in SmsGroups without a property, and a repeated reference rebinds the
                // property to the later group.
                switch (smsGroup.Reference)
                {
                    case 0:
                        Inbox = smsGroup;
                        break;
                    case 1:
                        Draft = smsGroup;
                        break;
                    case 2:
                        Outbox = smsGroup;
                        break;
                    case 3:
                        Sent = smsGroup;
                        break;
                    case 4:
                        Deleted = smsGroup;
                        break;
                }

                // Messages in every folder but Deleted are stamped with their folder's Reference;
                // messages in Deleted keep the GroupReference they already had.
                if (!ReferenceEquals(smsGroup, Deleted))
                {
                    foreach (Sms sms in smsGroup.SmsCollection)
                    {
                        sms.GroupReference = smsGroup.Reference;
                    }
                }
            }

            if (Inbox == null)
                Inbox = CreateSmsGroup(0);
            if (Draft == null)
                Draft = CreateSmsGroup(1);
            if (Outbox == null)
                Outbox = CreateSmsGroup(2);
            if (Sent == null)
                Sent = CreateSmsGroup(3);
            if (Deleted == null)
                Deleted = CreateSmsGroup(4);
        }

        /// <summary>
        /// Appends to SmsGroups as well as returning the group, so the new folder is serialized
        /// with the rest.
        /// </summary>
        private ISmsGroup CreateSmsGroup(int smsCollectionReference)
        {
            var smsGroup = new SmsGroup { Reference = smsCollectionReference };
            SmsGroups.Add(smsGroup);
            return smsGroup;
        }
    }
}
