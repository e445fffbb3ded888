namespace Broadband.Connectivity
{
    /// <summary>
    /// A completed request's codes with the data the operation returned (a PIN state, the messages
    /// read).
    /// </summary>
    internal sealed class GenericEventArgs<T> : ModemEventArgs
    {
        private T result;

        public T Result()
        {
            return result;
        }

        public void Result(T value)
        {
            result = value;
        }
    }
}
