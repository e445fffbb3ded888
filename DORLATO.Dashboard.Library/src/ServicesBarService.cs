/*
 * Decides which services-bar items the dashboard shows and whether the user may edit them. While
 * the service is active, OnStateChanged re-runs after a culture change, a new current SIM
 * repository, a new operator configuration or a VPN client list change. Items saved in the current
 * SIM repository take precedence and are editable. Otherwise the operator configuration's items
 * are shown read-only, with IsEnabled recomputed from the repository's dashboard options and the
 * VPN client count. UseUserServices and UseOperatorServices switch the repository between the two
 * sources and save it.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Text;

using DORLATO.Dashboard.Core;
using DORLATO.Dashboard.Core.BusinessEntities;
using DORLATO.Dashboard.Core.BusinessEntities.RemoteConfiguration;
using DORLATO.Dashboard.Core.BusinessEntities.ServicesBar;
using DORLATO.Dashboard.Core.Common;
using DORLATO.Dashboard.Core.EventArguments;

using DORLATO.Dashboard.Core.Interfaces;
using DORLATO.Dashboard.Core.Interfaces.OperatorConfiguration;
using DORLATO.Dashboard.Core.Library;
using Factory = DORLATO.DashBoard.Core.Factory;

namespace DORLATO.Dashboard.Library
{
    internal sealed class ServicesBarService : MinimalService, IServicesBarItemsService
    {
        private IList<ServicesBarItem> m_items;
        private bool m_canEdit;

        public override string FriendlyName
        {
            get { return StringResolver.GetString(-940362304); }
        }

        public IVpnService VpnService { get; set; }

        public IList<ServicesBarItem> Items { get { return m_items; } private set { this.SetProperty(StringResolver.GetString(-940362271), ref m_items, value); } }
        public bool CanEdit { get { return m_canEdit; } private set { this.SetProperty(StringResolver.GetString(-940362467), ref m_canEdit, value); } }

        public IOperatorConfigurationService OperatorConfigurationService { get; set; }
        public ISimRepositoriesService SimRepositoriesService { get; set; }

        public IUpdaterService<ConfigurationUpdateInfo> ConfigurationUpdater { get; set; }

        protected override void OnStarted()
        {
            // OnStateChanged does nothing unless IsActive is true, so the items are filled here
            // only if the base class already reports the service as active at this point.
            OnStateChanged();

            base.OnStarted();
        }

        protected override void OnSuspended()
        {
            // Clearing on suspend and stop leaves nothing shown while inactive; events still
            // arrive but OnStateChanged ignores them until the service is active again.
            Items = null;
            CanEdit = false;

            base.OnSuspended();
        }

        protected override void OnStopped()
        {
            Items = null;
            CanEdit = false;

            base.OnStopped();
        }

        /// <summary>
        /// Every dependency property must be assigned before this call, since it subscribes to an
        /// event on each of them.
        /// </summary>
        public void Initialize()
        {
            Factory.Instance.CoreUI.UICultureHelper.CurrentCultureInfoChanged += OnUICultureInfoChanged;
            SimRepositoriesService.CurrentRepositoryChanged += OnCurrentRepositoryChanged;
            OperatorConfigurationService.CurrentChanged += OnCurrentConfigurationChanged;
            
            ConfigurationUpdater.UpdateSucceeded += OnRemoteConfigurationUpdaterSucceed;
            VpnService.SupportedClientsChanged += OnVpnClientsManagerChanged;
        }

        /// <summary>
        /// Clears the repository's own list and flag so IsLocal turns false and the operator items
        /// apply; without a current repository it only recomputes.
        /// </summary>
        public void UseOperatorServices()
        {
            if (SimRepositoriesService.Current != null)
            {
                SimRepositoriesService.Current.UseServicesBarItems = false;
                SimRepositoriesService.Current.ServicesBarItems = null;
                Save();
            }
            OnStateChanged();
        }

        /// <summary>
        /// Copies only items that are enabled at this moment, and those flags may already have been
        /// rewritten by OnCurrentConfigurationChanged. For example, operator items A (enabled) and
        /// B (disabled) leave the repository holding a clone of A only.
        /// </summary>
        public void UseUserServices()
        {
            if (SimRepositoriesService.Current != null && OperatorConfigurationService.Current != null)
            {
                Collection<ServicesBarItem> items = Factory.Instance.Lists.CreateCollection<ServicesBarItem>();
                foreach (ServicesBarItem item in OperatorConfigurationService.Current.ServicesBarItems)
                {
                    if (item.IsEnabled)
                    {
                        // Cloning keeps later IsEnabled rewrites on the operator list from
                        // reaching the user's saved copies.
                        items.Add(item.Clone());
                    }
                }

                SimRepositoriesService.Current.UseServicesBarItems = true;
                SimRepositoriesService.Current.ServicesBarItems = items;
                Save();
            }
            OnStateChanged();
        }

        /// <summary>
        /// Writes every SIM repository, not only the current one.
        /// </summary>
        public void Save()
        {
            SimRepositoriesService.SaveRepositories();
        }
        #region private methods

        private void OnVpnClientsManagerChanged(object sender, EventArgs e)
        {
            OnStateChanged();
        }

        private void OnUICultureInfoChanged(object sender, EventArgs e)
        {
            OnStateChanged();
        }

        private void OnCurrentConfigurationChanged(object sender, EventArgs e)
        {
            OnStateChanged();
        }

        private void OnCurrentRepositoryChanged(object sender, EventArgs e)
        {
            OnStateChanged();
        }

        /// <summary>
        /// A successful remote update recomputes only the IsEnabled flags of the current read-only
        /// items, not which list is shown.
        /// </summary>
        private void OnRemoteConfigurationUpdaterSucceed(object sender, UpdateEventArgs<ConfigurationUpdateInfo> e)
        {
            OnCurrentConfigurationChanged();
        }

        private void OnStateChanged()
        {
            if (!IsActive)
            {
                return;
            }
            try
            {
                // A repository list counts only when its UseServicesBarItems flag is set, so a
                // stored list with the flag off falls through to the operator items.
                if (IsLocal(SimRepositoriesService))
                {
                    Items = SimRepositoriesService.Current.ServicesBarItems;
                    CanEdit = true;
                }
                else
                {
                    if (IsServicesChoosenByOperator(OperatorConfigurationService))
                    {
                        Items = OperatorConfigurationService.Current.ServicesBarItems;
                    }
                    else
                    {
                        Items = null;
                    }
                    CanEdit = false;
                    // Runs after CanEdit is set to false so that the read-only operator items get
                    // their IsEnabled flags refreshed; it returns at once when Items is null.
                    OnCurrentConfigurationChanged();
                }
            }
            catch (Exception e)
            {
                TraceWriter.WriteException(TraceWriterLevel.Error, DiagnosticSwitches.DiagnosticSwitch13, e);
                // Any failure while choosing items is logged and leaves no items and no editing
                // rather than a partial state.
                Items = null;
                CanEdit = false;
                return;
            }
        }

        private void OnCurrentConfigurationChanged()
        {
            // Only a non-null, read-only list is adjusted; user-chosen items keep the IsEnabled
            // values they were saved with.
            if (Items == null || CanEdit)
            {
                return;
            }
            DashboardOptionsConfiguration dashboardOptionsConfiguration = null;
            // Without a current repository, or without stored options, a default
            // DashboardOptionsConfiguration supplies the flags.
            if (SimRepositoriesService.Current != null)
            {
                dashboardOptionsConfiguration = SimRepositoriesService.Current.DashboardOptions;
            }
            if (dashboardOptionsConfiguration == null)
            {
                dashboardOptionsConfiguration = new DashboardOptionsConfiguration();
            }

            // The flags are changed in place on the shown items, which are the operator
            // configuration's own objects, so the operator list sees the same values. Styles not
            // listed in the switch keep their flag.
            foreach (ServicesBarItem item in Items)
            {
                switch (item.Style)
                {
                    case ServicesBarItemStyle.Account: item.IsEnabled = dashboardOptionsConfiguration.MyAccountEnabled;
                        break;
                    case ServicesBarItemStyle.Credit: item.IsEnabled = dashboardOptionsConfiguration.CanCredit;
                        break;
                    case ServicesBarItemStyle.Find: item.IsEnabled = dashboardOptionsConfiguration.CanUseHotspots;
                        break;
                    case ServicesBarItemStyle.ServicesTV: item.IsEnabled = dashboardOptionsConfiguration.CanUseTV;
                        break;
                    // Enabled only while at least one VPN client is known; with zero clients the
                    // item is disabled.
                    case ServicesBarItemStyle.VpnConnection: item.IsEnabled = VpnService.VpnClients.Count > 0;
                        break;

                }
            }
        }

        private bool IsLocal(ISimRepositoriesService simRepositoriesService)
        {
            return (simRepositoriesService.Current != null &&
                simRepositoriesService.Current.ServicesBarItems != null &&
                simRepositoriesService.Current.UseServicesBarItems);
        }

        private bool IsServicesChoosenByOperator(IOperatorConfigurationService operatorConfigurationService)
        {
            return (operatorConfigurationService.Current != null &&
                operatorConfigurationService.Current.ServicesBarItems != null);
        }

        #endregion private methods
    }
}
