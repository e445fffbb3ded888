/*
 * Defines a VPN profile that wraps a BasicVpnInfo, and a generic client base that connects and
 * disconnects by starting the external processes named in the profile's launch files. Initialize
 * hooks the state watcher's timeout and the current profile's state events. Swapping the profile
 * detaches the old one and attaches the new one, and Delete detaches both. A profile state change
 * is passed on to StateChanged listeners, to the watcher and to the State property. A watcher
 * timeout, or a launched process that exits while State still equals its target, refreshes the
 * adapter and may raise TransientStateUnchanged with an optional corrective action.
 */
using DORLATO.Dashboard.Core;
using DORLATO.Dashboard.Core.Common;
using DORLATO.Dashboard.Core.Interfaces;
using DORLATO.Dashboard.Plugins.VpnClient.Controls;
using DORLATO.Dashboard.Plugins.VpnClient.Properties;
using DORLATO.Dashboard.Resources;
using DORLATO.Dashboard.Settings;
using DORLATO.Dashboard.Core.BusinessEntities;
using DORLATO.Dashboard.Core.Exceptions;
using DORLATO.Dashboard.Core.EventArguments;
using System;
using System.Diagnostics;
using System.Windows.Controls;

namespace DORLATO.Dashboard.Plugins.VpnClient.Clients
{
    /// <summary>
    /// Holds a single BasicVpnInfo, and its validity is taken entirely from that info.
    /// </summary>
    public class GenericVpnProfile : NotifyObject, ICloneable<GenericVpnProfile>, IGenericVpnProfile, IValidatedElement
    {
        public GenericVpnProfile()
        {
            Info = new BasicVpnInfo();
        }

        private BasicVpnInfo info;

        public BasicVpnInfo Info 
        {
            get { return info; }
            set { info = value; }
        }

        /// <summary>
        /// MemberwiseClone copies fields shallowly, so Info is replaced with its own clone; without
        /// that step the copy and the original would share one BasicVpnInfo.
        /// </summary>
        public GenericVpnProfile Clone()
        {
            var profile = (GenericVpnProfile)MemberwiseClone();
            profile.Info = Info.Clone();
            return profile;
        }

        public virtual bool IsValid
        {
            get { return Info.IsValid; }
        }
    }

    public abstract class StandardVpnClient<T> : BaseVpnClient<T>, IVpnClientWithProfile<T> where T : class, ICloneable<T>, IGenericVpnProfile, new()
    {
        protected StandardVpnClient() { }

        private IVpnService vpnService;

        public event EventHandler<ElementEventArgs<VpnUnchangedState>> TransientStateUnchanged;

        public event EventHandler StateChanged;

        /// <summary>
        /// True only when the profile's info has a device set.
        /// </summary>
        public bool CanHaveStates
        {
            get { return Profile.Info.Device != null; }
        }

        public override ConnectionState State
        {
            get { return Profile.Info.State; }
        }

        public IVpnService VpnService
        {
            get { return vpnService; }
            set { SetProperty("VpnService", ref vpnService, value); }
        }

        public string Name
        {
            get { return Profile.Info.Name; }
            set
            {
                Profile.Info.Name = value;
                OnPropertyChanged("Name");
            }
        }

        /// <summary>
        /// Detaches from the watcher timeout and from the current profile's state events before the
        /// base cleanup, so a deleted client stops reacting to them; each detach is skipped when
        /// its source is null.
        /// </summary>
        public override void Delete()
        {
            if (StateWatcher != null)
                StateWatcher.TimeoutOccured -= this.StateWatcher_TimeoutOccured;
            if (Profile != null)
                if (Profile.Info != null)
                    Profile.Info.StateChanged -= Info_StateChanged;

            base.Delete();
        }

        /// <summary>
        /// Base initialization runs first, then the watcher timeout is hooked; passing the current
        /// profile to OnProfileChanged subscribes to its state events and raises the Name and State
        /// notifications.
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();

            if (StateWatcher != null)
                StateWatcher.TimeoutOccured += this.StateWatcher_TimeoutOccured;

            OnProfileChanged(Profile);
        }

        /// <summary>
        /// Detaches from the outgoing profile so its later state changes no longer reach this
        /// client; OnProfileChanged attaches the incoming one.
        /// </summary>
        protected override void OnProfileChanging(T profile)
        {
            if (profile != null)
                profile.Info.StateChanged -= this.Info_StateChanged;
        }

