namespace Core
{
    using System;

    using DORLATO.Dashboard.Core;
    using DORLATO.Dashboard.Core.BusinessEntities;
    using DORLATO.Dashboard.Core.Interfaces;
    using DORLATO.Dashboard.Core.Interfaces.MobileApiHelpers;
    using DORLATO.Dashboard.Core.EventArguments;
    using DORLATO.Dashboard.Plugins.Mobile.Galvorio.WT.BusinessEntities;
    using DORLATO.DashBoard.Core.EventArguments;

    internal sealed class GalvorioSmsService : MobileApiBase, IService, IATHelper, IATSmsHelper
    {
        #region EVENTS

        public event EventHandler<ElementEventArgs<SmsContainerPosition>> SmsReceived;

        #endregion

        public override System.String FriendlyName
        {
            get
            {
                return (StringLookup.DecodeString(1767622892));
            }
        }

        public System.Boolean SupportsSingleSmsRead
        {
            get
            {
                // ReadSms throws NotSupportedException, so callers must use ReadAllSms.
                return (false);
            }
        }

        #region IATSmsHelper Members

        public System.Boolean IsPduSmsSupported
        {
            get;
            private set;
        }

        public void SetPduSmsSupported(System.Boolean supported)
        {
            this.IsPduSmsSupported = supported;
        }

        public System.Text.Encoding Ucs2Encoding
        {
            get;
            set;
        }

        public System.Text.Encoding Gsm7BitEncoding
        {
            get;
            set;
        }

        #endregion IATSmsHelper Members

        #region CONSTRUCTORS

        public GalvorioSmsService()
        {
            // The strict GSM coder throws on a character it cannot map; UCS2 takes the others.
            this.Gsm7BitEncoding = DORLATO.Dashboard.Interop.MessageSplitter.GetStrictEncoding();
            this.Ucs2Encoding = System.Text.Encoding.BigEndianUnicode;
        }

        #endregion

        protected override void OnStarted()
        {
            // PDU sending is assumed available on every start. A NotSupportedException from
            // SendPduSms turns it off.
            this.SetPduSmsSupported(true);
            // Raise OnStart event.
            base.OnStarted();
        }

        #region IATSmsHelper Members

        /// <summary>
        /// Initializes the storage for the SMS messages.
        /// </summary>
        /// <returns>True, to indicate the data store was found, recognized and initialized.</returns>
        /// <remarks>In this case, returns true all time because there is no specific action to do.</remarks>
        public System.Boolean InitializeMessagesStore()
        {
            return true;
        }

        /// <summary>
        /// Adjusts the settings on the mobile in order for it to notify that a new SMS message was received.
        /// </summary>
        /// <returns>False, if the notification feature is not supported by the mobile/firmware.</returns>
        public System.Boolean NotifySmsArrival()
        {
            // Arrival notification is never enabled, so SmsReceived is not raised from here.
            return false;
        }

        /// <summary>
        /// Retrieves the Short Message Services center from the mobile.
        /// </summary>
        /// <returns>The SMS center, if the service is subscribed, otherwise an empty string.</returns>
        public SmsNumber GetCenterNumber()
        {
            SmsConfiguration smsConfiguration = MobileApiBase.GetSharedHelper().GetSmsConfiguration();
            SmsNumber smsNumber = new SmsNumber();
            // Only the number is copied from the SMS configuration. The other SmsNumber members
            // keep their defaults.
            smsNumber.Number = smsConfiguration.Sca;
            return smsNumber;
        }

        /// <summary>
        /// Retrieves a collection of supported SMS storage location.
        /// Each location may be use for either the reading, the sending or the receiving of the SMS messages.
        /// </summary>
        /// <returns>Supported storage locations.</returns>
        /// <remarks>
        /// For the storages names,
        /// 1) Use standardized GSM 07.07 defined namespace,
        /// or 2) if not available, use your own namespace, so long it is unique,
        /// or 3) use a random string, generated as a UUID (http://en.wikipedia.org/wiki/Universally_unique_identifier)
        /// </remarks>
        public System.Collections.Generic.IList<System.String> GetSmsStorages()
        {
			// A one-element array holds only the helper's current storage. As an IList it has a
			// fixed size, so Add or Remove throws.
			String[] storages = new String[1];
            storages[0] = MobileApiBase.GetSharedHelper().GetSmsStorageName();
			return storages;
        }

