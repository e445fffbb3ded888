using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Security.Authentication;
using System.Text;
using System.Threading;
using DORLATO.Dashboard.Core;
using DORLATO.Dashboard.Core.BusinessEntities;
using DORLATO.Dashboard.Core.BusinessEntities.Cache;
using DORLATO.Dashboard.Core.Common;
using DORLATO.Dashboard.Core.Exceptions;
using DORLATO.Dashboard.Core.Interfaces;
using Factory = DORLATO.DashBoard.Core.Factory;
using DORLATO.Dashboard.Plugins.Mobile.Galvorio.CommandsHelpers.WebTrotter.Exceptions;
using DORLATO.Dashboard.Plugins.Mobile.Galvorio.CommandsHelpers.WebTrotter.Resources;
using DORLATO.Dashboard.Plugins.Mobile.Galvorio.Properties;
using DORLATO.Dashboard.Plugins.Mobile.Galvorio.WT.BusinessEntities;

namespace Core
{
    /// <summary>
    /// Web-trotter session helper class
    /// </summary>
    internal abstract class WebTrotterClientBase : NotifyObject
    {
        #region Constructors

        /// <summary>
        /// Default constructor
        /// </summary>	
        public WebTrotterClientBase()
        {
            this.Initialize();
        }

        #endregion

        #region Overridable methods
        /// <summary>
        /// Gets the IP address to use
        /// </summary>
        /// <returns>The IP address to use</returns>
        public abstract IPAddress GetServerAddress();

        /// <summary>
        /// Requests new verification tokens
        /// </summary>
        /// <returns>The verification tokens</returns>
        public abstract string[] RequestVerificationTokens();

        /// <summary>
        /// Renews the web-server session
        /// </summary>
        /// <returns>A <see cref="WebServerSession"/> instance holding information about web-server session</returns>
        public abstract WebServerSession RenewSession();

        /// <summary>
        /// Logs onto web-server
        /// </summary>
        /// <param name="username">The username to use</param>
        /// <param name="password">The password to use</param>
        public abstract void Authenticate(string username, string password);

        /// <summary>
        /// Logs off from web-server
        /// </summary>
        public abstract void Logout();
        #endregion

        #region Properties

        /// <summary>
        /// Gets whether the client is active
        /// </summary>
        public bool IsActive()
        {
            return this.isActive;
        }

        /// <summary>
        /// Sets whether the client is active
        /// </summary>
        public void SetActive(bool value)
        {
            this.isActive = value;
        }

        /// <summary>
        /// The verification tokens are static and therefore shared by all client instances.
        /// </summary>
        internal static string[] GetVerificationTokens()
        {
            return WebTrotterClientBase.verificationTokens;
        }

        internal static void SetVerificationTokens(string[] value)
        {
            WebTrotterClientBase.verificationTokens = value;
        }

        #endregion

        #region Fields

        private bool isActive;
        private IMultiplePersistentsElementsHelper persistentsElementsHelper;
        private Credentials credentials;
        private ILockHelper lockHelper;
        private ITaskManager taskManager;
        private IDictionary<string, object> cachedSoftReferences;

        private static string[] verificationTokens;
        private static CookieContainer cookieContainer;

        #endregion

        #region Initialization logic

        /// <summary>
        /// Initialization method
        /// </summary>
        private void Initialize()
        {
            // Turns off the Expect: 100-continue handshake for the whole process, so a POST body
            // is sent without waiting for an interim reply.
            ServicePointManager.Expect100Continue = false;
            this.cachedSoftReferences = new Dictionary<string, object>();
            // The static cookie container is replaced each time an instance is built, which drops
            // any cookies gathered by earlier instances.
            WebTrotterClientBase.cookieContainer = new CookieContainer();
            this.persistentsElementsHelper = Factory.Instance.Library.Services.GenericSettingsHelper;
            this.persistentsElementsHelper.Refreshed += this.OnHelperRefreshed;
            this.lockHelper = Factory.Instance.Helpers.CreateLockHelper();
            this.lockHelper.LockAcquired += this.OnLockAcquired;
            this.lockHelper.LockReleased += this.OnLockReleased;
            // Loads the credentials once at start-up. Later refreshes of the settings helper
            // reload them through the event handler.
            this.OnHelperRefreshed();
            this.taskManager = Factory.Instance.Helpers.CreateTaskManager();
        }


