namespace DORLATO.Dashboard.Core.BusinessEntities
{
    #region Namespace usings

    using System;

    using static SmsNumber;
    using DORLATO.Dashboard.Core.Interfaces;
    using DORLATO.Dashboard.Core.Common;

    #endregion Namespace usings

    /// <summary>
    /// Represents a phone contact
    /// </summary>
    public class PhoneContact : NotifyObject, IUserNumber, IComparable<PhoneContact>
    {
        #region Events

        /// <summary>
        /// Occurs when [number changing].
        /// </summary>
        public event EventHandler NumberChanging;

        /// <summary>
        /// Occurs when [number changed].
        /// </summary>
        public event EventHandler NumberChanged;

        /// <summary>
        /// Occurs when [name changing].
        /// </summary>
        public event EventHandler NameChanging;

        /// <summary>
        /// Occurs when [name changed].
        /// </summary>
        public event EventHandler NameChanged;

        #endregion Events

        #region Fields

        private string _name;
        private string _number;
        private string _formattedNumber;

        #endregion Fields

        #region Properties

        /// <summary>
        /// Gets or sets the index.
        /// </summary>
        /// <value>
        /// The index.
        /// </value>
        public int Index { get; set; }

        /// <summary>
        /// Gets or sets the type.
        /// </summary>
        /// <value>
        /// The type.
        /// </value>
        public int Type { get; set; }

        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        /// <value>
        /// The name.
        /// </value>
        public string Name
        {
            get
            {
                return this._name;
            }
            set
            {
                SetProperty<string>("Name", ref _name, value, OnNameChanging, OnNameChanged);
            }
        }

        /// <summary>
        /// Gets or sets the number.
        /// </summary>
        /// <value>
        /// The number.
        /// </value>
        public string Number
        {
            get
            {
                return this._number;
            }
            set
            {
                // The value is converted to international form before it is stored, so Number and
                // every change notification carry the normalised string, not the text given.
                SetProperty<string>("Number", ref _number, PhoneNumberHelper.ToInternationalNumber(value), OnNumberChanging, OnNumberChanged);
            }
        }

        /// <summary>
        /// Gets the formatted number.
        /// </summary>
        /// <value>
        /// The formatted number.
        /// </value>
        public string FormattedNumber
        {
            // There is no setter; the value is only refreshed when Number changes, and stays unset
            // until Number has been assigned once.
            get
            {
                return _formattedNumber;
            }
        }

        #endregion Properties

        #region Event Handlers

        /// <summary>
        /// Called when [number changing].
        /// </summary>
        /// <param name="value">The value.</param>
        private void OnNumberChanging(string value)
        {
            if (this.NumberChanging != null)
            {
                this.NumberChanging(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Called when [number changed].
        /// </summary>
        /// <param name="value">The value.</param>
        private void OnNumberChanged(string value)
        {
            // FormattedNumber is set before NumberChanged is raised, so handlers of that event
            // already see the new display form.
            string formattedNumber = PhoneNumberHelper.FormatNumber(value);
            SetProperty<string>("FormattedNumber", ref _formattedNumber, formattedNumber);

            if (this.NumberChanged != null)
            {
                this.NumberChanged(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Called when [name changing].
        /// </summary>
        /// <param name="value">The value.</param>
        private void OnNameChanging(string value)
        {
            if (this.NameChanging != null)
            {
                this.NameChanging(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Called when [name changed].
        /// </summary>
        /// <param name="value">The value.</param>
        private void OnNameChanged(string value)
        {
            if (this.NameChanged != null)
            {
                this.NameChanged(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Compares to.
        /// </summary>
        /// <param name="other">The other.</param>
        /// <returns></returns>
        public int CompareTo(PhoneContact other)
        {
            if (other == null)
            {
                return 1;
            }

            // Ordinal comparison is case-sensitive and culture-independent; a null Name sorts
            // before any other name, and any contact sorts after a null contact.
            return String.Compare(this.Name, other.Name, StringComparison.Ordinal);
        }

        #endregion Event Handlers
    }
}
