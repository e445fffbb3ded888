using Factory = DORLATO.DashBoard.Core.Factory;
using DiagnosticSwitches = DORLATO.DashBoard.Core.DiagnosticSwitches;
using System;
using DORLATO.Dashboard.Core;
using DORLATO.Dashboard.Core.BusinessEntities;
using DORLATO.Dashboard.Core.Library;
using DORLATO.Dashboard.Plugins.VpnClient.Properties;
using DORLATO.Dashboard.Settings;
using DORLATO.Dashboard.Settings.ApplicationScope;

namespace DORLATO.Dashboard.Plugins.VpnClient.Plugins
{
    /// <summary>
    /// This is the basic implementation of a VPN plugin
    /// </summary>
    public abstract class VpnClientPlugin<T> : Plugin
    {
        #region Constructors

        /// <summary>
        /// Registers the plugin's resources once per closed generic type, before any instance
        /// resolves its localized labels.
        /// </summary>
        static VpnClientPlugin()
        {
            Factory.Instance.CoreUI.UICultureHelper.TryRegister(VpnClientRes.ResourceManager, ResourceFiles.VpnClient);
        }

        /// <summary>
        /// Every VPN plugin joins the VPN group and supports the DORLATO operator.
        /// </summary>
        public VpnClientPlugin()
        {
            GroupName = PluginsGroups.Default.Vpn;
            SupportedOperators.Add(FeaturesOperators.Default.DORLATO);
        }
        #endregion


        #region Properties

        /// <summary>
        /// Names the resource file that Initialize uses to localize the VPN type's friendly name.
        /// </summary>
        public abstract string ResourceFileName { get; }

        #endregion

        #region Public methods

        /// <summary>
        /// The extension is built only on the first call, so repeated initialization keeps the same
        /// VpnType. Its Type links the plugin to client type T.
        /// </summary>
        public override void Initialize()
        {
            if (Extension == null)
            {
                Extension = new VpnType
                {
                    // Link type of plugin to this entity
                    Type = typeof(T),
                    FriendlyName = new CultureAwareLabel
                    {
                        // The name of the ressource from wich get the key
                        ResourceFile = ResourceFileName,
                        // The key in the ressource file
                        ResourceKey = Vpn.Default.FriendlyNameKey
                    }
                };
            }
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// These lifecycle hooks intentionally do nothing for VPN plugins.
        /// </summary>
        /// <summary>
        /// Enabled unless a plug-in's own setting says otherwise.
        /// </summary>
        protected override bool IsEnabled
        {
            get { return true; }
        }

        protected override void OnPluginStarted()
        {
        }

        protected override void OnPluginSuspended()
        {
        }

        protected override void OnPluginStopped()
        {
        }
        #endregion
    }
}
