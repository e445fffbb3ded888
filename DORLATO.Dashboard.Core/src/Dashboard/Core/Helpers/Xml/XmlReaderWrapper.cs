/*
 * Every member forwards to the inner reader, except LocalName and Name. While the inner reader is
 * on the start or end tag of a depth-0 element whose local name equals rootName, these two return
 * the replacement name. Read moves only the inner reader, so the renaming follows its position and
 * the wrapper keeps no state of its own.
 */
using System.Xml;

namespace DORLATO.Dashboard.Core.Helpers.Xml
{
    /// <summary>
    /// Reads through another reader, and shows a root element of the given name under another
    /// name, so that a document whose root is, say, "response" reads as the type that the
    /// serializer expects. Any other root element is shown as it is.
    /// </summary>
    public sealed class XmlReaderWrapper : XmlReader
    {
        private readonly XmlReader reader;
        private readonly string rootName;
        private readonly string shownName;

        public XmlReaderWrapper(XmlReader reader, string rootName, string shownName)
        {
            this.reader = reader;
            this.rootName = rootName;
            // The serializer compares names by reference with the strings of the name table.
            this.shownName = reader.NameTable.Add(shownName);
        }

        /// <summary>
        /// True only on the outermost element's start tag and its end tag. On an attribute the
        /// NodeType is Attribute, so attribute names pass through unchanged. Example: with rootName
        /// "response" and shownName "Status", the document
        /// &lt;response&gt;&lt;response/&gt;&lt;/response&gt; reads as Status on the outside. The
        /// inner element keeps the name response because it sits at depth 1.
        /// </summary>
        private bool IsRenamedRoot
        {
            get
            {
                return this.reader.Depth == 0
                    && (this.reader.NodeType == XmlNodeType.Element || this.reader.NodeType == XmlNodeType.EndElement)
                    && this.reader.LocalName == this.rootName;
            }
        }

        public override string LocalName { get { return this.IsRenamedRoot ? this.shownName : this.reader.LocalName; } }
        /// <summary>
        /// The match is on LocalName, so a prefixed root such as p:response is renamed too. Name
        /// then returns the bare replacement, while Prefix still returns p.
        /// </summary>
        public override string Name { get { return this.IsRenamedRoot ? this.shownName : this.reader.Name; } }
        public override int AttributeCount { get { return this.reader.AttributeCount; } }
        public override string BaseURI { get { return this.reader.BaseURI; } }
        public override int Depth { get { return this.reader.Depth; } }
        public override bool EOF { get { return this.reader.EOF; } }
        public override bool IsEmptyElement { get { return this.reader.IsEmptyElement; } }
        /// <summary>
        /// The namespace is not replaced, so the root keeps its original namespace when it is
        /// renamed.
        /// </summary>
        public override string NamespaceURI { get { return this.reader.NamespaceURI; } }
        /// <summary>
        /// The inner reader's table is returned, which is the same table that holds shownName.
        /// </summary>
        public override XmlNameTable NameTable { get { return this.reader.NameTable; } }
        public override XmlNodeType NodeType { get { return this.reader.NodeType; } }
        public override string Prefix { get { return this.reader.Prefix; } }
        public override ReadState ReadState { get { return this.reader.ReadState; } }
        public override string Value { get { return this.reader.Value; } }

        public override string GetAttribute(int i) { return this.reader.GetAttribute(i); }
        public override string GetAttribute(string name) { return this.reader.GetAttribute(name); }
        public override string GetAttribute(string name, string namespaceURI) { return this.reader.GetAttribute(name, namespaceURI); }
        public override string LookupNamespace(string prefix) { return this.reader.LookupNamespace(prefix); }
        public override void MoveToAttribute(int i) { this.reader.MoveToAttribute(i); }
        public override bool MoveToAttribute(string name) { return this.reader.MoveToAttribute(name); }
        public override bool MoveToAttribute(string name, string ns) { return this.reader.MoveToAttribute(name, ns); }
        public override bool MoveToElement() { return this.reader.MoveToElement(); }
        public override bool MoveToFirstAttribute() { return this.reader.MoveToFirstAttribute(); }
        public override bool MoveToNextAttribute() { return this.reader.MoveToNextAttribute(); }
        public override bool Read() { return this.reader.Read(); }
        public override bool ReadAttributeValue() { return this.reader.ReadAttributeValue(); }
        public override void ResolveEntity() { this.reader.ResolveEntity(); }
        public override void Close() { this.reader.Close(); }
    }
}
