// Stand-in for the operator's web services (stubs/operatorweb): one small HTTP server on
// 127.0.0.1 that answers, from the state it keeps, the calls of the dashboard: the application
// update check and the download of its files, the remote configuration (with the plug-ins to
// download and the connection switcher's thresholds), the URL decorator, the consumption
// ("InfoConso"), the usage and quality reports (kept as received), the XML-RPC method get_msisdn
// and the connection quality's test pages (test.txt, "OK", and bandwidth.bin, a million bytes).
// Not the operator's servers: no accounts, no billing, no security.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Xml.Linq;

namespace Dashboard.Stubs.OperatorWeb
{
    public sealed class OperatorWebServer : IDisposable
    {
        private readonly HttpListener listener = new HttpListener();
        private readonly object syncRoot = new object();

        /// <summary>The release offered to older clients (null: no update).</summary>
        public Version ReleaseVersion { get; set; }

        /// <summary>The release's file, one of Files.</summary>
        public string ReleaseFile { get; set; }

        /// <summary>Files served under files/, by name.</summary>
        public readonly Dictionary<string, byte[]> Files = new Dictionary<string, byte[]>(StringComparer.OrdinalIgnoreCase);

        /// <summary>Plug-ins named in the remote configuration, by file name (one of Files).</summary>
        public readonly Dictionary<string, Version> Plugins = new Dictionary<string, Version>(StringComparer.OrdinalIgnoreCase);

        /// <summary>URL decorator rules: the query added to the addresses that start with the key.</summary>
        public readonly Dictionary<string, string> Decorations = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

        /// <summary>Data consumed and allowed (MB) by installation id (the request's Id0).</summary>
        public readonly Dictionary<string, double[]> Consumption = new Dictionary<string, double[]>();

        /// <summary>The reports received, as sent.</summary>
        public readonly List<string> Reports = new List<string>();

        /// <summary>The phone number of each line, by the address the line's calls come from.</summary>
        public readonly Dictionary<string, string> Lines = new Dictionary<string, string>();

        /// <summary>The service ids that get_msisdn answers.</summary>
        public readonly HashSet<string> ServiceIds = new HashSet<string>();

        /// <summary>
        /// The connection switcher's quality thresholds (bytes a second) in the remote
        /// configuration: to leave Wi-Fi for 3G under the first, 3G for Wi-Fi over the second
        /// (null: none given).
        /// </summary>
        public double[] SwitchThresholds { get; set; }

        public OperatorWebServer(int port = 0)
        {
            if (port == 0)
            {
                var probe = new TcpListener(IPAddress.Loopback, 0);
                probe.Start();
                port = ((IPEndPoint)probe.LocalEndpoint).Port;
                probe.Stop();
            }

            BaseAddress = "http://127.0.0.1:" + port + "/";
            listener.Prefixes.Add(BaseAddress);
            listener.Start();
            new Thread(Serve) { IsBackground = true }.Start();
        }

        public string BaseAddress { get; private set; }

        public static void Main(string[] args)
        {
            using (var server = new OperatorWebServer(args.Length > 0 ? int.Parse(args[0], CultureInfo.InvariantCulture) : 0))
            {
                Console.WriteLine(server.BaseAddress);
                Console.ReadLine();
            }
        }

        public void Dispose()
        {
            listener.Close();
        }

        private void Serve()
        {
            while (true)
            {
                HttpListenerContext context;
                try
                {
                    context = listener.GetContext();
                }
                catch (Exception)
                {
                    return;
                }

                try
                {
                    Answer(context);
                }
                catch (Exception exception)
                {
                    Send(context, 500, "text/plain", Encoding.UTF8.GetBytes(exception.Message));
                }
            }
        }

