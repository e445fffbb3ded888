/*
 * A named SMS group identified by a numeric Reference. The constructor takes its SmsCollection
 * from the shared list factory, and SmsStore walks that collection for each group.
 */
using DORLATO.Dashboard.Core.Interfaces;
using DORLATO.Dashboard.Core.BusinessEntities.Collections;
using Factory = DORLATO.DashBoard.Core.Factory;

namespace DORLATO.Dashboard.Core.BusinessEntities
{
    public class SmsGroup : ISmsGroup
    {
        public int Reference { get; set; }
        public string Name { get; set; }
        public ThreadSafeList<Sms> SmsCollection { get; set; }

        public SmsGroup()
        {
            SmsCollection = Factory.Instance.Lists.CreateSmsCollection();
        }
    }
}
