/*
 * Checks the SMS, serial-modem, phone-number, vCard, Wi-Fi profile and XML-RPC parts of the
 * interop layer by feeding each one known input and comparing exact output. The SMS tests build
 * PDUs with MessageSplitter, measure and segment text, and then decode the PDUs back. The serial
 * test reaches into SerialResponseReader through reflection, giving it a fake device and a proxied
 * helpers factory that supplies its lock helper. The XML-RPC tests run a one-shot HttpListener on
 * a free loopback port and check both the posted call and the parsed answer. A static constructor
 * installs one phone formatter, with international code 33, that every number-bearing entity
 * shares.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;
using System.Text;
using System.Threading;
using System.Xml.Linq;
using System.Xml.Serialization;
using DORLATO.Dashboard.Core.BusinessEntities;
using DORLATO.Dashboard.Core.Helpers.Xml;
using DORLATO.Dashboard.Core.Interfaces;
using DORLATO.Dashboard.Interop;
using DORLATO.Dashboard.Interop.WLanProfileEntities;
using DORLATO.Dashboard.Interop.XmlRpc;
using Xunit;
using Factory = DORLATO.DashBoard.Core.Factory;
using NetworkType = DORLATO.DashBoard.Core.BusinessEntities.NetworkType;

namespace Dashboard.Tests
{
    public class InteropMessagingTests
    {
        /// <summary>
        /// International code 33 drives every local and international conversion asserted below;
        /// for example, "+33612345678" is shown locally as "06 12 34 56 78".
        /// </summary>
        static readonly PhoneNumberFormatter Numbers = new PhoneNumberFormatter { InternationalCode = "33" };

        /// <summary>
        /// The property is static and is set through reflection, so the swap lasts for the whole
        /// run and also reaches any other test in the same process.
        /// </summary>
        static InteropMessagingTests()
        {
            // The phone number helper that the helpers factory gives SmsNumber and PhoneContact.
            typeof(SmsNumber).GetProperty("PhoneNumberHelper").SetValue(null, Numbers, null);
        }

        /// <summary>
        /// Encoding needs a service centre number; without one, SplitMessage throws, as
        /// SendingWithoutServiceCentreIsRefused shows.
        /// </summary>
        static MessageSplitter NewSplitter()
        {
            var splitter = new MessageSplitter();
            splitter.SetServiceCenter(new SmsNumber { Number = "+33609001390" });
            return splitter;
        }

        /// <summary>
        /// Every outgoing test message goes to the same recipient, so only the text changes between
        /// PDUs.
        /// </summary>
        static Sms NewSms(string text)
        {
            return new Sms { User = new SmsNumber { Number = "+33612345678" }, Message = text };
        }

        [Fact]
        public void ShortGsmMessageIsOneSubmitPduWithPackedSeptets()
        {
            // Five GSM characters fit one part, so there is no user-data header; 5 septets are 35
            // bits, which pack into the 5 bytes at the end.
            var pdus = NewSplitter().SplitMessage(NewSms("hello")).ToList();

            // Centre, SMS-SUBMIT with a relative validity, recipient, GSM alphabet, 5 septets.
            Assert.Equal(new[] { "07913306091093F0" + "1100" + "0B913316325476F8" + "0000AA" + "05" + "E8329BFD06" }, pdus);
        }

        [Fact]
        public void LongUnicodeMessageIsSplitIntoPartsThatFitAndReassembled()
        {
            // 135 UCS-2 characters: 67 fit a part beside the 6-byte header, so 67 + 67 + 1.
            var text = string.Concat(Enumerable.Range(0, 135).Select(i => (char)('\u0410' + i % 32)));
            // The same splitter later decodes the parts, which lets it gather them across
            // DecodeSms calls.
            var splitter = NewSplitter();
            var pdus = splitter.SplitMessage(NewSms(text)).ToList();

            Assert.Equal(3, pdus.Count);
            // Hex offset 42 is the user-data length: 16 characters of service-centre address, 2
            // each for the first octet and message reference, 16 for the recipient, then 2 each
            // for protocol id, coding scheme and validity. A full part is 6 header bytes plus 67 ×
            // 2 = 134 text bytes, 140 in total; the last part holds 1 character, 6 + 2 = 8.
            var lengths = pdus.Select(p => Convert.ToInt32(p.Substring(42, 2), 16)).ToList();
            Assert.Equal(new[] { 140, 140, 8 }, lengths);
            var headers = pdus.Select(p => p.Substring(44, 12)).ToList();
            // The 6-byte header is 05 00 03, a reference byte shared by all parts, the part count
            // 03 and the sequence number; the reference is read from the first part because its
            // value is not fixed.
            Assert.All(headers, h => Assert.StartsWith("050003" + headers[0].Substring(6, 2) + "03", h));
            Assert.Equal(new[] { "01", "02", "03" }, headers.Select(h => h.Substring(10)));
            // First octet 51, rather than the single-part 11, marks that the user data begins with
            // a header.
            Assert.All(pdus, p => Assert.Equal("51", p.Substring(16, 2)));

            Sms received = null;
            // The parts arrive in reverse, so reassembly must order them by sequence number, not
            // by arrival; received keeps only the last result, which must be the whole message.
            foreach (var pdu in pdus.AsEnumerable().Reverse())
            {
                received = splitter.DecodeSms(pdu);
            }
            Assert.False(received.IsIncomplete);
            Assert.Equal(text, received.Message);
            Assert.Equal(SmsEncoding.Ucs2, received.CodingScheme);
        }

        [Fact]
        public void GsmLengthsCountExtensionCharactersTwiceAndKeepThemInOnePart()
        {
            var splitter = new MessageSplitter();
            // The euro sign is a GSM extension character worth two septets, so 80 of them fill
            // exactly the 160 septets of a single part.
            var single = splitter.MeasureSmsLength(new string('\u20ac', 80));
            Assert.Equal(SmsEncoding.Default, single.Encoding);
            Assert.Equal(160, single.MaxBytesCount);
            Assert.Equal(1, single.PartCount);

            // One septet more needs a concatenation header of 7 septets in each part.
            var split = splitter.MeasureSmsLength(new string('a', 161));
            // 153 is 160 minus the 7 septets that the 6-byte header takes once padded to a septet
            // boundary (48 bits round up to 49); 161 septets then need two parts.
            Assert.Equal(153, split.MaxBytesCount);
            Assert.Equal(2, split.PartCount);
            // 152 plain septets plus "{", another two-septet extension character, would make 154,
            // more than 153, so the brace moves whole to the second part rather than being split
            // across the boundary.
            var segments = SmsSegmenter.SplitMessage(new string('a', 152) + "{b", split).ToList();
            Assert.Equal(new[] { new string('a', 152), "{b" }, segments);

            // Characters outside the GSM alphabet switch the encoding to UCS-2, with 140 bytes for
            // a single part.
            var unicode = splitter.MeasureSmsLength("\u043f\u0440\u0438\u0432\u0435\u0442");
            Assert.Equal(SmsEncoding.Ucs2, unicode.Encoding);
            Assert.Equal(140, unicode.MaxBytesCount);
        }

        [Fact]
        public void DeliverPduIsDecoded()
        {
            // A received SMS-DELIVER; the sender and centre numbers come back as digits without a
            // leading plus sign.
            var sms = new MessageSplitter().DecodeSms("07911326040000F0040B911346610089F60000208062917314080CC8F71D14969741F977FD07");

            Assert.Equal("How are you?", sms.Message);
            Assert.Equal("31641600986", sms.User.Number);
            Assert.Equal("31624000000", sms.Center.Number);
            // A PDU with no concatenation header is complete on its own.
            Assert.False(sms.IsIncomplete);

            // Sent 5 hours west of Greenwich: 20 quarters, the sign in the zone's tens digit.
            sms = new MessageSplitter().DecodeSms("07911326040000F0040B911346610089F600002080629173140A0CC8F71D14969741F977FD07");
            Assert.Equal(TimeSpan.FromHours(-5), sms.DateTimeOffSet.Offset.TimeSpan);
            // A submitted message with no validity period: its user data follows the coding scheme.
            Assert.Equal("hello", new MessageSplitter().DecodeSms("07913306091093F00100" + "0B913316325476F80000" + "05E8329BFD06").Message);
        }

        [Fact]
        public void SendingWithoutServiceCentreIsRefused()
        {
            // ToList enumerates the result, so the exception is raised inside the Throws delegate
            // even if SplitMessage produces its parts lazily.
            Assert.Throws<DORLATO.Dashboard.Core.Exceptions.SimMessageUnsentException>(() => new MessageSplitter().SplitMessage(NewSms("hi")).ToList());
        }

        [Fact]
        public void SerialReaderAnswersFromWhatTheDeviceSentBeforeAskingIt()
        {
            var device = new FakeSerialDevice();
            var reader = NewReader(device);
            // OnDataReceived is private, and the fake device's DataReceived event ignores
            // subscribers, so the handler is invoked by reflection with the device as sender.
            var onData = typeof(SerialResponseReader).GetMethod("OnDataReceived", BindingFlags.NonPublic | BindingFlags.Instance);

            device.Pending = "+CSQ: 20,99\r\nOK\r\nRING";
            // The handler reads the device's pending text into the reader's buffer.
            onData.Invoke(reader, new object[] { device, null });
            // The buffer already holds "OK\r\n", so Write returns the text before it and never
            // reaches the device, as the empty Written list confirms.
            Assert.Equal("+CSQ: 20,99\r\n", reader.Write("OK\r\n"));
            Assert.Empty(device.Written);
            // Text after the matched answer stays buffered and comes out on the next ReadResponse.
            Assert.Equal("RING", reader.ReadResponse());

            // Not buffered: the text is written, and the buffer is returned before the answer.
            device.Pending = "+CREG: 0,1\r\n";
            onData.Invoke(reader, new object[] { device, null });
            // Nothing in the buffer matches "AT\r", so the command goes to the device, and the
            // result is the whole buffer followed by the fake device's fixed "\r\nOK\r\n".
            Assert.Equal("+CREG: 0,1\r\n\r\nOK\r\n", reader.Write("AT\r"));
            Assert.Equal(new[] { "AT\r" }, device.Written);
            // Write emptied the buffer, so nothing is left to read.
            Assert.Equal(string.Empty, reader.ReadResponse());

            // A failing read in the data event is only traced.
            device.Pending = null;
            // A null Pending makes the fake throw IOException; if the handler let it escape,
            // Invoke would throw TargetInvocationException and fail the test.
            onData.Invoke(reader, new object[] { device, null });
            Assert.Equal(string.Empty, reader.ReadResponse());
        }

        [Fact]
        public void PhoneNumbersAreFormattedLocallyOrInternationally()
        {
            // Numbers under code 33 are shown locally with a leading 0 and pairs of digits; other
            // countries keep a plus prefix, and "00" is rewritten to "+".
            Assert.Equal("06 12 34 56 78", Numbers.FormatNumber("+33612345678"));
            Assert.Equal("+4412345678", Numbers.FormatNumber("004412345678"));
            // Grouping depends on length: seven digits split 3 + 4, and five digits split 2 + 3.
            Assert.Equal("123 4567", Numbers.FormatLocal("1234567"));
            Assert.Equal("12 345", Numbers.FormatNumber("12345"));
            // The spaces and the "#31#" sequence are dropped, and the leading 0 becomes 33, with
            // no plus sign in the result.
            Assert.Equal("33612345678", Numbers.ToInternationalNumber("06 12#31#34 56 78"));
            // Only the 0033 prefix is turned back into 0; a foreign "+44" number is left as it is.
            Assert.Equal("0612345678", Numbers.ToLocalNumber("0033612345678"));
            Assert.Equal("+4433", Numbers.ToLocalNumber("+4433"));
        }

        [Fact]
        public void ContactsAreWrittenAsVCards()
        {
            var contacts = new[] { new PhoneContact { Name = "Alice", Number = "+33612345678" }, new PhoneContact { Name = "Zo\u00e9", Number = "112" } };
            // Splitting on both line endings and dropping empty entries makes the count
            // independent of how the serializer ends lines and cards.
            var lines = new VCardSerializer().Serialize(contacts).Split(new[] { "\r\n", "\n" }, StringSplitOptions.RemoveEmptyEntries);

            // Six lines per card: BEGIN, VERSION, N, TEL, REV and END.
            Assert.Equal(12, lines.Length);
            Assert.Equal(new[] { "BEGIN:VCARD", "VERSION:2.1", "N:Alice", "TEL;CELL:06 12 34 56 78" }, lines.Take(4));
            // REV carries a revision time, so only its prefix is fixed.
            Assert.StartsWith("REV:", lines[4]);
            Assert.Equal("END:VCARD", lines[5]);
            // A name with a non-ASCII letter is written as quoted-printable UTF-8, while plain
            // "Alice" keeps the bare N: form.
            Assert.StartsWith("N;CHARSET=utf-8;ENCODING=QUOTED-PRINTABLE:Zo", lines[8]);
            // The short number 112 is written unformatted, while the mobile number above is
            // written in its local form.
            Assert.Equal("TEL;CELL:112", lines[9]);
        }

        /// <summary>
        /// Default namespace of the profile XML; the assertions match elements in this namespace,
        /// not by local name alone.
        /// </summary>
        const string WlanNs = "http://www.microsoft.com/networking/WLAN/profile/v1";

        [Fact]
        public void WifiProfileIsWrittenAsWindowsProfileXmlAndReadBack()
        {
            var profile = new DORLATO.Dashboard.Core.BusinessEntities.WifiProfile
            {
                Ssid = "Home",
                NetworkType = NetworkType.Infrastructure,
                AuthAlgorithm = WifiAuthenticationAlgorithm.WPA2_PSK,
                CipherAlgorithm = WifiCipherAlgorithm.AES,
            };
            string name;
            // With true, as passed here, the profile comes out with connectionMode "auto"; name
            // receives the profile name, taken here from the SSID.
            var xml = WifiProfileMapper.ToWlanProfileXml(profile, "secret123", true, out name);

            Assert.Equal("Home", name);
            XNamespace ns = WlanNs;
            var root = XDocument.Parse(xml).Root;
            Assert.Equal(ns + "WLANProfile", root.Name);
            // Child order is asserted as well as presence, so a change in the order of the
            // serialized classes shows up here.
            Assert.Equal(new[] { "name", "SSIDConfig", "connectionType", "connectionMode", "MSM" }, root.Elements().Select(e => e.Name.LocalName));
            Assert.Equal("ESS", (string)root.Element(ns + "connectionType"));
            Assert.Equal("auto", (string)root.Element(ns + "connectionMode"));
            var security = root.Element(ns + "MSM").Element(ns + "security");
            Assert.Equal("WPA2PSK", (string)security.Element(ns + "authEncryption").Element(ns + "authentication"));
            Assert.Equal("AES", (string)security.Element(ns + "authEncryption").Element(ns + "encryption"));
            // The shared key is written as a passphrase with protected set to false, so the key
            // text appears as given.
            Assert.Equal(new[] { "passPhrase", "false", "secret123" }, security.Element(ns + "sharedKey").Elements().Select(e => e.Value));

            var guid = Guid.NewGuid();
            // The interface GUID is not in the XML; ToWifiProfile takes it from the
            // WlanInterfaceInfo passed alongside.
            var back = WifiProfileMapper.ToWifiProfile(new WlanInterfaceInfo { InterfaceGuid = guid }, XmlSerializerHelper.Deserialize<WLANProfile>(xml));
            Assert.Equal("Home", back.Ssid);
            Assert.Equal(guid, back.InterfaceGuid);
            Assert.Equal(WifiCipherAlgorithm.AES, back.CipherAlgorithm);
            Assert.Equal(WifiAuthenticationAlgorithm.WPA2_PSK, back.AuthAlgorithm);
            Assert.True(back.IsAutoConnect.Value);
        }

        [Fact]
        public void ProfileAsWindowsWritesItIsRead()
        {
            // A profile in the shape Windows exports, with an ad hoc network, manual connection
            // and protected WEP key material.
            var xml = "<?xml version=\"1.0\"?><WLANProfile xmlns=\"" + WlanNs + "\"><name>Cafe</name>"
                + "<SSIDConfig><SSID><hex>43616665</hex><name>Cafe</name></SSID><nonBroadcast>false</nonBroadcast></SSIDConfig>"
                + "<connectionType>IBSS</connectionType><connectionMode>manual</connectionMode><autoSwitch>false</autoSwitch>"
                + "<MSM><security><authEncryption><authentication>open</authentication><encryption>WEP</encryption><useOneX>false</useOneX></authEncryption>"
                + "<sharedKey><keyType>networkKey</keyType><protected>true</protected><keyMaterial>01000000D08C</keyMaterial></sharedKey><keyIndex>0</keyIndex></security></MSM></WLANProfile>";

            var profile = WifiProfileMapper.ToWifiProfile(new WlanInterfaceInfo(), XmlSerializerHelper.Deserialize<WLANProfile>(xml));

            Assert.Equal("Cafe", profile.ProfileName);
            // connectionType IBSS maps to AdHoc, and manual connection mode maps to IsAutoConnect
            // false.
            Assert.Equal(NetworkType.AdHoc, profile.NetworkType);
            Assert.False(profile.IsAutoConnect.Value);
            Assert.Equal(WifiAuthenticationAlgorithm.Open, profile.AuthAlgorithm);
            Assert.Equal(WifiCipherAlgorithm.WEP, profile.CipherAlgorithm);
        }

        /// <summary>
        /// Struct members of the answer are matched to properties by their XML names, so XmlElement
        /// maps member "msisdn" onto Number, while Count and Since match their own names.
        /// </summary>
        public class Msisdn
        {
            [XmlElement("msisdn")]
            public string Number { get; set; }

            public int Count { get; set; }

            public DateTime Since { get; set; }
        }

        [Fact]
        public void XmlRpcCallIsPostedAndItsStructAnswerRead()
        {
            string body = null;
            // The answer uses i4 for the integer and the compact ISO 8601 form for the date, and
            // DoRpc must read both into Msisdn.
            var answer = "<?xml version=\"1.0\"?><methodResponse><params><param><value><struct>"
                + "<member><name>msisdn</name><value><string>33612345678</string></value></member>"
                + "<member><name>Count</name><value><i4>3</i4></value></member>"
                + "<member><name>Since</name><value><dateTime.iso8601>20240102T03:04:05</dateTime.iso8601></value></member>"
                + "</struct></value></param></params></methodResponse>";
            // The callback stores the raw request body so the posted XML can be checked after the
            // call.
            using (var server = new RpcServer(answer, b => body = b))
            {
                // Four parameter types (string, int, bool and DateTime) are each encoded with
                // their own XML-RPC tag, as asserted below.
                var result = XmlRpcHelper.DoRpc<Msisdn>(server.NewRequest(), "get_msisdn", "208011234567890", 5, true, new DateTime(2024, 1, 2, 3, 4, 5));

                Assert.Equal("33612345678", result.Number);
                Assert.Equal(3, result.Count);
                Assert.Equal(new DateTime(2024, 1, 2, 3, 4, 5), result.Since);
            }
            // Read after the server is disposed; Dispose joins the listener thread, and the
            // callback ran before the answer was written in any case.
            var call = XDocument.Parse(body).Root;
            Assert.Equal("get_msisdn", (string)call.Element("methodName"));
            // The bool goes out as 1, and the date goes out in the same compact form as the
            // answer, without separators.
            Assert.Equal(new[] { "string:208011234567890", "int:5", "boolean:1", "dateTime.iso8601:20240102T03:04:05" },
                call.Descendants("value").Select(v => v.Elements().Single()).Select(e => e.Name.LocalName + ":" + e.Value));
        }

        [Fact]
        public void XmlRpcFaultAndUnreachableServerRaiseXmlRpcException()
        {
            // An XML-RPC fault: a struct with faultCode and faultString in place of params.
            var fault = "<?xml version=\"1.0\"?><methodResponse><fault><value><struct>"
                + "<member><name>faultCode</name><value><int>4</int></value></member>"
                + "<member><name>faultString</name><value><string>Unknown IMSI</string></value></member>"
                + "</struct></value></fault></methodResponse>";
            using (var server = new RpcServer(fault, b => { }))
            {
                var e = Assert.Throws<XmlRpcException>(() => XmlRpcHelper.DoRpc<string>(server.NewRequest(), "get_msisdn"));
                // The fault string reaches the exception message.
                Assert.Contains("Unknown IMSI", e.Message);
            }

            // FreePort returns a port that was just released, so nothing listens there and the
            // POST cannot connect.
            var request = WebRequest.Create("http://127.0.0.1:" + RpcServer.FreePort() + "/");
            request.Method = "POST";
            var failure = Assert.Throws<XmlRpcException>(() => XmlRpcHelper.DoRpc<string>(request, "get_msisdn"));
            // The connection failure is wrapped rather than thrown as is, so callers catch one
            // exception type.
            Assert.NotNull(failure.InnerException);
        }

        /// <summary>
        /// The shared helpers factory is swapped for the Answering proxy only while the reader is
        /// constructed, and finally restores it even if construction throws, so other tests keep
        /// the real factory.
        /// </summary>
        static SerialResponseReader NewReader(FakeSerialDevice device)
        {
            var helpers = Factory.Instance.Helpers;
            Factory.Instance.Helpers = (IHelpersFactory)new Answering(typeof(IHelpersFactory)).GetTransparentProxy();
            try
            {
                var reader = new SerialResponseReader();
                // The fake device is placed in the private serialDevice field by reflection, with
                // no port opened.
                typeof(SerialResponseReader).GetField("serialDevice", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(reader, device);
                return reader;
            }
            finally
            {
                Factory.Instance.Helpers = helpers;
            }
        }

        /// <summary>
        /// A helpers factory whose lock helper runs each call under one lock.
        /// </summary>
        class Answering : RealProxy
        {
            /// <summary>
            /// One lock per proxy instance; each CreateLockHelper call returns a new proxy, and so
            /// a new lock.
            /// </summary>
            readonly object gate = new object();

            public Answering(Type type) : base(type)
            {
            }

            /// <summary>
            /// Answers every call made on the transparent proxy by method name alone, whatever
            /// interface declared it.
            /// </summary>
            public override IMessage Invoke(IMessage msg)
            {
                var call = (IMethodCallMessage)msg;
                object result = null;
                if (call.MethodName == "CreateLockHelper")
                {
                    // The lock helper is itself an Answering proxy, so its RunLocked calls come
                    // back through this same method.
                    result = new Answering(typeof(ILockHelper)).GetTransparentProxy();
                }
                else if (call.MethodName.StartsWith("RunLocked"))
                {
                    lock (gate)
                    {
                        // The delegate to run is taken from the last argument, whatever the
                        // overload, and its return value becomes the call's result.
                        result = ((Delegate)call.Args.Last()).DynamicInvoke();
                    }
                }
                // Any other method returns null with no out arguments.
                return new ReturnMessage(result, null, 0, call.LogicalCallContext, call);
            }
        }

        class FakeSerialDevice : ISerialDevice
        {
            /// <summary>
            /// Text that the next ReadResponse hands out, after which it is emptied; null makes
            /// ReadResponse throw, simulating a failed port read.
            /// </summary>
            public string Pending = string.Empty;
            /// <summary>
            /// Every command passed to Send or Write, in order; the serial test uses it to tell
            /// whether the reader contacted the device.
            /// </summary>
            public readonly List<string> Written = new List<string>();

            public string PortName { get; set; }
            public string NewLine { get { return "\r"; } }
            public int BaudRate { get; set; }
            public int ReadTimeout { get; set; }
            public bool IsOpen { get { return true; } }
            /// <summary>
            /// Subscriptions are discarded, because the test calls the reader's handler directly.
            /// </summary>
            public event System.IO.Ports.SerialDataReceivedEventHandler DataReceived { add { } remove { } }
            public event EventHandler Disposed { add { } remove { } }
            public void Open() { }
            public void Close() { }
            public void Dispose() { }
            public void Send(string data) { Written.Add(data); }
            /// <summary>
            /// Goes through Write, so it also records the newline as a command and returns the
            /// fixed OK answer.
            /// </summary>
            public string ReadUntilTerminator() { return Write(NewLine); }

            public string ReadResponse()
            {
                if (Pending == null)
                {
                    throw new IOException("port gone");
                }
                var data = Pending;
                Pending = string.Empty;
                return data;
            }

            public string Write(string command)
            {
                Written.Add(command);
                // Every command gets the same answer, whatever its text.
                return "\r\nOK\r\n";
            }
        }

        /// <summary>
        /// An XML-RPC responder on 127.0.0.1 that answers every POST with the given text.
        /// </summary>
        class RpcServer : IDisposable
        {
            readonly HttpListener listener = new HttpListener();
            readonly Thread thread;
            readonly string prefix;

            /// <summary>
            /// Listening starts before the constructor returns, so a request made right after
            /// construction finds the prefix registered.
            /// </summary>
            public RpcServer(string answer, Action<string> onRequest)
            {
                prefix = "http://127.0.0.1:" + FreePort() + "/";
                listener.Prefixes.Add(prefix);
                listener.Start();
                // Serves exactly one request, after which the thread ends; a second POST to this
                // server would get no answer.
                thread = new Thread(() =>
                {
                    // Closing the listener while GetContext waits throws one of the two caught
                    // exceptions, which ends the thread quietly.
                    try
                    {
                        var context = listener.GetContext();
                        using (var reader = new StreamReader(context.Request.InputStream, Encoding.UTF8))
                        {
                            // The whole request body is read and handed to onRequest before the
                            // answer is written.
                            onRequest(reader.ReadToEnd());
                        }
                        var bytes = Encoding.UTF8.GetBytes(answer);
                        context.Response.ContentType = "text/xml";
                        // Content length is set from the UTF-8 byte count, not the string length.
                        context.Response.ContentLength64 = bytes.Length;
                        context.Response.OutputStream.Write(bytes, 0, bytes.Length);
                        context.Response.Close();
                    }
                    catch (HttpListenerException)
                    {
                    }
                    catch (ObjectDisposedException)
                    {
                    }
                });
                // Background, so a thread still waiting cannot keep the test process alive.
                thread.IsBackground = true;
                thread.Start();
            }

            /// <summary>
            /// Binding to port 0 lets the system pick an unused loopback port, which is read back
            /// and then released for the caller.
            /// </summary>
            public static int FreePort()
            {
                var probe = new TcpListener(IPAddress.Loopback, 0);
                probe.Start();
                var port = ((IPEndPoint)probe.LocalEndpoint).Port;
                probe.Stop();
                return port;
            }

            public WebRequest NewRequest()
            {
                var request = WebRequest.Create(prefix);
                request.Method = "POST";
                request.ContentType = "text/xml";
                // A 10-second timeout makes a missing answer fail the test instead of hanging it.
                request.Timeout = 10000;
                return request;
            }

            public void Dispose()
            {
                // Waits up to 10 s for the single request to be served; if none came, closing the
                // listener then ends GetContext.
                thread.Join(10000);
                listener.Close();
            }
        }
    }
}
