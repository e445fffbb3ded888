using System.Windows;
using System.Windows.Threading;

namespace DORLATO.Dashboard.CoreUI.Helpers
{
    /// <summary>
    /// Thread-safe access to the dependency properties of one object: a read or a write made from
    /// another thread is carried out on the object's dispatcher thread, and the caller waits for it.
    /// </summary>
    public class TSDependencyPropertiesHelper
    {
        public TSDependencyPropertiesHelper(DependencyObject owner)
        {
            this.Owner = owner;
        }

        /// <summary>
        /// The object whose properties are read and written.
        /// </summary>
        public DependencyObject Owner { get; private set; }

        public object GetValue(DependencyProperty dp)
        {
            bool isExecuted;
            // On the owner's thread (or for an object with no dispatcher) the read runs inline.
            return UIInvoker.Invoke(DispatcherPriority.Send, this.Owner.Dispatcher, () => this.Owner.GetValue(dp), out isExecuted);
        }

        public void SetValue(DependencyProperty dp, object value)
        {
            UIInvoker.Invoke(DispatcherPriority.Send, this.Owner.Dispatcher, () => this.Owner.SetValue(dp, value));
        }
    }
}
