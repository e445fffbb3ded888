using System.Windows;
using DORLATO.Dashboard.Core.Interfaces;
using DORLATO.Dashboard.UI.Controls;

namespace DORLATO.Dashboard.Plugins.VpnClient.Controls
{
    /// <summary>
    /// Base of the read-only views of a client: the reader-template plug-ins bind the client to
    /// VpnClientProperty.
    /// </summary>
    public class VpnReaderControl<T> : TSUserControl
        where T : class, IVpnProfile, new()
    {
        public static readonly DependencyProperty VpnClientProperty = DependencyProperty.Register("VpnClient", typeof(IVpnClient<T>), typeof(VpnReaderControl<T>), new UIPropertyMetadata(null));

        public IVpnClient<T> VpnClient
        {
            get { return (IVpnClient<T>)GetValue(VpnClientProperty); }
            set { SetValue(VpnClientProperty, value); }
        }
    }
}
