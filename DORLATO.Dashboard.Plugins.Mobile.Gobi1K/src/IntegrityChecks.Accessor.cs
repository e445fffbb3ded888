using System;
using System.Globalization;

namespace DORLATO
{
    // The Gobi 1000 plug-in's strings are hidden behind IntegrityChecks and are not decoded here:
    // GetString gives back the number it is given, as text. Setting names read through it
    // therefore name no setting.
    internal static partial class IntegrityChecks
    {
        internal static string GetString(int id)
        {
            return id.ToString(CultureInfo.InvariantCulture);
        }
    }

    /// <summary>
    /// Who first reached IntegrityChecks, as its static constructor records it.
    /// </summary>
    [Flags]
    internal enum IntegrityFlags
    {
        None = 0,
        TrustedCaller = 1,
        ForeignCaller = 2,
        NoCaller = 4,
        ReflectionCaller = 8
    }
}
