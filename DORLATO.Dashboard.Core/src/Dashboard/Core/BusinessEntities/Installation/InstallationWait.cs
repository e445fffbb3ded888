/*
 * Installation step with the XML type name Wait. It holds three durations and three follow-up
 * actions: NoInstallStart, InstallSuccess and InstallTimeout. The follow-ups are themselves
 * InstallationAction values, so steps can nest inside one another.
 */
using System;

using DORLATO.Dashboard.Core.Common;

namespace DORLATO.Dashboard.Core.BusinessEntities.Installation
{
    [System.Serializable()]
    [System.Xml.Serialization.XmlTypeAttribute("Wait")]
    public class InstallationWait : InstallationAction
    {
        /// <summary>
        /// The three nested actions stay null until assigned. Only these go through SetProperty;
        /// the durations are plain auto-properties.
        /// </summary>
        private InstallationAction _noInstallStart;
        private InstallationAction _installSuccess;
        private InstallationAction _installTimeout;

        public SerializableTimeSpan InstallationStart { get; set; }
        public SerializableTimeSpan Installation { get; set; }
        public SerializableTimeSpan BreakTimeout { get; set; }

        public InstallationAction NoInstallStart
        {
            get { return _noInstallStart; }
            set { SetProperty("NoInstallStart", ref _noInstallStart, value); }
        }
        public InstallationAction InstallSuccess
        {
            get { return _installSuccess; }
            set { SetProperty("InstallSuccess", ref _installSuccess, value); }
        }
        public InstallationAction InstallTimeout
        {
            get { return _installTimeout; }
            set { SetProperty("InstallTimeout", ref _installTimeout, value); }
        }
    }
}