        #endregion

        #region Private methods

        private void OnHelperRefreshed(object sender, EventArgs e)
        {
            this.OnHelperRefreshed();
        }

        private void OnHelperRefreshed()
        {
            // Persisted credentials are read only when remembering is allowed. Otherwise, or when
            // nothing is stored, the configured default username and password are used.
            if (GlobalSettings.Default.CanRememberCredentials)
            {
                this.credentials = this.persistentsElementsHelper.Get<Credentials>(WebTrotterSettings.Default.CredentialsFile);
            }
            if (this.credentials == null)
            {
                this.credentials = new Credentials
                {
                    UserName = WebTrotterSettings.Default.DefaultUsername,
                    Password = WebTrotterSettings.Default.DefaultPassword,
                };
            }
        }
        #endregion

        #region WT Session Protected Methods

        /// <summary>
        /// Gets a WT entity using the default IP address
        /// </summary>
        /// <typeparam name="T">The type of the WT entity to get.</typeparam>
        /// <param name="command">The requested command</param>
        /// <param name="options">The options with which request should be excuted.</param>
        /// <returns>An instance of type <typeparamref name="T"/> representing requested WT entity</returns>
        protected T ExecuteRequest<T>(string command, RequestOptions options)
        {
            return this.ExecuteRequestAt<T>(this.GetServerAddress(), command, options);
        }

        /// <summary>
        /// Gets a WT entity
        /// </summary>
        /// <typeparam name="T">The type of the WT entity to get.</typeparam>
        /// <param name="ipAddress">The requested IP address.</param>
        /// <param name="command">The requested command</param>
        /// <param name="options">The options with which request should be excuted.</param>
        /// <returns>An instance of type <typeparamref name="T"/> representing requested WT entity</returns>
        protected T ExecuteRequestAt<T>(IPAddress ipAddress, string command, RequestOptions options)
        {
            return this.ExecuteLocked<T>(this.InternalGet<T>, ipAddress, command, options);
        }

        /// <summary>
        /// Gets a WT entity
        /// </summary>
        /// <typeparam name="T">The type of the WT entity to get.</typeparam>
        /// <param name="command">The requested command</param>
        /// <param name="options">The options with which request should be excuted.</param>
        /// <param name="responseValue">An instance of type <typeparamref name="T"/> representing requested WT entity</param>
        /// <returns>The execution status</returns>
        protected ActionStatus TryExecuteRequest<T>(string command, RequestOptions options, out T responseValue)
        {
            return this.ExecuteLocked<T>(this.InternalGet<T>, this.GetServerAddress(), command, options, out responseValue);
        }

        /// <summary>
        /// Executes a POST WT method using the default IP address
        /// </summary>
        /// <typeparam name="T">The type of the WT entity to send.</typeparam>
        /// <param name="entity">The WT entity representing POST parameters</param>
        /// <param name="command">The requested command</param>
        /// <param name="options">The options with which request should be excuted.</param>
        protected void SendCommand<T>(T entity, string command, RequestOptions options)
        {
            this.Post<T, GenericResponse>(entity, this.GetServerAddress(), command, options);
        }

        /// <summary>
        /// Executes a POST WT method using the default IP address
        /// </summary>
        /// <typeparam name="TInput">The type of the input WT entity.</typeparam>
        /// <typeparam name="TResult">The type of the result WT entity.</typeparam>
        /// <param name="entity">The WT entity representing POST parameters.</param>
        /// <param name="ipAddress">The requested IP address.</param>
        /// <param name="command">The requested command</param>
        /// <param name="options">The options with which request should be excuted.</param>
        /// <returns>An instance of type <typeparamref name="TResult"/> representing WT entity response.</returns>
        private TResult Post<TInput, TResult>(TInput entity, IPAddress ipAddress, string command, RequestOptions options)
        {
            return this.ExecuteLocked<TResult>((a, b, c) => this.InternalPost<TInput, TResult>(entity, a, b, c), this.GetServerAddress(), command, options);
        }

