using System;
using DORLATO.Dashboard.Core.BusinessEntities.Updates;
using System.Xml.Serialization;

namespace DORLATO.Dashboard.Client.BusinessEntities.Serialization
{
    /// <summary>
    /// StringExtendedUpdateInfo
    /// </summary>
    [XmlRoot("ExtendedUpdateInfoOfString")]
    public class StringExtendedUpdateInfo : ExtendedUpdateInfo<String>
    { }
}
