/*
 * Installation action serialized as "ExitWindows" that carries one ExitWindowsFlag as an XML
 * attribute; its setter passes "Flag" to SetProperty.
 */
using System;
using System.Xml.Serialization;

namespace DORLATO.Dashboard.Core.BusinessEntities.Installation
{
    [Serializable, XmlType("ExitWindows")]
    public class InstallationExitWindows : InstallationAction
    {
        private ExitWindowsFlag _flag;
        #region Properties

        [XmlAttribute]
        public ExitWindowsFlag Flag
        {
            get { return _flag; }
            set { SetProperty("Flag", ref _flag, value); }
        }

        #endregion
    }
}
