using System.Collections.Generic;
using System.Linq;
using System.Xml;
using Torrilix.Utilities.Xml;

namespace Torrilix.Utilities
{
    /// <summary>
    /// Lesen und Schreiben eines XmlDocument über eine Instanz (ältere Schnittstelle zu XmlDocumentExtended)
    /// </summary>
    public class XMLHandler
    {
        private XmlDocument document;

        /// <summary>
        /// Legt ein neues Dokument an, das mit der XML-Deklaration beginnt.
        /// </summary>
        public XMLHandler()
        {
            document = new XmlDocument();
            // On the empty document FirstChild is null, so the declaration is appended and becomes
            // the first node.
            document.CreateDeclaration("1.0", "UTF-8");
        }

        /// <summary>
        /// Lädt das Dokument aus einer XML-Zeichenkette.
        /// </summary>
        public XMLHandler(string xml)
        {
            document = new XmlDocument();
            // Malformed XML makes LoadXml throw XmlException, so no handler is created around a
            // partly loaded document.
            document.LoadXml(xml);
        }

        /// <summary>
        /// Arbeitet auf einem bereits geladenen Dokument.
        /// </summary>
        public XMLHandler(XmlDocument document)
        {
            // The document is shared, not copied: changes made through this handler show up in the
            // caller's document.
            this.document = document;
        }

        /// <summary>
        /// Liefert den Dokumentknoten selbst (ChildNodes[0] ist die XML-Deklaration, ChildNodes[1] das Dokumentelement).
        /// </summary>
        public XmlNode GetRoot()
        {
            return document.GetRoot();
        }

        /// <summary>
        /// Gibt das gesamte Dokument als Zeichenkette aus.
        /// </summary>
        public string GetXml()
        {
            return document.GetXml();
        }

        /// <summary>
        /// Hängt ein neues Element an und gibt es zurück.
        /// </summary>
        public XmlNode CreateNode(XmlNode parent, string name)
        {
            // GetRoot returns the document itself, so the first element created under it becomes
            // the document element; XmlDocument rejects a second one.
            return parent.CreateChildNode(name);
        }

        /// <summary>
        /// Hängt ein neues Element mit dem angegebenen Text an und gibt es zurück.
        /// </summary>
        public XmlNode CreateNode(XmlNode parent, string name, string value)
        {
            return parent.CreateChildNode(name, value);
        }

        /// <summary>
        /// Setzt bzw. überschreibt ein Attribut.
        /// </summary>
        public void AddAttribute(XmlNode node, string name, string value)
        {
            node.SetAttribute(name, value);
        }

        /// <summary>
        /// Liefert das erste Element mit dem angegebenen Namen im ganzen Dokument, bzw. null.
        /// </summary>
        public XmlNode GetNode(string name)
        {
            // For a missing name the list is empty and its indexer yields null, which is how this
            // returns null.
            return GetNodes(name)[0];
        }

        /// <summary>
        /// Liefert alle Elemente mit dem angegebenen Namen im ganzen Dokument.
        /// </summary>
        public XmlNodeList GetNodes(string name)
        {
            // Searches all descendants in document order, not just direct children.
            return document.GetElementsByTagName(name);
        }

        /// <summary>
        /// Liefert das erste direkte Kindelement mit dem angegebenen Namen, bzw. null.
        /// </summary>
        public XmlNode GetChildNode(XmlNode node, string name)
        {
            return node.GetChildNode(name);
        }

        /// <summary>
        /// Liefert den Text des ersten direkten Kindelements mit dem angegebenen Namen, bzw. "", wenn es fehlt.
        /// </summary>
        public string GetChildNodeValue(XmlNode node, string name)
        {
            return node.GetChildNodeValue(name);
        }

        /// <summary>
        /// Liefert die Texte aller direkten Kindelemente mit dem angegebenen Namen.
        /// </summary>
        public string[] GetChildNodeValues(XmlNode node, string name)
        {
            // InnerText joins the text of all descendants of each child, not only its direct text.
            return node.GetChildNodes(name).Select(child => child.InnerText).ToArray();
        }

        /// <summary>
        /// Liefert alle direkten Kindelemente mit dem angegebenen Namen.
        /// </summary>
        public List<XmlNode> GetChildNodes(XmlNode node, string name)
        {
            return node.GetChildNodes(name);
        }

        /// <summary>
        /// Liefert den ersten Knoten, den der XPath-Ausdruck auswählt, bzw. null.
        /// </summary>
        public XmlNode SelectNode(string xpath)
        {
            return document.SelectSingleNode(xpath);
        }

        /// <summary>
        /// Liefert alle Knoten, die der XPath-Ausdruck auswählt.
        /// </summary>
        public List<XmlNode> SelectNodes(string xpath)
        {
            // The document is the context node, so relative and absolute paths both start at the
            // document.
            return document.SelectSubNodes(xpath, true);
        }
    }
}
