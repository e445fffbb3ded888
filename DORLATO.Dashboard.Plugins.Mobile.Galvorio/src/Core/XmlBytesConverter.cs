/*
 * Converts objects to XML byte arrays and back, entirely in memory. DeserializeXml reads a byte
 * array through an XmlTextReader wrapped with the file name and target type name. SerializeXml
 * writes into a MemoryStream through a wrapped XmlTextWriter that uses the shared static encoding.
 * Both hand the actual work to XmlSerializerHelper.
 */
namespace Core {

    using System.Text;
    using System.IO;
    using System.Xml;

    using DORLATO.Dashboard.Core.Helpers.Xml;

    internal static class XmlBytesConverter
    {
        #region FIELDS

        /// <summary>
        /// One encoding shared by every caller of SerializeXml; it stays null until SetEncoding
        /// assigns it.
        /// </summary>
        private static System.Text.Encoding encoding;

        #endregion

        #region STATIC PROPERTIES

        internal static Encoding GetEncoding()
        {
            return encoding;
        }

        internal static void SetEncoding(Encoding value)
        {
            encoding = value;
        }

        #endregion STATIC PROPERTIES

        #region CONVERSION

        internal static T DeserializeXml<T>(System.Byte[] content, System.String filename)
        {
            using (MemoryStream ms = new MemoryStream(content))
            {
                using (XmlTextReader reader = new XmlTextReader(ms))
                {
                    // Clearing the resolver stops the reader from fetching external resources,
                    // such as DTDs, that the content refers to.
                    reader.XmlResolver = null;
                    using (XmlReaderWrapper readerX = new XmlReaderWrapper(reader, filename, typeof(T).Name))
                    {
                        return XmlSerializerHelper.Deserialize<T>(readerX);
                    }
                }
            }
        }

        internal static System.Byte[] SerializeXml(System.Object obj, System.String filename)
        {
            using (MemoryStream ms = new MemoryStream())
            {
                using (XmlTextWriter writer = new XmlTextWriter(ms, GetEncoding()))
                {
                    using (XmlWriterWrapper writerX = new XmlWriterWrapper(writer, obj.GetType().Name, filename))
                    {
                        XmlSerializerHelper.Serialize(writerX, obj);
                        ms.Seek(0, SeekOrigin.Begin);
                        return ms.ToArray();
                    }
                }
            }
        }

        #endregion CONVERSION
    }
}
