/*
 * Detects whether a gateway intercepts web traffic and, if it does, logs on by posting credentials
 * to the URL that the gateway advertises. CanAccessInternet downloads the configured test URLs in
 * turn. A page carrying the redirect tag means there is no direct access, and that page must then
 * be passed to Login. Login reads the login URL from it, posts the user name and password, and may
 * follow a confirm-buy link. Responses are parsed by plain tag text search. Any log-off URL seen
 * in a response is kept on the instance and persisted to ClientSettings, which is where LogOff
 * later downloads from.
 */
using DORLATO.Dashboard.Core;
using DORLATO.Dashboard.Core.BusinessEntities;
using DORLATO.Dashboard.Core.Exceptions;
using DORLATO.Dashboard.Core.Interfaces;
using AuthenticationInfo = DORLATO.DashBoard.Core.BusinessEntities.AuthenticationInfo;
using ProfileType = DORLATO.DashBoard.Core.BusinessEntities.ProfileType;

using DORLATO.Dashboard.Plugins.IxdeLin.Properties;

using System;
using System.Collections.Generic;
using System.Diagnostics;

namespace DORLATO.Dashboard.Plugins.IxdeLin
{
	/// <summary>
	/// WebHelper must be assigned before any network method is called, because every request goes
	/// through it.
	/// </summary>
	public class WisprClient : IPluginSupport<WifiConnectionInfo>, IWisprClient
	{
		public WisprClient()
		{
			// Starts from the log-off URL persisted by an earlier session, so LogOff can work even
			// when this instance never logged in.
			this.logOffUrl = ClientSettings.Default.WisprLogOff;
			// Probe, confirm and log-off requests share these options, while Login builds its own
			// with the redirection setting added.
			var options = new WebRequestOptions {
				AutoProxyForbidden = true
			};
			this.webRequestOptions = options;
		}


		#region IWisprClient implementation

		public IWebHelper WebHelper { get; set; }

		#endregion


		#region Property wrappers

		private string logOffUrl;
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
		private string LogOffUrl
		{
			get { return this.logOffUrl; }
			set { this.logOffUrl = value; }
		}


		private WebRequestOptions webRequestOptions;
		private WebRequestOptions WebRequestOptions
		{
			get { return this.webRequestOptions; }
			set { this.webRequestOptions = value; }
		}

		#endregion


		#region DORLATO.Dashboard.Core.Interfaces.IPluginSupport<DORLATO.Dashboard.Core.BusinessEntities.WifiConnectionInfo>

		public string DefaultUserNameFormat
		{
			get { return ClientSettings.Default.DefaultUserNameFormat; }
		}


		private string AuthenticatorName
		{
			get { return ClientSettings.Default.AuthenticatorName; }
		}

		/// <summary>
		/// Example: a connection whose Authenticator equals the configured name scores 100 even if
		/// its type is Cie. A Cie connection with another authenticator scores 50. A null
		/// connection, or anything else, scores 0.
		/// </summary>
		public int? GetSupportMetric(WifiConnectionInfo connectionInfo)
		{
			if (connectionInfo != null) {
				if (connectionInfo.Authenticator == this.AuthenticatorName) {
					return 100;
				}
				else if (connectionInfo.Type == ProfileType.Cie) {
					return 50;
				}
			}

			return 0;
		}

		#endregion


		#region IWisprClient implementation

		public bool CanAccessInternet(out string response)
		{
			TraceWriter.WriteLine(TraceWriterLevel.Debug, DiagnosticSwitches.Wispr, "Begin Wispr.WisprClient.CanAccessInternet");

			bool result = this.TryGetWisprRequest(out response);

			TraceWriter.WriteFormattedLine(TraceWriterLevel.Debug, DiagnosticSwitches.Wispr, "End Wispr.WisprClient.CanAccessInternet | '{0}'", result);
			return result;
		}

		/// <summary>
		/// The first URL that returns non-null content decides the result. A page without the
		/// redirect tag means access works and gives true, while a page with the tag gives false
		/// but is handed back through first for Login. Null downloads and exceptions move on to the
		/// next URL, and if every URL fails, first is null and the result is false.
		/// </summary>
		private bool TryGetWisprRequest(out string first)
		{
			foreach (string url in ClientSettings.Default.WisprTestUrls) {
				try {
					first = this.WebHelper.DownloadData(url, this.WebRequestOptions);

					if (first == null) {
						continue;
					}

					return GetAttributeValue(first, ResourceStrings.WisprRedirect) == null;
				}
				catch (Exception e) {
					TraceWriter.WriteException(TraceWriterLevel.Debug, DiagnosticSwitches.Wispr, e);
				}
			}

			first = null;
			return false;
		}

