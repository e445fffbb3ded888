/*
 * Concrete NestedElement over a list of strings, with XmlRoot fixing the serialized root element
 * name for XML serialization.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using DORLATO.Dashboard.Core.BusinessEntities;

namespace DORLATO.Dashboard.Client.BusinessEntities.Serialization.Nested
{
    [XmlRoot("NestedElementOfListOfString")]
    public class NestedStrings : NestedElement<List<String>>
    { }
}
