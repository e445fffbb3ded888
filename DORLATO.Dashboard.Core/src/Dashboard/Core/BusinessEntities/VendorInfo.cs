/*
 * Plain holder for a vendor's id, name and label, with no checks or change notices.
 */
namespace DORLATO.Dashboard.Core.BusinessEntities
{
	public class VendorInfo
	{
         #region Properties

        public string Id
        {
            get;
            set;
        }

        public string Name
        {
            get;
            set;
        }

        public string Label
        {
            get;
            set;
        }

        #endregion
	}
	
}
