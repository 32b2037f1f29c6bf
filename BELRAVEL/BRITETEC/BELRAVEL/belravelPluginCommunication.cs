/*
 * Stores per-instance key/value data for a plugin in a shared XML file under the roaming
 * application data folder, keyed by an instance id that defaults to the current process id. Each
 * get or set finds or creates the instance element whose id attribute matches, stamps an accessed
 * time, and reads or writes a child element named after the variable. Setters save the whole
 * document after each change, while the getters shown never call SaveChanges.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Xml;
using Torrilix.Utilities.Xml;

namespace Torrilix.Utilities.BRITETEC.BELRAVEL
{
  public partial class belravelPluginCommunication
  {
    private string DatabasePath = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) +
      @"\Vitra\BELRAVEL\communication.xml";


    public belravelPluginCommunication(string InstanceId, string PluginName)
    {
      this.PluginName = PluginName;
      this.InstanceId = InstanceId;
    }

    public belravelPluginCommunication(string PluginName)
    {
      this.PluginName = PluginName;
      // Using the process id as a string gives each running process its own instance element.
      this.InstanceId = Process.GetCurrentProcess().Id.ToString();
    }



    private XmlNode GetInstanceNode()
    {
      XmlNode _xmlNodeRoot = this.GetRootNode();
      XmlNamespaceManager _xmlNamespaceManager = new XmlNamespaceManager(_xmlNodeRoot.OwnerDocument.NameTable);
      XmlNode _xmlNodeInstance = _xmlNodeRoot.SelectSingleNode("/communication/instance[@id=\"" + this.InstanceId + "\"]", _xmlNamespaceManager);

      // On first access for this id, a new element is added with id and created attributes.
      if (_xmlNodeInstance == null)
      {
        // Create new node and attributes
        _xmlNodeInstance = _xmlNodeRoot.CreateChildNode("instance");
        _xmlNodeInstance.SetAttribute("id", this.InstanceId);
        _xmlNodeInstance.SetAttribute("created", DateTime.Now.ToString());
      }

      // The accessed stamp is refreshed on every lookup, including reads.
      _xmlNodeInstance.SetAttribute("accessed", DateTime.Now.ToString());
      return _xmlNodeInstance;
    }

    private void SaveChanges(XmlNode node)
    {
      XmlDocument _xmlDocument = node.OwnerDocument;
      // Writes the entire owning document to DatabasePath, replacing the file's contents.
      _xmlDocument.Save(this.DatabasePath);
    }


    /*
     * SETTERS
     */
    public void SetInstanceData(belravelCommunicationStandards Variable, string Value)
    {
      // The enum member's name becomes the element name used by the string overload.
      this.SetInstanceData(Enum.GetName(typeof(belravelCommunicationStandards), Variable), Value);
    }

    public void SetInstanceData(string Variable, string Value)
    {
      XmlNode _xmlNodeInstance = this.GetInstanceNode();
      _xmlNodeInstance.SetChildNode(Variable, Value);
      this.SaveChanges(_xmlNodeInstance);
    }


    /*
     * GETTERS
     */
    public string GetInstanceData(belravelCommunicationStandards Variable)
    {
      return this.GetInstanceData(Enum.GetName(typeof(belravelCommunicationStandards), Variable));
    }

    public string GetInstanceData(string Variable)
    {
      XmlNode _xmlNodeInstance = this.GetInstanceNode();
      return _xmlNodeInstance.GetChildNodeValue(Variable);
    }

    /// <summary>
    /// Reads from the startup element returned by GetStartupNode, not from this instance's element.
    /// </summary>
    public string GetStartupData(string Variable)
    {
      XmlNode _xmlNodeStartup = this.GetStartupNode();
      return _xmlNodeStartup.GetChildNodeValue(Variable);
    }

    /*
     * REMOVE
     */
    public void RemoveInstanceData(belravelCommunicationStandards Variable)
    {
      this.RemoveInstanceData(Enum.GetName(typeof(belravelCommunicationStandards), Variable));
    }

  }
}