        private void Answer(HttpListenerContext context)
        {
            string path = context.Request.Url.AbsolutePath.Trim('/');
            if (path.StartsWith("files/", StringComparison.OrdinalIgnoreCase))
            {
                byte[] file;
                lock (syncRoot)
                {
                    Files.TryGetValue(path.Substring(6), out file);
                }

                Send(context, file == null ? 404 : 200, "application/octet-stream", file ?? new byte[0]);
                return;
            }

            string body = ReadBody(context.Request);
            string answer;
            lock (syncRoot)
            {
                switch (path.ToLowerInvariant())
                {
                    case "update":
                        answer = AnswerUpdate(XDocument.Parse(body));
                        break;
                    case "config":
                        answer = AnswerConfiguration();
                        break;
                    case "urldecorator":
                        answer = AnswerDecoration(XDocument.Parse(body));
                        break;
                    case "infoconso":
                        answer = AnswerConsumption(XDocument.Parse(body));
                        break;
                    case "reportservice":
                        Reports.Add(body);
                        answer = "<Ok />";
                        break;
                    case "xmlrpc":
                        answer = AnswerRpc(XDocument.Parse(body), context.Request.RemoteEndPoint.Address.ToString());
                        break;
                    case "test.txt":
                        answer = "OK";
                        break;
                    case "bandwidth.bin":
                        answer = new string('0', 1000000);
                        break;
                    default:
                        Send(context, 404, "text/plain", new byte[0]);
                        return;
                }
            }

            Send(context, 200, "text/xml; charset=utf-8", Encoding.UTF8.GetBytes(answer));
        }

        /// <summary>
        /// The release's file when the client's version is older than the release, no file otherwise.
        /// </summary>
        private string AnswerUpdate(XDocument request)
        {
            var files = new XElement("Files");
            var environment = request.Descendants("Environment").FirstOrDefault();
            Version client = environment == null || environment.Attribute("ClientVersion") == null ? null : new Version((string)environment.Attribute("ClientVersion"));
            if (ReleaseVersion != null && (client == null || client < ReleaseVersion))
            {
                byte[] content = Files[ReleaseFile];
                files.Add(new XElement("FileUpdateInfo",
                    new XElement("Remote", new XElement("Url", BaseAddress + "files/" + ReleaseFile), new XElement("CheckSum", Sha1(content)), new XElement("Length", content.Length)),
                    new XElement("Local", new XElement("Name", ReleaseFile))));
            }

            return new XElement("ApplicationUpdateInfo", ReleaseVersion == null ? null : new XElement("Version", ReleaseVersion), files).ToString();
        }

        /// <summary>
        /// The plug-ins to download and the address of the consumption service.
        /// </summary>
        private string AnswerConfiguration()
        {
            var plugins = new XElement("Plugins");
            foreach (KeyValuePair<string, Version> plugin in Plugins)
            {
                byte[] content = Files[plugin.Key];
                plugins.Add(new XElement("Info", new XElement("Version", plugin.Value), new XElement("Name", plugin.Key), new XElement("Size", content.Length),
                    new XElement("Url", BaseAddress + "files/" + plugin.Key), new XElement("Hash", Sha1(content))));
            }

            var modules = new XElement("ModularUpdaters", new XElement("Info", new XElement("Name", "Consumption"), new XElement("Url", BaseAddress + "InfoConso")));
            var switcher = SwitchThresholds == null ? null
                : new XElement("SwitcherInfo", SwitchParams("Switch3GToWifi", SwitchThresholds[1]), SwitchParams("SwitchWifiTo3G", SwitchThresholds[0]));
            return new XElement("ConfigurationUpdateInfo", modules, plugins, switcher).ToString();
        }

        /// <summary>
        /// One direction of the switch: its threshold, three proposals at most, the next look
        /// 2 s after no switch, a minute after a proposal refused or accepted.
        /// </summary>
        private static XElement SwitchParams(string name, double threshold)
        {
            return new XElement(name, new XElement("Threshold", Format(threshold)), new XElement("MaximumPopUp", 3),
                new XElement("NoSwitch", "00:00:02"), new XElement("PopUpRejected", "00:01:00"), new XElement("PopUpAccepted", "00:01:00"));
        }

