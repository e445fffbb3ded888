using System.Reflection;
using System.Runtime.CompilerServices;

[assembly: AssemblyVersion("3.0.0.0")]
