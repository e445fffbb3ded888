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

/// <summary>
/// A WWAN connection profile (schema v1), as the Mobile Broadband API takes it in Connect.
/// </summary>
[Serializable, GeneratedCode("xsd", "4.0.30319.17929"), XmlType(AnonymousType=true, Namespace="http://www.microsoft.com/networking/WWAN/profile/v1")]
[XmlRoot(Namespace="http://www.microsoft.com/networking/WWAN/profile/v1", IsNullable=false)]
public class MBNProfile
{
    public string Name { get; set; }

    public bool IsDefault { get; set; }

    public MBNProfileProfileCreationType ProfileCreationType { get; set; }

    public string SubscriberID { get; set; }

    public bool AutoConnectOnInternet { get; set; }

    public MBNProfileConnectionMode ConnectionMode { get; set; }

    public contextType Context { get; set; }
}

[Serializable, GeneratedCode("xsd", "4.0.30319.17929"), XmlType(Namespace="http://www.microsoft.com/networking/WWAN/profile/v1")]
public class contextType
{
    public string AccessString { get; set; }

    public contextTypeUserLogonCred UserLogonCred { get; set; }

    public contextTypeCompression Compression { get; set; }

    public contextTypeAuthProtocol AuthProtocol { get; set; }
}

[Serializable, GeneratedCode("xsd", "4.0.30319.17929"), XmlType(AnonymousType=true, Namespace="http://www.microsoft.com/networking/WWAN/profile/v1")]
public class contextTypeUserLogonCred
{
    public string UserName { get; set; }

    public string Password { get; set; }
}
