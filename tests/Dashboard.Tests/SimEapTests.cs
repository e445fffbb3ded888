/*
 * Runs the EAP-SIM authenticator end to end and checks the pieces it is built from. EapFrame
 * builds and parses RADIUS-format frames, and PayloadCodec checks reply signatures and reads
 * AT+CSIM answers. Exchange starts a one-connection TCP responder whose replies are built by Reply
 * and signed with Secret. The constructor and Exchange change SimEap settings through Set, which
 * remembers each first value so Dispose can restore it after every test. FakeSim records each APDU
 * it receives and answers from a fixed table, so a test can compare the full command sequence.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using DORLATO.Dashboard.Core.Common;
using DORLATO.Dashboard.Core.Interfaces;
using DORLATO.DashBoard.Core.BusinessEntities;
using DORLATO.SimEap.AuthLibrary;
using Xunit;
using Settings = DORLATO.SimEap.AuthLibrary.Properties.Settings;

namespace Dashboard.Tests
{
    /// <summary>
    /// EAP-SIM hotspot authentication: RADIUS-format frames over TCP to a responder started here on
    /// 127.0.0.1, and a SIM that answers AT+CSIM commands in memory.
    /// </summary>
    public class SimEapTests : IDisposable
    {
        /// <summary>
        /// Secret is used by the responder's signatures and, through the SharedSecret setting, by
        /// the authenticator's checks; the two must match for replies to be accepted.
        /// </summary>
        const string Secret = "shared";
        /// <summary>
        /// FakeSim returns this to GET RESPONSE, and it is expected as the EAP payload of the first
        /// request.
        /// </summary>
        static readonly byte[] Identity = new byte[] { 0x02, 0x00, 0x00, 0x15, 0x01 }.Concat(Encoding.ASCII.GetBytes("1208011234567890")).ToArray();
        /// <summary>
        /// SimChallenge is what the responder sends in its first reply; SimAnswer is what FakeSim
        /// returns when that challenge is relayed to it.
        /// </summary>
        static readonly byte[] SimChallenge = { 0x01, 0x07, 0x00, 0x08, 0x12, 0x0B, 0x00, 0x00 };
        static readonly byte[] SimAnswer = { 0x02, 0x07, 0x00, 0x08, 0x12, 0x0B, 0x00, 0x00 };
        /// <summary>
        /// Holds the original values of settings changed during a test, keyed by setting name.
        /// </summary>
        readonly Dictionary<string, object> savedSettings = new Dictionary<string, object>();

        /// <summary>
        /// xUnit builds a new instance for each test, so every test starts with these values and
        /// Dispose puts back the originals.
        /// </summary>
        public SimEapTests()
        {
            Set("SharedSecret", Secret);
            Set("SimApplicationId", "A0000000090001");
        }

        public void Dispose()
        {
            foreach (var saved in savedSettings)
            {
                Settings.Default[saved.Key] = saved.Value;
            }
        }

        [Fact]
        public void FrameCarriesItsAttributesAndMessageAuthenticator()
        {
            var frame = new EapFrame();
            frame.SetCode(1);
            frame.SetIdentifier(9);
            frame.SetAuthenticator(Enumerable.Range(1, 16).Select(i => (byte)i).ToArray());
            frame.GetAttributes()[79] = new byte[] { 1, 2, 3 };
            frame.GetAttributes()[26] = new byte[] { 0, 0, 0, 1, 1, 4, 0x41, 0x42 };
            byte[] bytes = frame.ToBytes();

            // The frame is a 20-byte header, then attribute 79 (2 + 3 bytes), attribute 26 (2 +
            // 8), and the 18-byte Message-Authenticator that ToBytes adds.
            Assert.Equal(20 + 5 + 10 + 18, bytes.Length);
            // Bytes 2 and 3 hold the total length, high byte first; 53 fits in the low byte.
            Assert.Equal(new byte[] { 0, (byte)bytes.Length }, bytes.Skip(2).Take(2));
            var parsed = new EapFrame(bytes);
            Assert.Equal(9, parsed.GetIdentifier());
            Assert.Equal(new byte[] { 1, 2, 3 }, parsed.GetAttributes()[79]);
            // The vendor attribute is a four-byte vendor id followed by sub-attribute 1, whose
            // length of 4 counts its own two header bytes, leaving AB.
            Assert.Equal("AB", Encoding.ASCII.GetString(parsed.GetVendorAttributes()[1]));
            byte[] zeroed = (byte[])bytes.Clone();
            // Message-Authenticator is the last 16 bytes; its HMAC-MD5 is taken over the frame
            // with that field zeroed.
            Array.Clear(zeroed, bytes.Length - 16, 16);
            Assert.Equal(new HMACMD5(Encoding.UTF8.GetBytes(Secret)).ComputeHash(zeroed), parsed.GetAttributes()[80]);

            // A declared length that differs from the size leaves the frame empty; an attribute
            // running past the end is refused.
            Assert.Null(new EapFrame(bytes.Take(bytes.Length - 1).ToArray()).GetAuthenticator());
            // Offset 21 is the length byte of the first attribute after the header; 200 points
            // past the end of the frame.
            bytes[21] = 200;
            Assert.Throws<EapException>(() => new EapFrame(bytes));
        }

        [Fact]
        public void ReplyMustBeSignedForItsRequest()
        {
            // Two calls give different 16-byte results, so each serves as a fresh request
            // authenticator.
            byte[] requestAuthenticator = PayloadCodec.ConvertToStandardOrder(Identity);
            Assert.Equal(16, requestAuthenticator.Length);
            Assert.NotEqual(requestAuthenticator, PayloadCodec.ConvertToStandardOrder(Identity));

            byte[] reply = Reply(2, 5, requestAuthenticator, Tuple.Create((byte)1, new byte[] { 0x41 }));
            byte[] secret = Encoding.UTF8.GetBytes(Secret);
            // A reply is accepted only with the same secret and the request authenticator it was
            // signed for.
            Assert.True(PayloadCodec.IsAuthentic(reply, requestAuthenticator, secret));
            Assert.False(PayloadCodec.IsAuthentic(reply, requestAuthenticator, Encoding.UTF8.GetBytes("other")));
            Assert.False(PayloadCodec.IsAuthentic(reply, PayloadCodec.ConvertToStandardOrder(Identity), secret));

            // A reply whose response authenticator is right but whose Message-Authenticator is
            // altered, or absent, is refused.
            reply[reply.Length - 1] ^= 1;
            Array.Copy(ResponseAuthenticator(reply, requestAuthenticator), 0, reply, 4, 16);
            Assert.False(PayloadCodec.IsAuthentic(reply, requestAuthenticator, secret));
            // Drops the trailing 18-byte Message-Authenticator, rewrites the one-byte length (the
            // frame is under 256 bytes) and re-signs.
            byte[] unsigned = reply.Take(reply.Length - 18).ToArray();
            unsigned[3] = (byte)unsigned.Length;
            Array.Copy(ResponseAuthenticator(unsigned, requestAuthenticator), 0, unsigned, 4, 16);
            Assert.False(PayloadCodec.IsAuthentic(unsigned, requestAuthenticator, secret));
        }

        [Fact]
        public void CardResponseLengthMustMatchItsData()
        {
            // A response is accepted only when the declared count equals the number of hex
            // characters: 6 with 019000 gives 01 90 00, while 8 with the same data gives null.
            Assert.Equal(new byte[] { 0x01, 0x90, 0x00 }, PayloadCodec.ParseCardResponse("\r\n+CSIM: 6,\"019000\"\r\nOK"));
            Assert.Null(PayloadCodec.ParseCardResponse("+CSIM: 8,\"019000\""));
            Assert.Null(PayloadCodec.ParseCardResponse("ERROR"));
        }

        [Fact]
        public void SimAnswersTheServerUntilItAccepts()
        {
            var sim = new FakeSim();
            var requests = new List<EapFrame>();
            // Round 0 answers with code 11, carrying SimChallenge under attribute 24. Round 1
            // accepts with code 2, a user name, and a vendor attribute whose sub-attribute 1 has
            // length 12: two header bytes plus its 10 characters.
            var info = Exchange(sim, requests, (request, round) => round == 0
                ? Reply(11, request.GetIdentifier(), request.GetAuthenticator(), Tuple.Create((byte)24, SimChallenge))
                : Reply(2, request.GetIdentifier(), request.GetAuthenticator(), Tuple.Create((byte)1, Encoding.ASCII.GetBytes("0612345678@hotspot")),
                    Tuple.Create((byte)26, new byte[] { 0, 0, 0x30, 0x39, 1, 12 }.Concat(Encoding.ASCII.GetBytes("2030-01-01")).ToArray())));

            Assert.Equal(AuthenticationMode.EapSim, info.Mode);
            // The user name and the vendor value are joined into one display string.
            Assert.Equal("0612345678@hotspot | Validity date max :2030-01-01", info.UserName);
            // Attribute 79 of each request is the EAP payload: first the identity from the SIM,
            // then the SIM's answer to the challenge.
            Assert.Equal(new[] { Identity, SimAnswer }, requests.Select(r => r.GetAttributes()[79]));
            // The MAC address from AuthenticationParams travels as attribute 31.
            Assert.Equal("00-11-22-33-44-55", Encoding.ASCII.GetString(requests[0].GetAttributes()[31]));
            Assert.NotEqual(requests[0].GetIdentifier(), requests[1].GetIdentifier());
            // Channel 1 opened, application selected, identity fetched by GET RESPONSE, server's
            // request relayed, channel closed.
            Assert.Equal(new[] { "0070000001", "01A4040C07A0000000090001", "818800800501000005" + "01", "01C0000015",
                "8188008008" + BitConverter.ToString(SimChallenge).Replace("-", ""), "0070800100" }, sim.Commands);
        }

        [Fact]
        public void ReplyMessageInRejectStopsFurtherAttempts()
        {
            var sim = new FakeSim();
            // Code 3 carrying attribute 18 ends the exchange in the first round.
            var error = Assert.Throws<EapException>(() => Exchange(sim, new List<EapFrame>(), (request, round) =>
                Reply(3, request.GetIdentifier(), request.GetAuthenticator(), Tuple.Create((byte)18, Encoding.ASCII.GetBytes("in use")))));

            Assert.Equal(EapErrorType.SimAlreadyUsedByOthers, error.ErrorType);
            Assert.True(error.NoMoreAttempt);
            // Even on a reject, the logical channel is closed last.
            Assert.Equal("0070800100", sim.Commands.Last());
        }

        void Set(string name, object value)
        {
            // Only the first value seen is kept, so a setting changed twice is restored to its
            // value from before the test.
            if (!savedSettings.ContainsKey(name))
            {
                savedSettings[name] = Settings.Default[name];
            }
            Settings.Default[name] = value;
        }

        /// <summary>Runs the EAP authenticator against a responder that answers each request with answer(request, round).</summary>
        AuthenticationInfo Exchange(FakeSim sim, List<EapFrame> requests, Func<EapFrame, int, byte[]> answer)
        {
            // Port 0 lets the OS choose; the authenticator is pointed at that port through
            // ServerHost and ServerPort.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            Set("ServerHost", "127.0.0.1");
            Set("ServerPort", ((IPEndPoint)listener.LocalEndpoint).Port);
            // Serves one connection on a background task, reading one request and writing one
            // reply per round until Read returns less than a full header.
            var server = Task.Run(() =>
            {
                using (var client = listener.AcceptTcpClient())
                {
                    var stream = client.GetStream();
                    var header = new byte[4];
                    for (int round = 0; stream.Read(header, 0, 4) == 4; round++)
                    {
                        // The frame length comes from header bytes 2 and 3, high byte first, and
                        // includes the four header bytes already read.
                        var frame = new byte[header[2] * 256 + header[3]];
                        header.CopyTo(frame, 0);
                        // Read may return fewer bytes than asked, so it loops until the whole
                        // frame is in.
                        for (int read = 4; read < frame.Length;)
                        {
                            read += stream.Read(frame, read, frame.Length - read);
                        }
                        var request = new EapFrame(frame);
                        requests.Add(request);
                        // round starts at 0 and rises with each request on the connection, letting
                        // answer script a multi-step exchange.
                        byte[] reply = answer(request, round);
                        stream.Write(reply, 0, reply.Length);
                    }
                }
            });
            try
            {
                // Every AT+CSIM command the authenticator sends goes to FakeSim's table.
                var authenticator = new EapEnabledAuthenticator { CommandsProxy = sim };
                return authenticator.AuthenticateWith(new AuthenticationParams { Imsi = "208011234567890", MacAddress = "00-11-22-33-44-55" });
            }
            finally
            {
                // Stopping the listener and bounding the wait to 5 seconds keep a stuck responder
                // from holding the test.
                listener.Stop();
                server.Wait(5000);
            }
        }

        /// <summary>A server reply: Message-Authenticator over the reply with the request authenticator in place, then the response authenticator.</summary>
        static byte[] Reply(byte code, byte identifier, byte[] requestAuthenticator, params Tuple<byte, byte[]>[] attributes)
        {
            var frame = new EapFrame();
            frame.SetCode(code);
            frame.SetIdentifier(identifier);
            frame.SetAuthenticator(requestAuthenticator);
            foreach (var attribute in attributes)
            {
                frame.GetAttributes()[attribute.Item1] = attribute.Item2;
            }
            // ToBytes adds the Message-Authenticator while the request authenticator is still in
            // the header; only afterwards is the response authenticator written over bytes 4 to
            // 19.
            byte[] bytes = frame.ToBytes();
            Array.Copy(ResponseAuthenticator(bytes, requestAuthenticator), 0, bytes, 4, 16);
            return bytes;
        }

        static byte[] ResponseAuthenticator(byte[] reply, byte[] requestAuthenticator)
        {
            // Computes MD5 over the reply with the request authenticator in bytes 4 to 19,
            // followed by the secret; the copy leaves reply itself unchanged.
            byte[] data = reply.Concat(Encoding.UTF8.GetBytes(Secret)).ToArray();
            Array.Copy(requestAuthenticator, 0, data, 4, 16);
            return MD5.Create().ComputeHash(data);
        }

        /// <summary>SIM with an EAP application on logical channel 1, reached by AT+CSIM.</summary>
        class FakeSim : ICommandsProxy
        {
            public readonly List<string> Commands = new List<string>();

            public bool CanExecute()
            {
                return true;
            }

            public TResult RunLockedCommandsSet<TResult>(Function<TResult> function)
            {
                return function();
            }

            public string Execute(string command)
            {
                var match = Regex.Match(command, "^AT\\+CSIM=(\\d+),\"([0-9A-F]+)\"$");
                // The declared count must equal the number of hex characters, the same rule
                // ParseCardResponse applies to replies.
                Assert.True(match.Success && int.Parse(match.Groups[1].Value) == match.Groups[2].Length, command);
                string apdu = match.Groups[2].Value;
                Commands.Add(apdu);
                // Opening a channel gives 01, and the first 8188008005 command gives no data, so
                // 6115 is returned. GET RESPONSE gives Identity, the relayed challenge gives
                // SimAnswer, and anything else gives only 9000.
                string data = apdu == "0070000001" ? "01"
                    : apdu.StartsWith("8188008005") ? null
                    : apdu == "01C0000015" ? BitConverter.ToString(Identity).Replace("-", "")
                    : apdu.StartsWith("8188008008") ? BitConverter.ToString(SimAnswer).Replace("-", "")
                    : "";
                string response = data == null ? "6115" : data + "9000";
                // The count is in hex characters of data plus status, for example 6 for 019000.
                return string.Format("+CSIM: {0},\"{1}\"\r\n\r\nOK", response.Length, response);
            }
        }
    }
}
