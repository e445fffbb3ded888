/*
 * Adapts the shared modem service returned by ModemServiceBase.GetSingleton() to the AT-style SMS
 * helper interfaces, so each modem operation here is a call on that singleton. Apart from the two
 * encoding properties, the only state kept here is the PDU-support flag. Run
 * InitializeMessagesStore first: it records whether the interface reports PDU sending and switches
 * the modem to text mode. The storage methods expose one storage under one name. Plain-text
 * messages are split into PDU parts, and each part goes through SendPduSms.
 */
using System;
using System.Collections.Generic;
using System.Text;
using MbnApi;
using DORLATO.Dashboard.Core;
using DORLATO.DashBoard.Core.EventArguments;
using DORLATO.Dashboard.Core.BusinessEntities;
using DORLATO.Dashboard.Core.EventArguments;
using DORLATO.Dashboard.Core.Helpers;
using DORLATO.Dashboard.Core.Interfaces;
using DORLATO.Dashboard.Core.Interfaces.MobileApiHelpers;

namespace Broadband.Connectivity
{
    internal sealed class AtSmsService : ModemServiceBase, IService, IATHelper, IATSmsHelper
    {
        /// <summary>
        /// Set only by InitializeMessagesStore and false until it runs, so IsPduSmsSupported reads
        /// false before initialization.
        /// </summary>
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

        /// <summary>
        /// Always true, because ReadSms fetches a single message by index from the singleton.
        /// </summary>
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
                // Subscriptions go straight to the shared manager, so this class keeps no
                // handler list of its own.
                ModemServiceBase.GetSingleton().AddConnectionStatusHandler(value);
            }

            remove
            {
                ModemServiceBase.GetSingleton().RemoveConnectionStatusHandler(value);
            }
        }

        public bool InitializeMessagesStore()
        {
            MBN_INTERFACE_CAPS caps = ModemServiceBase.GetSingleton().GetInterfaceCapability();
            // Only the PDU_SEND bit of the reported SMS capabilities is tested, after casting
            // smsCaps to MBN_SMS_CAPS.
            SetPduSmsSupported(EnumHelper.HasFlag((System.Enum)(MBN_SMS_CAPS)caps.smsCaps, (System.Enum)MBN_SMS_CAPS.MBN_SMS_CAPS_PDU_SEND));
            // The flag is stored before this call, so it holds even when this returns false; the
            // return value reflects only the text-mode switch.
            return ModemServiceBase.GetSingleton().SetSmsTextMode(true);
        }

        public bool NotifySmsArrival()
        {
            // Does no work and always reports success.
            return true;
        }

        public SmsNumber GetCenterNumber()
        {
            SmsNumber number = new SmsNumber();
            number.Number = ModemServiceBase.GetSingleton().GetServiceCenterAddress();
            return number;
        }

        public IList<string> GetSmsStorages()
        {
            // Always a one-entry array holding the modem's current storage name.
            string[] storages = new string[1];
            storages[0] = ModemServiceBase.GetSingleton().GetSmsStorageName();
            return storages;
        }

        public SmsStorages GetSmsStoragesInfo()
        {
            SmsStorage storage = ModemServiceBase.GetSingleton().GetSmsStorage();
            SmsStorages storages = new SmsStorages();
            // Read, receive and write all refer to the same SmsStorage object.
            storages.Read = storage;
            storages.Receive = storage;
            storages.Write = storage;
            return storages;
        }

        public SmsStorage SelectSmsStorage(string storageName)
        {
            // C# string inequality is an exact, case-sensitive match, so any other name gives null
            // rather than an exception.
            if (storageName != ModemServiceBase.GetSingleton().GetSmsStorageName())
            {
                return null;
            }

            return ModemServiceBase.GetSingleton().GetSmsStorage();
        }

        public IList<SmsContainer> ReadAllSms()
        {
            return ModemServiceBase.GetSingleton().ReadAllSms();
        }

        public SmsContainer ReadSms(int index)
        {
            return ModemServiceBase.GetSingleton().ReadSms(index);
        }

        public void SendPduSms(string pdu, int length)
        {
            // The length is passed unchanged to the singleton's SendSms.
            ModemServiceBase.GetSingleton().SendSms(pdu, length);
        }

        /// <summary>
        /// The API sends GSM messages as PDUs only: the text is coded into its parts, as the AT
        /// helpers code it in PDU mode.
        /// </summary>
        public void SendPlainTextSms(Sms sms)
        {
            var coder = new DORLATO.Dashboard.Interop.MessageSplitter();
            // Uses the message's own center when set; otherwise reads the modem's service center
            // address through GetCenterNumber.
            coder.SetServiceCenter(sms.Center ?? GetCenterNumber());
            foreach (string pdu in coder.SplitMessage(sms))
            {
                // Parts are sent in the order SplitMessage yields them, and if one send throws,
                // the later parts are not sent. The length passed is the coder's TPDU offset for
                // that PDU.
                SendPduSms(pdu, coder.GetTpduOffset(pdu));
            }
        }

        public bool DeleteSms(int index)
        {
            return ModemServiceBase.GetSingleton().DeleteSms(index);
        }
    }
}
