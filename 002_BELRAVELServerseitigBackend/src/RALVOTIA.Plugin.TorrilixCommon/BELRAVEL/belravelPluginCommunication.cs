using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Xml;
using Torrilix.Utilities.Xml;

namespace Torrilix.Utilities.BRITETEC.BELRAVEL
{
  public class belravelPluginCommunication
  {
    private string DatabasePath = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) +
      @"\Vitra\BELRAVEL\communication.xml";

    private string PluginName { get; set; }
    private string InstanceId { get; set; }

    public belravelPluginCommunication(string InstanceId, string PluginName)
    {
      this.PluginName = PluginName;
      this.InstanceId = InstanceId;
    }

    public belravelPluginCommunication(string PluginName)
    {
      this.PluginName = PluginName;
      this.InstanceId = Process.GetCurrentProcess().Id.ToString();
    }

    /// <summary>
    /// Returns the plugin startup node
    /// </summary>
    /// <returns></returns>
    private XmlNode GetStartupNode()
    {
      XmlNode _xmlNodeRoot = this.GetRootNode();

      // Get Startup Node
      XmlNode _xmlNodeStartup = _xmlNodeRoot.SelectSubNodes("/communication/startup[@plugin=\"" + this.PluginName + "\"]", true).FirstOrDefault();

      if (_xmlNodeStartup == null)
      {
        // Create new node and attributes
        _xmlNodeStartup = _xmlNodeRoot.CreateChildNode("startup");
        _xmlNodeStartup.SetAttribute("plugin", this.PluginName);
        _xmlNodeStartup.SetAttribute("modified_on", DateTime.Now.ToString());
      }

      return _xmlNodeStartup;
    }

    private XmlNode GetRootNode()
    {
      XmlDocument _xmlDocument = null;
      XmlNode _xmlNodeRoot = null;

      if (!File.Exists(this.DatabasePath))
      {
        Directory.CreateDirectory(Path.GetDirectoryName(this.DatabasePath));
        _xmlDocument = new XmlDocument();
        _xmlNodeRoot = _xmlDocument.CreateChildNode("communication");
        _xmlDocument.Save(this.DatabasePath);
      }

      if (_xmlDocument == null)
      {
        _xmlDocument = new XmlDocument();
        _xmlDocument.Load(this.DatabasePath);
        _xmlNodeRoot = _xmlDocument.GetChildNode("communication");
      }

      return _xmlNodeRoot;
    }

    private XmlNode GetInstanceNode()
    {
      XmlNode _xmlNodeRoot = this.GetRootNode();
      XmlNamespaceManager _xmlNamespaceManager = new XmlNamespaceManager(_xmlNodeRoot.OwnerDocument.NameTable);
      XmlNode _xmlNodeInstance = _xmlNodeRoot.SelectSingleNode("/communication/instance[@id=" + this.InstanceId + "]", _xmlNamespaceManager);

      if (_xmlNodeInstance == null)
      {
        // Create new node and attributes
        _xmlNodeInstance = _xmlNodeRoot.CreateChildNode("instance");
        _xmlNodeInstance.SetAttribute("id", this.InstanceId);
        _xmlNodeInstance.SetAttribute("created", DateTime.Now.ToString());
      }

      _xmlNodeInstance.SetAttribute("accessed", DateTime.Now.ToString());
      return _xmlNodeInstance;
    }

    private void SaveChanges(XmlNode node)
    {
      XmlDocument _xmlDocument = node.OwnerDocument;
      _xmlDocument.Save(this.DatabasePath);
    }

    /// <summary>
    /// Removes data when we won't access this node any longer
    /// </summary>
    public void DeleteInstanceData()
    {
      try
      {
        XmlNode _xmlNodeInstance = this.GetInstanceNode();
        _xmlNodeInstance.ParentNode.RemoveChild(_xmlNodeInstance);
        this.SaveChanges(_xmlNodeInstance);
      }
      catch { }
    }

    /*
     * SETTERS
     */
    public void SetInstanceData(belravelCommunicationStandards Variable, string Value)
    {
      this.SetInstanceData(Enum.GetName(typeof(belravelCommunicationStandards), Variable), Value);
    }

    public void SetInstanceData(string Variable, string Value)
    {
      XmlNode _xmlNodeInstance = this.GetInstanceNode();
      _xmlNodeInstance.SetChildNode(Variable, Value);
      this.SaveChanges(_xmlNodeInstance);
    }

    public void SetStartupData(string Variable, string Value)
    {
      XmlNode _xmlNodeStartup = this.GetStartupNode();
      _xmlNodeStartup.SetChildNode(Variable, Value);
      this.SaveChanges(_xmlNodeStartup);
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

    public void RemoveInstanceData(string Variable)
    {
      XmlNode _xmlNodeInstance = this.GetInstanceNode();

      try { _xmlNodeInstance.RemoveChild(_xmlNodeInstance.GetChildNode(Variable)); }
      catch (Exception) { }

      this.SaveChanges(_xmlNodeInstance);
    }
  }
}
