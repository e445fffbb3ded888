namespace DORLATO.Dashboard.Core.BusinessEntities.Collections
{
    /// <summary>
    /// Default values from zero in the order Read, UncertainWrite, Write.
    /// </summary>
    public enum LockType
    {
        Read,
        UncertainWrite,
        Write,

        // The name that Interop's routing service uses.
        Exclusive = Write
    }
}
