using System.Collections.Generic;
using System.Linq;
using System.Xml;

namespace Torrilix.Utilities.Xml
{
    /// <summary>
    /// Erweiterungsmethoden zum Lesen und Schreiben von XmlDocument/XmlNode
    /// </summary>
    public static class XmlDocumentExtended
    {
        /// <summary>
        /// Liefert den Dokumentknoten selbst (nicht das Dokumentelement), unterhalb dessen das Dokumentelement angelegt bzw. gesucht wird.
        /// </summary>
        public static XmlNode GetRoot(this XmlDocument document)
        {
            return document;
        }

        /// <summary>
        /// Setzt die XML-Deklaration an den Anfang des Dokuments.
        /// </summary>
        public static void CreateDeclaration(this XmlDocument document, string version, string encoding)
        {
            // With FirstChild null the declaration is appended; otherwise it goes ahead of all
            // existing nodes, as XML requires.
            document.InsertBefore(document.CreateXmlDeclaration(version, encoding, null), document.FirstChild);
        }

        /// <summary>
        /// Gibt das gesamte Dokument als Zeichenkette aus.
        /// </summary>
        public static string GetXml(this XmlDocument document)
        {
            return document.OuterXml;
        }

        /// <summary>
        /// Hängt ein neues Element an und gibt es zurück. Der Elternknoten darf auch das XmlDocument selbst sein.
        /// </summary>
        public static XmlNode CreateChildNode(this XmlNode parent, string name)
        {
            // OwnerDocument is null for an XmlDocument, so the document itself must create the
            // element when it is the parent.
            XmlDocument document = parent as XmlDocument ?? parent.OwnerDocument;
            return parent.AppendChild(document.CreateElement(name));
        }

        /// <summary>
        /// Hängt ein neues Element mit dem angegebenen Text an und gibt es zurück.
        /// </summary>
        public static XmlNode CreateChildNode(this XmlNode parent, string name, string value)
        {
            XmlNode node = parent.CreateChildNode(name);
            node.InnerText = value;
            return node;
        }

        /// <summary>
        /// Liefert das erste Kindelement mit dem angegebenen Namen; fehlt es, wird es angelegt.
        /// </summary>
        public static XmlNode SetChildNode(this XmlNode parent, string name)
        {
            return parent.GetChildNode(name) ?? parent.CreateChildNode(name);
        }

        /// <summary>
        /// Setzt bzw. überschreibt den Text des ersten Kindelements mit dem angegebenen Namen; fehlt es, wird es angelegt.
        /// </summary>
        public static XmlNode SetChildNode(this XmlNode parent, string name, string value)
        {
            XmlNode node = parent.SetChildNode(name);
            node.InnerText = value;
            return node;
        }

        /// <summary>
        /// Setzt bzw. überschreibt ein Attribut und gibt den Knoten zurück.
        /// Bei Namen mit Präfix ("xmlns:xsi", "xsi:noNamespaceSchemaLocation") wird der Namensraum des Präfixes verwendet,
        /// daher muss "xmlns:xsi" vor den "xsi:"-Attributen gesetzt werden.
        /// </summary>
        public static XmlNode SetAttribute(this XmlNode node, string name, string value)
        {
            // Lookup is by qualified name, so an existing attribute keeps its namespace and only
            // its value changes.
            XmlAttribute attribute = node.Attributes[name];
            if (attribute == null)
            {
                int colon = name.IndexOf(':');
                // An undeclared prefix resolves to the empty namespace, which is why "xmlns:xsi"
                // must be set before any "xsi:" attribute.
                string namespaceUri = colon < 0 ? string.Empty : node.GetNamespaceOfPrefix(name.Substring(0, colon));
                attribute = node.Attributes.Append(node.OwnerDocument.CreateAttribute(name, namespaceUri));
            }
            attribute.Value = value;
            return node;
        }

        /// <summary>
        /// Liefert den Wert des Attributs, bzw. "", wenn es fehlt.
        /// </summary>
        public static string GetAttribute(this XmlNode node, string name)
        {
            // Throws InvalidCastException when the node is not an element, for example the
            // document itself.
            return ((XmlElement)node).GetAttribute(name);
        }

        /// <summary>
        /// Liefert das erste direkte Kindelement mit dem angegebenen Namen, bzw. null.
        /// </summary>
        public static XmlNode GetChildNode(this XmlNode node, string name)
        {
            // The indexer matches the qualified name of direct child elements only and returns
            // null when none matches.
            return node[name];
        }

        /// <summary>
        /// Liefert den Text des ersten direkten Kindelements mit dem angegebenen Namen, bzw. "", wenn es fehlt.
        /// </summary>
        public static string GetChildNodeValue(this XmlNode node, string name)
        {
            XmlNode child = node.GetChildNode(name);
            return child == null ? string.Empty : child.InnerText;
        }

        /// <summary>
        /// Liefert alle direkten Kindelemente mit dem angegebenen Namen.
        /// </summary>
        public static List<XmlNode> GetChildNodes(this XmlNode node, string name)
        {
            // Name includes any prefix and is compared case-sensitively; text, comment and other
            // non-element children are skipped.
            return node.ChildNodes.OfType<XmlElement>().Where(child => child.Name == name).Cast<XmlNode>().ToList();
        }

        /// <summary>
        /// Liefert alle Knoten, die der XPath-Ausdruck auswählt. Ein absoluter Pfad ("/communication/...") wird ab dem Dokument ausgewertet.
        /// </summary>
        /// <param name="absolute">Die Aufrufer übergeben immer true zusammen mit einem absoluten Pfad; der Wert ändert die Auswertung nicht.</param>
        public static List<XmlNode> SelectSubNodes(this XmlNode node, string xpath, bool absolute)
        {
            // A relative path starts at this node; a path beginning with "/" starts at the
            // document root whatever node is given.
            return node.SelectNodes(xpath).Cast<XmlNode>().ToList();
        }

        /// <summary>
        /// Liefert den Text des Knotens.
        /// </summary>
        public static string GetValue(this XmlNode node)
        {
            return node.InnerText;
        }
    }
}
