namespace DORLATO.Dashboard.Interop
{
    internal sealed partial class SerialResponseReader
    {
        private sealed partial class LockedCallContext
        {
            /// <summary>
            /// Runs the exchange of the argument on the owner, under the owner's lock.
            /// </summary>
            public string Run()
            {
                return this.owner.ExchangeCommand(this.argument);
            }
        }
    }
}
