namespace DORLATO.DashBoard.Core.BusinessEntities
{
    public class PubItem
    {
        /// <summary>
        /// contains full path to pub image for download
        /// </summary>
        public string DownloadUrl { get; set; }

        /// <summary>
        /// contains full path in cache of pub image
        /// </summary>
        public string LocalPath { get; set; }

        /// <summary>
        /// contains full path to link targeted by pub
        /// </summary>
        public string LinkUrl { get; set; }

        public string Name { get; set; }
        public string Description { get; set; }

        #region validation

        /// <summary>
        /// Equality ignores Description, so two items that differ only in description count as the
        /// same.
        /// </summary>
        public override bool Equals(object obj)
        {
            var temp = obj as PubItem;
            if (temp == null) return false;
            return temp.Name == this.Name
                && temp.DownloadUrl == this.DownloadUrl
                && temp.LinkUrl == this.LinkUrl
                && temp.LocalPath == this.LocalPath;
        }

        /// <summary>
        /// Hashes on Name alone, which Equals also compares, so equal items always share a hash
        /// code.
        /// </summary>
        public override int GetHashCode()
        {
            if (Name == null)
                return 0;
            else
                return Name.GetHashCode();
        }

        #endregion validation
    }
}
