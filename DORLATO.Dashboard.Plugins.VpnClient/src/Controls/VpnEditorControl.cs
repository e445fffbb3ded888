/*
 * A generic WPF editor control for one VPN profile type. It binds ClonedProfile to the VpnProfile
 * of the nearest VpnProfileWindow ancestor. Each change of that profile sets VpnClient from the
 * profile's own VpnClient, and each change of VpnClient reloads the Devices list from the client's
 * VpnService. Subclasses steer the device lookup by overriding DevicesManufacturerName and
 * DevicesPartialMatch, and they can extend the virtual change handlers. The Apply command is bound
 * here only so it can be passed on to an outer handler.
 */
using Factory = DORLATO.DashBoard.Core.Factory;
using DiagnosticSwitches = DORLATO.DashBoard.Core.DiagnosticSwitches;
using System;
using System.Windows;
using System.Windows.Data;

using DORLATO.Dashboard.UI;
using DORLATO.Dashboard.UI.Controls;
using DORLATO.Dashboard.UI.Windows;
using DORLATO.Dashboard.CoreUI;
using DORLATO.Dashboard.CoreUI.Commands;
using DORLATO.Dashboard.CoreUI.Helpers;
using DORLATO.Dashboard.Core;
using DORLATO.Dashboard.Core.Common;
using DORLATO.Dashboard.Core.Helpers;
using DORLATO.Dashboard.Core.Interfaces;
using System.Windows.Input;
using System.Collections.Generic;
using System.Windows.Controls.Primitives;
using DORLATO.Dashboard.Core.BusinessEntities;

namespace DORLATO.Dashboard.Plugins.VpnClient.Controls
{
    public partial class VpnEditorControl<T> : TSUserControl
        where T : class, IVpnProfile, new()
    {
        #region Construction

        public VpnEditorControl()
        {
            CommandBinding commandBinding;

            // Apply can always execute at this level, but executing it applies nothing here;
            // Apply_Executed hands it on up the element tree.
            commandBinding = new CommandBinding(Gui.Apply, new ExecutedRoutedEventHandler(Apply_Executed), new CanExecuteRoutedEventHandler(CanExecuteAlways));
            CommandBindings.Add(commandBinding);

            // The profile edited is the dialog's (VpnProfileWindow.VpnProfile, a clone): the
            // EditorTemplate plug-ins' templates bind only the client.
            SetBinding(ClonedProfileProperty, new Binding("VpnProfile") { RelativeSource = new RelativeSource(RelativeSourceMode.FindAncestor, typeof(VpnProfileWindow), 1) });

            // Logs the closed generic type, i.e. the concrete profile class this editor was built
            // for.
            TraceWriter.WriteFormattedLine(TraceWriterLevel.Information, DiagnosticSwitches.Gui, "{0} constructed.", typeof(T));
        }

        #endregion

        #region DependencyProperty backing fields

        /// <summary>
        /// Dependency property backing field for <see cref="ClonedProfile"/>
        /// </summary>
        public static readonly DependencyProperty ClonedProfileProperty = DependencyProperty.Register("ClonedProfile", typeof(T), typeof(VpnEditorControl<T>),
            new UIPropertyMetadata(null, OnClonedProfileChanged));

        /// <summary>
        /// Dependency property backing field for <see cref="VpnClient"/>
        /// </summary>
        public static readonly DependencyProperty VpnClientProperty = DependencyProperty.Register("VpnClient", typeof(IVpnClient<T>), typeof(VpnEditorControl<T>),
            new UIPropertyMetadata(null, OnVpnClientChanged));

        /// <summary>
        /// Dependency property backing field for <see cref="Devices"/>
        /// </summary>
        public static readonly DependencyProperty DevicesProperty = DependencyProperty.Register("Devices", typeof(IList<DeviceInfo>), typeof(VpnEditorControl<T>),
            new PropertyMetadata(null));
        
        #endregion

        #region ClonedProfile Property

        /// <summary>
        /// Every change to this value, whether it comes from the ancestor binding or a direct set,
        /// runs OnClonedProfileChanged, which updates VpnClient and, through it, Devices.
        /// </summary>
        public T ClonedProfile
        {
            get
            {
                return (T)GetValue(ClonedProfileProperty);
            }
            set
            {
                SetValue(ClonedProfileProperty, value);
            }
        }

        /// <summary>
        /// Read-only alias of ClonedProfile; the rest of this class reads the profile through this
        /// name.
        /// </summary>
        public T VpnProfile
        {
            get
            {
                return ClonedProfile;
            }
        }

        #endregion

        #region VpnClient Property

        /// <summary>
        /// Normally derived from the profile in OnProfileChanged, and each real change reloads
        /// Devices through OnVpnClientChanged.
        /// </summary>
        public IVpnClient<T> VpnClient
        {
            get
            {
                return (IVpnClient<T>)GetValue(VpnClientProperty);
            }
            set
            {
                SetValue(VpnClientProperty, value);
            }
        }

        #endregion

        #region Devices Property

        /// <summary>
        /// There is no public setter; the list is only replaced as a whole through the private
        /// OnDevicesChanged overload, never edited in place here.
        /// </summary>
        public IList<DeviceInfo> Devices
        {
            get
            {
                return (IList<DeviceInfo>)GetValue(DevicesProperty);
            }
        }

        private void OnDevicesChanged(IList<DeviceInfo> value)
        {
            SetValue(VpnEditorControl<T>.DevicesProperty, value);
        }

        /// <summary>
        /// A null or empty name makes the lookup use the service's whole Devices collection; a
        /// non-empty name filters through GetDevices with DevicesPartialMatch.
        /// </summary>
        protected virtual string DevicesManufacturerName  { get { return null; } }
        protected virtual bool DevicesPartialMatch { get { return false; } }

        #endregion

        #region Property Change Events

        /// <summary>
        /// Static callback required by the dependency property metadata; it forwards to the
        /// instance's virtual handler and ignores any object that is not this control type.
        /// </summary>
        private static void OnClonedProfileChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            VpnEditorControl<T> target;

            target = d as VpnEditorControl<T>;
            if (target != null)
            {
                target.OnClonedProfileChanged(e);
            }
        }

