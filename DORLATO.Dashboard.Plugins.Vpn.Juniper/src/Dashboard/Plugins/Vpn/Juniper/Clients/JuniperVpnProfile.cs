/*
 * Holds one VPN connection's settings: URL, user name, realm and certificate as plain properties.
 * The selected install folder also rewrites the executable path of both launch entries. IsValid
 * adds checks on the device, realm and user name to the base rules.
 */
using DORLATO.Dashboard.Core.Helpers;
using Utils = DORLATO.DashBoard.Core.Utils;
using DORLATO.Dashboard.Core.Interfaces;
using DORLATO.Dashboard.Plugins.VpnClient.BusinessEntities;
using System.Windows;

namespace DORLATO.Dashboard.Plugins.Vpn.Juniper.Clients
{
    public class JuniperVpnProfile : GenericVpnProfile, ICloneable<JuniperVpnProfile>
    {
        #region Fields

        private string m_selectedClient;
        private string m_url;
        private string m_userName;
        private string m_realm;
        private string m_cert;

        #endregion

        #region Constructors

        public JuniperVpnProfile()
        {
            Info.Disconnection.Arguments = ConfigStrings.DisconnectionArguments;
        }

        #endregion

        #region Properties

        public string Url
        {
            get { return m_url; }
            set { m_url = value; }
        }

        public string UserName
        {
            get { return m_userName; }
            set { m_userName = value; }
        }

        public string Realm
        {
            get { return m_realm; }
            set { m_realm = value; }
        }

        public string Certificate
        {
            get { return m_cert; }
            set { m_cert = value; }
        }

        public string SelectedClient
        {
            get
            {
                return m_selectedClient;
            }
            set
            {
                // Unlike the other setters, this one goes through SetProperty with
                // OnSelectedClientChanged as its callback.
                SetProperty(nameof(SelectedClient), ref m_selectedClient, value, OnSelectedClientChanged);
            }
        }

        public void OnSelectedClientChanged(string selectedClient)
        {
            // An empty selection keeps the previous file names. Otherwise a single path, the
            // folder joined with the client executable name, serves both connect and disconnect.
            if (string.IsNullOrEmpty(selectedClient)) return;

            string fullFileName = Utils.CombinePaths(selectedClient, ConfigStrings.JuniperClientExe);
            Info.Connection.FileName = fullFileName;
            Info.Disconnection.FileName = fullFileName;
        }

        public override bool IsValid
        {
            // URL and certificate are not checked here.
            get { return base.IsValid && Info.Device != null && !string.IsNullOrEmpty(Realm) && !string.IsNullOrEmpty(UserName); }
        }

        JuniperVpnProfile ICloneable<JuniperVpnProfile>.Clone()
        {
            // Delegates to the IVpnProfile clone and casts the result, which throws
            // InvalidCastException if that clone is of another type.
            return (JuniperVpnProfile)((ICloneable<IVpnProfile>)this).Clone();
        }

        #endregion
    }
}