        /// <summary>
        /// The address with the query of the first rule whose prefix it starts with; unchanged when none.
        /// </summary>
        private string AnswerDecoration(XDocument request)
        {
            string url = (string)request.Root.Element("Element") ?? string.Empty;
            foreach (KeyValuePair<string, string> rule in Decorations)
            {
                if (url.StartsWith(rule.Key, StringComparison.OrdinalIgnoreCase))
                {
                    url += (url.Contains("?") ? "&" : "?") + rule.Value;
                    break;
                }
            }

            return new XElement("ExtendedUpdateInfoOfString", new XElement("Element", url)).ToString();
        }

        /// <summary>
        /// The installation's data credit: consumed, total and what remains; unreliable when unknown.
        /// </summary>
        private string AnswerConsumption(XDocument request)
        {
            var user = request.Descendants("User").FirstOrDefault();
            double[] values;
            if (user == null || user.Attribute("Id0") == null || !Consumption.TryGetValue((string)user.Attribute("Id0"), out values))
            {
                return new XElement("UserConsoInfo", new XAttribute("Reliable", false)).ToString();
            }

            XNamespace xsi = "http://www.w3.org/2001/XMLSchema-instance";
            var credit = new XElement("Conso", new XAttribute(xsi + "type", "Volume"),
                new XAttribute("Consumed", Format(values[0])), new XAttribute("Total", Format(values[1])), new XAttribute("Remains", Format(Math.Max(0, values[1] - values[0]))));
            return new XElement("UserConsoInfo", new XAttribute(XNamespace.Xmlns + "xsi", xsi), new XAttribute("Reliable", true), new XElement("Credits", credit)).ToString();
        }

        /// <summary>
        /// get_msisdn: the number of the line the call comes from, for a known service id.
        /// </summary>
        private string AnswerRpc(XDocument request, string caller)
        {
            string method = (string)request.Root.Element("methodName");
            string serviceId = request.Descendants("member").Where(m => (string)m.Element("name") == "service_id").Select(m => (string)m.Element("value").Element("string")).FirstOrDefault();
            string msisdn;
            if (method != "get_msisdn")
            {
                return Fault(1, "Unknown method " + method);
            }

            if (serviceId == null || !ServiceIds.Contains(serviceId))
            {
                return Fault(2, "Unknown service");
            }

            if (!Lines.TryGetValue(caller, out msisdn))
            {
                return Fault(3, "Unknown line");
            }

            var member = new XElement("member", new XElement("name", "msisdn"), new XElement("value", new XElement("string", msisdn)));
            return new XElement("methodResponse", new XElement("params", new XElement("param", new XElement("value", new XElement("struct", member))))).ToString();
        }

        private static string Fault(int code, string text)
        {
            var members = new XElement("struct",
                new XElement("member", new XElement("name", "faultCode"), new XElement("value", new XElement("int", code))),
                new XElement("member", new XElement("name", "faultString"), new XElement("value", new XElement("string", text))));
            return new XElement("methodResponse", new XElement("fault", new XElement("value", members))).ToString();
        }

        private static string ReadBody(HttpListenerRequest request)
        {
            Stream body = request.InputStream;
            if (string.Equals(request.Headers["Content-Encoding"], "gzip", StringComparison.OrdinalIgnoreCase))
            {
                body = new GZipStream(body, CompressionMode.Decompress);
            }

            using (var reader = new StreamReader(body, Encoding.UTF8))
            {
                return reader.ReadToEnd();
            }
        }

        private static void Send(HttpListenerContext context, int status, string type, byte[] data)
        {
            context.Response.StatusCode = status;
            context.Response.ContentType = type;
            context.Response.OutputStream.Write(data, 0, data.Length);
            context.Response.Close();
        }

        private static string Sha1(byte[] content)
        {
            using (SHA1 sha1 = SHA1.Create())
            {
                return BitConverter.ToString(sha1.ComputeHash(content)).Replace("-", string.Empty);
            }
        }

        private static string Format(double value)
        {
            return value.ToString(CultureInfo.InvariantCulture);
        }
    }
}