		/// <summary>
		/// firstPageContent is expected to be the page returned by CanAccessInternet. A null page,
		/// or one without a redirect tag, makes the login return false without any request.
		/// </summary>
		public bool Login(AuthenticationInfo authInfo, string firstPageContent)
		{
			TraceWriter.WriteLine(TraceWriterLevel.Informational, DiagnosticSwitches.Wispr, "Begin Wispr.WisprClient.Login");
			var webRequestOptions = new WebRequestOptions {
				AutoProxyForbidden = true,
				FollowRedirections = ClientSettings.Default.FollowWisprRedirections
			};
			TraceWriter.WriteFormattedLine(TraceWriterLevel.Debug, DiagnosticSwitches.Wispr, "UserName: '{0}'; Password: '{1}'; Mode: '{2}'", authInfo.UserName, "********", authInfo.Mode);

			bool result = this.TryLogin(authInfo, firstPageContent, webRequestOptions);

			TraceWriter.WriteFormattedLine(TraceWriterLevel.Debug, DiagnosticSwitches.Wispr, "End Wispr.WisprClient.Login | '{0}'", result);
			return result;
		}

		/// <summary>
		/// Each check that fails returns false at once, so credentials are only posted after the
		/// first page passes both the redirect and the message checks.
		/// </summary>
		private bool TryLogin(AuthenticationInfo authInfo, string responseGetContent, WebRequestOptions webRequestOptions)
		{
			if (responseGetContent == null) {
				return false;
			}
			string loginUrl = GetAttributeValue(responseGetContent, ResourceStrings.WisprRedirect);

			if (loginUrl == null) {
				return false;
			}

			TraceWriter.WriteFormattedLine(TraceWriterLevel.Debug, DiagnosticSwitches.Wispr, "Wispr Redirect URL: '{0}'", loginUrl);
			// Requires the WisprShowContinue message type together with the WisprNoError response
			// code.
			if (!TryGetWisprMessageType(responseGetContent, ResourceStringsAlt.WisprShowContinue, ResourceStringsAlt.WisprNoError)) {
				return false;
			}
			string responsePostContent = this.PostLogin(loginUrl, authInfo, webRequestOptions);

			if (responsePostContent == null) {
				return false;
			}
			// Saved before the message type check, so a log-off URL is kept even when the response
			// is then rejected.
			this.SaveLogOffUrlIfRequired(responsePostContent);

			if (GetAttributeValue(responsePostContent, ResourceStrings.WisprMessageType) != ResourceStringsAlt.WisprBuyResponse) {
				return false;
			}
			TraceWriter.WriteLine(TraceWriterLevel.Debug, DiagnosticSwitches.Wispr, "WISPr BuyReponse detected");

			string replyMessage = GetAttributeValue(responsePostContent, ResourceStrings.WisprResponseCode);
			// Example: a buy response with code WisprLogOn succeeds at once, one with
			// WisprConfirmBuy goes on to the confirm link, and any other code fails.
			if (replyMessage == ResourceStringsAlt.WisprLogOn) {
				return true;
			}
			else if (replyMessage != ResourceStringsAlt.WisprConfirmBuy) {
				return false;
			}

			// Confirm buy
			loginUrl = GetAttributeValue(responsePostContent, ResourceStrings.WisprConfirmLink);
			TraceWriter.WriteFormattedLine(TraceWriterLevel.Debug, DiagnosticSwitches.Wispr, "ConfirmBuy URL: '{0}'", loginUrl);

			// The confirm link is fetched with the instance options, not the options built for
			// Login.
			responsePostContent = this.WebHelper.DownloadData(loginUrl, this.WebRequestOptions);

			if (responsePostContent == null) {
				return false;
			}
			this.SaveLogOffUrlIfRequired(responsePostContent);

			if (TryGetWisprMessageType(responsePostContent, ResourceStringsAlt.WisprConfirmBuyResponse, ResourceStringsAlt.WisprLogOn)) {
				return true;
			}

			// A failure message in the final page is raised as a WisprException rather than
			// returned as false, so callers of Login must handle that exception.
			string failureMessage = GetAttributeValue(responsePostContent, ResourceStrings.WisprFailureMessage);

			if (failureMessage != null) {
				TraceWriter.WriteFormattedLine(TraceWriterLevel.Debug, DiagnosticSwitches.Wispr, "Wispr FailureMessage: '{0}'", failureMessage);
				throw new WisprException(failureMessage);
			}

			return false;
		}