        private static void OnVpnClientChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            VpnEditorControl<T> target;

            target = d as VpnEditorControl<T>;
            if (target != null)
            {
                target.OnVpnClientChanged(e);
            }
        }

        /// <summary>
        /// Order matters here: OnProfileChanged sets VpnClient, and that set itself triggers the
        /// device reload. A dependency property callback only fires when the value actually
        /// changes, so a new profile with the same client does not reload Devices. OnDevicesRefresh
        /// only writes trace output.
        /// </summary>
        protected virtual void OnClonedProfileChanged(DependencyPropertyChangedEventArgs e)
        {
            OnProfileChanged();
            OnDevicesRefresh();
        }

        protected virtual void OnVpnClientChanged(DependencyPropertyChangedEventArgs e)
        {
            OnDevicesChanged();
        }

        #endregion    

        #region Data Binding Receipts

        /// <summary>
        /// A null profile, or a profile whose VpnClient is not an IVpnClient&lt;T&gt;, leaves
        /// VpnClient null, and OnDevicesChanged then leaves Devices at its previous list.
        /// </summary>
        private void OnProfileChanged()
        {
            if (VpnProfile != null)
            {
                VpnClient = VpnProfile.VpnClient as IVpnClient<T>;
            }
            else
            {
                VpnClient = null;
            }
        }

        /// <summary>
        /// A profile without a Device logs nothing.
        /// </summary>
        private void OnDevicesRefresh()
        {
            if (VpnProfile == null)
            {
                TraceWriter.WriteLine(TraceWriterLevel.Information, DiagnosticSwitches.Vpn, "VpnProfile is null");
            }
            else if (VpnProfile.Device != null)
            {
                TraceWriter.WriteFormattedLine(TraceWriterLevel.Information, DiagnosticSwitches.Vpn, "VpnProfile.Device: {0}", new object[]{VpnProfile.Device.FriendlyName});
            }
        }
        /// <summary>
        /// Does nothing without a client and a service. If a subclass returns a name N with partial
        /// match true, the lookup becomes GetDevices(N, true).
        /// </summary>
        private void OnDevicesChanged()
        {
            if (VpnClient != null &&
                VpnClient.VpnService != null)
            {
                // upon refresh the Devices list will be updated with a new list
                if (String.IsNullOrEmpty(DevicesManufacturerName))
                {
                    // The explicit cast throws InvalidCastException if the service's Devices
                    // collection does not implement IList<DeviceInfo>.
                    OnDevicesChanged((IList<DeviceInfo>)VpnClient.VpnService.Devices);
                }
                else
                {
                    OnDevicesChanged(VpnClient.VpnService.GetDevices(DevicesManufacturerName, DevicesPartialMatch));
                }
            }
        }

        #endregion

        #region Routed Event Handling

        private void CanExecuteAlways(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = true;
        }

        /// <summary>
        /// Handled is cleared so the command is not counted as consumed here;
        /// CommandsHelper.ContinueBubbling then passes it on from sender.
        /// </summary>
        protected virtual void Apply_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            e.Handled = false;

            // we cannot handle this event here because the receiver may not be at this level
            CommandsHelper.ContinueBubbling(sender, e);
        }

        #endregion
    }
}
