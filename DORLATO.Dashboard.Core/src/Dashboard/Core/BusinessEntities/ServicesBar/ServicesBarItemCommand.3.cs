/*
 * Base command for a services bar item; the XmlInclude attributes let the serializer read and
 * write the two derived command types.
 */
using System.Xml.Serialization;
using System;

namespace DORLATO.DashBoard.Core.BusinessEntities.ServicesBar
{
    [XmlInclude(typeof (NavigateCommand))]
    [XmlInclude(typeof(LaunchOrNavigateCommand))]
    public class ServicesBarItemCommand
    {
        [XmlAttribute]
        public ServicesBarItemCommandType Type { get; set; }
    }
}
