/*
 * A WPF control for a customer-service panel that launches a chosen or typed system link and runs
 * remote-assistance and TCP-optimizer operations. The link list is built before the markup loads.
 * It holds the process's current directory followed by the configured assistance links. A link
 * command takes the selected link first, or else the typed text, and starts it through the
 * Services launcher inside a file-system-redirection context. Each button hands its work to
 * TaskManager under a token shared by paired actions. Outcomes are reported as popups, so Services
 * must be assigned before any command or button runs.
 */
namespace DORLATO.Dashboard.Client.Controls.CustomerService
{
    using DORLATO.Dashboard.Client.Common;
    using DORLATO.Dashboard.Client.Controls.Configuration;
    using DORLATO.Dashboard.Client.Properties;
    using DORLATO.Dashboard.Client.ViewModel;
    using DORLATO.Dashboard.Core;
    using DORLATO.Dashboard.Core.BusinessEntities;
    using DORLATO.Dashboard.Core.Interfaces;
    using DORLATO.Dashboard.Resources.Client;
    using DORLATO.Dashboard.Settings.ApplicationScope;
    using DORLATO.Dashboard.UI.Controls;
    using System;
    using System.Collections.Generic;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;
    using Environment = System.Environment;

    /// <summary>
    /// Interaction logic for AssistanceControl.xaml
    /// </summary>
    public partial class AssistanceControl : TSUserControl
    {
        /// <summary>
        /// Holds the list built by InitializeSystemLinks; the constructor assigns it once.
        /// </summary>
        public static readonly DependencyProperty SystemLinksProperty =
            DependencyProperty.Register("SystemLinks", typeof(IList<ApplicationLink>), typeof(AssistanceControl));

        public static readonly DependencyProperty TextSystemLinkProperty =
            DependencyProperty.Register("TextSystemLink", typeof(string), typeof(AssistanceControl));

        /// <summary>
        /// When non-null, this takes precedence over TextSystemLink in both the command handler and
        /// its CanExecute check.
        /// </summary>
        public static readonly DependencyProperty SelectedSystemLinkProperty =
            DependencyProperty.Register("SelectedSystemLink", typeof(ApplicationLink), typeof(AssistanceControl));

        public static readonly DependencyProperty ServicesProperty =
            DependencyProperty.Register("Services", typeof(IServices), typeof(AssistanceControl));

        public static readonly DependencyProperty SettingsProperty =
            DependencyProperty.Register("Settings", typeof(UserSettings), typeof(AssistanceControl));

        public IList<ApplicationLink> SystemLinks
        {
            get { return (IList<ApplicationLink>)GetValue(SystemLinksProperty); }
            set { SetValue(SystemLinksProperty, value); }
        }

        public string TextSystemLink
        {
            get { return (string)GetValue(TextSystemLinkProperty); }
            set { SetValue(TextSystemLinkProperty, value); }
        }

        public ApplicationLink SelectedSystemLink
        {
            get { return (ApplicationLink)GetValue(SelectedSystemLinkProperty); }
            set { SetValue(SelectedSystemLinkProperty, value); }
        }

        public IServices Services
        {
            get { return (IServices)GetValue(ServicesProperty); }
            set { SetValue(ServicesProperty, value); }
        }

        public UserSettings Settings
        {
            get { return (UserSettings)GetValue(SettingsProperty); }
            set { SetValue(SettingsProperty, value); }
        }

        public AssistanceControl()
        {
            // The links are assigned before InitializeComponent, so the list already exists when
            // the markup is loaded.
            this.InitializeSystemLinks();
            this.InitializeComponent();
        }

        private void InitializeSystemLinks()
        {
            // The first entry is the working directory as it is at construction time, labelled
            // through a culture-aware resource key.
            ApplicationLink appDir = new ApplicationLink();
            appDir.Name = new CultureAwareLabel() { ResourceFile = "SystemLinks", ResourceKey = "DBFolder" };
            appDir.Link = Environment.CurrentDirectory;
            var links = new List<ApplicationLink>();
            links.Add(appDir);
            // Configured assistance links follow the directory entry in their settings order;
            // List.AddRange throws if the setting is null.
            links.AddRange(ToolsSettings.Default.Assistance);
            SystemLinks = links;
        }

