/*
 * Plain holder for a vendor's Id, Name and Label strings.
 */
namespace DORLATO.DashBoard.Core.BusinessEntities
{
    public class VendorInfo
    {
        public string Id { get; set; }

        public string Name { get; set; }

        public string Label { get; set; }
    }
}