		public bool? LogOff()
		{
			TraceWriter.WriteLine(TraceWriterLevel.Informational, DiagnosticSwitches.Wispr, "Begin Wispr.WisprClient.LogOff");

			bool? result = this.TryLogOff();

			return result;
		}

		/// <summary>
		/// Returns null when the page comes back null or the request throws (for example with an
		/// unusable LogOffUrl). Returns true when the page reports WisprLogOff with
		/// WisprLogOffSucceeded, and false otherwise.
		/// </summary>
		private bool? TryLogOff()
		{
			try {
				string result = this.WebHelper.DownloadData(this.LogOffUrl, this.WebRequestOptions);

				if (result == null) {
					return null;
				}

				return TryGetWisprMessageType(result, ResourceStringsAlt.WisprLogOff, ResourceStringsAlt.WisprLogOffSucceeded);
			}
			catch (Exception e) {
				TraceWriter.WriteLine(TraceWriterLevel.Debug, DiagnosticSwitches.Wispr, "'LogOffUrl' property have a bad value or is undefinite. LogOff() method was not successful.");
				TraceWriter.WriteException(TraceWriterLevel.Debug, DiagnosticSwitches.Wispr, e);
				return null;
			}
		}

		/// <summary>
		/// Both the message type tag and the response code tag must equal the expected strings; one
		/// matching alone is not enough.
		/// </summary>
		private static bool TryGetWisprMessageType(string htmlPage, string expectedMessageType, string expectedResponseCode)
		{
			return GetAttributeValue(htmlPage, ResourceStrings.WisprMessageType) == expectedMessageType
				&& GetAttributeValue(htmlPage, ResourceStrings.WisprResponseCode) == expectedResponseCode;
		}

		private string PostLogin(string url, AuthenticationInfo authInfo, WebRequestOptions webRequestOptions)
		{
			// Only the user name and password are sent as form fields, keyed by names from
			// ResourceStrings.
			var dic = new Dictionary<string, string>();
			dic[ResourceStrings.UserName] = authInfo.UserName;
			dic[ResourceStrings.PassWord] = authInfo.Password;

			return this.WebHelper.PostData(url, dic, webRequestOptions);
		}

		/// <summary>
		/// A null or empty value leaves the current URL unchanged. Settings are written only when
		/// the new URL differs from the persisted one, which avoids a save on every login.
		/// </summary>
		private void SaveLogOffUrlIfRequired(string responsePostContent)
		{
			string logOffUrl = GetAttributeValue(responsePostContent, ResourceStrings.WisprLogOffUrl);
			if (string.IsNullOrEmpty(logOffUrl)) {
				return;
			}
			this.LogOffUrl = logOffUrl;

			if (ClientSettings.Default.WisprLogOff != this.LogOffUrl) {
				TraceWriter.WriteFormattedLine(TraceWriterLevel.Debug, DiagnosticSwitches.Wispr, "Save WisprLogOff in ClientSettings: '{0}'", this.LogOffUrl);
				ClientSettings.Default.WisprLogOff = this.LogOffUrl;
				ClientSettings.Default.Save();
			}
		}

		/// <summary>
		/// Returns the text between the first occurrence of the name followed by '&gt;' and the
		/// next '&lt;/' plus the name. It returns null when the opening part is absent. Example:
		/// for name Tag and page '&lt;Tag&gt;a?x=1&amp;amp;y=2&lt;/Tag&gt;', begin lands just after
		/// '&lt;Tag&gt;' and the result is 'a?x=1&amp;y=2'.
		/// </summary>
		private static string GetAttributeValue(string htmlPage, string attributeName)
		{
			string strPre = attributeName + ">";
			string strPost = "</" + attributeName;
			int begin = htmlPage.IndexOf(strPre);
			if (begin == -1) {
				return null;
			}
			begin = begin + strPre.Length;
			int end = htmlPage.IndexOf(strPost, begin) - begin;
			string result = htmlPage.Substring(begin, end);

			// To be valid for Uri class
			result = result.Replace("&amp;", "&");
			return result;
		}

		#endregion
	}
}
