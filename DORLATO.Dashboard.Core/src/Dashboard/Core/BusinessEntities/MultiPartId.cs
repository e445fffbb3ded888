/*
 * Identifier compared by its reference number, part count and user name together.
 */
namespace DORLATO.Dashboard.Core.BusinessEntities
{
    public class MultiPartId
    {
        public int Reference { get; set; }
        public int PartsCount { get; set; }
        public string User { get; set; }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(this, obj))
            {
                return true;
            }
            MultiPartId multiPart = obj as MultiPartId;
            if (multiPart == null)
            {
                return false;
            }
            return Reference == multiPart.Reference &&
                PartsCount == multiPart.PartsCount &&
                User == multiPart.User;
        }

        /// <summary>
        /// Hashes on Reference alone, which stays consistent with Equals because equal instances
        /// share Reference. Instances that differ only in PartsCount or User get the same hash.
        /// </summary>
        public override int GetHashCode()
        {
            return Reference;
        }
    }
}
