/*
 * Holds one advertisement's name, link, description and image. Two advertisements are equal when
 * Name and LinkUrl both match, and the hash uses Name alone, so equal items always hash alike.
 */
namespace DORLATO.Dashboard.Core.BusinessEntities
{
    public class Advertisement
    {
        public string Name { get; set; }
        public string LinkUrl { get; set; }
        public string Description { get; set; }
        public string Image { get; set; }

        public override bool Equals(object obj)
        {
            var advertisement = obj as Advertisement;
            if (advertisement == null)
                return false;
            return advertisement.Name == this.Name
                && advertisement.LinkUrl == this.LinkUrl;
        }

        public override int GetHashCode()
        {
            // A null Name hashes to 0.
            return null != Name
                ? Name.GetHashCode() : 0;
        }
    }
}
