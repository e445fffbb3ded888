/*
 * Shows one SMS as text in which web and mail addresses become clickable links, and marks the SMS
 * as read once it has stayed on screen for a set time. Setting Sms moves the MessageChanged
 * subscription from the old SMS to the new one and redraws. Each redraw rebuilds the inlines from
 * the URL regex matches and restarts a one-shot timer whose callback sets IsRead. The Copy
 * context-menu item copies either the link under the menu or the whole message.
 */
using DORLATO.Dashboard.Client.Common;
using System;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Navigation;
using DORLATO.Dashboard.Client.Properties;
using DORLATO.Dashboard.Core;
using DORLATO.Dashboard.Core.BusinessEntities;
using DORLATO.Dashboard.Core.Common;
using DORLATO.Dashboard.CoreUI.Helpers;
using DORLATO.Dashboard.UI.Controls;
using Timer = System.Threading.Timer;

namespace DORLATO.Dashboard.Client.Controls.SmsControls
{
    public partial class SmsMessageViewer
    {
        private readonly Timer _markAsReadTimer;
        private static readonly Regex UrlRegex;

        public static readonly DependencyProperty SmsProperty =
            DependencyProperty.Register("Sms", typeof(Sms), typeof(SmsMessageViewer), new UIPropertyMetadata(null, SmsChanged));

        static SmsMessageViewer()
        {
            UrlRegex = new Regex(UrlsDetection.UrlCaptureRegex, RegexOptions.IgnorePatternWhitespace);
        }

        public SmsMessageViewer()
        {
            InitializeComponent();
            // The callback-only constructor leaves the timer stopped until ViewSms calls Change.
            _markAsReadTimer = new Timer(MarkSmsAsRead);
        }

        public Sms Sms
        {
            get { return (Sms) GetValue(SmsProperty); }
            set { SetValue(SmsProperty, value); }
        }

        public System.Windows.Documents.InlineCollection Inlines
        {
            get { return documentViewer.Inlines; }
        }

        private static void SmsChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            var viewer = sender as SmsMessageViewer;
            if (viewer != null)
            {
                viewer.SmsChanged(e);
            }
        }

        /// <summary>
        /// Unhooking the old SMS stops a replaced message from redrawing this viewer. Hooking the
        /// new one makes edits to the shown message redraw it.
        /// </summary>
        private void SmsChanged(DependencyPropertyChangedEventArgs e)
        {
            var oldSms = e.OldValue as Sms;
            if (oldSms != null)
            {
                oldSms.MessageChanged -= MessageChanged;
            }

            var newSms = e.NewValue as Sms;
            if (newSms != null)
            {
                newSms.MessageChanged += MessageChanged;
            }
            ViewSms();
        }

        private void MessageChanged(object sender, EventArgs e)
        {
            Invoke(ViewSms);
        }

        /// <summary>
        /// A due time from settings with a zero period makes the timer fire once, and every redraw
        /// restarts the countdown. Switching messages before it ends therefore restarts the wait
        /// for the new one. With no SMS, an infinite due time stops the timer.
        /// </summary>
        private void ViewSms()
        {
            var sms = Sms;
            HandleText(sms);
            if (sms != null)
            {
                _markAsReadTimer.Change(GlobalSettings.Default.MarkAsReadTimeout, TimeSpan.Zero);
            }
            else
            {
                _markAsReadTimer.Change(Timeout.Infinite, 0);
            }
        }

        private void HandleText(Sms sms)
        {
            Inlines.Clear();
            if (sms != null)
            {
                HandleTextUrls(sms.Message, Inlines);
            }
        }

        private void HandleTextUrls(string text, System.Windows.Documents.InlineCollection inlines)
        {
            if (string.IsNullOrEmpty(text))
            {
                return;
            }
            int firstMatchIndex = 0;
            for (Match match = UrlRegex.Match(text); match.Success; match = match.NextMatch())
            {
                string url = GetCapturedUrl(match);

                Hyperlink hLink = CreateHyperLink(match.Captures[0].Value, url);
                if (hLink == null)
                {
                    inlines.Add(text.Substring(firstMatchIndex, match.Index + match.Length - firstMatchIndex));
                }
                else
                {
                    inlines.Add(text.Substring(firstMatchIndex, match.Index - firstMatchIndex));
                    inlines.Add(hLink);
                }
                firstMatchIndex = match.Index + match.Length;
            }
            inlines.Add(text.Substring(firstMatchIndex, text.Length - firstMatchIndex));
        }

        /// <summary>
        /// A match from the no-protocol group gets the HTTP prefix. A mail match gets the mailto
        /// prefix unless it already starts with it. Any other match is used as is.
        /// </summary>
        private static string GetCapturedUrl(Match match)
        {
            string url = match.Captures[0].Value;
            if (match.Groups[UrlsDetection.NoProtocolRegexGroup].Captures.Count == 1)
            {
                url = UrlsDetection.HttpProtocol + url;
            }
            else if (match.Groups[UrlsDetection.MailRegexGroup].Captures.Count == 1 && !url.StartsWith(UrlsDetection.MailToProtocol))
            {
                url = UrlsDetection.MailToProtocol + url;
            }
            return url;
        }

        /// <summary>
        /// The Uri constructor throws on an address that is not absolute or not valid; the error is
        /// logged as a warning and null tells the caller to keep plain text.
        /// </summary>
        private Hyperlink CreateHyperLink(string text, string url)
        {
            try
            {
                var hLink = new Hyperlink();
                hLink.Inlines.Add(text);
                hLink.NavigateUri = new Uri(url, UriKind.Absolute);
                hLink.MouseLeftButtonDown += hLink_MouseLeftButtonDown;
                return hLink;
            }
            catch (Exception ex)
            {
                TraceWriter.WriteException(TraceWriterLevel.Warning, DiagnosticSwitches.Gui, ex);
                return null;
            }
        }

        private void hLink_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Only a single click raises RequestNavigate, carrying the link's URI and target up
            // the element tree for a handler to open.
            if (e.ClickCount == 1)
            {
                var hLink = sender as Hyperlink;
                RaiseEvent(new RequestNavigateEventArgs(hLink.NavigateUri, hLink.TargetName));
            }
        }

        /// <summary>
        /// Timer callback; it marks whichever SMS is set when the countdown ends.
        /// </summary>
        private void MarkSmsAsRead(object state)
        {
            MarkAsRead(Sms);
        }

        private void MarkAsRead(Sms sms)
        {
            if (sms != null && !sms.IsRead)
            {
                sms.IsRead = true;
            }
        }

        private void CopyMenuItem_Click(object sender, RoutedEventArgs e)
        {
            // Finds the link under the menu by mapping the menu's top-left corner into the
            // viewer's coordinates, hit-testing there and searching upward for a Hyperlink. A hit
            // link copies its URI; anything else copies the full message.
            ContextMenu contextMenu = UIHelper.FindAncestor<ContextMenu>(sender as DependencyObject, null);
            Point contextMenuPos = contextMenu.TranslatePoint(new Point(0, 0), documentViewer);

            var element = documentViewer.InputHitTest(contextMenuPos) as DependencyObject;

            var hLink = UIHelper.FindAncestor<Hyperlink>(element, documentViewer.GetType());
            if (hLink != null)
            {
                Clipboard.SetText(hLink.NavigateUri.ToString());
            }
            else
            {
                Clipboard.SetText(Sms.Message);
            }
            e.Handled = true;
        }
    }
}
