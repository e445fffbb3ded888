/*
 * Every public call passes the shared static _hash stored by SetHash, so SetHash must run first.
 * Read then turns the XML the library returns into a result object.
 */
using System.IO;
using System.Xml.Serialization;
using DORLATO.Dashboard.Plugins.RalroNex.BusinessEntities;
using DORLATO.Dashboard.Plugins.RalroNex.Interop;

namespace DORLATO
{
    /// <summary>
    /// The native library's calls under this session's hash, with their result XML read into the
    /// result classes (null when the library gives nothing back).
    /// </summary>
    internal sealed partial class WisprSessionHash
    {
        /// <summary>
        /// The field is static, so every caller, from any instance, uses the last value set.
        /// </summary>
        private static void SetHash(string value)
        {
            _hash = value;
        }

        public static SelritecCanAccessInternetResult SelritecCanAccessInternet(string url)
        {
            return Read<SelritecCanAccessInternetResult>(SelritecInterop.CanAccessInternet(_hash, url));
        }

        public static RalroNexResult SelritecLogin(string url, string userName, string password)
        {
            return Read<RalroNexResult>(SelritecInterop.LoginWispr(_hash, url, userName, password));
        }

        public static RalroNexResult SelritecLogOff(string logOffUrl)
        {
            return Read<RalroNexResult>(SelritecInterop.LogoutWispr(_hash, logOffUrl));
        }

        private static T Read<T>(string xml) where T : class
        {
            // Null or empty output returns null without running the serializer.
            if (string.IsNullOrEmpty(xml))
            {
                return null;
            }

            using (var reader = new StringReader(xml))
            {
                // A new serializer is built on each call. Deserialize throws
                // InvalidOperationException when the XML does not match T.
                return (T)new XmlSerializer(typeof(T)).Deserialize(reader);
            }
        }
    }
}
