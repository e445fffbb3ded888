using System;
using System.CodeDom.Compiler;
using System.Xml.Serialization;

[XmlType(AnonymousType=true, Namespace="http://www.microsoft.com/networking/WWAN/profile/v1")]
[GeneratedCode("xsd", "4.0.30319.17929")]
[Serializable]
public enum MBNProfileConnectionMode
{
    manual,
    auto,
    [XmlEnum("auto-home")]
    autohome,
}

[Serializable, GeneratedCode("xsd", "4.0.30319.17929"), XmlType(AnonymousType=true, Namespace="http://www.microsoft.com/networking/WWAN/profile/v1")]
public enum MBNProfileProfileCreationType
{
    UserProvisioned,
    AdminProvisioned,
    OperatorProvisioned,
    DeviceProvisioned
}

[Serializable, GeneratedCode("xsd", "4.0.30319.17929"), XmlType(AnonymousType=true, Namespace="http://www.microsoft.com/networking/WWAN/profile/v1")]
public enum contextTypeAuthProtocol
{
    NONE,
    PAP,
    CHAP,
    MsCHAPv2
}

[XmlType(AnonymousType=true, Namespace="http://www.microsoft.com/networking/WWAN/profile/v1"), Serializable, GeneratedCode("xsd", "4.0.30319.17929")]
public enum contextTypeCompression
{
    DISABLE,
    ENABLE
}
