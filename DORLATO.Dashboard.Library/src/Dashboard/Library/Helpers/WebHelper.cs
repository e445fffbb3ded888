using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Net;
using System.Reflection;
using System.Text;
using DORLATO.Dashboard.Core.BusinessEntities;
using DORLATO.Dashboard.Core.EventArguments;
using DORLATO.Dashboard.Core.Interfaces;

namespace DORLATO.Dashboard.Library.Helpers
{
    /// <summary>
    /// HTTP GET and POST that give back the answer as text, with the options of the caller:
    /// - FollowRedirections, Timeout (connection and reading), CachePolicy, UserAgent;
    /// - ContentType of the body: TextXml and Update are XML, FormData a form, DataStream bytes;
    ///   DataEncoding encodes a text body and decodes an answer that names no charset (UTF-8 by
    ///   default);
    /// - CompressData sends the body compressed (gzip, Content-Encoding header); compressed
    ///   answers are always accepted;
    /// - AutoProxyForbidden goes without the proxy of the system; RetryWithoutProxy sends the
    ///   request once more without it when it failed through it (not when the server answered
    ///   with an error status).
    /// Navigating listeners see each address first and may cancel the request (the answer is
    /// then null). An error status of the server is thrown as a WebException.
    /// </summary>
    public sealed class WebHelper : IWebHelper
    {
        public WebHelper()
        {
            AssemblyName name = typeof(WebHelper).Assembly.GetName();
            UserAgent = name.Name + "/" + name.Version;
        }

        /// <summary>
        /// The user agent of the requests whose options name none.
        /// </summary>
        public string UserAgent { get; set; }

        public event EventHandler<CancelElementEventArgs<Uri>> Navigating;

        public WebRequest CreateWebRequest(Uri uri)
        {
            WebRequest request = WebRequest.Create(uri);
            var httpRequest = request as HttpWebRequest;
            if (httpRequest != null)
            {
                httpRequest.UserAgent = UserAgent;
                httpRequest.AutomaticDecompression = DecompressionMethods.GZip | DecompressionMethods.Deflate;
            }

            return request;
        }

        public string DownloadData(string url, WebRequestOptions options)
        {
            return Send(url, "GET", null, null, options);
        }

        /// <summary>
        /// Posts the pairs as a form (application/x-www-form-urlencoded).
        /// </summary>
        public string PostData(string url, IDictionary<string, string> pairs, WebRequestOptions options)
        {
            var form = new StringBuilder();
            foreach (KeyValuePair<string, string> pair in pairs)
            {
                if (form.Length > 0)
                {
                    form.Append('&');
                }

                form.Append(Uri.EscapeDataString(pair.Key)).Append('=').Append(Uri.EscapeDataString(pair.Value ?? string.Empty));
            }

            Encoding encoding = GetEncoding(options);
            return Send(url, "POST", encoding.GetBytes(form.ToString()), "application/x-www-form-urlencoded; charset=" + encoding.WebName, options);
        }

        public string PostData(string url, string data, WebRequestOptions options)
        {
            return PostData(url, GetEncoding(options).GetBytes(data ?? string.Empty), options);
        }

        public string PostData(string url, byte[] data, WebRequestOptions options)
        {
            return Send(url, "POST", data ?? new byte[0], GetContentType(options), options);
        }

        /// <summary>
        /// The content type of a body of the given kind.
        /// </summary>
        internal static string GetContentType(WebRequestOptions options)
        {
            string charset = "; charset=" + GetEncoding(options).WebName;
            switch (options == null ? WebRequestTypes.TextXml : options.ContentType)
            {
                case WebRequestTypes.FormData:
                    return "application/x-www-form-urlencoded" + charset;
                case WebRequestTypes.DataStream:
                    return "application/octet-stream";
                default:
                    return "text/xml" + charset;
            }
        }

        private static Encoding GetEncoding(WebRequestOptions options)
        {
            return options != null && options.DataEncoding != null ? options.DataEncoding : new UTF8Encoding(false);
        }

        private string Send(string url, string method, byte[] body, string contentType, WebRequestOptions options)
        {
            options = options ?? new WebRequestOptions();
            var uri = new Uri(url);

            var navigating = new CancelElementEventArgs<Uri>(uri);
            EventHandler<CancelElementEventArgs<Uri>> handler = Navigating;
            if (handler != null)
            {
                handler(this, navigating);
                if (navigating.Cancel)
                {
                    return null;
                }
            }

            bool useProxy = !options.AutoProxyForbidden;
            try
            {
                return SendOnce(uri, method, body, contentType, options, useProxy);
            }
            catch (WebException exception)
            {
                if (!useProxy || !options.RetryWithoutProxy || exception.Status == WebExceptionStatus.ProtocolError)
                {
                    throw;
                }

                return SendOnce(uri, method, body, contentType, options, false);
            }
        }

        private string SendOnce(Uri uri, string method, byte[] body, string contentType, WebRequestOptions options, bool useProxy)
        {
            var request = (HttpWebRequest)CreateWebRequest(uri);
            request.Method = method;
            request.AllowAutoRedirect = options.FollowRedirections;
            if (!string.IsNullOrEmpty(options.UserAgent))
            {
                request.UserAgent = options.UserAgent;
            }

            if (options.Timeout.HasValue)
            {
                int milliseconds = (int)Math.Min(int.MaxValue, Math.Max(1, options.Timeout.Value.TotalMilliseconds));
                request.Timeout = milliseconds;
                request.ReadWriteTimeout = milliseconds;
            }

            if (options.CachePolicy != null)
            {
                request.CachePolicy = options.CachePolicy;
            }

            if (!useProxy)
            {
                request.Proxy = null;
            }

            if (body != null)
            {
                byte[] content = body;
                if (options.CompressData)
                {
                    content = Compress(body);
                    request.Headers[HttpRequestHeader.ContentEncoding] = "gzip";
                }

                request.ContentType = contentType;
                request.ContentLength = content.Length;
                using (Stream stream = request.GetRequestStream())
                {
                    stream.Write(content, 0, content.Length);
                }
            }

            using (var response = (HttpWebResponse)request.GetResponse())
            using (Stream stream = response.GetResponseStream())
            using (var reader = new StreamReader(stream, GetResponseEncoding(response, options)))
            {
                return reader.ReadToEnd();
            }
        }

        private static Encoding GetResponseEncoding(HttpWebResponse response, WebRequestOptions options)
        {
            string contentType = response.ContentType ?? string.Empty;
            int charset = contentType.IndexOf("charset=", StringComparison.OrdinalIgnoreCase);
            if (charset >= 0)
            {
                try
                {
                    return Encoding.GetEncoding(contentType.Substring(charset + 8).Split(';')[0].Trim(' ', '"'));
                }
                catch (ArgumentException)
                {
                }
            }

            return GetEncoding(options);
        }

        private static byte[] Compress(byte[] data)
        {
            using (var compressed = new MemoryStream())
            {
                using (var gzip = new GZipStream(compressed, CompressionMode.Compress))
                {
                    gzip.Write(data, 0, data.Length);
                }

                return compressed.ToArray();
            }
        }
    }
}