        /// <summary>
        /// Executes a POST WT method using the default IP address
        /// </summary>
        /// <typeparam name="T">The type of the WT entity to send.</typeparam>
        /// <param name="entity">The WT entity representing POST parameters</param>
        /// <param name="command">The requested command</param>
        /// <param name="options">The options with which request should be excuted.</param>
        /// <returns>The execution status</returns>
        protected ActionStatus SendCommandStatus<T>(T entity, string command, RequestOptions options)
        {
            GenericResponse genericResponse;
            return this.TrySendCommand(entity, command, options, out genericResponse);
        }

        /// <summary>
        /// Executes a POST WT method using the default IP address
        /// </summary>
        /// <typeparam name="TInput">The type of the input WT entity.</typeparam>
        /// <typeparam name="TResult">The type of the result WT entity.</typeparam>
        /// <param name="entity">The WT entity representing POST parameters</param>
        /// <param name="command">The requested command</param>
        /// <param name="options">The options with which request should be excuted.</param>
        /// <param name="responseValue">An instance of type <typeparamref name="TResult"/> representing WT entity response.</param>
        /// <returns>The execution status</returns>
        protected ActionStatus TrySendCommand<TInput, TResult>(TInput entity, string command, RequestOptions options, out TResult responseValue)
        {
            return this.ExecuteLocked<TResult>((a, b, c) => this.InternalPost<TInput, TResult>(entity, a, b, c), this.GetServerAddress(), command, options, out responseValue);
        }

        /// <summary>
        /// Gets a WT entity
        /// </summary>
        /// <typeparam name="T">The type of the WT entity to get.</typeparam>
        /// <param name="ipAddress">The requested IP address.</param>
        /// <param name="command">The requested command</param>
        /// <param name="options">The options with which request should be excuted.</param>
        /// <returns>An instance of type <typeparamref name="T"/> representing requested WT entity</returns>
        private T InternalGet<T>(IPAddress ipAddress, string command, RequestOptions options)
        {
            T cachedValue;

            // A cache hit returns without any network call, so the verification tokens are not
            // updated on that path.
            if (options.GetIsEnabled() && this.TryGetCache(options.GetEndpoint(), options.GetTimeout(), out cachedValue))
            {
                return cachedValue;
            }

            byte[] rawGetValue;

            Uri uri;
            try
            {
                uri = CreateUri(ipAddress, command);
                TraceWriter.WriteFormattedLine(TraceWriterLevel.Verbose, DiagnosticSwitches.SmsTraceSwitch, ApiSettings.Default.UriInfoLogMessageFormat, uri);

                var webClient = CreateWebClient(options.GetRequestTimeout());
                // The response headers are read before parsing, so a token sent with an error
                // response is still stored for the retry in Execute.
                rawGetValue = webClient.DownloadData(uri, out var webHeaderCollection);
                this.RetrieveVerificationTokensIfAny(webHeaderCollection);

                TraceWriter.WriteFormattedLine(TraceWriterLevel.Debug, DiagnosticSwitches.SmsTraceSwitch, ApiSettings.Default.RawGetValueLogMessageFormat, Encoding.Default.GetString(rawGetValue));
            }
            catch (ThreadAbortException)
            {
                throw;
            }
            catch (Exception ex)
            {
                TraceWriter.WriteException(TraceWriterLevel.Debug, DiagnosticSwitches.SmsDetailSwitch, ex);
                // Transport failures carry no device error body, so they are never turned into
                // token or session renewals.
                throw new WebTrotterException(options.GetHostName(), ex);
            }

            try
            {
                TraceWriter.WriteLine(TraceWriterLevel.Debug, DiagnosticSwitches.SmsTraceSwitch, $"{command}");

                cachedValue = XmlBytesConverter.DeserializeXml<T>(rawGetValue, ApiSettings.Default.PreContentField);
                TraceWriter.WriteFormattedLine(TraceWriterLevel.Debug, DiagnosticSwitches.SmsTraceSwitch, ApiSettings.Default.ReadibleGetValueLogMessageFormat, cachedValue);

                // Only successfully parsed values are cached, keyed by the endpoint with the
                // options' timeout. An empty endpoint disables the cache.
                this.TrySetCache(options.GetEndpoint(), options.GetTimeout(), cachedValue);

                return cachedValue;
            }
            catch (ThreadAbortException)
            {
                throw;
            }
            catch (Exception ex)
            {
                throw this.GetWebTrotterException(options.GetHostName(), rawGetValue, ex);
            }
        }

