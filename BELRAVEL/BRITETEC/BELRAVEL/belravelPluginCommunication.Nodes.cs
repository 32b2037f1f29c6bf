/*
 * Reads and edits an XML file at DatabasePath that has a "communication" root element holding
 * per-plugin startup nodes. GetRootNode creates the file with an empty root if it is missing, and
 * otherwise loads it again on each call. GetStartupNode finds or creates the startup node whose
 * plugin attribute equals PluginName. Each public method fetches a node, changes it, then passes
 * it to SaveChanges.
 */
#region Using
using System;
using System.Linq;
using System.Xml;
using System.IO;
using Torrilix.Utilities.Xml;
#endregion

namespace Torrilix.Utilities.BRITETEC.BELRAVEL
{
  public partial class belravelPluginCommunication
  {
    #region Members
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
    #endregion

    #region Methods
    private XmlNode GetStartupNode()
    {
      XmlNode root = GetRootNode();
      // The lookup is by the plugin attribute, so a new startup node is created only when none
      // carries the current PluginName.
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
      // When the file is missing, its directory and a file holding only the empty root are written
      // first; doc is then non-null, so the load below is skipped.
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
        doc.LoadXml(File.ReadAllText(DatabasePath));
        root = doc.GetChildNode("communication");
      }
      return root;
    }
    #endregion

    #region Public Methods
    public void DeleteInstanceData()
    {
      // Any exception, for example when the instance node has no parent, is swallowed, and the
      // call does nothing.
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
    public void SetStartupData(string Variable, string Value)
    {
      XmlNode startupnode = GetStartupNode();
      startupnode.SetChildNode(Variable, Value);
      SaveChanges(startupnode);
    }
    public void RemoveInstanceData(string Variable)
    {
      XmlNode inode = GetInstanceNode();
      // If removing the child throws, for example when Variable is absent, the error is ignored
      // and SaveChanges still runs.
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
