using System.Reflection;
using System.Resources;
using System.Runtime.InteropServices;

[assembly: AssemblyConfiguration("")]
[assembly: AssemblyCompany("DORLATO Dashboard")]
[assembly: AssemblyCopyright("Copyright © Alex Martin 2012 - 2014")]
[assembly: AssemblyDescription("DORLATO Dashboard : Juniper Vpn Plugin")]
[assembly: AssemblyProduct("DORLATO Dashboard")]
[assembly: AssemblyTitle("DORLATODashboard.Plugins.Vpn.Juniper")]
[assembly: AssemblyTrademark("contact@vendor.example")]

[assembly: Guid("b1325607-9446-42c3-aea7-f5f4174c6978")]
[assembly: NeutralResourcesLanguage("en")]
[assembly: AssemblyVersion("3.0.0.0")]