        /// <summary>
        /// Posts a WT entity
        /// </summary>
        /// <typeparam name="TInput">The type of the input WT entity.</typeparam>
        /// <typeparam name="TResult">The type of the result WT entity.</typeparam>
        /// <param name="entity">The WT entity representing POST parameters.</param>
        /// <param name="ipAddress">The requested IP address.</param>
        /// <param name="command">The requested command</param>
        /// <param name="options">The options with which request should be excuted.</param>
        /// <returns>An instance of type <typeparamref name="TResult"/> representing WT entity response.</returns>
        private TResult InternalPost<TInput, TResult>(TInput entity, IPAddress ipAddress, string command, RequestOptions options)
        {
            byte[] rawPostValue = XmlBytesConverter.SerializeXml(entity, ApiSettings.Default.PreContentField);
            byte[] rawGetValue;

            Uri uri;
            try
            {
                uri = CreateUri(ipAddress, command);

                TraceWriter.WriteFormattedLine(TraceWriterLevel.Verbose, DiagnosticSwitches.SmsTraceSwitch, ApiSettings.Default.UriInfoLogMessageFormat, uri);
                // When a session key is given, it is logged in place of the serialized POST body.
                if (String.IsNullOrEmpty(options.GetSessionKey()))
                {
                    TraceWriter.WriteFormattedLine(
                        TraceWriterLevel.Debug, DiagnosticSwitches.SmsTraceSwitch,
                        ApiSettings.Default.RawPostValueLogMessageFormat, Encoding.Default.GetString(rawPostValue));
                }
                else
                {
                    TraceWriter.WriteFormattedLine(
                        TraceWriterLevel.Debug, DiagnosticSwitches.SmsTraceSwitch, options.GetSessionKey());
                }

                var webClient = CreateWebClient(options.GetRequestTimeout());
                rawGetValue = webClient.UploadData(uri, rawPostValue, out var webHeaderCollection);
                this.RetrieveVerificationTokensIfAny(webHeaderCollection);

                TraceWriter.WriteFormattedLine(TraceWriterLevel.Debug, DiagnosticSwitches.SmsTraceSwitch, ApiSettings.Default.RawGetValueLogMessageFormat, Encoding.Default.GetString(rawGetValue));
            }
            catch (ThreadAbortException)
            {
                throw;
            }
            catch (Exception ex)
            {
                TraceWriter.WriteException(TraceWriterLevel.Debug, DiagnosticSwitches.SmsDetailSwitch, ex);
                throw new WebTrotterException(options.GetHostName(), ex);
            }

            try
            {
                // A POST removes the endpoint's cached value before the response is parsed, so
                // later reads fetch fresh data even when this POST then fails.
                this.RemoveCached(options.GetEndpoint());

                TraceWriter.WriteLine(TraceWriterLevel.Debug, DiagnosticSwitches.SmsTraceSwitch, $"{command}");
                var postValue = XmlBytesConverter.DeserializeXml<TResult>(rawGetValue, ApiSettings.Default.PreContentField);
                // A response that parses to null is treated as a failed command. The exception is
                // then mapped through GetWebTrotterException like any other parse error.
                if (postValue == null)
                {
                    throw new WebTrotterException(ErrorMessages.ExecutingCommandFailed);
                }

                var genericResponse = postValue as GenericResponse;
                // Only GenericResponse results are checked for an error code. Other result types
                // are returned as parsed.
                if (genericResponse != null)
                {
                    this.ValidatePost(command, genericResponse);
                }

                return postValue;
            }
            catch (ThreadAbortException)
            {
                throw;
            }
            catch (Exception ex)
            {
                throw this.GetWebTrotterException(options.GetHostName(), rawGetValue, ex);
            }
        }

