/*
 * Forwards every call to the inner writer and changes only the name passed to WriteStartElement.
 * The depth field counts the open elements. A start element at depth 0 whose local name equals
 * typeName is written as rootName. End elements need no renaming, because the inner writer closes
 * whatever element it opened.
 */
using System.Xml;

namespace DORLATO.Dashboard.Core.Helpers.Xml
{
    /// <summary>
    /// Writes through another writer, and writes the root element that the serializer names after
    /// the type under another name (for example "response"); the inner elements are written as
    /// they come.
    /// </summary>
    public sealed class XmlWriterWrapper : XmlWriter
    {
        private readonly XmlWriter writer;
        private readonly string typeName;
        private readonly string rootName;
        /// <summary>
        /// Number of elements started and not yet ended. At zero, the next start element is a root.
        /// </summary>
        private int depth;

        public XmlWriterWrapper(XmlWriter writer, string typeName, string rootName)
        {
            this.writer = writer;
            this.typeName = typeName;
            this.rootName = rootName;
        }

        public override void WriteStartElement(string prefix, string localName, string ns)
        {
            // Example: with typeName "StatusInfo" and rootName "response", a serializer writing
            // <StatusInfo><Code/></StatusInfo> produces <response><Code/></response>. A root with
            // any other name keeps its own name.
            if (this.depth == 0 && localName == this.typeName)
            {
                localName = this.rootName;
            }
            // The count rises for every start element, renamed or not, so inner elements that
            // share the type's name are never renamed.
            this.depth++;
            this.writer.WriteStartElement(prefix, localName, ns);
        }

        public override void WriteEndElement()
        {
            // WriteEndElement and WriteFullEndElement each close one element, so both lower the
            // count. Once it is back at 0, a later root element is checked again.
            this.depth--;
            this.writer.WriteEndElement();
        }

        public override void WriteFullEndElement()
        {
            this.depth--;
            this.writer.WriteFullEndElement();
        }

        public override WriteState WriteState { get { return this.writer.WriteState; } }
        public override void WriteStartDocument() { this.writer.WriteStartDocument(); }
        public override void WriteStartDocument(bool standalone) { this.writer.WriteStartDocument(standalone); }
        public override void WriteEndDocument() { this.writer.WriteEndDocument(); }
        public override void WriteDocType(string name, string pubid, string sysid, string subset) { this.writer.WriteDocType(name, pubid, sysid, subset); }
        /// <summary>
        /// Attributes are written under their own names, including those on a renamed root.
        /// </summary>
        public override void WriteStartAttribute(string prefix, string localName, string ns) { this.writer.WriteStartAttribute(prefix, localName, ns); }
        public override void WriteEndAttribute() { this.writer.WriteEndAttribute(); }
        public override void WriteCData(string text) { this.writer.WriteCData(text); }
        public override void WriteComment(string text) { this.writer.WriteComment(text); }
        public override void WriteProcessingInstruction(string name, string text) { this.writer.WriteProcessingInstruction(name, text); }
        public override void WriteEntityRef(string name) { this.writer.WriteEntityRef(name); }
        public override void WriteCharEntity(char ch) { this.writer.WriteCharEntity(ch); }
        public override void WriteWhitespace(string ws) { this.writer.WriteWhitespace(ws); }
        public override void WriteString(string text) { this.writer.WriteString(text); }
        public override void WriteSurrogateCharEntity(char lowChar, char highChar) { this.writer.WriteSurrogateCharEntity(lowChar, highChar); }
        public override void WriteChars(char[] buffer, int index, int count) { this.writer.WriteChars(buffer, index, count); }
        public override void WriteRaw(char[] buffer, int index, int count) { this.writer.WriteRaw(buffer, index, count); }
        public override void WriteRaw(string data) { this.writer.WriteRaw(data); }
        public override void WriteBase64(byte[] buffer, int index, int count) { this.writer.WriteBase64(buffer, index, count); }
        public override void Flush() { this.writer.Flush(); }
        public override string LookupPrefix(string ns) { return this.writer.LookupPrefix(ns); }
        public override void Close() { this.writer.Flush(); }
    }
}
