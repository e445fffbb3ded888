namespace DORLATO.Dashboard.Interop
{
    /// <summary>
    /// One information element of a short message's user data header.
    /// </summary>
    internal abstract class EncodedKeyBase
    {
        private EncodedKeyFormat keyFormat;

        public EncodedKeyFormat GetKeyFormat()
        {
            return this.keyFormat;
        }

        protected void SetKeyFormat(EncodedKeyFormat value)
        {
            this.keyFormat = value;
        }

        /// <summary>
        /// Builds the element of the given identifier: 0x00 (8-bit reference) and 0x08 (16-bit
        /// reference) are concatenation elements, with a reference, a part count and a part number;
        /// anything else, or a concatenation element of the wrong size, is kept only by its kind.
        /// </summary>
        public static EncodedKeyBase Create(byte id, byte[] data)
        {
            if (id == 0x00 && data.Length == 3)
            {
                return new ConcatenationKey(data[0], data[1], data[2]);
            }

            if (id == 0x08 && data.Length == 4)
            {
                return new ConcatenationKey((data[0] << 8) | data[1], data[2], data[3]);
            }

            return new EncodedKeyBuffer(data);
        }
    }
}