        private void RetrieveVerificationTokensIfAny(WebHeaderCollection headers)
        {
            string token = headers.Get(WebTrotterSettings.Default.VerificationTokenFieldName);
            // Responses without the header keep the current tokens, so one token stays in use
            // across requests until the device sends a new one.
            if (!String.IsNullOrEmpty(token))
            {
                // The header can carry several tokens separated by '#'. Only element zero is sent
                // on the next request; see CreateWebClient.
                WebTrotterClientBase.verificationTokens = token.Split('#');
            }
        }

        #endregion

        #region Other Private Methods

        private void RetrieveCookiesIfAny(WebServerSession webServerSession)
        {
            // The cookies are stored against the server root URI so the shared container sends
            // them with every command path on that host.
            var uri = WebTrotterClientBase.CreateUri(GetServerAddress(), string.Empty);

            WebTrotterClientBase.cookieContainer.SetCookies(uri, webServerSession.Cookie);
            // The token list is replaced by the single token that came with the renewed session.
            WebTrotterClientBase.verificationTokens = new[] { webServerSession.Token };
        }

        private TResult ExecuteLocked<TResult>(Function<IPAddress, string, RequestOptions, TResult> method, IPAddress ipAddress, string command, RequestOptions options)
        {
            // Every request runs under the lock helper, so the token, cookie and credential state
            // is changed by one request at a time.
            return this.lockHelper.RunLockedFunction<TResult>(null, () => this.Execute(method, ipAddress, command, options));
        }

        /// <summary>
        /// Decorator method. Calls the specified function and in case of an invalid token or session, renews it and recalls the specified method.
        /// </summary>
        /// <typeparam name="TResult">The type of the return type of the specified method.</typeparam>
        /// <param name="method">The method to call.</param>
        /// <param name="ipAddress">The requested IP address.</param>
        /// <param name="command">The requested command.</param>
        /// <param name="options">The options with which request should be excuted.</param>
        /// <returns>An instance of type <typeparamref name="TResult"/> representing value returned by the specified method.</returns>
        /// <exception cref="WebTrotterException">in case the renew operation failed; 
        /// the exception raised by the specified <paramref name="method"/> in any other case.</exception>
        private TResult Execute<TResult>(Function<IPAddress, string, RequestOptions, TResult> method, IPAddress ipAddress, string command, RequestOptions options)
        {
            try
            {
                return method(ipAddress, command, options);
            }
            catch (InvalidTokenException)
            {
                WebTrotterClientBase.SetVerificationTokens(this.RequestVerificationTokens());
                // The static field is checked because the previous line has just stored whatever
                // the subclass returned. A null result means no renewal happened, so the original
                // InvalidTokenException is rethrown.
                if (WebTrotterClientBase.verificationTokens == null)
                {
                    throw;
                }
                // The call is retried once with the new tokens. A second InvalidTokenException
                // from this retry is not caught here, so the renewal can never loop.
                return method(ipAddress, command, options);
            }
            catch (InvalidSessionException)
            {
                var session = this.RenewSession();
                // A null session means the subclass could not renew it. The original
                // InvalidSessionException is rethrown so the caller sees the real cause.
                if (session == null)
                {
                    throw;
                }
                this.RetrieveCookiesIfAny(session);

                // The call is retried once after the session cookies and token are replaced. A
                // failure on this retry goes straight to the caller.
                return method(ipAddress, command, options);
            }
        }

        private ActionStatus ExecuteLocked<TResult>(Function<IPAddress, string, RequestOptions, TResult> method, IPAddress ipAddress, string command, RequestOptions options, out TResult responseValue)
        {
            TResult localResponsValue = default;

            // The out value cannot be assigned inside the lambda, so it goes through a captured
            // local. The local is copied out only after the locked call returns.
            var result = this.lockHelper.RunLockedFunction<ActionStatus>(null, () => this.ExecuteWithAuthentication(method, ipAddress, command, options, out localResponsValue));
            responseValue = localResponsValue;

            return result;
        }

        private ActionStatus ExecuteWithAuthentication<TResult>(Function<IPAddress, string, RequestOptions, TResult> method, IPAddress ipAddress, string command, RequestOptions options, out TResult returnValue)
        {
            try
            {
                returnValue = this.Execute(method, ipAddress, command, options);
                return ActionStatus.OK;
            }
            catch (AuthenticationException ex)
            {
                TraceWriter.WriteException(TraceWriterLevel.Debug, DiagnosticSwitches.SmsTraceSwitch, ex);
                // Only an AuthenticationException leads to a sign-in and one more attempt. Token
                // and session errors have already been handled inside Execute.
                return this.ExecuteSafe(method, ipAddress, command, options, out returnValue);
            }
        }

