/*
 * Implements an XML signature transform that turns a stream, a document or a node list into a
 * normalized UTF-8 byte form. Prefixes are replaced with ns1, ns2, … declared where first needed,
 * attributes are sorted, whitespace-only text, comments and processing instructions are dropped,
 * and empty elements get explicit end tags. The caller invokes LoadInput, which resets prefix
 * state and renders each root element into output, and then GetOutput to read the bytes.
 * WriteElement and Qualify share the prefix list as a scope stack.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;

namespace MinoLor.Fss.Core.Crypto.Transform
{
    /// <summary>
    /// Трансформация СМЭВ 3 (urn://smev-gov-ru/xmldsig/transform)
    /// </summary>
    public class XmlDsigSmevTransform : System.Security.Cryptography.Xml.Transform
    {
        private const string XmlNamespaceUrl = "http://www.w3.org/XML/1998/namespace";
        private const string XmlnsNamespaceUrl = "http://www.w3.org/2000/xmlns/";

        private readonly Type[] inputTypes = { typeof(Stream), typeof(XmlDocument), typeof(XmlNodeList) };
        private readonly Type[] outputTypes = { typeof(Stream) };
        /// <summary>
        /// Объявленные в текущей области пары "namespace URI - сгенерированный префикс"
        /// </summary>
        private readonly List<KeyValuePair<string, string>> prefixes = new List<KeyValuePair<string, string>>();
        /// <summary>
        /// Numbers keep growing within one LoadInput, so a namespace declared again in a sibling
        /// subtree gets a new number: &lt;a&gt;&lt;b xmlns="X"/&gt;&lt;c xmlns="X"/&gt;&lt;/a&gt;
        /// yields ns1 on b and ns2 on c.
        /// </summary>
        private int prefixCounter;
        /// <summary>
        /// Stays empty until LoadInput runs, so GetOutput called before that returns an empty
        /// stream.
        /// </summary>
        private byte[] output = new byte[0];

        public XmlDsigSmevTransform()
        {
            Algorithm = "urn://smev-gov-ru/xmldsig/transform";
        }

        public override Type[] InputTypes => inputTypes;

        public override Type[] OutputTypes => outputTypes;

        /// <summary>
        /// The transform takes no parameters, so inner XML is ignored on load and none is emitted.
        /// </summary>
        public override void LoadInnerXml(XmlNodeList nodeList)
        {
        }

        protected override XmlNodeList GetInnerXml() => null;

        public override void LoadInput(object obj)
        {
            var elements = new List<XmlElement>();
            if (obj is Stream stream)
            {
                // Whitespace is kept while loading, but whitespace-only nodes are never written.
                // DTDs are ignored and no external resources are resolved.
                var doc = new XmlDocument { PreserveWhitespace = true, XmlResolver = null };
                using (var reader = XmlReader.Create(stream, new XmlReaderSettings { DtdProcessing = DtdProcessing.Ignore, XmlResolver = null }))
                {
                    doc.Load(reader);
                }
                elements.Add(doc.DocumentElement);
            }
            else if (obj is XmlDocument document)
            {
                elements.Add(document.DocumentElement);
            }
            else if (obj is XmlNodeList nodeList)
            {
                // Of the listed nodes, only elements whose parent is not also in the list are
                // rendered, because recursion already writes descendants. A full node set is
                // therefore rendered once per element, and non-element nodes are not rendered
                // directly.
                var nodes = new HashSet<XmlNode>(nodeList.Cast<XmlNode>());
                elements.AddRange(nodeList.OfType<XmlElement>().Where(e => !nodes.Contains(e.ParentNode)));
            }
            else
            {
                throw new ArgumentException("Неподдерживаемый тип входных данных трансформации СМЭВ", nameof(obj));
            }

            var text = new StringBuilder();
            // Reset on each call so prefixes restart at ns1 for every input.
            prefixes.Clear();
            prefixCounter = 0;
            foreach (var element in elements)
            {
                WriteElement(text, element);
            }
            // Encoded as UTF-8 without a byte order mark.
            output = new UTF8Encoding(false).GetBytes(text.ToString());
        }

        /// <summary>
        /// Each call returns a new stream positioned at the start of the same bytes.
        /// </summary>
        public override object GetOutput() => new MemoryStream(output);

        public override object GetOutput(Type type)
        {
            if (type != typeof(Stream) && !type.IsSubclassOf(typeof(Stream)))
            {
                throw new ArgumentException("Неподдерживаемый тип выходных данных трансформации СМЭВ", nameof(type));
            }
            return GetOutput();
        }

        /// <summary>
        /// Записать нормализованный элемент: префиксы ns1, ns2, ..., объявления перед атрибутами,
        /// атрибуты по namespace URI и local name (без namespace - в конце), без пробельных текстов и пустых тегов
        /// </summary>
        private void WriteElement(StringBuilder text, XmlElement element)
        {
            // Entries added while writing this element and its descendants are removed at the end,
            // so a declaration is visible to descendants but not to siblings.
            int scopeSize = prefixes.Count;
            var declarations = new StringBuilder();
            var attributes = new StringBuilder();
            // The element name is qualified before its attributes, so its namespace gets the lower
            // number and its declaration is written first.
            string name = Qualify(element.NamespaceURI, element.LocalName, declarations);
            // Source xmlns declarations are dropped. Namespaced attributes come first (false sorts
            // before true), ordered by URI and then local name, and unqualified ones come last. On
            // an element in no namespace, b="1" a="2" z:id (URI urn:z) becomes ns1:id, then a,
            // then b.
            foreach (var attribute in element.Attributes.Cast<XmlAttribute>()
                .Where(a => a.NamespaceURI != XmlnsNamespaceUrl)
                .OrderBy(a => a.NamespaceURI.Length == 0)
                .ThenBy(a => a.NamespaceURI, StringComparer.Ordinal)
                .ThenBy(a => a.LocalName, StringComparer.Ordinal))
            {
                attributes.Append(' ').Append(Qualify(attribute.NamespaceURI, attribute.LocalName, declarations))
                    .Append("=\"").Append(Escape(attribute.Value).Replace("\"", "&quot;")).Append('"');
            }
            text.Append('<').Append(name).Append(declarations).Append(attributes).Append('>');
            foreach (XmlNode child in element.ChildNodes)
            {
                if (child is XmlElement childElement)
                {
                    WriteElement(text, childElement);
                }
                else if ((child is XmlText || child is XmlCDataSection) && child.Value.Any(c => c > ' '))
                {
                    text.Append(Escape(child.Value));
                }
            }
            // An element with no kept content still gets a separate end tag and never the
            // self-closing form.
            text.Append("</").Append(name).Append('>');
            prefixes.RemoveRange(scopeSize, prefixes.Count - scopeSize);
        }

        /// <summary>
        /// Получить имя со сгенерированным префиксом; префикс, не объявленный выше по дереву, объявляется в текущем элементе
        /// </summary>
        private string Qualify(string namespaceUri, string localName, StringBuilder declarations)
        {
            // Unqualified names, including unprefixed attributes, get no prefix.
            if (namespaceUri.Length == 0)
            {
                return localName;
            }
            // The xml namespace keeps its fixed prefix and is never declared.
            if (namespaceUri == XmlNamespaceUrl)
            {
                return "xml:" + localName;
            }
            // Searches the whole scope stack, so it reuses an ancestor's declaration or one
            // already made on this element for its name or another attribute.
            string prefix = prefixes.FirstOrDefault(p => p.Key == namespaceUri).Value;
            if (prefix == null)
            {
                prefix = "ns" + ++prefixCounter;
                prefixes.Add(new KeyValuePair<string, string>(namespaceUri, prefix));
                declarations.Append(" xmlns:").Append(prefix).Append("=\"").Append(Escape(namespaceUri).Replace("\"", "&quot;")).Append('"');
            }
            return prefix + ":" + localName;
        }

        /// <summary>
        /// &amp; is replaced first so the entities added afterwards are not escaped again. Only the
        /// callers that write attribute values also escape quotes.
        /// </summary>
        private static string Escape(string value) => value.Replace("&", "&amp;").Replace("<", "&lt;").Replace(">", "&gt;");
    }
}
