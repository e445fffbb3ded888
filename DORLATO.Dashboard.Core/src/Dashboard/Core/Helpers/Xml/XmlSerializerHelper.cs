using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Xml;
using System.Xml.Serialization;

namespace DORLATO.Dashboard.Core.Helpers.Xml
{
    /// <summary>
    /// Shared XmlSerializer instances, one per type, and the (de)serialization shortcuts built on
    /// them.
    /// A type can be given a serialization type with RegisterSerializer, usually a non-generic
    /// class deriving from a generic one: that type is then created and (de)serialized in its
    /// place, under the root element name of the registered type, so the XML is the same either
    /// way.
    /// </summary>
    public static class XmlSerializerHelper
    {
        private static readonly object SyncRoot = new object();

        private static readonly Dictionary<Type, Type> SerializationTypes = new Dictionary<Type, Type>();

        private static readonly Dictionary<Type, XmlSerializer> Serializers = new Dictionary<Type, XmlSerializer>();

        /// <summary>
        /// Makes TSerializationType stand for TType from now on. A registration made again for the
        /// same TType replaces the previous one.
        /// </summary>
        public static void RegisterSerializer<TType, TSerializationType>()
            where TSerializationType : TType
        {
            lock (SyncRoot)
            {
                SerializationTypes[typeof(TType)] = typeof(TSerializationType);
                // Serializers built before the registration no longer apply.
                Serializers.Remove(typeof(TType));
                Serializers.Remove(typeof(TSerializationType));
            }
        }

        /// <summary>
        /// The serialization type registered for type, or null when there is none.
        /// </summary>
        public static Type GetSerializationType(Type type)
        {
            if (type == null)
            {
                throw new ArgumentNullException("type");
            }

            lock (SyncRoot)
            {
                Type serializationType;
                return SerializationTypes.TryGetValue(type, out serializationType) ? serializationType : null;
            }
        }

        public static XmlSerializer GetXmlSerializer<T>()
        {
            return GetXmlSerializer(typeof(T));
        }

        /// <summary>
        /// Gives the same instance on each call for one type.
        /// </summary>
        public static XmlSerializer GetXmlSerializer(Type type)
        {
            if (type == null)
            {
                throw new ArgumentNullException("type");
            }

            lock (SyncRoot)
            {
                XmlSerializer serializer;
                if (!Serializers.TryGetValue(type, out serializer))
                {
                    serializer = CreateXmlSerializer(type);
                    Serializers.Add(type, serializer);
                }
                return serializer;
            }
        }

        public static T Deserialize<T>(string content)
        {
            return (T)Deserialize(typeof(T), content);
        }

        public static object Deserialize(Type type, string content)
        {
            using (StringReader reader = new StringReader(content))
            {
                return GetXmlSerializer(type).Deserialize(reader);
            }
        }

        /// <summary>
        /// Reads with the serializer's own reader, which normalizes white space and line ends.
        /// </summary>
        public static T Deserialize<T>(Stream stream)
        {
            return (T)GetXmlSerializer(typeof(T)).Deserialize(stream);
        }

        /// <summary>
        /// Reads through the given reader as it is set up.
        /// </summary>
        public static T Deserialize<T>(XmlReader reader)
        {
            return (T)GetXmlSerializer(typeof(T)).Deserialize(reader);
        }

        /// <summary>
        /// Writes value with the serializer of its run-time type.
        /// </summary>
        public static void Serialize(XmlWriter writer, object value)
        {
            if (value == null)
            {
                throw new ArgumentNullException("value");
            }

            GetXmlSerializer(value.GetType()).Serialize(writer, value);
        }

        /// <summary>
        /// The XML of value as UTF-8 bytes (without byte order mark).
        /// </summary>
        public static byte[] Serialize(object value)
        {
            if (value == null)
            {
                throw new ArgumentNullException("value");
            }

            using (MemoryStream stream = new MemoryStream())
            {
                XmlWriterSettings settings = new XmlWriterSettings { Encoding = new UTF8Encoding(false) };
                using (XmlWriter writer = XmlWriter.Create(stream, settings))
                {
                    Serialize(writer, value);
                }
                return stream.ToArray();
            }
        }

        /// <summary>
        /// The XML of value as text.
        /// </summary>
        public static string SerializeText(object value)
        {
            if (value == null)
            {
                throw new ArgumentNullException("value");
            }

            using (StringWriter writer = new StringWriter())
            {
                GetXmlSerializer(value.GetType()).Serialize(writer, value);
                return writer.ToString();
            }
        }

        /// <summary>
        /// A type with a serialization type, or a serialization type itself, is written under the
        /// root of the type it stands for; any other type gets a plain serializer.
        /// </summary>
        private static XmlSerializer CreateXmlSerializer(Type type)
        {
            Type serializationType;
            if (SerializationTypes.TryGetValue(type, out serializationType))
            {
                return CreateXmlSerializer(serializationType, type);
            }

            foreach (KeyValuePair<Type, Type> pair in SerializationTypes)
            {
                if (pair.Value == type)
                {
                    return CreateXmlSerializer(type, pair.Key);
                }
            }

            return new XmlSerializer(type);
        }

        private static XmlSerializer CreateXmlSerializer(Type serializationType, Type rootType)
        {
            XmlTypeMapping rootMapping = new XmlReflectionImporter().ImportTypeMapping(rootType);
            XmlRootAttribute root = new XmlRootAttribute(rootMapping.ElementName)
            {
                Namespace = rootMapping.Namespace
            };
            return new XmlSerializer(serializationType, root);
        }
    }
}
