namespace DORLATO.Dashboard.Interop
{
    /// <summary>
    /// Kind of an information element of a short message's user data header.
    /// </summary>
    internal enum EncodedKeyFormat
    {
        /// <summary>Concatenated message: reference, part count and part number.</summary>
        Concatenation,

        /// <summary>Any other element, kept only by its kind.</summary>
        Encoding,
    }
}
