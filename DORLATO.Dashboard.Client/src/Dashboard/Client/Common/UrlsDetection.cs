namespace DORLATO.Dashboard.Client.Common
{
    /// <summary>
    /// Finds the links in an SMS text (SmsMessageViewer): web addresses with or without their
    /// protocol, and mail addresses. A match without protocol gets http://, a mail address
    /// mailto:.
    /// </summary>
    internal static class UrlsDetection
    {
        public const string NoProtocolRegexGroup = "noprotocol";

        public const string MailRegexGroup = "mail";

        public const string HttpProtocol = "http://";

        public const string MailToProtocol = "mailto:";

        public const string UrlCaptureRegex = @"
            (?<mail>(mailto:)?[\w.+-]+@[\w-]+(\.[\w-]+)+)
          | (?<url>(https?|ftp)://[^\s<>""']+[^\s<>""'.,;:!?)])
          | (?<noprotocol>www\.[\w-]+(\.[\w-]+)+([/?#][^\s<>""']*[^\s<>""'.,;:!?)])?)";
    }
}
