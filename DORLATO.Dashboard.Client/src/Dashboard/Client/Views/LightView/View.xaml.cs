/*
 * Opens secondary windows in answer to show commands, keeping one cached window per command type.
 * Show hands each request to ShowInternal through the inherited Invoke. GetWindow then looks the
 * window up in CommandsWindows, or builds it with CreateWindow and copies the main window's
 * command bindings onto it. SMS windows are shown without a modal wait after inbox or write mode
 * is chosen, and every other window opens as a modal child. On dispose, the windows still held in
 * the cache are closed.
 */
using DORLATO.Dashboard.Client.Windows;
using DORLATO.Dashboard.Core.BusinessEntities;
using DORLATO.Dashboard.Core.BusinessEntities.Cache;
using DORLATO.Dashboard.Core.BusinessEntities.ServicesBar;
using DORLATO.Dashboard.Core.Common;
using DORLATO.Dashboard.Core.Helpers;
using DORLATO.Dashboard.Core.Interfaces;
using DORLATO.Dashboard.CoreUI.Helpers;
using DORLATO.Dashboard.Resources.Client;
using DORLATO.Dashboard.UI.Windows;

namespace DORLATO.Dashboard.Client.Views.LightView
{
    public partial class View : BaseView
    {
        /// <summary>
        /// Keyed by command type. Both SMS commands share the SmsInbox key, so a single
        /// SmsStoreWindow serves both inbox and write.
        /// </summary>
        protected ICacheService<ShowCommandType, BaseWindow> CommandsWindows { get; private set; }

        public View()
        {
            CommandsWindows = new WeakValueCache<ShowCommandType, BaseWindow>();
            InitializeComponent();
        }

        #region Communication with Service

        public override void Show(ShowCommandType type)
        {
            Invoke(new Procedure<ShowCommandType>(ShowInternal), type);
        }

        private void ShowInternal(ShowCommandType type)
        {
            // GetWindow returns null for command types that CreateWindow doesn't build, and for
            // VPN when no plugin exists, so nothing is shown in those cases.
            var window = GetWindow(type);
            if (window != null)
            {
                switch (type)
                {
                    case ShowCommandType.SmsInbox:
                    case ShowCommandType.SmsWrite:
                        var sms = window as SmsStoreWindow;
                        if (sms != null)
                        {
                            // The same cached window is switched between inbox and compose mode on
                            // each call, so its mode follows whichever command came last.
                            if (type == ShowCommandType.SmsInbox)
                                ShowInbox(sms.smsPane);
                            else
                                ShowWriteSms(sms.smsPane);
                        }
                        WindowVisibilityHelper.Show(window); // no need to auto-dispose
                        break;

                    case ShowCommandType.BandSelection:
                        ShowModalChild((IWindow)window);
                        break;

                    default:
                        ShowModalChild((IWindow)window);
                        break;
                }
            }
        }

        private BaseWindow GetWindow(ShowCommandType type)
        {
            // Store all sms windows in the same entry of the cache.
            if (type == ShowCommandType.SmsWrite)
                type = ShowCommandType.SmsInbox;

            BaseWindow window;
            // A window the user has closed stays in the cache flagged IsClosed, so it is replaced
            // by a newly built one rather than shown again.
            if (!CommandsWindows.TryGetValue(type, out window) || window.IsClosed)
            {
                window = CreateWindow(type);
                if (window != null)
                {
                    // Copy application command bindings.
                    var main = System.Windows.Application.Current.MainWindow;
                    ((System.Windows.UIElement)window).CommandBindings.AddRange(((System.Windows.UIElement)main).CommandBindings);

                    CommandsWindows.Set(type, window);
                }
            }
            return window;
        }

        private BaseWindow CreateWindow(ShowCommandType type)
        {
            switch (type)
            {
                case ShowCommandType.SmsInbox:
                case ShowCommandType.SmsWrite:
                    return new SmsStoreWindow
                    {
                        DongleService = Services.DongleService
                    };

                case ShowCommandType.BandSelection:
                    return new ConfigurationWindow
                    {
                        SettingsHelper = SettingsHelper
                    };

                case ShowCommandType.DataUsage:
                    return new UsageWindow();

                case ShowCommandType.VpnConnect:
                    // Create new window to host the Main UI VPN Plugin content
                    if (Services.VpnService.MainUIVpnPlugin != null)
                        return CreateDynamicWindow(VpnRes.Vpn, Services.VpnService.MainUIVpnPlugin.Extension);
                    break;
            }

            // Reached for unknown command types, and for VpnConnect when there is no main UI
            // plugin.
            return null;
        }

        private BaseWindow CreateDynamicWindow(string title, object element)
        {
            // A generic shell for plugin content, with a fixed size of 400 by 350, centred on
            // screen.
            var window = new BaseWindow
            {
                Title = title,
                Width = 400,
                Height = 350,
                WindowStartupLocation = System.Windows.WindowStartupLocation.CenterScreen
            };
            // Unlike a one-time lookup, a resource reference picks up later changes to the
            // SecondaryWindowStyle resource.
            window.SetResourceReference(System.Windows.FrameworkElement.StyleProperty, "SecondaryWindowStyle");
            Link(element as System.Windows.DependencyObject, window);
            return window;
        }

        private void Link(System.Windows.DependencyObject element, BaseWindow window)
        {
            // For a headered control only its Content is moved into the window, so the header
            // stays with the original control.
            var headered = element as System.Windows.Controls.HeaderedContentControl;
            if (headered != null)
                element = headered.Content as System.Windows.DependencyObject;

            // The old parent is kept so that the Unloaded handler below can move the element back
            // when the window goes away, leaving the plugin content free to be hosted again.
            var previousParent = UIHelper.ChangeParent(element, window);

            ((System.Windows.FrameworkElement)window).Unloaded += (s, e) => UIHelper.ChangeParent(element, previousParent);
        }

        #endregion Communication with Service

        #region IDisposable Members

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
            if (disposing)
            {
                // Runs after the base disposal and closes each window the cache still yields, so
                // no child window outlives the view.
                CommandsWindows.ForEachValidValue(CloseWindow);
            }
        }

        private static void CloseWindow(BaseWindow window)
        {
            window.Close();
        }

        #endregion IDisposable Members
    }
}
