using System;
using System.Collections.Generic;
using System.Linq;
using DORLATO.Dashboard.Core;
using DORLATO.Dashboard.Core.BusinessEntities;
using DORLATO.Dashboard.Core.Interfaces;
using DORLATO.Dashboard.Core.Library;
using Factory = DORLATO.DashBoard.Core.Factory;

namespace DORLATO.Dashboard.Library
{
    /// <summary>
    /// The phone book of the SIM: read on each refresh from the principal memory of the SIM, and
    /// kept linked to the messages of the store (a message shows the contact of its sender).
    /// </summary>
    internal sealed class PhoneContactsService : RefreshService, IPhoneContactsService
    {
        private readonly IThreadSafeList<PhoneContact> _contacts;
        private ISimHelper _simHelper;
        private PhonebookMemory _memory;
        private IVCardHelper _vCardHelper;
        private SmsStore _store;
        private bool _isReady;
        private bool _isLocked;

        public PhoneContactsService()
        {
            _contacts = Factory.Instance.Lists.CreateThreadSafeList<PhoneContact>(true);
            _contacts.SortComparer = Comparer<PhoneContact>.Default;
            ExecuteAtStart = true;
            AvoidQuickRefresh = false;
            RefreshOnce = true;
        }

        public event EventHandler ReadyStateChanged;

        public override string FriendlyName
        {
            get { return "PhoneContactsService"; }
        }

        /// <summary>
        /// Gets a value telling whether the contacts are read and no operation is running.
        /// </summary>
        public bool IsReady
        {
            get { return _isReady; }
        }

        public IList<PhoneContact> Contacts
        {
            get { return _contacts; }
        }

        /// <summary>
        /// Gets or sets the message store whose messages are linked to the contacts.
        /// </summary>
        public SmsStore Store
        {
            get { return _store; }
            set
            {
                _store = value;
                LinkStore();
            }
        }

        public IVCardHelper VCardHelper
        {
            get
            {
                if (_vCardHelper == null)
                {
                    _vCardHelper = Factory.Instance.Helpers.CreateVCardHelper();
                }
                return _vCardHelper;
            }
        }

        public ISimHelper GetSimHelper()
        {
            return _simHelper;
        }

        public void SetSimHelper(ISimHelper value)
        {
            _simHelper = value;
        }

        public bool CanExecute()
        {
            return IsActive && _isReady && _simHelper != null && _simHelper.IsReady && _simHelper.SupportsPhonebook;
        }

        public void InitializeEncodings(bool allowUcs2)
        {
            if (_simHelper != null && _simHelper.SupportsPhonebook)
            {
                _simHelper.RunLockedCommandsSet(() => _simHelper.InitializePhonebookEncodings(allowUcs2));
            }
        }

        /// <summary>
        /// Takes the service out of the ready state until the next refresh, for example while
        /// another SIM is brought up.
        /// </summary>
        public void LockService()
        {
            _isLocked = true;
            SetReady(false);
        }

        #region Reading

        /// <summary>
        /// Reads the contacts of the principal memory of the SIM; a SIM without a phone book
        /// gives an empty list.
        /// </summary>
        protected override void DoWork()
        {
            SetReady(false);
            _isLocked = false;
            if (_simHelper == null || !_simHelper.IsReady || !_simHelper.SupportsPhonebook)
            {
                _contacts.Clear();
                return;
            }

            IList<PhoneContact> contacts = _simHelper.RunLockedCommandsSet(delegate
            {
                var memory = new PhonebookMemory { Name = _simHelper.GetPrincipalMemoryName() };
                _simHelper.SelectMemory(memory);
                _memory = memory;
                return new List<PhoneContact>(_simHelper.GetContacts(memory));
            });

            _contacts.Clear();
            foreach (PhoneContact contact in contacts)
            {
                _contacts.Add(contact);
                if (!_memory.RangeUsed.Contains(contact.Index))
                {
                    _memory.RangeUsed.Add(contact.Index);
                }
            }
            _contacts.Sort();
            LinkStore();
            if (!_isLocked)
            {
                SetReady(true);
            }
        }

