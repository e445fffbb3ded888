/*
 * A base class for values that depend on the UI culture. Subclasses supply GetValue and SetValue,
 * and Value simply forwards to them. When the culture helper reports a change, PropertyChanged is
 * raised for "Value", so bindings read it again. UICultureHelper is only set, and the event only
 * subscribed, when Factory.Instance.CoreUI exists at construction; otherwise it stays null.
 */
using System;
using System.Xml.Serialization;
using DORLATO.Dashboard.Core.Interfaces;
using Factory = DORLATO.DashBoard.Core.Factory;

namespace DORLATO.Dashboard.Core.BusinessEntities
{
    public abstract class CultureAware<T> : NotifyObject
    {
        [XmlIgnore]
        public IUICultureHelper UICultureHelper { get; private set; }

        protected CultureAware()
        {
            if (Factory.Instance.CoreUI != null)
            {
                UICultureHelper = Factory.Instance.CoreUI.UICultureHelper;
                // The subscription keeps this instance referenced by the helper for as long as the
                // helper lives.
                UICultureHelper.CurrentCultureInfoChanged += UICultureHelper_CurrentCultureInfoChanged;
            }
        }

        void UICultureHelper_CurrentCultureInfoChanged(object sender, EventArgs e)
        {
            // The string must match the Value property name, or listeners will not refresh.
            OnPropertyChanged("Value");
        }

        public T Value
        {
            get
            {
               return GetValue();
            }
            set
            {
                SetValue(value);
            }
        }

        protected abstract T GetValue();

        protected abstract void SetValue(T value);
    }
}
