/*
 * Hosts a Windows Forms NotifyIcon taken from the markup resources. The constructor hands that
 * icon, a hover delay from the settings and the library's process launcher to a NotifyIconHelper,
 * then wires its events. The Update, Open and Close click handlers each run a command
 * (ListCommands.Update, Gui.Show, Gui.ExitApplication), passing CommandsTarget as both parameter
 * and target.
 */
using System;
using System.Windows;
using System.Windows.Forms;

using DORLATO.Dashboard.Core;
using DORLATO.Dashboard.Core.Common;
using DORLATO.Dashboard.CoreUI.Commands;
using DORLATO.Dashboard.CoreUI.Helpers;
using DORLATO.Dashboard.Client.Helpers;
using DORLATO.Dashboard.Core.Interfaces;
using DORLATO.Dashboard.Client.Properties;
using Factory = DORLATO.DashBoard.Core.Factory;

namespace DORLATO.Dashboard.Client.Controls
{
    /// <summary>
    /// Logique d'interaction pour NotifyIconControl.xaml
    /// </summary>
    public partial class NotifyIconControl : FrameworkElement
    {
        internal IInputElement CommandsTarget { get; set; }

        internal NotifyIconHelper NotifyIconHelper { get; private set; }

        /// <summary>
        /// Initialize a new instance of the NotifyIconControl class.
        /// </summary>
        public NotifyIconControl()
        {
            InitializeComponent();

            IProcessLauncherHelper processLauncher = Factory.Instance.Library != null ? Factory.Instance.Library.Services.Launcher : null;
            // This runs after InitializeComponent because the "notifyIcon" resource only exists
            // once the markup is loaded; ProcessLauncher is null when there is no library.
            this.NotifyIconHelper = new NotifyIconHelper()
            {
                NotifyIcon = (NotifyIcon)Resources["notifyIcon"],
                MouseHoverDelay = GlobalSettings.Default.NotifyIconMouseHoverDelay,
                ProcessLauncher = processLauncher,
            };
            // Called after the properties are set, so the events are wired with the icon, delay
            // and launcher already in place.
            NotifyIconHelper.InitializeEvents();
        }

        #region Events methods

        private void Update_Click(object sender, EventArgs e)
        {
            CommandsHelper.ExecuteCommand(ListCommands.Update, this.CommandsTarget, this.CommandsTarget);
        }

        private void Open_Click(object sender, EventArgs e)
        {
            CommandsHelper.ExecuteCommand(Gui.Show, this.CommandsTarget, this.CommandsTarget);
        }

        private void Close_Click(object sender, EventArgs e)
        {
            CommandsHelper.ExecuteCommand(Gui.ExitApplication, this.CommandsTarget, this.CommandsTarget);
        }

        #endregion
    }
}
