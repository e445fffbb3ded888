/*
 * Deserializes XML strings into objects and caches each result under the exact string, so repeated
 * content is parsed only once. Failed parses are traced and cached as null, so the same bad
 * content is not retried. Separate instances keep separate caches.
 */
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;
using DORLATO.Dashboard.Core.Common;

namespace DORLATO.Dashboard.Core.Helpers
{
    using System;
    using DiagnosticSwitches = DORLATO.DashBoard.Core.DiagnosticSwitches;

    public class HashedXmlSerializer
    {
        protected IDictionary<string, object> Dictionary { get; private set; }

        public static HashedXmlSerializer Instance { get; private set; }

        static HashedXmlSerializer()
        {
            Instance = new HashedXmlSerializer();
        }

        public HashedXmlSerializer()
        {
            Dictionary = new Dictionary<string, object>();
        }

        public T Get<T>(string content) where T : class
        {
            object result;
            // The lock is held during deserialization, so the same content is never parsed twice,
            // but all lookups wait on each other.
            lock (Dictionary)
            {
                if (!Dictionary.TryGetValue(content, out result))
                {
                    result = TryDeserialize<T>(content);
                    Dictionary[content] = result;
                }
            }

            // The cache key ignores T, so the same string requested as another type returns the
            // first cached object, which becomes null here if it is not a T.
            return result as T;
        }

        private static object TryDeserialize<T>(string content) where T : class
        {
            try
            {
                var deserializer = new XmlSerializer(typeof(T));
                using (var reader = new StringReader(content))
                {
                    return deserializer.Deserialize(reader);
                }
            }
            catch (Exception e)
            {
                TraceWriter.WriteException(DiagnosticSwitches.Serialization, e);
                return null;
            }
        }
    }
}