        protected override void OnStopped()
        {
            base.OnStopped();
            SetReady(false);
            _contacts.Clear();
            _memory = null;
        }

        private void SetReady(bool value)
        {
            if (_isReady == value)
            {
                return;
            }
            _isReady = value;
            OnPropertyChanged("IsReady");
            var handler = ReadyStateChanged;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }

        #endregion

        #region Editing

        /// <summary>
        /// Writes a new contact at the first free place of the memory. Returns false when the
        /// memory is full or the service cannot be used.
        /// </summary>
        public bool Add(PhoneContact contact)
        {
            if (!CanExecute() || _memory == null)
            {
                return false;
            }

            int? index = FindFreeIndex(_memory);
            if (!index.HasValue)
            {
                return false;
            }

            contact.Index = index.Value;
            _simHelper.RunLockedCommandsSet(() => _simHelper.Update(contact, _memory));
            _memory.RangeUsed.Add(contact.Index);
            _contacts.Add(contact);
            _contacts.Sort();
            LinkStore();
            return true;
        }

        public bool Update(PhoneContact contact)
        {
            if (!CanExecute() || _memory == null || !_contacts.Contains(contact))
            {
                return false;
            }

            _simHelper.RunLockedCommandsSet(() => _simHelper.Update(contact, _memory));
            _contacts.Sort();
            LinkStore();
            return true;
        }

        public void Delete(PhoneContact contact)
        {
            if (!CanExecute())
            {
                return;
            }

            _simHelper.RunLockedCommandsSet(() => _simHelper.Remove(contact));
            _contacts.Remove(contact);
            if (_memory != null)
            {
                _memory.RangeUsed.Remove(contact.Index);
            }
            LinkStore();
        }

        /// <summary>
        /// The first place of the memory range that no contact uses. An unknown range (no end)
        /// starts after the highest place used.
        /// </summary>
        internal static int? FindFreeIndex(PhonebookMemory memory)
        {
            int start = memory.RangeStart > 0 ? memory.RangeStart : 1;
            if (memory.RangeEnd < start)
            {
                int highest = start - 1;
                foreach (int used in memory.RangeUsed)
                {
                    highest = Math.Max(highest, used);
                }
                return highest + 1;
            }

            for (int index = start; index <= memory.RangeEnd; index++)
            {
                if (!memory.RangeUsed.Contains(index))
                {
                    return index;
                }
            }
            return null;
        }

        #endregion

        #region Links with messages

        /// <summary>
        /// Shows on the message the contact whose number is the sender's; a message of a number
        /// no contact has is left without a contact.
        /// </summary>
        public void LinkSms(Sms sms)
        {
            if (sms == null)
            {
                return;
            }
            sms.Contact = FindContact(sms.User == null ? null : sms.User.Number);
        }

        private PhoneContact FindContact(string number)
        {
            if (string.IsNullOrEmpty(number))
            {
                return null;
            }

            string international = ToInternational(number);
            foreach (PhoneContact contact in _contacts.ToArray())
            {
                if (contact.Number != null && string.Equals(ToInternational(contact.Number), international, StringComparison.Ordinal))
                {
                    return contact;
                }
            }
            return null;
        }

        private static string ToInternational(string number)
        {
            IPhoneNumberHelper helper = SmsNumber.PhoneNumberHelper;
            return helper == null ? number : helper.ToInternationalNumber(number);
        }

        private void LinkStore()
        {
            SmsStore store = _store;
            if (store == null || store.SmsGroups == null)
            {
                return;
            }
            foreach (SmsGroup group in store.SmsGroups)
            {
                foreach (Sms sms in group.SmsCollection.ToArray())
                {
                    LinkSms(sms);
                }
            }
        }

        #endregion
    }
}
