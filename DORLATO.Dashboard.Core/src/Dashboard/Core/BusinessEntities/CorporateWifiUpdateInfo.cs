/*
 * Update information whose IsEmpty is always false and which carries no data of its own.
 */
namespace DORLATO.DashBoard.Core.BusinessEntities
{
    public class CorporateWifiUpdateInfo : UpdateInfo
    {
        public override bool IsEmpty
        {
            get { return false; }
        }
    }
}
