using System;
using System.Collections.Generic;
using System.Text;
using DORLATO.Dashboard.Core;
using DORLATO.Dashboard.Core.BusinessEntities;
using DORLATO.Dashboard.Core.Interfaces;
using DORLATO.Dashboard.Core.Library;
using DORLATO.Dashboard.Library.Properties;
using DORLATO.DashBoard.Core.EventArguments;

namespace DORLATO.Dashboard.Library
{
    /// <summary>
    /// Reads the messages of the SIM storage on each refresh (on its timer and when the device
    /// announces a new message) and sends messages, split into parts, through the SIM helper.
    /// </summary>
    internal sealed class SmsStoreHelper : BaseService, ISmsStoreHelper
    {
        /// <summary>
        /// The GSM 03.38 default alphabet; each of these characters takes one septet.
        /// </summary>
        private const string Gsm7Characters =
            "@£$¥èéùìòÇ\nØø\rÅåΔ_ΦΓΛΩΠΨΣΘΞÆæßÉ !\"#¤%&'()*+,-./0123456789:;<=>?" +
            "¡ABCDEFGHIJKLMNOPQRSTUVWXYZÄÖÑÜ§¿abcdefghijklmnopqrstuvwxyzäöñüà";

        /// <summary>
        /// The extension table; each of these characters takes two septets (escape and code).
        /// </summary>
        private const string Gsm7ExtensionCharacters = "\f^{}\\[~]|€";

        private const int SingleGsm7Length = 160;
        private const int PartGsm7Length = 153;
        private const int SingleUcs2Bytes = 140;
        private const int PartUcs2Bytes = 134;

        private readonly Dictionary<string, Guid> _knownContainers;
        private ISimHelper _simHelper;

        public SmsStoreHelper()
        {
            _knownContainers = new Dictionary<string, Guid>();
            Interval = SimSettings.Default.SmsRefreshInterval;
            AutoRefresh = true;
        }

        public event EventHandler GlobalNewSmsNotification;
        public event EventHandler<NewSmsEventArgs> NewSms;
        public event EventHandler<ElementEventArgs<Sms>> SmsSent;
        public event EventHandler<ElementEventArgs<Sms>> SmsUnsent;

        public override string FriendlyName
        {
            get { return "SmsStoreHelper"; }
        }

        public SmsNumber CenterNumber { get; set; }

        public ISimHelper SimHelper
        {
            get { return _simHelper; }
            set { _simHelper = value; }
        }

        /// <summary>
        /// The SIM helper must be set first. A message announced by the device is read at the
        /// next refresh, which it requests.
        /// </summary>
        public void Initialize()
        {
            _simHelper.SmsArrived += OnSmsArrived;
            _simHelper.PortClosed += OnPortClosed;
        }

        private void OnSmsArrived(object sender, ElementEventArgs<SmsContainerPosition> e)
        {
            Refresh();
        }

        private void OnPortClosed(object sender, EventArgs e)
        {
            // Another SIM may come next: what was seen of this one is forgotten.
            lock (_knownContainers)
            {
                _knownContainers.Clear();
            }
        }

        #region Reading

        /// <summary>
        /// Reads every message of the storage while the SIM is ready. Each message is reported by
        /// its own NewSms; one read for the first time carries the fetch id of that event, one
        /// already read keeps the id of its first fetch. GlobalNewSmsNotification follows when
        /// at least one message was read for the first time.
        /// </summary>
        protected override void DoInternalWork()
        {
            if (_simHelper == null || !_simHelper.IsReady)
            {
                return;
            }

            IList<SmsContainer> containers = _simHelper.RunLockedCommandsSet(() => _simHelper.ReadAllSms());
            bool anyNew = false;
            if (containers != null)
            {
                foreach (SmsContainer container in containers)
                {
                    if (container == null || container.Sms == null)
                    {
                        continue;
                    }
                    anyNew |= ReportContainer(container);
                }
            }

            if (anyNew)
            {
                var handler = GlobalNewSmsNotification;
                if (handler != null)
                {
                    handler(this, EventArgs.Empty);
                }
            }
        }

        private bool ReportContainer(SmsContainer container)
        {
            var args = new NewSmsEventArgs();
            string key = container.Index + "|" + container.Pdu;
            bool isNew;
            lock (_knownContainers)
            {
                Guid fetchId;
                isNew = !_knownContainers.TryGetValue(key, out fetchId);
                if (isNew)
                {
                    fetchId = args.FetchId;
                    _knownContainers.Add(key, fetchId);
                }
                container.Sms.FetchId = fetchId;
            }

            if (container.Sms.Containers == null)
            {
                container.Sms.Containers = new List<SmsContainer>();
            }
            if (!container.Sms.Containers.Contains(container))
            {
                container.Sms.Containers.Add(container);
            }

            args.Containers.Add(container);
            var handler = NewSms;
            if (handler != null)
            {
                handler(this, args);
            }
            return isNew;
        }

        #endregion

        #region Deleting

