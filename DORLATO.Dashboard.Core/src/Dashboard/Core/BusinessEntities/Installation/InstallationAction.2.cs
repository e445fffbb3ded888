/*
 * Base element of an XML installation script. XmlInclude registers each action type so
 * XmlSerializer can read and write it, under its XmlType name, wherever an InstallationAction is
 * expected. Settings shared by all actions are written as attributes.
 */
using System;
using System.Xml.Serialization;

namespace DORLATO.DashBoard.Core.BusinessEntities.Installation
{
    [Serializable]
    [XmlInclude(typeof(InstallationLaunch))]
    [XmlInclude(typeof(InstallationSleep))]
    [XmlInclude(typeof(InstallationGroup))]
    [XmlInclude(typeof(InstallationATCmd))]
    [XmlInclude(typeof(InstallationWait))]
    [XmlInclude(typeof(InstallationAsk))]
    [XmlInclude(typeof(InstallationInform))]
    [XmlInclude(typeof(InstallationExitWindows))]
    [XmlInclude(typeof(InstallationContinueOnReboot))]
    [XmlInclude(typeof(InstallationIsRebootPending))]
    [XmlType("Action")]
    public class InstallationAction
    {
        [XmlAttribute]
        public bool IsOptional { get; set; }

        [XmlAttribute]
        public string Message { get; set; }

        [XmlAttribute]
        public bool BreakInstall { get; set; }

        /// <summary>
        /// Message starts empty rather than null, so an action read without a Message attribute
        /// still has a usable string.
        /// </summary>
        public InstallationAction()
        {
            Message = string.Empty;
        }
    }
}
