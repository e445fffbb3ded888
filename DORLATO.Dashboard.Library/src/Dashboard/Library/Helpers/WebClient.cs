/*
 * Wraps HttpWebRequest for two uses: a queue of file downloads that DownloadFiles runs
 * synchronously, and single GET or POST exchanges that return the whole body. Every request goes
 * through Exchange, which may retry once without a proxy. Exchange calls ExchangeOnce, which
 * builds the request from the shared headers, credentials, cookies and timeout, then hands the
 * open response to a callback before disposing it. The queue lives in files under syncRoot.
 * cancelRequested and isBusy are volatile flags, because DownloadFiles and CancelAsync may run on
 * different threads. Events are raised on the thread that calls DownloadFiles or CancelAsync.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Net;
using DORLATO.Dashboard.Core.EventArguments;
using DORLATO.Dashboard.Core.Interfaces;

namespace DORLATO.Dashboard.Library.Helpers
{
    /// <summary>
    /// Downloads a queue of files and exchanges data with servers.
    /// - DownloadFiles downloads the queued files one after the other and returns when all are
    ///   done. Each file goes to a temporary file first, then to its place (through FilesHelper
    ///   when one is set, for folders that need rights), so an interrupted download never leaves a
    ///   partial file in place. DownloadFileCompleted reports each file (its key from AddFile is
    ///   the UserState; a failure is in Error, nothing is thrown), DownloadAllFilesCompleted the
    ///   whole queue. CancelAsync stops the download under way and the ones after it.
    /// - AutoProxyForbidden goes without the proxy of the system; RetryWithoutProxy tries once
    ///   more without it after a failure through it.
    /// </summary>
    public sealed class WebClient : IWebClient
    {
        private const int BufferSize = 16 * 1024;

        private readonly object syncRoot = new object();
        /// <summary>
        /// Each queued entry maps the key returned by AddFile to a url and a target file name.
        /// </summary>
        private readonly List<KeyValuePair<Guid, KeyValuePair<string, string>>> files = new List<KeyValuePair<Guid, KeyValuePair<string, string>>>();
        private readonly WebHeaderCollection headers = new WebHeaderCollection();
        /// <summary>
        /// Read inside the copy loop and between files, so a CancelAsync from another thread takes
        /// effect at the next buffer or file.
        /// </summary>
        private volatile bool cancelRequested;
        private volatile bool isBusy;

        public bool AutoProxyForbidden { get; set; }
        public bool RetryWithoutProxy { get; set; }
        public ICredentials Credentials { get; set; }
        public CookieContainer CookieContainer { get; set; }
        public IFilesHelper FilesHelper { get; set; }
        public TimeSpan? Timeout { get; set; }

        /// <summary>
        /// Headers sent with every request.
        /// </summary>
        public WebHeaderCollection Headers
        {
            // Always the same collection; a change applies to later requests because ExchangeOnce
            // copies it into each new request.
            get { return headers; }
        }

        public bool IsBusy
        {
            get { return isBusy; }
        }

        public event EventHandler<ProgressEventArgs> DownloadProgressChanged;
        public event AsyncCompletedEventHandler DownloadFileCompleted;
        public event AsyncCompletedEventHandler DownloadAllFilesCompleted;
        public event EventHandler CancelDownloadRequested;

        #region Files

        public void ClearFiles()
        {
            lock (syncRoot)
            {
                files.Clear();
            }
        }

        public Guid AddFile(string url, string fileName)
        {
            // A fresh key on every call, so adding the same url and file twice queues two
            // downloads with different keys.
            Guid key = Guid.NewGuid();
            lock (syncRoot)
            {
                files.Add(new KeyValuePair<Guid, KeyValuePair<string, string>>(key, new KeyValuePair<string, string>(url, fileName)));
            }

            return key;
        }

        public void DownloadFiles()
        {
            List<KeyValuePair<Guid, KeyValuePair<string, string>>> queue;
            lock (syncRoot)
            {
                // The queue is taken and emptied under the lock, so files added during the
                // downloads wait for the next call.
                queue = new List<KeyValuePair<Guid, KeyValuePair<string, string>>>(files);
                files.Clear();
            }

            // Reset here, so a CancelAsync made before this call has no effect.
            cancelRequested = false;
            isBusy = true;
            Exception firstError = null;
            try
            {
                foreach (KeyValuePair<Guid, KeyValuePair<string, string>> file in queue)
                {
                    Exception error = null;
                    // After a cancel, the remaining files are not fetched, but each still gets
                    // DownloadFileCompleted with Cancelled true and no error.
                    if (!cancelRequested)
                    {
                        try
                        {
                            DownloadFile(new Uri(file.Value.Key), file.Value.Value);
                        }
                        catch (Exception exception)
                        {
                            // Any failure is recorded instead of thrown: an invalid url from new
                            // Uri, a network error, or the cancel itself.
                            error = exception;
                            // Only the first error reaches DownloadAllFilesCompleted. With three
                            // files where the second and third fail, it carries the exception of
                            // the second.
                            firstError = firstError ?? exception;
                        }
                    }

                    Raise(DownloadFileCompleted, new AsyncCompletedEventArgs(error, cancelRequested, file.Key));
                }
            }
            finally
            {
                // Cleared before DownloadAllFilesCompleted is raised, so that event's handlers see
                // IsBusy as false.
                isBusy = false;
            }

            Raise(DownloadAllFilesCompleted, new AsyncCompletedEventArgs(firstError, cancelRequested, null));
        }

        public void CancelAsync()
        {
            // Only sets the flag; the running download notices it at its next read or before its
            // next file.
            cancelRequested = true;
            EventHandler handler = CancelDownloadRequested;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }

        private void DownloadFile(Uri uri, string fileName)
        {
            // The folder is taken from the full path, so a relative name is resolved against the
            // current directory at this moment.
            string folder = Path.GetDirectoryName(Path.GetFullPath(fileName));
            // GetTempFileName creates an empty temporary file. File.Create below overwrites it,
            // also when a retry without the proxy starts the download over.
            string temporary = Path.GetTempFileName();
            try
            {
                Exchange(uri, null, response =>
                    {
                        using (Stream input = response.GetResponseStream())
                        using (Stream output = File.Create(temporary))
                        {
                            // ContentLength is -1 when the server sends no length, so the total is
                            // clamped to 0. One progress object is updated and raised for every
                            // buffer.
                            var progress = new ProgressEventArgs { TotalBytesToReceive = Math.Max(0, response.ContentLength) };
                            var buffer = new byte[BufferSize];
                            int read;
                            while ((read = input.Read(buffer, 0, buffer.Length)) > 0)
                            {
                                if (cancelRequested)
                                {
                                    // The exception leaves the cleanup to the finally block below,
                                    // so the target file is never touched.
                                    throw new OperationCanceledException("The download of " + uri + " was cancelled.");
                                }

                                output.Write(buffer, 0, read);
                                progress.BytesReceived += read;
                                EventHandler<ProgressEventArgs> handler = DownloadProgressChanged;
                                if (handler != null)
                                {
                                    handler(this, progress);
                                }
                            }
                        }

                        // The callback has to return a value; the download itself needs none.
                        return true;
                    });

                // The target is written only after the whole body has arrived. When FilesHelper is
                // set, the copy is left to it and the folder is not created here.
                if (FilesHelper != null)
                {
                    FilesHelper.CopyFileContent(temporary, fileName);
                }
                else
                {
                    Directory.CreateDirectory(folder);
                    File.Copy(temporary, fileName, true);
                }
            }
            finally
            {
                // The temporary file is removed whether the download and the copy succeeded or
                // not.
                File.Delete(temporary);
            }
        }

        #endregion

        #region Data

        public byte[] DownloadData(Uri uri)
        {
            WebHeaderCollection responseHeaders;
            return DownloadData(uri, out responseHeaders);
        }

        public byte[] DownloadData(Uri uri, out WebHeaderCollection responseHeaders)
        {
            // The headers are captured inside the callback, before ExchangeOnce disposes the
            // response.
            WebHeaderCollection received = null;
            byte[] data = Exchange(uri, null, response =>
                {
                    received = response.Headers;
                    return ReadAll(response);
                });
            responseHeaders = received;
            return data;
        }

        public byte[] UploadData(Uri uri, byte[] data)
        {
            WebHeaderCollection responseHeaders;
            return UploadData(uri, data, out responseHeaders);
        }

        public byte[] UploadData(Uri uri, byte[] data, out WebHeaderCollection responseHeaders)
        {
            WebHeaderCollection received = null;
            // A null payload becomes an empty array, so an upload is always a POST.
            byte[] answer = Exchange(uri, data ?? new byte[0], response =>
                {
                    received = response.Headers;
                    return ReadAll(response);
                });
            responseHeaders = received;
            return answer;
        }

        #endregion

        private TResult Exchange<TResult>(Uri uri, byte[] body, Func<HttpWebResponse, TResult> read)
        {
            bool useProxy = !AutoProxyForbidden;
            try
            {
                return ExchangeOnce(uri, body, read, useProxy);
            }
            catch (WebException exception)
            {
                // No retry if the first attempt went without a proxy, if retrying is off, after a
                // cancel, or if the server answered with an HTTP error status, since the route
                // through the proxy worked. Exceptions other than WebException are never retried.
                if (!useProxy || !RetryWithoutProxy || exception.Status == WebExceptionStatus.ProtocolError || cancelRequested)
                {
                    throw;
                }

                // The second and last attempt; its failure propagates to the caller.
                return ExchangeOnce(uri, body, read, false);
            }
        }

        private TResult ExchangeOnce<TResult>(Uri uri, byte[] body, Func<HttpWebResponse, TResult> read, bool useProxy)
        {
            var request = (HttpWebRequest)WebRequest.Create(uri);
            // A null body means GET; any body, even an empty one, means POST.
            request.Method = body == null ? "GET" : "POST";
            request.AutomaticDecompression = DecompressionMethods.GZip | DecompressionMethods.Deflate;
            request.Credentials = Credentials;
            request.CookieContainer = CookieContainer;
            foreach (string name in headers.AllKeys)
            {
                request.Headers[name] = headers[name];
            }

            if (Timeout.HasValue)
            {
                // Clamped to 1 through int.MaxValue milliseconds and used for both Timeout and
                // ReadWriteTimeout: 30 seconds gives 30000, zero gives 1.
                int milliseconds = (int)Math.Min(int.MaxValue, Math.Max(1, Timeout.Value.TotalMilliseconds));
                request.Timeout = milliseconds;
                request.ReadWriteTimeout = milliseconds;
            }

            if (!useProxy)
            {
                // A null proxy bypasses the proxy of the system; otherwise the default proxy stays
                // in place.
                request.Proxy = null;
            }

            if (body != null)
            {
                // The length is set before the stream is opened; an empty body sends a length of
                // zero.
                request.ContentLength = body.Length;
                using (Stream stream = request.GetRequestStream())
                {
                    stream.Write(body, 0, body.Length);
                }
            }

            // GetResponse throws WebException on a failed request or an HTTP error status. The
            // response is disposed once read returns, so read must consume everything it needs
            // inside the callback.
            using (var response = (HttpWebResponse)request.GetResponse())
            {
                return read(response);
            }
        }

        private static byte[] ReadAll(HttpWebResponse response)
        {
            using (Stream input = response.GetResponseStream())
            using (var output = new MemoryStream())
            {
                // The whole body is held in memory.
                input.CopyTo(output);
                return output.ToArray();
            }
        }

        private void Raise(AsyncCompletedEventHandler handler, AsyncCompletedEventArgs args)
        {
            // An event with no subscribers is skipped.
            if (handler != null)
            {
                handler(this, args);
            }
        }
    }
}