        private void SystemLink_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            string link;
            // A selection wins even when text has been typed; the text is used only when nothing
            // is selected.
            if (SelectedSystemLink != null)
            {
                link = SelectedSystemLink.Link;
            }
            else
            {
                link = TextSystemLink;
            }
            ExecuteAction(link);
            // Marking the event handled stops the routed command from reaching ancestor bindings.
            e.Handled = true;
        }

        private void ExecuteAction(string link)
        {
            // The context is disposed right after Start returns, so the redirection change covers
            // only this one launch.
            using (this.Services.Launcher.ProcessHelper.CreateDisableFsRedirectionContext())
            {
                LaunchFile linkFile = new LaunchFile();
                linkFile.FileName = link;
                this.Services.Launcher.Start(linkFile);
            }
        }

        private void SystemLink_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            // Enabled by a selection or by text with a non-whitespace character; "   " trims to
            // length 0 and disables the command, and null text is guarded before Trim.
            e.CanExecute = SelectedSystemLink != null || (TextSystemLink != null && TextSystemLink.Trim().Length > 0);
            e.Handled = true;
        }

        private void LaunchRemoteAssistance_Click(object sender, RoutedEventArgs e)
        {
            // Launch and uninstall share OnceToken.RemoteAssistance, so both are scheduled under
            // the same key.
            TaskManager.ExecuteBackground(OnceToken.RemoteAssistance, LaunchRemoteAssistance);
            e.Handled = true;
        }

        private void UninstallRemoteAssistance_Click(object sender, RoutedEventArgs e)
        {
            TaskManager.ExecuteBackground(OnceToken.RemoteAssistance, UninstallRemoteAssistance);
            e.Handled = true;
        }

        private void LaunchRemoteAssistance()
        {
            // Only failure is reported; a successful launch shows no popup.
            bool result = Services.RemoteAssistanceHelper.LaunchRemoteAssistance();
            if (!result)
            {
                Root.NotificationHandler.PopupMessage(WindowIdentifiers.DefaultPopup, GlobalResources.RemoteAssistanceLaunchFailed);
            }
        }

        private void UninstallRemoteAssistance()
        {
            bool result = Services.RemoteAssistanceHelper.UninstallRemoteAssistance();
            if (result)
            {
                Root.NotificationHandler.PopupMessage(WindowIdentifiers.DefaultPopup, GlobalResources.RemoteAssistanceUninstallSuccess);
            }
            else
            {
                Root.NotificationHandler.PopupMessage(WindowIdentifiers.DefaultPopup, GlobalResources.RemoteAssistanceUninstallFailed);
            }
        }

        private void OptimizeTcp_Click(object sender, RoutedEventArgs e)
        {
            // Optimize and restore share OnceToken.TcpOptimization and differ only in the argument
            // handed to LaunchOptimizer.
            TaskManager.ExecuteBackground(OnceToken.TcpOptimization, OptimizeTcp);
            e.Handled = true;
        }

        private void RestoreTcp_Click(object sender, RoutedEventArgs e)
        {
            TaskManager.ExecuteBackground(OnceToken.TcpOptimization, RestoreTcp);
            e.Handled = true;
        }

        private void OptimizeTcp()
        {
            LaunchOptimizer(ClientResources.OptimizeTcpArg);
        }

        private void RestoreTcp()
        {
            LaunchOptimizer(ClientResources.RestoreTcpArg);
        }

        private void LaunchOptimizer(string arg)
        {
            var linkFile = new LaunchFile();
            linkFile.FileName = ClientResources.TcpOptimizerApp;
            linkFile.Arguments = arg;
            linkFile.IsHidden = true;
            // WaitForExit makes Start block until the optimizer ends so its exit code can be read,
            // which is why callers run this through TaskManager.
            linkFile.WaitForExit = true;
            var result = Services.Launcher.Start(linkFile);
            // A missing result or exit code becomes -2. For example, exit code 0 shows the success
            // message, while exit code 5 or the -2 fallback is formatted into the failure message.
            int exitCode = result != null && result.ExitCode != null ? result.ExitCode.Value : -2;
            if (exitCode == 0)
            {
                Root.NotificationHandler.PopupMessage(WindowIdentifiers.DefaultPopup, OperationsRes.OperationSucceeded);
            }
            else
            {
                string message = string.Format(OperationsRes.OperationFailedWithCode, exitCode);
                Root.NotificationHandler.PopupMessage(WindowIdentifiers.DefaultPopup, message);
            }
        }
    }
}
