/*
 * Describes, through XmlSerializer attributes, the XML "result" element for WISPr operations; the
 * client checks ReturnCode for success and, after a successful login, keeps LogOffUrl for the
 * later log-off call.
 */
using System.Xml.Serialization;

namespace DORLATO.Dashboard.Plugins.RalroNex.BusinessEntities
{
    [XmlRoot("result")]
    public class RalroNexResult
    {
        private string _logOffUrl;
        private int _returnCode;
        private int _wisprCode;

        public RalroNexResult()
        {

        }

        [XmlElement("logOffUrl")]
        public string LogOffUrl
        {
            get { return _logOffUrl; }
            set { _logOffUrl = value; }
        }
        /// <summary>
        /// Compared with RalroNexReturnCode; 0 marks success for login and log-off.
        /// </summary>
        [XmlElement("returnCode")]
        public int ReturnCode
        {
            get { return _returnCode; }
            set { _returnCode = value; }
        }

        /// <summary>
        /// Bound to the element spelled WISPrCode, with that exact casing.
        /// </summary>
        [XmlElement("WISPrCode")]
        public int WISPrCode
        {
            get { return _wisprCode; }
            set { _wisprCode = value; }
        }

    }
}
