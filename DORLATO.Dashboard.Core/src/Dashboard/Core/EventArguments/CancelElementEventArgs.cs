/*
 * Cancelable event data carrying one element of any type, given through the constructor or set
 * afterwards.
 */
using System.ComponentModel;

namespace DORLATO.Dashboard.Core.EventArguments
{
    public class CancelElementEventArgs<T> : CancelEventArgs
    {
        public T Element { get; set; }
        
        public CancelElementEventArgs() { }
        public CancelElementEventArgs(T element)
        {
            Element = element;
        }
    }
}
