namespace DORLATO.Dashboard.Interop
{
    /// <summary>
    /// Where the parts of a native counted table lie in its buffer: the 32-bit item count and the
    /// first of the packed items that follow it.
    /// </summary>
    internal interface IStructLayout
    {
        /// <summary>
        /// Byte offset of the 32-bit item count from the start of the buffer.
        /// </summary>
        int GetCountOffset();

        /// <summary>
        /// Byte offset of the first item from the start of the buffer.
        /// </summary>
        int GetFirstItemOffset();
    }
}
