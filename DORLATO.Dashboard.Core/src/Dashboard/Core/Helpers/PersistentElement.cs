using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;
using DORLATO.Dashboard.Core.BusinessEntities;
using DORLATO.Dashboard.Core.Common;
using DORLATO.Dashboard.Core.Helpers.Xml;
using DORLATO.Dashboard.Core.Interfaces;

namespace DORLATO.Dashboard.Core.Helpers
{
    /// <summary>
    /// Wrapper around a T element which is persistent.
    /// <see cref="T"/> needs: 
    ///   - to have a default constructor
    ///   - be able to be (de)serializable with XmlSerializer
    /// To create a persistent element one can do:
    /// public class ColorElement : PersistentElement&lt;Color&gt; { }
    /// </summary>
    public class PersistentElement<T> : AbstractPersistentElement, IPersistentElement<T> where T : class, new()
    {
        /// <summary>
        /// The serializer is static, so it is shared by every instance with the same T. The first
        /// constructor that finds it null creates it.
        /// </summary>
        public static XmlSerializer Serializer { get; set; }

        public T Element
        {
            get { return _element; }
            // The change goes through SetProperty under the name "Element", so listeners see the
            // assignment.
            set { SetProperty("Element", ref _element, value); }
        }

        private T _element;

        public PersistentElement()
        {
            if (Serializer == null)
            {
                Serializer = XmlSerializerHelper.GetXmlSerializer<T>();
            }
        }

        public override Object GetElement()
        {
            return Element;
        }

        /// <summary>
        /// Returns true only when a new element was created, so callers know a default value was
        /// filled in.
        /// </summary>
        protected override bool InitializeElementIfNull()
        {
            if (Element != null)
            {
                return false;
            }
            Element = CreateElement();
            return true;
        }

        /// <summary>
        /// A serialization type registered for T takes priority, as long as it can be cast to T.
        /// Otherwise the parameterless constructor of T is used.
        /// </summary>
        private static T CreateElement()
        {
            Type type = XmlSerializerHelper.GetSerializationType(typeof(T));
            if (type != null)
            {
                T value = Activator.CreateInstance(type) as T;
                if (value != null)
                {
                    return value;
                }
            }
            return new T();
        }

        protected override void SerializeElementTo(Stream stream)
        {
            Serializer.Serialize(stream, Element);
        }

        protected override void DeserializeElementFrom(Stream stream)
        {
            Element = (T)Serializer.Deserialize(stream);
        }
    }

    /// <summary>
    /// A collection which is persistent too.
    /// <see cref="PersistentElement"/>
    /// </summary>
    public class PersistentElements<T> : PersistentElement<List<T>>
    {
    }
}