        /// <summary>
        /// Deletes every part of the message from the storage. A message that is not stored on
        /// the SIM has nothing to delete.
        /// </summary>
        public bool DeleteSms(Sms sms)
        {
            if (sms == null || sms.Containers == null || sms.Containers.Count == 0)
            {
                return true;
            }

            bool deleted = true;
            foreach (SmsContainer container in sms.Containers.ToArray())
            {
                if (DeleteSms(container.Index))
                {
                    sms.Containers.Remove(container);
                }
                else
                {
                    deleted = false;
                }
            }
            return deleted;
        }

        public bool DeleteSms(int index)
        {
            bool deleted = _simHelper.RunLockedCommandsSet(() => _simHelper.DeleteSms(index));
            if (deleted)
            {
                lock (_knownContainers)
                {
                    var prefix = index + "|";
                    foreach (string key in new List<string>(_knownContainers.Keys))
                    {
                        if (key.StartsWith(prefix, StringComparison.Ordinal))
                        {
                            _knownContainers.Remove(key);
                        }
                    }
                }
            }
            return deleted;
        }

        #endregion

        #region Sending

        /// <summary>
        /// Sends the message part after part; SmsSent is raised with the message once per part
        /// sent. When a part cannot be sent, SmsUnsent is raised and the rest is not sent.
        /// </summary>
        public SmsSentResult SendSms(Sms sms)
        {
            if (_simHelper == null || !_simHelper.IsReady)
            {
                RaiseSms(SmsUnsent, sms);
                return SmsSentResult.NotSent;
            }

            SmsLengthInfo info = GetMessageInfo(sms.Message);
            foreach (string text in SplitMessage(sms.Message, info))
            {
                var part = new Sms
                {
                    User = sms.User,
                    Center = CenterNumber ?? sms.Center,
                    CodingScheme = info.Encoding,
                    DateTimeOffSet = sms.DateTimeOffSet,
                    Message = text
                };

                try
                {
                    _simHelper.RunLockedCommandsSet(() => _simHelper.SendPlainTextSms(part));
                }
                catch (Exception e)
                {
                    TraceWriter.WriteException(TraceWriterLevel.Warning, DiagnosticSwitches.DiagnosticSwitch05, e);
                    RaiseSms(SmsUnsent, sms);
                    return SmsSentResult.NotSent;
                }

                RaiseSms(SmsSent, sms);
            }
            return SmsSentResult.Sent;
        }

        private void RaiseSms(EventHandler<ElementEventArgs<Sms>> handler, Sms sms)
        {
            if (handler != null)
            {
                handler(this, new ElementEventArgs<Sms>(sms));
            }
        }

        /// <summary>
        /// Tells how a text is sent: in the GSM 7-bit alphabet when every character belongs to
        /// it (a character of the extension table counts twice), otherwise in UCS2. A text that
        /// does not fit in one message is sent in parts, each shortened by the header that links
        /// them: 160 or 153 characters in 7-bit, 70 or 67 in UCS2.
        /// </summary>
        public SmsLengthInfo GetMessageInfo(string message)
        {
            message = message ?? string.Empty;
            int septets = CountGsm7Septets(message);
            if (septets >= 0)
            {
                return new SmsLengthInfo
                {
                    Encoding = SmsEncoding.Default,
                    PartLength = septets,
                    MaxBytesCount = septets <= SingleGsm7Length ? SingleGsm7Length : PartGsm7Length
                };
            }

            return new SmsLengthInfo
            {
                Encoding = SmsEncoding.Ucs2,
                PartLength = message.Length,
                MaxBytesCount = message.Length * 2 <= SingleUcs2Bytes ? SingleUcs2Bytes : PartUcs2Bytes
            };
        }

        /// <summary>
        /// Septets the text takes in the GSM 7-bit alphabet, or -1 when a character is outside it.
        /// </summary>
        private static int CountGsm7Septets(string message)
        {
            int septets = 0;
            foreach (char c in message)
            {
                if (Gsm7Characters.IndexOf(c) >= 0)
                {
                    septets++;
                }
                else if (Gsm7ExtensionCharacters.IndexOf(c) >= 0)
                {
                    septets += 2;
                }
                else
                {
                    return -1;
                }
            }
            return septets;
        }

        /// <summary>
        /// Cuts the text into the parts given by the length info; a character of the extension
        /// table is never separated from its escape.
        /// </summary>
        internal static IList<string> SplitMessage(string message, SmsLengthInfo info)
        {
            message = message ?? string.Empty;
            var parts = new List<string>();
            int maximum = info.MaxPartLength;
            var current = new StringBuilder();
            int length = 0;
            foreach (char c in message)
            {
                int size = info.Encoding == SmsEncoding.Default && Gsm7ExtensionCharacters.IndexOf(c) >= 0 ? 2 : 1;
                if (length + size > maximum)
                {
                    parts.Add(current.ToString());
                    current.Length = 0;
                    length = 0;
                }
                current.Append(c);
                length += size;
            }
            parts.Add(current.ToString());
            return parts;
        }

        #endregion
    }
}
