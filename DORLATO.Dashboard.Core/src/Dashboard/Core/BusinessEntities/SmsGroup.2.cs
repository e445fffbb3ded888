/*
 * Named, numbered group of SMS messages whose collection is created through the factory at
 * construction, so SmsCollection starts non-null.
 */
using System.Collections.ObjectModel;
using DORLATO.DashBoard.Core.Interfaces;

namespace DORLATO.DashBoard.Core.BusinessEntities
{
    public class SmsGroup : ISmsGroup
    {
        #region ISmsGroup Membres

        public int Reference { get; set; }

        public string Name { get; set; }

        public Collection<Sms> SmsCollection { get; set; }

        #endregion

        public SmsGroup()
        {
            SmsCollection = Factory.Instance.Lists.CreateCollection<Sms>();
        }
    }
}
