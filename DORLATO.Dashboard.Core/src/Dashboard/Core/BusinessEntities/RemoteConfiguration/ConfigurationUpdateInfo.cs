/*
 * Update payload for remote configuration: access point, dashboard options, offer parameters,
 * report and switcher settings, and two updater-info lists written as XML arrays of Info items.
 */
using System.Collections.Generic;
using DORLATO.Dashboard.Core.BusinessEntities.Updates;

namespace DORLATO.Dashboard.Core.BusinessEntities.RemoteConfiguration
{
    public class ConfigurationUpdateInfo : UpdateInfo
    {
        public AccessPointConfiguration AccessPoint { get; set; }
        public DashboardOptionsConfiguration DashboardOptions { get; set; }
        public OfferParametersConfiguration OfferParameters { get; set; }
        [System.Xml.Serialization.XmlArrayItemAttribute("Info")]
        public List<ModularUpdaterInfo> ModularUpdaters { get; set; }
        [System.Xml.Serialization.XmlArrayItemAttribute("Info")]
        public List<ModularUpdaterInfo> Plugins { get; set; }
        public ReportConfiguration Report { get; set; }
        public SwitcherInfo SwitcherInfo { get; set; }

        [System.Xml.Serialization.XmlIgnore()]
        public override bool IsEmpty
        {
            get
            {
                return false;
            }
        }

        public ConfigurationUpdateInfo()
            :base()
        {
            // Both lists start empty, so they are non-null even when the XML leaves them out.
            Plugins = new List<ModularUpdaterInfo>();
            ModularUpdaters = new List<ModularUpdaterInfo>();
        }
    }
}
