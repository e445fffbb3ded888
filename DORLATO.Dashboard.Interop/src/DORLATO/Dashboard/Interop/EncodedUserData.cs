namespace DORLATO.Dashboard.Interop
{
    /// <summary>
    /// Encoded user data of one message part: its length as the PDU states it (septets for the
    /// default alphabet, octets otherwise, header included) and its hexadecimal text.
    /// </summary>
    internal sealed class EncodedUserData
    {
        private int length;
        private string hex = string.Empty;

        public void SetLength(int value)
        {
            this.length = value;
        }

        public void SetHex(string value)
        {
            this.hex = value;
        }

        public int GetLength()
        {
            return this.length;
        }

        public string GetHex()
        {
            return this.hex;
        }
    }
}