        private ActionStatus ExecuteSafe<TResult>(Function<IPAddress, string, RequestOptions, TResult> method, IPAddress ipAddress, string command, RequestOptions options, out TResult result)
        {
            // ActionStatus.Sleep means no usable credentials could be found, stored or entered.
            // The request is not sent in that case, and the out value is left at its default.
            if (!this.Authenticate())
            {
                result = default(TResult);
                return ActionStatus.Sleep;
            }

            bool failed = false;
            try
            {
                result = method(ipAddress, command, options);
                return ActionStatus.OK;
            }
            catch
            {
                failed = true;
                throw;
            }
            finally
            {
                // Runs whether the request succeeds or throws, so a sign-in made only for this
                // call does not stay open when AutoLogout is enabled.
                this.AutoLogout(failed);
            }
        }

        private void AutoLogout(bool failed)
        {
            try
            {
                if (WebTrotterSettings.Default.AutoLogout)
                {
                    this.Logout();
                }
            }
            catch (Exception ex)
            {
                // When the request has already failed, a logout error is only traced so that the
                // original exception keeps propagating. When the request succeeded, the logout
                // error is thrown to the caller.
                if (failed)
                {
                    TraceWriter.WriteException(TraceWriterLevel.Debug, DiagnosticSwitches.SmsTraceSwitch, ex);
                }
                else
                {
                    throw;
                }
            }
        }

        private void ValidatePost(string command, GenericResponse postValue)
        {
            TraceWriter.WriteLine(TraceWriterLevel.Debug, DiagnosticSwitches.SmsTraceSwitch, $"ErrorCode = { postValue.Value}");

            // A value equal to OK passes. Any other non-empty value throws with that value in the
            // message.
            if (postValue.Value == WebServerErrorCodes.OK)
            {
                return;
            }

            if (!string.IsNullOrEmpty(postValue.Value))
            {
                string strException = string.Format(ErrorMessages.ExecutingCommandFailedWithReason, postValue.Value);
                throw new WebTrotterException(strException);
            }
        }

        private Exception GetWebTrotterException(string defaultDescription, byte[] rawGetValue, Exception innerException)
        {
            var error = this.GetError(rawGetValue);

            if (error == null)
            {
                return new WebTrotterException(defaultDescription, innerException);
            }

            // These codes from the device's error body select exception types. Execute handles the
            // token and session types by renewal. AuthenticationException causes a sign-in only on
            // the TryExecuteRequest and TrySendCommand paths.
            switch (error.code)
            {
                case 125001:
                    return new InvalidTokenException(defaultDescription, innerException, error);
                case 125002:
                    return new InvalidSessionException(defaultDescription, innerException, error);
                case 100003:
                    return new AuthenticationException(defaultDescription, innerException);
                case 100002:
                    return new NotSupportedException(defaultDescription, innerException);
                case 103002:
                case 103003:
                case 103004:
                    return new SimPasswordException(defaultDescription, innerException);
                default:
                    // Unmapped codes keep the device's code and message in the text and attach the
                    // Error object, so callers can still check ex.Error.
                    string message = string.Format(ErrorMessages.GenericErrorMessageFormat, defaultDescription, error.code, error.message);
                    return new WebTrotterException(message, innerException, error);
            }
        }

        private Error GetError(byte[] rawGetValue)
        {
            try
            {
                // The failed response is parsed again, this time as an error document. Any parse
                // failure returns null, which makes the caller fall back to a plain
                // WebTrotterException.
                Error error = XmlBytesConverter.DeserializeXml<Error>(rawGetValue, ApiSettings.Default.ErrorTag);

                // When the device sends a code without a message, the message is looked up in
                // local resources keyed by the code, for example "125002". This can still be null
                // if no resource exists for that code.
                if (error != null && String.IsNullOrEmpty(error.message))
                {
                    var errorKey = error.code.ToString();

                    error.message = MessageResources.GetResourceManager().GetString(errorKey);
                }

                return error;
            }
            catch (Exception e)
            {
                TraceWriter.WriteException(TraceWriterLevel.Debug, DiagnosticSwitches.SmsTraceSwitch, e);
                return null;
            }
        }

