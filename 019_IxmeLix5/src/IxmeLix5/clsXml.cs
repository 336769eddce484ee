/*
 * Parses an XML string into a document and builds a namespace manager for it, so XPath queries
 * through SelectSingleNode and SelectNodes can use the prefixes the root declares. Setting
 * XmlStream replaces document and manager together. Until it is set, both queries return null and
 * XmlStream returns an empty string. The static GetAttributeValue overloads read an attribute as
 * text or as an integer and fall back to the given default.
 */
using System.Xml;

namespace IxmeLix5
{
    /// <summary>
    /// An XML document with a namespace manager that knows the FDT prefixes: "x" and "fdt" are
    /// bound to the namespaces the root element declares for them, or to the root's namespace;
    /// every other prefix the root declares is bound too.
    /// </summary>
    public partial class clsXml
    {
        private XmlDocument m_Document;
        private XmlNamespaceManager m_NamespaceManager;

        public string XmlStream
        {
            get { return m_Document == null ? "" : m_Document.OuterXml; }
            set
            {
                // With XmlResolver set to null, the parser resolves no external resources while
                // loading.
                var doc = new XmlDocument { XmlResolver = null };
                // LoadXml throws on malformed input before either field is assigned, so a failed
                // set keeps the previous document and manager.
                doc.LoadXml(value);
                m_Document = doc;
                m_NamespaceManager = new XmlNamespaceManager(doc.NameTable);
                XmlElement root = doc.DocumentElement;
                foreach (XmlAttribute attr in root.Attributes)
                {
                    // Only prefixed declarations such as xmlns:fdt are copied; a default xmlns
                    // attribute has an empty prefix and is skipped here.
                    if (attr.Prefix == "xmlns") m_NamespaceManager.AddNamespace(attr.LocalName, attr.Value);
                }
                foreach (string prefix in new[] { "x", "fdt" })
                {
                    if (m_NamespaceManager.HasNamespace(prefix)) continue;
                    string ns = root.GetNamespaceOfPrefix(prefix);
                    // Only "x" falls back to the root element's own namespace when the root
                    // declares no such prefix.
                    if (string.IsNullOrEmpty(ns) && prefix == "x") ns = root.NamespaceURI;
                    m_NamespaceManager.AddNamespace(prefix, ns ?? "");
                }
            }
        }

        public XmlDocument Document { get { return m_Document; } }
        public XmlElement DocumentElement { get { return m_Document == null ? null : m_Document.DocumentElement; } }
        public XmlNamespaceManager NamespaceManager { get { return m_NamespaceManager; } }

        public XmlNode SelectSingleNode(string xpath)
        {
            return m_Document == null ? null : m_Document.SelectSingleNode(xpath, m_NamespaceManager);
        }

        public XmlNodeList SelectNodes(string xpath)
        {
            return m_Document == null ? null : m_Document.SelectNodes(xpath, m_NamespaceManager);
        }

        public static string GetAttributeValue(XmlElement element, string name, string defvalue)
        {
            return (element != null && element.HasAttribute(name)) ? element.GetAttribute(name) : defvalue;
        }

        public static int GetAttributeValue(XmlElement element, string name, int defvalue)
        {
            int value;
            // A missing attribute yields "", which fails TryParse and so returns the default;
            // non-numeric text such as "12a" does the same.
            return int.TryParse(GetAttributeValue(element, name, ""), out value) ? value : defvalue;
        }
    }
}
