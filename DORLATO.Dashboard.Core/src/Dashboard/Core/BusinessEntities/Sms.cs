/*
 * Holds one SMS whose text is kept as an array of UTF-16 byte parts, one slot per message part.
 * Assigning Data or Message, or calling AddPart, runs FormatMessage. FormatMessage joins the
 * parts, using a placeholder for each missing one, and sets IsIncomplete. Once every part is
 * present, it merges them into a single part and clears MultiPartId. While a MultiPartId is set,
 * the instance is registered in the static IncompleteSms dictionary, so other code can find a
 * partial message by its id. Equality is based on date, user number, contact reference and text.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml.Serialization;
using DORLATO.Dashboard.Core.Common;
using DORLATO.Dashboard.Core.Helpers;
using DORLATO.Dashboard.Core.Properties;
using Utils = DORLATO.DashBoard.Core.Utils;
using SmsHeader = DORLATO.DashBoard.Core.SmsHeader;

namespace DORLATO.Dashboard.Core.BusinessEntities
{
    public class Sms : NotifyObject
    {
        public event EventHandler IsReadChanged;
        public event EventHandler MessageChanged;
        /// <summary>
        /// Shared across all instances and kept up to date only by SetMultiPartId: assigning a
        /// non-null id adds this message, and clearing the id removes the old key.
        /// </summary>
        public static IDictionary<MultiPartId, Sms> IncompleteSms { get; set; }

        static Sms()
        {
            IncompleteSms = new Dictionary<MultiPartId, Sms>();
        }

        public static bool operator ==(Sms first, Sms second)
        {
            return Equals(first, second);
        }

        public static bool operator !=(Sms first, Sms second)
        {
            return !Equals(first, second);
        }

        private bool _isRead;
        public bool IsRead
        {
            get { return _isRead; }
            set { SetProperty("IsRead", ref _isRead, value, OnIsReadChanged); }
        }
        private bool _isIncomplete;
        
        private byte[][] _data;
        private MultiPartId _multiPartId;
        private string _message;
        private PhoneContact _contact;
        private SmsNumber _user;
        private DateTimeWithTimeZone _dateTimeOffSet;
        private int _sentParts;

        public MultiPartId MultiPartId
        {
            get { return _multiPartId; }
            set { SetMultiPartId(value); }
        }

        public int GroupReference { get; set; }
        public SmsNumber Center { get; set; }
        public SmsEncoding CodingScheme { get; set; }

        public DateTimeWithTimeZone DateTimeOffSet
        {
            get { return _dateTimeOffSet; }
            set { SetProperty("DateTimeOffSet", ref _dateTimeOffSet, value); }
        }
        public SmsNumber User
        {
            // Creates an empty number on first read, so User is only null after null is assigned
            // explicitly.
            get { return _user ??(_user = new SmsNumber()); }
            set { _user = value; }
        }
        public byte[][] Data
        {
            get { return _data; }
            // Re-renders Message at once, which may merge a fully received multi-part array into
            // one part.
            set { _data = value; FormatMessage(); }
        }

        [XmlIgnore]
        public bool IsIncomplete
        {
            get { return _isIncomplete; }
            set { SetProperty("IsIncomplete", ref _isIncomplete, value); }
        }

        [XmlIgnore]
        public Guid FetchId { get; set; }
        [XmlIgnore]
        public List<SmsContainer> Containers { get; set; }
        [XmlIgnore]
        public string Message
        {
            get { return _message; }
            // On an empty message this creates a one-slot array; if Data already has several
            // slots, only slot 0 is replaced.
            set { AddPart(0, 1, value ?? string.Empty); }
        }
        [XmlIgnore]
        public PhoneContact Contact
        {
            get { return _contact; }
            set { SetProperty("Contact", ref _contact, value); }
        }

        [XmlIgnore]
        public Interfaces.ISmsGroup CurrentGroup { get; set; }

        [XmlIgnore]
        public SmsHeader Header { get; set; }

        [XmlIgnore]
        public int SentParts
        {
            get { return _sentParts; }
            set { SetProperty("SentParts", ref _sentParts, value); }
        }

        private void OnIsReadChanged(bool value)
        {
            var handler = IsReadChanged;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// The slot array is allocated only when there are no parts yet, so count is ignored
        /// afterwards. Out-of-range positions and null text are dropped without notice. Example:
        /// AddPart(1, 3, "b") on an empty message gives [null, "b", null], so the text is
        /// placeholder + "b" + placeholder and IsIncomplete is true.
        /// </summary>
        public void AddPart(int position, int count, string part)
        {
            if (Data == null || Data.Length == 0)
            {
                Data = new byte[count][];
            }

            if (position < 0 || position >= Data.Length || part == null)
                return;

            var currentPart = Data[position];
            var newPart = Encoding.Unicode.GetBytes(part);
            // A part with unchanged bytes neither marks the message unread nor raises events, so a
            // re-delivered part has no effect.
            if (!Utils.ListEquals(currentPart, newPart))
            {
                IsRead = false;
                Data[position] = newPart;
                FormatMessage();
            }
        }

        /// <summary>
        /// Single-part arrays are left as they are; only multi-part arrays are merged once
        /// complete. Setting MultiPartId to null also removes this message from IncompleteSms.
        /// </summary>
        private void FormatMessage()
        {
            bool allPartsReceived;
            var message = GetFormattedMessage(out allPartsReceived);
            if (allPartsReceived)
            {
                if (_data == null || _data.Length != 1)
                {
                    // Writes the field rather than Data, so FormatMessage is not entered again.
                    _data = new[] { Encoding.Unicode.GetBytes(message), };
                }
                MultiPartId = null;
            }
            IsIncomplete = !allPartsReceived;
            // Events fire only when the text actually changed: MessageChanged first, then
            // PropertyChanged for Message.
            if (_message != message)
            {
                _message = message;
                var handler = MessageChanged;
                if (handler != null)
                {
                    handler(this, EventArgs.Empty);
                }
                OnPropertyChanged("Message");
            }
        }

        /// <summary>
        /// Null Data gives an empty string and counts as incomplete; each null slot adds
        /// Settings.Default.IncompleteMsgPart in its place.
        /// </summary>
        private string GetFormattedMessage(out bool allPartsReceived)
        {
            var sb = new StringBuilder();
            if (Data != null)
            {
                allPartsReceived = true;
                foreach (var part in Data)
                {
                    if (part == null)
                    {
                        allPartsReceived = false;
                        sb.Append(Settings.Default.IncompleteMsgPart);
                    }
                    else
                    {
                        sb.Append(Encoding.Unicode.GetString(part));
                    }
                }
            }
            else
            {
                allPartsReceived = false;
            }

            return sb.ToString();
        }

        private void SetMultiPartId(MultiPartId newValue)
        {
            // The check is by reference, so an equal but distinct id object still passes and is
            // registered again.
            if (ReferenceEquals(newValue, _multiPartId))
            {
                return;
            }

            if (newValue != null)
            {
                // Replaces any message already registered under an equal id.
                IncompleteSms[newValue] = this;
            }
            else if (_multiPartId != null)
            {
                IncompleteSms.Remove(_multiPartId);
            }

            _multiPartId = newValue;
        }

        /// <summary>
        /// Consistent with Equals: equal messages have equal User numbers, and SmsNumber hashes
        /// only its Number.
        /// </summary>
        public override int GetHashCode()
        {
            return User == null ? 0 : User.GetHashCode();
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(this, obj))
                return true;

            var compared = obj as Sms;
            if (compared == null)
                return false;

            // Contact is compared by reference; the date, user and text are compared through their
            // equality operators.
            return DateTimeOffSet == compared.DateTimeOffSet
                   && User == compared.User
                   && ReferenceEquals(Contact, compared.Contact)
                   && Message == compared.Message;
        }
    }
}
