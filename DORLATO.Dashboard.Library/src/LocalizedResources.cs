/*
 * Reads values from the assembly's embedded resource set through one ResourceManager, created on
 * first use, and an optional culture override that applies to every lookup made here. The two long
 * getters fetch a stored object by key and convert it to a 64-bit number with the invariant
 * culture, so a stored "1024" parses the same on every machine.
 */
using System;
using System.Diagnostics;
using System.Resources;
using System.Globalization;

namespace DORLATO.Dashboard.Library {

    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [DebuggerNonUserCode]
    internal sealed class LocalizedResources
    {
        private static ResourceManager resourceMan;
        private static CultureInfo resourceCulture;
        
        internal LocalizedResources()
        {
        }
        
        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        internal static System.Resources.ResourceManager GetResourceManager()
        {
            // The manager is built once and then reused, so every later call returns the same
            // instance.
            if (object.ReferenceEquals(resourceMan, null))
            {
                System.Resources.ResourceManager temp = new System.Resources.ResourceManager("DORLATO.Dashboard.Library.Properties.Resources", typeof(LocalizedResources).Assembly);
                resourceMan = temp;
            }
            return resourceMan;
        }
        
        internal static CultureInfo GetResourceCulture()
        {
            return resourceCulture;
        }
        
        /// <summary>
        ///   Overrides the culture used for all resource lookups using this strongly typed resource class.
        /// </summary>
        internal static void SetResourceCulture(CultureInfo value)
        {
            // A null culture is the initial value. With null, ResourceManager lookups fall back to
            // the current UI culture.
            resourceCulture = value;
        }
        
        internal static long GetFirstLongResource()
        {
            object obj = GetResourceManager().GetObject("XpSp2PatchFileSizeInBytes", resourceCulture);
            // If the key is absent, GetObject yields null and Convert.ToInt64 turns that into 0.
            return Convert.ToInt64(obj, CultureInfo.InvariantCulture);
        }
        
        internal static long GetSecondLongResource()
        {
            object obj = GetResourceManager().GetObject("WmaVc9FileSizeInBytes", resourceCulture);
            return Convert.ToInt64(obj, CultureInfo.InvariantCulture);
        }
    }
}
