/*
 * Adds a list of realm names to the authentication VPN editor. After the base handling, each
 * change of the cloned profile can start a background reload of Realms from the URL returned by
 * GetRealmRefreshUrl. The Refresh navigation command starts the same reload on demand. The base
 * URL is null, so automatic loading stays off unless a subclass supplies one. LoadingRealms is
 * true during a load and disables Refresh until it clears.
 */
using Factory = DORLATO.DashBoard.Core.Factory;
using DiagnosticSwitches = DORLATO.DashBoard.Core.DiagnosticSwitches;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;

using DORLATO.Dashboard.UI.Controls;
using DORLATO.Dashboard.Core;
using DORLATO.Dashboard.Core.Common;
using DORLATO.Dashboard.Core.Helpers;
using DORLATO.Dashboard.Core.Interfaces;
using DORLATO.Dashboard.Core.BusinessEntities;

namespace DORLATO.Dashboard.Plugins.VpnClient.Controls
{
    public class VpnEditorControlWithRealms<T> : AuthenticationVpnEditorControl<T> 
        where T : class, IAuthenticationVpnProfile, new()
    {
        #region Construction

        public VpnEditorControlWithRealms()
        {
            // Realms is created only when the factory offers a Lists service; otherwise it stays
            // null.
            CommandBindings.Add(new CommandBinding(NavigationCommands.Refresh, OnRealmsRefreshExecuted, OnRealmsRefreshCanExecute));
            if (Factory.Instance.Lists != null)
            {
                Realms = Factory.Instance.Lists.CreateThreadSafeList<string>(true, false);
            }
        }

        #endregion

        #region DependencyProperty backing fields

        /// <summary>
        /// Dependency property backing field for <see cref="Realms"/>
        /// </summary>
        public static readonly DependencyProperty RealmsProperty = DependencyProperty.Register("Realms", typeof(IList<string>), typeof(VpnEditorControlWithRealms<T>),
            new UIPropertyMetadata(null));

        /// <summary>
        /// Dependency property backing field for <see cref="LoadingRealms"/>
        /// </summary>
        public static readonly DependencyProperty LoadingRealmsProperty = DependencyProperty.Register("LoadingRealms", typeof(bool), typeof(VpnEditorControlWithRealms<T>),
            new UIPropertyMetadata(false));

        #endregion

        #region Realms Property

        public IList<string> Realms
        {
            get
            {
                return (IList<string>)GetValue(RealmsProperty);
            }
            set
            {
                SetValue(RealmsProperty, value);
            }
        }

        #endregion

        #region LoadingRealms Property

        public bool LoadingRealms
        {
            get
            {
                return (bool)GetValue(LoadingRealmsProperty);
            }
            set
            {
                SetValue(LoadingRealmsProperty, value);
            }
        }

        #endregion

        #region Routed Event Handling

        /// <summary>
        /// Marked handled so the query stops at this control. Refresh is disabled while a load is
        /// running.
        /// </summary>
        private void OnRealmsRefreshCanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = !LoadingRealms;
            e.Handled = true;
        }

        /// <summary>
        /// Unlike RefreshRealms, this path checks neither the profile nor the URL; it starts a
        /// background load directly.
        /// </summary>
        private void OnRealmsRefreshExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            TaskManager.ExecuteBackground(OnRefreshRealms);
            e.Handled = true;
        }

        #endregion

        #region Data Binding

        /// <summary>
        /// Null or empty means there is no realm source, so a profile change starts no load.
        /// </summary>
        protected virtual string GetRealmRefreshUrl()
        {
            return null;
        }

        /// <summary>
        /// The base handling runs first, so VpnClient and Devices follow the new profile before the
        /// realms are requested.
        /// </summary>
        protected override void OnClonedProfileChanged(DependencyPropertyChangedEventArgs e)
        {
            base.OnClonedProfileChanged(e);
            RefreshRealms(ClonedProfile);
        }

        #endregion

        /// <summary>
        /// A null profile or an empty URL starts nothing.
        /// </summary>
        private void RefreshRealms(T data)
        {
            if (data == null)
                return;

            string url = GetRealmRefreshUrl();
            if (!String.IsNullOrEmpty(url))
            {
                TraceWriter.WriteLine(TraceWriterLevel.Information, DiagnosticSwitches.Vpn, "RefreshRealms");
                TaskManager.ExecuteBackground(OnRefreshRealms);
            }
        }

        /// <summary>
        /// The URL is read again here because this method also runs from the Refresh command,
        /// without RefreshRealms.
        /// </summary>
        private void OnRefreshRealms()
        {
            LoadingRealms = true;
            try
            {
                string url = GetRealmRefreshUrl();

                UtilityHelper.UpdateList(url, Realms);
            }
            finally
            {
                // The finally block resets the flag even if UpdateList throws, so Refresh becomes
                // executable again.
                LoadingRealms = false;
            }
        }
    }
}
