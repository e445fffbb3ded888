/*
 * Phonebook helper for the AT helper contract that reports the phonebook as unsupported.
 * IsSupported is false, and each memory or contact operation throws NotSupportedException. The
 * encoding members keep no state of their own. Callers that check IsSupported first never reach
 * the throwing methods.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Diagnostics.CodeAnalysis;
using DORLATO.Dashboard.Core;
using DORLATO.Dashboard.Core.BusinessEntities;
using DORLATO.Dashboard.Core.Common;
using DORLATO.Dashboard.Core.Exceptions;
using DORLATO.Dashboard.Core.Interfaces;
using DORLATO.Dashboard.Core.Interfaces.MobileApiHelpers;
using DORLATO.Dashboard.Plugins.Mobile.Galvorio.Properties;
using DORLATO.Dashboard.Plugins.Mobile.Galvorio.WT.BusinessEntities;
using DORLATO.Dashboard.Resources;



namespace Core
{
    [SuppressMessageAttribute("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "No Proper Refactoring perf")]
    internal sealed partial class PhonebookHelper : MobileApiBase, IATPhonebookHelper
    {
        #region constructor

        [SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors", Justification = "Ok")]
        public PhonebookHelper()
            : base()
        {
        }

        #endregion

        #region public properties

        public override string FriendlyName
        {
            get { return GenericSettings.WebTrotter_PhonebookHelper_FriendlyName; }
        }

        public bool IsSupported
        {
            // Fixed at false, which matches the methods below that throw instead of doing any
            // work.
            get { return false; }
        }

        #endregion

        #region public methods

        public bool SelectMemory(PhonebookMemory memory)
        {
            // Throws rather than returning false, so a caller cannot mistake this for a memory
            // that the device refused.
            throw new NotSupportedException();
        }

        public string GetPrincipalMemoryName()
        {
            throw new NotSupportedException();
        }

        #endregion

        #region encoding

        /// <summary>
        /// Left unset by this class; nothing here assigns either encoding.
        /// </summary>
        public Encoding Ucs2Encoding { get; set; }
        public Encoding Gsm7BitEncoding { get; set; }

        /// <summary>
        /// Encodings are never selected here because no phonebook text is ever read or written.
        /// </summary>
        public void InitializeEncodings(bool allReadable)
        {
        }

        /// <summary>
        /// Does nothing, so calling it does not change Ucs2Encoding or Gsm7BitEncoding.
        /// </summary>
        public void SelectNextEncoding()
        {
        }

        #endregion

        #region contacts API

        /// <summary>
        /// Throws as soon as it is called, not when the result is enumerated, because the method is
        /// not an iterator.
        /// </summary>
        public IEnumerable<PhoneContact> GetContacts(PhonebookMemory memory)
        {
            throw new NotSupportedException();
        }


        /// <summary>
        /// Neither argument is checked. Any call throws NotSupportedException, even with null
        /// arguments.
        /// </summary>
        public void UpdateContact(PhoneContact contact, PhonebookMemory memory)
        {
            throw new NotSupportedException();
        }


        /// <summary>
        /// Throws for any contact, including null, before looking at the argument.
        /// </summary>
        public void RemoveContact(PhoneContact contact)
        {
            throw new NotSupportedException();
        }

        #endregion
    }
}
