using System.Collections.ObjectModel;
using System.Xml.Serialization;
using Factory = DORLATO.DashBoard.Core.Factory;

namespace DORLATO.Dashboard.Core.BusinessEntities.Installation
{
    /// <summary>
    /// A platform's steps come in two passes: the checks (Tests), then the installation itself,
    /// which is the platform's own list of elements.
    /// </summary>
    public partial class InstallationPlatform
    {
        private Collection<InstallationAction> _tests;

        [XmlArray("Tests")]
        public Collection<InstallationAction> Tests
        {
            get { return _tests ?? (_tests = Factory.Instance.Lists.CreateCollection<InstallationAction>()); }
            set { _tests = value; }
        }

        [XmlIgnore]
        public Collection<InstallationAction> Installs
        {
            get { return Elements; }
        }
    }
}