        private static Uri CreateUri(IPAddress ipAddress, string command)
        {
            var uriBuilder = new UriBuilder
            {
                Host = ipAddress.ToString(),
                Path = command
            };

            return uriBuilder.Uri;
        }

        private static IWebClient CreateWebClient(TimeSpan? timeout)
        {
            var webClient = Factory.Instance.Helpers.CreateWebClient();

            // An explicit zero timeout means "use the default request timeout". A null timeout is
            // passed through unchanged to the web client.
            if (timeout.HasValue && timeout.Value == default(TimeSpan))
            {
                timeout = RequestsTimeouts.Default.DefaultRequest;
            }

            webClient.Timeout = timeout;
            webClient.AutoProxyForbidden = true;
            // All clients share one static cookie container and one static token set, so session
            // state is shared by every instance of this class.
            webClient.CookieContainer = WebTrotterClientBase.cookieContainer;

            if (WebTrotterClientBase.verificationTokens?.Length > 0)
            {
                webClient.Headers.Add(WebTrotterSettings.Default.VerificationTokenFieldName, WebTrotterClientBase.verificationTokens[0]);
            }

            return webClient;
        }

        #endregion

        #region Authentication Logic

        private bool Authenticate()
        {
            // Loops while credentials can be obtained. After a rejected sign-in the credentials
            // are reset to the default username with no password, so the next CanAuthenticate call
            // must find stored credentials or prompt the user, or the loop ends.
            while (this.CanAuthenticate())
            {
                try
                {
                    this.Authenticate(this.credentials.UserName, this.credentials.Password);

                    return true;
                }
                catch (WebTrotterException ex)
                {
                    TraceWriter.WriteException(TraceWriterLevel.Debug, DiagnosticSwitches.SmsDetailSwitch, ex);
                    // Only the configured invalid-credential codes are retried. For these, the
                    // stored credentials file is deleted so the same rejected pair is not loaded
                    // again. Any other error ends the sign-in attempt by rethrowing.
                    if (IsErrorIn(ex.Error, WebTrotterSettings.Default.InvalidCredentialsErrorCodes))
                    {
                        this.ResetCredentialsDefaults();
                        this.persistentsElementsHelper.Delete(WebTrotterSettings.Default.CredentialsFile);

                        TraceWriter.WriteLine(TraceWriterLevel.Debug, DiagnosticSwitches.SmsTraceSwitch, "Unable to authenticate user using retrieved credentials");
                    }
                    else
                    {
                        throw;
                    }
                }
            }

            return false;
        }

        private static bool IsErrorIn(Error error, IList<int> errorCodes)
        {
            return error != null && errorCodes != null && errorCodes.Contains(error.code);
        }

        private bool CanAuthenticate()
        {
            // Credentials are taken from three sources in order: the in-memory credentials, then
            // the persisted credentials when remembering is allowed, then the login window. The
            // window is used only while the client is active.
            if (this.CanLogin(this.credentials))
            {
                return true;
            }

            Credentials storedCredentials = null;

            if (GlobalSettings.Default.CanRememberCredentials)
            {
                storedCredentials = this.persistentsElementsHelper.Get<Credentials>(WebTrotterSettings.Default.CredentialsFile);
            }

            if (this.CanLogin(storedCredentials))
            {
                this.SetCredentials(storedCredentials.UserName, storedCredentials.Password);
                return true;
            }

            // The login window is never shown for an inactive client. In that case Authenticate
            // returns false and the request reports Sleep.
            return this.IsActive() && this.InvokeLoginWindow();
        }

        private bool InvokeLoginWindow()
        {
            if (this.CanLogin(this.credentials))
            {
                return true;
            }

            // The window has to be created and shown on the UI thread. InvokeInUI runs it there
            // while this thread waits for the bool result.
            var function = new Function<bool>(() => this.ProtectedInvokeLoginWindow(this.credentials?.UserName));

            return this.taskManager.InvokeInUI(function);
        }

