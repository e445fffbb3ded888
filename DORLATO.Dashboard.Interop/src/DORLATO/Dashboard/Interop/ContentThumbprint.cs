using System;
using System.Globalization;
using DORLATO.Dashboard.Core.Helpers;
using Utils = DORLATO.DashBoard.Core.Utils;

namespace DORLATO.Dashboard.Interop
{
    /// <summary>
    /// What identifies a file's content: its length and its MD5 and SHA1 hashes. Stored signed
    /// beside a file, it tells whether the file was changed since.
    /// </summary>
    public class ContentThumbprint
    {
        public long Length { get; set; }

        public byte[] MD5 { get; set; }

        public byte[] SHA1 { get; set; }

        /// <summary>
        /// Equal when the length and both hashes are equal; two missing hashes count as equal.
        /// </summary>
        public override bool Equals(object obj)
        {
            ContentThumbprint other = obj as ContentThumbprint;
            if (other == null)
            {
                return false;
            }

            return this.Length == other.Length
                && Utils.ListEquals(this.MD5, other.MD5)
                && Utils.ListEquals(this.SHA1, other.SHA1);
        }

        public override int GetHashCode()
        {
            return this.Length.GetHashCode();
        }

        public override string ToString()
        {
            return string.Format(
                CultureInfo.InvariantCulture,
                "Length={0} MD5={1} SHA1={2}",
                this.Length,
                this.MD5 == null ? string.Empty : HexHelper.ToHex(this.MD5),
                this.SHA1 == null ? string.Empty : HexHelper.ToHex(this.SHA1));
        }
    }
}
