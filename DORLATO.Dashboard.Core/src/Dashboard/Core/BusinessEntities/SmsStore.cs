/*
 * Holds the SMS groups that go through XML serialization and maps them to five folders by
 * Reference: 0 Inbox, 1 Draft, 2 Outbox, 3 Sent, 4 Deleted. The folder properties are XML-ignored,
 * so Initialize has to run after the groups are loaded to rebuild them and to create any folder
 * that is missing. Initialize also points each message back at its group.
 */
using System.Collections.ObjectModel;
using System.Xml.Serialization;
using DORLATO.Dashboard.Core.Common;
using DORLATO.Dashboard.Core.Interfaces;
using DORLATO.Dashboard.Core.BusinessEntities.Collections;
using Factory = DORLATO.DashBoard.Core.Factory;

namespace DORLATO.Dashboard.Core.BusinessEntities
{
    public class SmsStore
    {
        public Collection<SmsGroup> SmsGroups { get; set; }
        
        [XmlIgnore]
        public ISmsGroup Inbox { get; private set; }
        [XmlIgnore]
        public ISmsGroup Draft { get; private set; }
        [XmlIgnore]
        public ISmsGroup Outbox { get; private set; }
        [XmlIgnore]
        public ISmsGroup Sent { get; private set; }
        [XmlIgnore]
        public ISmsGroup Deleted { get; private set; }

        
        public SmsStore()
        {
            SmsGroups = Factory.Instance.Lists.CreateCollection<SmsGroup>();
        }

        /// <summary>
        /// A group with a Reference outside 0 to 4 stays in SmsGroups and still gets its messages
        /// updated but fills no folder; if two groups share a Reference, the later one wins.
        /// </summary>
        public void Initialize()
        {
            foreach (SmsGroup group in SmsGroups)
            {
                switch (group.Reference)
                {
                    case 0:
                        Inbox = group;
                        break;
                    case 1:
                        Draft = group;
                        break;
                    case 2:
                        Outbox = group;
                        break;
                    case 3:
                        Sent = group;
                        break;
                    case 4:
                        Deleted = group;
                        break;
                }
                // The folder for this group is assigned before its messages are visited, so
                // Deleted is already set when the deleted group's own messages reach
                // UpdateSmsGroup.
                group.SmsCollection.ForEach(sms => UpdateSmsGroup(sms, group));
            }
            // Missing folders are created in this order, so a store with no groups ends up with
            // five new groups referenced 0 to 4.
            if (Inbox == null)
                Inbox = this.CreateSmsGroup(0);
            if (Draft == null)
                Draft = this.CreateSmsGroup(1);
            if (Outbox == null)
                Outbox = this.CreateSmsGroup(2);
            if (Sent == null)
                Sent = this.CreateSmsGroup(3);
            if (Deleted == null)
                Deleted = this.CreateSmsGroup(4);
        }

        private ISmsGroup CreateSmsGroup(int smsCollectionReference)
        {
            SmsGroup g = new SmsGroup() { Reference = smsCollectionReference };
            // The new group is added to SmsGroups so that it sits alongside the loaded groups.
            SmsGroups.Add(g);
            return g;
        }

        private void UpdateSmsGroup(Sms sms, SmsGroup group)
        {
            sms.CurrentGroup = group;
            // Messages in the Deleted group keep the GroupReference they already had; messages in
            // every other group take that group's Reference.
            if (group != Deleted)
                sms.GroupReference = group.Reference;
        }
    }
}
