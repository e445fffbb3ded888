/*
 * Models a phone contact whose name and number changes go through the base class SetProperty, with
 * callbacks that raise matching changing and changed events. The number is converted by
 * PhoneNumberHelper.ToInternationalNumber before it is stored, and after a change a display form
 * is derived into FormattedNumber. Contacts sort by name through CompareTo.
 */
using NotifyObject = DORLATO.Dashboard.Core.BusinessEntities.NotifyObject;
using System;
using static DORLATO.DashBoard.Core.BusinessEntities.SmsNumber;

namespace DORLATO.DashBoard.Core.BusinessEntities
{
    public class PhoneContact : NotifyObject, DORLATO.DashBoard.Core.Interfaces.IUserNumber, System.IComparable<PhoneContact>
    {
        private string _name;
        private string _number;

        public int Index { get; set; }
        public int Type { get; set; }
        public event EventHandler NumberChanging;
        public event EventHandler NumberChanged;
        public event EventHandler NameChanging;
        public event EventHandler NameChanged;

        public string Name
        {
            get { return _name; }
            set
            {
                SetProperty("Name", ref _name, value, OnNameChanging, OnNameChanged, true);
            }
        }

        public string Number
        {
            get { return _number; }
            set
            {
                // The converted value is what gets stored, so Number reads back in international
                // form rather than exactly as assigned.
                SetProperty("Number", ref _number, PhoneNumberHelper.ToInternationalNumber(value), OnNumberChanging, OnNumberChanged, true);
            }
        }

        public string FormattedNumber { get; private set; }

        void OnNumberChanging(string value)
        {
            if (NumberChanging != null)
            {
                NumberChanging(this, EventArgs.Empty);
            }
        }

        void OnNumberChanged(string value)
        { 
            // FormattedNumber has a private setter that raises nothing itself, so PropertyChanged
            // is raised by hand right after it is set.
            FormattedNumber = PhoneNumberHelper.FormatNumber(value);
            OnPropertyChanged("FormattedNumber");
            if (NumberChanged != null)
            {
                NumberChanged(this, EventArgs.Empty);
            }
        }

        void OnNameChanging(string value)
        {
            if (NameChanging != null)
            {
                NameChanging(this, EventArgs.Empty);
            }
        }

        void OnNameChanged(string value)
        {
            if (NameChanged != null)
            {
                NameChanged(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Orders by Name using string.CompareTo, which compares by the current culture. A null
        /// other returns 1, so it sorts before this contact. A null Name sorts before any non-null
        /// name, and two null names compare as 0. A non-null name against a null one returns 1,
        /// which keeps the ordering consistent.
        /// </summary>
        public int CompareTo(PhoneContact other)
        {
            if (other == null)
            {
                return 1;
            }
            if (this.Name == null)
            {
                return other.Name == null ? 0 : -1;
            }
            return this.Name.CompareTo(other.Name);
        }
    }
}
