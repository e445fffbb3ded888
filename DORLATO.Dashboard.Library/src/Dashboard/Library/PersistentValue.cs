namespace DORLATO.Dashboard.Library
{
    /// <summary>
    /// Holds one value of any type, so that it can be kept by a PersistentElement (which needs a
    /// class with a parameterless constructor). Public for the XML serializer.
    /// </summary>
    public sealed class PersistentValue<T>
    {
        public T Value { get; set; }
    }
}
