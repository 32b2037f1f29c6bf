#region Using
using System;
using System.Linq;
using System.Xml;
using System.IO;
using Torrilix.Utilities.Xml;
#endregion

namespace Torrilix.Utilities.BRITETEC.BELRAVEL
{
  public class belravelPluginCommunication
  {
    #region Members
    private string DatabasePath = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + @"\Vitra\BELRAVEL\" + "communication.xml";
    #region PluginName
    private string _PluginName;
    private string PluginName
    {
      get { return _PluginName; }
      set
      {
        _PluginName = value;
      }
    }
    #endregion
    #region InstanceId
    private string _InstanceId;
    private string InstanceId
    {
      get
      {
        return _InstanceId;
      }
      set
      {
        _InstanceId = value;
      }
    }
    #endregion
    #endregion

    #region Constructor
    public belravelPluginCommunication(string InstanceId, string PluginName)
    {
      this.PluginName = PluginName;
      this.InstanceId = InstanceId;
    }
    #endregion

    #region Methods
    private XmlNode GetStartupNode()
    {
      XmlNode root = GetRootNode();
      XmlNode node = root.SelectSubNodes("/communication/startup[@plugin=\"" + PluginName + "\"]", true).FirstOrDefault();
      if (node == null)
      {
        node = root.CreateChildNode("startup");
        node.SetAttribute("plugin", PluginName);
        node.SetAttribute("modified_on", DateTime.Now.ToString());
      }
      return node;
    }
    private XmlNode GetRootNode()
    {
      XmlDocument doc = null;
      XmlNode root = null;
      if (File.Exists(DatabasePath) == false)
      {
        Directory.CreateDirectory(Path.GetDirectoryName(DatabasePath));
        doc = new XmlDocument();
        root = doc.CreateChildNode("communication");
        doc.Save(DatabasePath);
      }
      if (doc == null)
      {
        doc = new XmlDocument();
        doc.Load(DatabasePath);
        root = doc.GetChildNode("communication");
      }
      return root;
    }
    private XmlNode GetInstanceNode()
    {
      XmlNode root = GetRootNode();
      XmlNode node = root.SelectSubNodes("/communication/instance[@id=\"" + InstanceId + "\"]", true).FirstOrDefault();
      if (node == null)
      {
        node = root.CreateChildNode("instance");
        node.SetAttribute("id", InstanceId);
        node.SetAttribute("time", DateTime.Now.ToString());
      }
      return node;
    }
    private void SaveChanges(XmlNode node)
    {
      XmlDocument doc = node.OwnerDocument;
      doc.Save(DatabasePath);
    }
    #endregion

    #region Public Methods
    public void DeleteInstanceData()
    {
      try
      {
        XmlNode node = GetInstanceNode();
        node.ParentNode.RemoveChild(node);
        SaveChanges(node);
      }
      catch
      {
      }
    }
    public void SetInstanceData(belravelCommunicationStandards Variable, string Value)
    {
      SetInstanceData(Enum.GetName(typeof(belravelCommunicationStandards), Variable), Value);
    }
    public void SetInstanceData(string Variable, string Value)
    {
      XmlNode inode = GetInstanceNode();
      inode.SetChildNode(Variable, Value);
      SaveChanges(inode);
    }
    public void SetStartupData(string Variable, string Value)
    {
      XmlNode startupnode = GetStartupNode();
      startupnode.SetChildNode(Variable, Value);
      SaveChanges(startupnode);
    }
    public string GetInstanceData(belravelCommunicationStandards Variable)
    {
      return GetInstanceData(Enum.GetName(typeof(belravelCommunicationStandards), Variable));
    }
    public string GetInstanceData(string Variable)
    {
      XmlNode inode = GetInstanceNode();
      return inode.GetChildNodeValue(Variable);
    }
    public string GetStartupData(string Variable)
    {
      XmlNode startupnode = GetStartupNode();
      return startupnode.GetChildNodeValue(Variable);
    }
    public void RemoveInstanceData(belravelCommunicationStandards Variable)
    {
      RemoveInstanceData(Enum.GetName(typeof(belravelCommunicationStandards), Variable));
    }
    public void RemoveInstanceData(string Variable)
    {
      XmlNode inode = GetInstanceNode();
      try
      {
        inode.RemoveChild(inode.GetChildNode(Variable));
      }
      catch (Exception) { }
      SaveChanges(inode);
    }
    #endregion
  }
}
