/*
 * Per-element state for the input validators: the one-shot timer that restores the valid style, a
 * weak handle to the element, and the validator's parameter.
 */
using System.Threading;
using System.Windows;
using DORLATO.Dashboard.Core.BusinessEntities.Cache;

namespace DORLATO.Dashboard.UI.Rules {
    public class InputValidationInfo<T> {
        public Timer Timer { get; set; }

        public WeakElement<FrameworkElement> Element { get; set; }

        public T Parameter { get; set; }
    }
}