        private bool CanLogin(Credentials credentials)
        {
            return credentials != null && !string.IsNullOrEmpty(credentials.UserName) && !string.IsNullOrEmpty(credentials.Password);
        }

        private bool ProtectedInvokeLoginWindow(string username)
        {
            var loginWindow = Factory.Instance.WindowsFactory.CreateLoginWindow();
            loginWindow.Title = LabelResources2.GetLabel01();
            loginWindow.Username = this.credentials.UserName;
            loginWindow.CanRememberAnswer = GlobalSettings.Default.CanRememberCredentials;
            loginWindow.Username = username;

            // A cancelled dialog clears the password, so the next attempt has to prompt the user
            // again and does not reuse the earlier entry.
            if (loginWindow.ShowModal())
            {
                this.SetCredentials(loginWindow.Username, loginWindow.Password);

                // The credentials are persisted only when remembering is allowed and the user also
                // ticked the option in the window.
                if (loginWindow.CanRememberAnswer && loginWindow.RememberAnswer)
                {
                    this.persistentsElementsHelper.Set(WebTrotterSettings.Default.CredentialsFile, this.credentials);
                }

                // Even after OK, a blank username or password counts as a failed prompt.
                return this.CanLogin(this.credentials);
            }

            this.ResetCredentialsDefaults();

            return false;
        }

        private void SetCredentials(string userName, string password)
        {
            this.credentials.UserName = userName;
            this.credentials.Password = password;
        }

        private void ResetCredentialsDefaults()
        {
            this.credentials.UserName = WebTrotterSettings.Default.DefaultUsername;
            this.credentials.Password = null;
        }

        #endregion

        #region SoftReference Private Methods

        private bool TryGetCache<T>(string cacheKey, TimeSpan timeout, out T value)
        {
            if (!String.IsNullOrEmpty(cacheKey))
            {
                object cachedValue;
                if (this.cachedSoftReferences.TryGetValue(cacheKey, out cachedValue))
                {
                    // A cached entry stored under the same key with a different type is treated as
                    // a miss.
                    var softReference = cachedValue as SoftReference<T>;

                    if (softReference != null && softReference.TryGetElement(timeout, out value))
                    {
                        TraceWriter.WriteFormattedLine(TraceWriterLevel.Debug, DiagnosticSwitches.SmsTraceSwitch, ApiSettings.Default.CacheInfoMessageFormat1, cacheKey);
                        return true;
                    }
                }
            }

            value = default(T);
            return false;
        }

        private void TrySetCache<T>(string cacheKey, TimeSpan timeout, T value)
        {
            if (!String.IsNullOrEmpty(cacheKey))
            {
                // Overwrites any earlier entry for the key, whatever its type.
                this.cachedSoftReferences[cacheKey] = new SoftReference<T>(value, timeout);
                TraceWriter.WriteFormattedLine(TraceWriterLevel.Debug, DiagnosticSwitches.SmsTraceSwitch, ApiSettings.Default.CacheInfoMessageFormat2, cacheKey, timeout);
            }
        }

        protected void RemoveCached(string cacheKey)
        {
            if (!String.IsNullOrEmpty(cacheKey) && this.cachedSoftReferences.Remove(cacheKey))
            {
                TraceWriter.WriteFormattedLine(TraceWriterLevel.Debug, DiagnosticSwitches.SmsTraceSwitch, ApiSettings.Default.CacheInfoMessageFormat3, cacheKey);
            }
        }

        /// <summary>
        /// Empties the whole response cache. The cookies and verification tokens are left as they
        /// are.
        /// </summary>
        public void ClearCache()
        {
            this.cachedSoftReferences.Clear();
        }

        #endregion

        #region Lockers (for decocated functions)
        private void OnLockAcquired(object sender, EventArgs e)
        {
            TraceWriter.WriteLine(TraceWriterLevel.Debug, DiagnosticSwitches.SmsTraceSwitch, "Acquired lock");
        }

        private void OnLockReleased(object sender, EventArgs e)
        {
            TraceWriter.WriteLine(TraceWriterLevel.Debug, DiagnosticSwitches.SmsTraceSwitch, "Released lock");
        }
        #endregion
    }
}
