using System;
using System.Collections.Generic;
using System.Text;
using MbnApi;
using DORLATO.Dashboard.Core;
using DORLATO.Dashboard.Core.BusinessEntities;
using DORLATO.Dashboard.Core.EventArguments;
using DORLATO.Dashboard.Core.Helpers;
using DORLATO.Dashboard.Core.Interfaces;
using DORLATO.Dashboard.Core.Interfaces.MobileApiHelpers;

namespace Broadband.Connectivity
{
    /// <summary>
    /// Message store backed by the broadband interface; it exposes one storage used for reading,
    /// receiving and writing.
    /// </summary>
    internal sealed class AtSmsService : ModemServiceBase, IService, IATHelper, IATSmsHelper
    {
        private bool pduSmsSupported;
        private Encoding ucs2Encoding;
        private Encoding gsm7BitEncoding;

        public override string FriendlyName
        {
            get
            {
                return StringResources.kg(-1528227185);
            }
        }

        public bool SupportsSingleSmsRead
        {
            get
            {
                return true;
            }
        }

        public bool IsPduSmsSupported
        {
            get
            {
                return pduSmsSupported;
            }
        }

        private void SetPduSmsSupported(bool value)
        {
            pduSmsSupported = value;
        }

        public Encoding Ucs2Encoding
        {
            get
            {
                return ucs2Encoding;
            }

            set
            {
                ucs2Encoding = value;
            }
        }

        public Encoding Gsm7BitEncoding
        {
            get
            {
                return gsm7BitEncoding;
            }

            set
            {
                gsm7BitEncoding = value;
            }
        }

        public event EventHandler<ElementEventArgs<SmsContainerPosition>> SmsReceived
        {
            add
            {
                // Subscriptions go straight to the shared object from bn(), so this class keeps no
                // handler list of its own.
                ModemServiceBase.bn().gh(value);
            }

            remove
            {
                ModemServiceBase.bn().gi(value);
            }
        }

        /// <summary>
        /// Records PDU support from the interface's SMS capability flags before the store is
        /// opened; IsPduSmsSupported is false until this has run.
        /// </summary>
        public bool InitializeMessagesStore()
        {
            MBN_INTERFACE_CAPS caps = ModemServiceBase.bn().mh();
            SetPduSmsSupported(EnumHelper.HasFlag((System.Enum)(MBN_SMS_CAPS)caps.smsCaps, (System.Enum)MBN_SMS_CAPS.MBN_SMS_CAPS_PDU_SEND));
            return ModemServiceBase.bn().gh(true);
        }

        public bool NotifySmsArrival()
        {
            return true;
        }

        public SmsNumber GetCenterNumber()
        {
            SmsNumber number = new SmsNumber();
            number.Number = ModemServiceBase.bn().gl();
            return number;
        }

        /// <summary>
        /// Always returns exactly one storage name.
        /// </summary>
        public IList<string> GetSmsStorages()
        {
            string[] storages = new string[1];
            storages[0] = ModemServiceBase.bn().gk();
            return storages;
        }

        public SmsStorages GetSmsStoragesInfo()
        {
            SmsStorage storage = ModemServiceBase.bn().mp();
            SmsStorages storages = new SmsStorages();
            storages.Read = storage;
            storages.Receive = storage;
            storages.Write = storage;
            return storages;
        }

        /// <summary>
        /// Only the single known storage name is accepted; any other name, null included, returns
        /// null.
        /// </summary>
        public SmsStorage SelectSmsStorage(string storageName)
        {
            if (storageName != ModemServiceBase.bn().gk())
            {
                return null;
            }

            return ModemServiceBase.bn().mp();
        }

        public IList<SmsContainer> ReadAllSms()
        {
            return ModemServiceBase.bn().mq();
        }

        public SmsContainer ReadSms(int index)
        {
            return ModemServiceBase.bn().gh(index);
        }

        public void SendPduSms(string pdu, int length)
        {
            ModemServiceBase.bn().gh(pdu, length);
        }

        public void SendPlainTextSms(Sms sms)
        {
            ModemServiceBase.bn().gh(sms);
        }

        public bool DeleteSms(int index)
        {
            return ModemServiceBase.bn().mw(index);
        }
    }
}
