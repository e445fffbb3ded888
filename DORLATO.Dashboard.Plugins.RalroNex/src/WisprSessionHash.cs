/*
 * Sets the session hash once, in the static constructor, from an MD5 of the localized seed.
 */
using DORLATO.Dashboard.Core.Helpers;

namespace DORLATO
{
    internal sealed partial class WisprSessionHash
    {
        private static string _hash;


        static WisprSessionHash()
        {
            SetHash(HashHelper.GetMD5Hash(LocalizedStrings.GetHashSeed(), false));
        }

        public WisprSessionHash()
        {
        }
    }
}
