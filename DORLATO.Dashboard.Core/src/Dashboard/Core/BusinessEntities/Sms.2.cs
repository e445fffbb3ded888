/*
 * An SMS whose text is kept as an array of Unicode-encoded parts so that a message received in
 * pieces can be assembled. AddPart fills one slot and FormatMessage rebuilds Message, putting a
 * placeholder setting in place of each missing slot; once every slot is filled, the parts collapse
 * into one and Reference is cleared. Setting Reference registers the instance in the static
 * IncompleteSms map under that key so later parts can find it, and clearing it removes the entry.
 */
using NotifyObject = DORLATO.Dashboard.Core.BusinessEntities.NotifyObject;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml.Serialization;

namespace DORLATO.DashBoard.Core.BusinessEntities
{
    public class Sms : NotifyObject
    {
        /// <summary>
        /// Shared by all instances and not synchronised; entries are added and removed only through
        /// SetReference.
        /// </summary>
        public static IDictionary<int,Sms> IncompleteSms { get; set; }
        public static int LastSentSmsRef { get; set; }

        static Sms()
        {
            IncompleteSms = new Dictionary<int, Sms>();
            // Seeds the outgoing reference counter with a random non-negative int.
            LastSentSmsRef = new Random().Next();
        }

        public event EventHandler IsReadChanged;

        #region Properties

        private bool _isRead;
        public bool IsRead
        {
            get { return _isRead; }
            set
            {
                SetPropertyStruct("IsRead", ref _isRead, value, OnIsReadChanged);
            }
        }

        private byte[][] _data;
        public byte[][] Data
        {
            get { return _data; }
            // Setting Data reformats at once, which may replace the array with a single joined
            // part.
            set { _data = value; FormatMessage(); }
        }

        private int? _reference;

        public int? Reference
        {
            get { return _reference; }
            set { SetReference(value); }
        }

        private string _message;
        [XmlIgnore]
        public string Message
        {

            get { return _message; }
            // Writes slot 0 through AddPart: when Data already holds several parts, only the first
            // is replaced, and a null value is ignored.
            set { AddPart(0, 1, value); }
        }

        public int GroupReference { get; set; }


        public SmsNumber Center { get; set; }

        public SmsEncoding CodingScheme { get; set; }

        public DateTimeWithTimeZone DateTimeOffSet { get; set; }

        private PhoneContact _contact;
        [XmlIgnore]
        public PhoneContact Contact
        {
            get { return _contact; }
            set { SetProperty("Contact", ref _contact, value); }
        }

        private SmsNumber _user;

        /// <summary>
        /// Created on first read, so reading User never yields null.
        /// </summary>
        public SmsNumber User { get { return _user ?? (_user = new SmsNumber()); } set { _user = value; } }

        #endregion
        #region Event Invokers

        private void OnIsReadChanged(bool value)
        {
            if (IsReadChanged != null)
                IsReadChanged(this, EventArgs.Empty);
        }

        #endregion
        /// <summary>
        /// Ajoute une partie du message à la position à l'index demandé
        /// </summary>
        /// <param name="position"></param>
        /// <param name="count"></param>
        /// <param name="part"></param>
        public void AddPart(int position, int count, string part)
        {

            // The array is sized by count only when none exists; later calls keep the first size.
            // Assigning here runs FormatMessage on all-null slots, so Message shows placeholders.
            if (this.Data == null || this.Data.Length == 0)
            {
                this.Data = new byte[count][];
            }

            if (position < 0 || position >= Data.Length || part == null)
            {
                return;
            }
            // Any accepted part marks the message unread.
            IsRead = false;

            // Example with 3 slots: AddPart(1,3,"b") then AddPart(0,3,"a") leaves slot 2 null, so
            // Message is "ab" plus the placeholder; AddPart(2,3,"c") completes it.
            Data[position] = Encoding.Unicode.GetBytes(part);
            FormatMessage();
        }

        private void FormatMessage()
        {
            bool completeMessage = true;
            StringBuilder sb = new StringBuilder();

            if (Data != null)
            {

                foreach (byte[] part in this.Data)
                {
                    if (part == null)
                    {
                        completeMessage = false;
                        sb.Append(DORLATO.Dashboard.Core.Properties.Settings.Default.IncompleteMsgPart);
                    }
                    else
                    {
                        sb.Append(Encoding.Unicode.GetString(part));
                    }
                }
            }
            string completeStr = sb.ToString();
            if (completeMessage)
            {
                // Assigning through the Data setter re-enters FormatMessage on the new one-slot
                // array while it is still empty, briefly setting Message to the placeholder; the
                // outer call overwrites it below.
                this.Data = new byte[1][];
                this.Data[0] = Encoding.Unicode.GetBytes(completeStr);
                // Clearing Reference removes this message from IncompleteSms.
                this.Reference = null;
            }
            _message = completeStr;
            this.OnPropertyChanged("Message");
        }

        private void SetReference(int? reference)
        {
            // Assigning a value registers this instance under it, replacing any other Sms with
            // that key; assigning null removes the current key.
            if (reference.HasValue)
            {
                IncompleteSms[reference.Value] = this;
            }
            else if (_reference.HasValue)
            {
                IncompleteSms.Remove(_reference.Value);
            }
            _reference = reference;
        }
    }
}
