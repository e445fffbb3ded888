/*
 * Dictionary that writes itself to XML as a flat run of Pair elements, one per entry, and rebuilds
 * its entries from them when read. Both directions share one XmlSerializer for Pair<TKey,TValue>
 * with the root name "Pair", created on first use. The caller's reader or writer supplies the
 * enclosing element.
 */
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;

namespace DORLATO.Dashboard.Core.BusinessEntities.Collections
{
    using System.Xml.Schema;

    public class InlineSerializableDictionary<TKey, TValue> : Dictionary<TKey, TValue>, IXmlSerializable
    {
        private XmlSerializer _serializer;
        protected XmlSerializer Serializer
        {
            get
            {
                if (_serializer == null)
                {
                    _serializer = new XmlSerializer(typeof(Pair<TKey, TValue>), new XmlRootAttribute("Pair"));
                }

                return _serializer;
            }
        }

        public XmlSchema GetSchema()
        {
            return null;
        }

        public void ReadXml(XmlReader reader)
        {
            // IsEmptyElement must be read before ReadStartElement, because an empty element has no
            // end tag for ReadEndElement to consume.
            bool empty = reader.IsEmptyElement;

            reader.ReadStartElement();

            if (empty)
            {
                return;
            }

            while (reader.NodeType != XmlNodeType.EndElement)
            {
                var pair = (Pair<TKey, TValue>)Serializer.Deserialize(reader);
                // Add throws when a key repeats, so XML that contains a duplicate key fails the
                // read.
                Add(pair.First, pair.Second);
            }

            reader.ReadEndElement();
        }

        public void WriteXml(XmlWriter writer)
        {
            foreach (KeyValuePair<TKey, TValue> key in this)
            {
                var pair = new Pair<TKey, TValue>(key);
                Serializer.Serialize(writer, pair);
            }
        }
    }
}
