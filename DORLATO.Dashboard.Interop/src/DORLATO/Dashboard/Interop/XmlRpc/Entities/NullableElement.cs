/*
 * Wraps a scalar as element text so that a Value property left null is omitted from the XML, with
 * implicit conversions to and from the raw type.
 */
using System.Xml.Serialization;

namespace DORLATO.Dashboard.Interop.XmlRpc.Entities
{
    /// <summary>
    /// Élément XMLRPC pouvant être absent.
    /// </summary>
    public class NullableElement<T>
    {
        public NullableElement(T value)
        {
            Element = value;
        }

        public NullableElement() {
        }

        [XmlText]
        public T Element { get; set; }

        public static implicit operator NullableElement<T>(T value)
        {
            return new NullableElement<T>(value);
        }

        public static implicit operator T(NullableElement<T> value)
        {
            // A null wrapper converts to default(T), so an absent int element reads as 0.
            return (value == null) ? default(T) : value.Element;
        }
    }
}