        /// <summary>
        /// Retrieves an aggregated view of the information about all the SMS storage locations.
        /// </summary>
        /// <returns></returns>
        public SmsStorages GetSmsStoragesInfo()
        {
            // One SmsStorage object fills the read, receive and write roles, so changing it
            // through one role changes all three.
            SmsStorage smsStorage = this.GetCurrentSmsStorage();
			SmsStorages smsStorages = new SmsStorages();
            smsStorages.Read = smsStorage;
            smsStorages.Receive = smsStorage;
            smsStorages.Write = smsStorage;
            return smsStorages;
        }

        /// <summary>
        /// Selects one particular SMS storage location for a particular operation.
        /// </summary>
        /// <param name="name">A valid name from the list of supported storages.</param>
        /// <returns></returns>
        public SmsStorage SelectSmsStorage(System.String name)
        {
            // Only the helper's current storage can be selected. Any other name, including null,
            // returns null rather than throwing.
            if (name != MobileApiBase.GetSharedHelper().GetSmsStorageName())
                return null;
            return this.GetCurrentSmsStorage();
        }

        /// <summary>
        /// Retrieves information about current SMS storage location.
        /// </summary>
        /// <returns></returns>
        private SmsStorage GetCurrentSmsStorage()
        {
            String storageName = MobileApiBase.GetSharedHelper().GetSmsStorageName();
            SmsStorageCount storageCount = MobileApiBase.GetSharedHelper().GetSmsStorageCount();
            SmsStorage smsStorage = new SmsStorage();
			smsStorage.Name = storageName;
            // The count and maximum come from the local inbox figures only.
            smsStorage.SmsCount = storageCount.LocalInbox;
            smsStorage.MaximumSms = storageCount.LocalMax;
            return smsStorage;
        }

        /// <summary>
        /// Retrieves all SMS stored in memory.
        /// </summary>
        /// <returns>The list of SMS entries.</returns>
        public System.Collections.Generic.IList<SmsContainer> ReadAllSms()
        {
            SmsStorageCount storageCount = MobileApiBase.GetSharedHelper().GetSmsStorageCount();
            // The count requested is the local inbox count read just before. With LocalInbox at 0,
            // zero messages are requested.
            System.Collections.Generic.IList<SmsMessage> smsMessages = MobileApiBase.GetSharedHelper().GetSmsMessages(storageCount.LocalInbox);
            System.Collections.Generic.IList<SmsContainer> ret = DashboardConverters.ToSmsContainers(smsMessages);
            return ret;
        }

        /// <summary>
        /// Retrieves an SMS from a particular memory location.
        /// </summary>
        /// <param name="index">The memory address where the message is stored.</param>
        /// <returns>The message.</returns>
        public SmsContainer ReadSms(System.Int32 index)
        {
            // Single reads are unsupported, consistent with SupportsSingleSmsRead being false.
            throw new System.NotSupportedException();
        }

        /// <summary>
        /// Sends a PDU-encoded SMS.
        /// </summary>
        public void SendPduSms(String message, Int32 index)
        {
			try
			{
                MobileApiBase.GetSharedHelper().SendPdu(message, index);
			}
			catch (NotSupportedException)
			{
                // Clears the PDU flag before rethrowing, so later callers see PDU sending as
                // unavailable. Only OnStarted sets the flag back to true.
                this.SetPduSmsSupported(false);
				throw;
			}
        }

        /// <summary>
        /// Sends a 7bits SMS otherwise an UCS2 SMS.
        /// </summary>
        public void SendPlainTextSms(Sms sms)
        {
            // determine whether using Gsm7Bit encoding can handle the message
            System.Boolean convertable = this.ConvertableInGsm7Bit(sms);
            // A true flag selects GSM 7-bit and false selects UCS2, as the summary states.
            MobileApiBase.GetSharedHelper().SendSms(sms, convertable);
        }

        /// <summary>
        /// Relies on the encoding throwing EncoderFallbackException for characters it cannot map.
        /// With a replacement fallback this always returns true.
        /// </summary>
        private System.Boolean ConvertableInGsm7Bit(Sms sms)
        {
            try
            {
                String message = sms.Message;
                Int32 count = this.Gsm7BitEncoding.GetByteCount(message);
                return (true);
            }
            catch (System.Text.EncoderFallbackException)
            {
                // could not encode into Gsm7Bit
                return (false);
            }
        }

        /// <summary>
        /// Deletes an SMS from a particular memory location.
        /// </summary>
        /// <param name="index">The memory address where the message is stored.</param>
        /// <returns></returns>
        public System.Boolean DeleteSms(System.Int32 index)
        {
            ActionStatus ret = MobileApiBase.GetSharedHelper().DeleteSms(index);
            // Any status other than OK is reported as a failed delete.
            return (ret == ActionStatus.OK) ;
        }

        #endregion

    }

}
