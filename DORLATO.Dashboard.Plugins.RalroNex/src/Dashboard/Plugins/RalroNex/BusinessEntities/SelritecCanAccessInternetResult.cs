/*
 * Adds the loginUrl element, which the connectivity check returns as the redirection page when the
 * return code is zero.
 */
using System.Xml.Serialization;

namespace DORLATO.Dashboard.Plugins.RalroNex.BusinessEntities
{
    [XmlRoot("result")]
    public class SelritecCanAccessInternetResult : RalroNexResult
    {
        private string _loginUrl;

        public SelritecCanAccessInternetResult()
        {

        }

        [XmlElement("loginUrl")]
        public string LoginUrl
        {
            get { return _loginUrl; }
            set { _loginUrl = value; }
        }
    }
}