        protected override void OnProfileChanged(T profile)
        {
            if (profile != null)
                profile.Info.StateChanged += this.Info_StateChanged;
            OnPropertyChanged("Name");
            OnPropertyChanged("State");
            base.OnProfileChanged(profile);
        }

        public virtual void Connect()
        {
            RunLaunchFile(Profile.Info.Connection, ConnectionState.Connected);
        }

        public virtual void Disconnect()
        {
            RunLaunchFile(Profile.Info.Disconnection, ConnectionState.Disconnected);
        }

        public void CheckForAdapter()
        {
            Profile.Info.UpdateAdapter();
        }

        #region EventHandler

        /// <summary>
        /// Treats a watcher timeout like a reported state and runs the same check on it.
        /// </summary>
        public void StateWatcher_TimeoutOccured(object sender, ElementEventArgs<ConnectionState> e)
        {
            Info_StateChanged(e.Element);
        }

        /// <summary>
        /// After the adapter refresh, a reported Connected while State is not Active raises
        /// TransientStateUnchanged with Disconnect as the action. A reported Disconnected while
        /// State is not Inactive raises it with no action, and any other reported state is ignored.
        /// </summary>
        private void Info_StateChanged(ConnectionState state)
        {
            // Need to refresh Adapter before, in order to get the final state
            CheckForAdapter();

            switch (state)
            {
                case ConnectionState.Connected: // If watcher told is the profile turned active we sync our client status to active
                    if (State != ConnectionState.Active)
                        Info_StateChanged(state, Disconnect);
                    break;
                case ConnectionState.Disconnected: // If watcher told is the profile turned inactive we sync our client status to inactive
                    if (State != ConnectionState.Inactive)
                        Info_StateChanged(state, null);
                    break;
            }
        }

        /// <summary>
        /// Raises the event only when handlers are attached, carrying the reported state, the
        /// profile's DoActionOnStateUnchanged flag as IsAutomatic, and the given action.
        /// </summary>
        private void Info_StateChanged(ConnectionState state, Procedure action)
        {
            if (TransientStateUnchanged != null)
            {
                var os = new VpnUnchangedState
                {
                    State = state,
                    IsAutomatic = Profile.Info.DoActionOnStateUnchanged,
                    Action = action
                };
                TransientStateUnchanged(this, new ElementEventArgs<VpnUnchangedState>(os));
            }
        }

        /// <summary>
        /// Handles the profile's own state-change event: notifies StateChanged listeners, passes
        /// the new State to the watcher, then raises the State property change.
        /// </summary>
        private void Info_StateChanged(object sender, EventArgs e)
        {
            if (StateChanged != null)
                StateChanged(this, EventArgs.Empty);
            StateWatcher.GoState(State);
            OnPropertyChanged("State");
        }

        /// <summary>
        /// The profile state is set to the target before the process starts, so State reads as the
        /// target at once; the window is hidden if either the profile or the launch file asks for
        /// it.
        /// </summary>
        private void RunLaunchFile(LaunchFile launcher, ConnectionState final)
        {
            Profile.Info.State = final;

            var info = new ProcessStartInfo();
            info.FileName = launcher.ExpandedFileName;
            info.Arguments = launcher.Arguments;

            DiagnosticSwitches.Vpn.WriteFormattedLine("Launcher for {0} : \"{1}\".", final, info.FileName);

            if (Profile.Info.IsProcessHidden || launcher.IsHidden)
                info.WindowStyle = ProcessWindowStyle.Hidden;
            try
            {
                var process = Process.Start(info);
                // Waits up to VpnSettings WaitForExitTimeout, converted to milliseconds, and if
                // State still equals the target it runs the reported-state check for that target.
                if (launcher.WaitForExit)
                {
                    process.WaitForExit(Convert.ToInt32(VpnSettings.Default.WaitForExitTimeout.TotalMilliseconds));
                    // if state doesn't change nor notified, shoot it blind
                    if (State == final)
                        Info_StateChanged(final);
                }
            }
            catch (Exception ex)
            {
                // On any failure while starting or waiting, the state is refreshed from the
                // profile info and the error is rethrown as a VpnClientException, with the
                // connection or disconnection failure message chosen by the target state.
                Profile.Info.UpdateState();
                string message = (final == ConnectionState.Connected) ? VpnClientRes.ConnectionFailed : VpnClientRes.DisconnectionFailed;
                throw new VpnClientException(message, ex);
            }
        }

        #endregion
    }
}
