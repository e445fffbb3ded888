namespace DORLATO.Dashboard.Interop
{
    /// <summary>
    /// Concatenation element of a user data header: the reference shared by all parts of one
    /// message, the number of parts and this part's number (1 for the first).
    /// </summary>
    internal sealed class ConcatenationKey : EncodedKeyBase
    {
        private int reference;
        private int partsCount;
        private int partNumber;

        /// <summary>
        /// An element for a message that has no header: part 1 of a count that the caller sets.
        /// </summary>
        public ConcatenationKey()
            : this(0, 0, 1)
        {
        }

        public ConcatenationKey(int reference, int partsCount, int partNumber)
        {
            SetKeyFormat(EncodedKeyFormat.Concatenation);
            this.reference = reference;
            this.partsCount = partsCount;
            this.partNumber = partNumber;
        }

        /// <summary>
        /// The reference shared by all parts.
        /// </summary>
        public int GetReference()
        {
            return this.reference;
        }

        /// <summary>
        /// The number of parts.
        /// </summary>
        public int GetPartsCount()
        {
            return this.partsCount;
        }

        public void SetPartsCount(int value)
        {
            this.partsCount = value;
        }

        /// <summary>
        /// This part's zero-based position: part number 1 is position 0.
        /// </summary>
        public int GetPartIndex()
        {
            return this.partNumber - 1;
        }
    }
}
