using System;
using System.Linq;
using System.Text;
using System.Xml.Linq;
using System.Windows;
using System.Windows.Forms;
using System.Xml;
using QuaneLio;
using System.IO;

namespace EldaVia
{
  public static class TreeViewXmlTools
  /// <summary>
  /// Extension tool class to TreeView that provides:<br/>
  /// 1) method to populate a TreeView from XML file<br/>
  /// 2) method to serialize a TreeView to an XML file<br/>
  /// 3) method to deserialize an XML file into a TreeView
  /// </summary>
  {
    // [optional] attributes for <node> of TreeView (contained as list in node.Tag)

    public static TreeView Result = new TreeView();

    const string XmlNodeTag = "node";

    static StreamWriter writer;

    #region Methods that alteratively reconstruct a tree from an xml file
    public static void exportToXml(TreeView tv, string filename)
    {
      writer = new StreamWriter(filename, false, Encoding.UTF8);
      writer.WriteLine("<?xml version=\"1.0\" encoding=\"utf-8\" ?>");
      writer.WriteLine("<" + XmlConvert.EncodeName(tv.Nodes[0].Text) + ">");
      foreach(TreeNode node in tv.Nodes)
      {
        saveNode(node.Nodes);
      }
      writer.WriteLine("</" + XmlConvert.EncodeName(tv.Nodes[0].Text) + ">");
      writer.Close();
    }

    private static void saveNode(TreeNodeCollection tnc)
    {
      foreach(TreeNode node in tnc)
      {
        if(node.Nodes.Count > 0)
        {
          writer.WriteLine("<" + XmlConvert.EncodeName(node.Text) + ">");
          saveNode(node.Nodes);
          writer.WriteLine("</" + XmlConvert.EncodeName(node.Text) + ">");
        }
        else
        {
          writer.WriteLine(System.Security.SecurityElement.Escape(node.Text));
        }
      }
    }

    /// <summary>
    /// Populate TreeView from XML file
    /// </summary>
    /// <param name="p_xmlPath">Path of XML file</param>
    /// <returns>Updated TreeView object</returns>
    public static TreeView populateTreeview(string p_xmlPath)
    {
      try
      {
        XmlDocument document = new XmlDocument();
        document.XmlResolver = null;
        document.Load(p_xmlPath);

        // Otherwise we'll just add multiple root nodes
        Result.Nodes.Clear();
        Result.Nodes.Add(new TreeNode(XmlConvert.DecodeName(document.DocumentElement.Name)));
        TreeNode tNode = Result.Nodes[0];

        Xml2TreeNode(document.DocumentElement, tNode);

      }
      catch(XmlException XmlEx)
      {
        System.Windows.Forms.MessageBox.Show(XmlEx.Message);
      }
      catch(Exception ex)
      {
        System.Windows.Forms.MessageBox.Show(ex.Message);
      }

      return Result;
    }

    /// <summary>
    /// Add child node to parent node
    /// </summary>
    /// <param name="xmlNode">Current TreeView XML-Node as XmlNode</param>
    /// <param name="treeNode">XmlNode's current TreeNode as TreeNode. Required for Recursive traversing.</param>
    public static void addTreeNode(XmlNode xmlNode, TreeNode treeNode)
    {
      if(xmlNode.HasChildNodes)
      {
        // Recursively scan child nodes for current root node
        int i = 0;
        XmlNode xNode;
        TreeNode tNode;
        XmlNodeList xNodeList = xmlNode.ChildNodes;

        for(i = 0; i <= xNodeList.Count - 1; i++)
        {
          xNode = xmlNode.ChildNodes[i];
          treeNode.Nodes.Add(new TreeNode(xNode.Name));
          tNode = treeNode.Nodes[i];
          addTreeNode(xNode, tNode);
        }
      }
      else treeNode.Text = xmlNode.OuterXml.Trim(); //End-node reached; add data to current node.
    }

    /// <summary>
    /// Recursively traverse the given XML node and add traversed nodes to a given treenode
    /// </summary>
    /// <param name="xNode"></param>
    /// <param name="treeNode"></param>
    private static void Xml2TreeNode(XElement xNode, TreeNode treeNode)
    {
      if(xNode.HasElements)
      {
        TreeNode newlyCreatedTreeNode = null;
        int k = 0;

        foreach(XElement element in xNode.Elements())
        {
          if(element.Descendants().Count() > 0)
          {
            TreeNode newNode = treeNode.Nodes.Add(element.Name.ToString().Trim());
            newNode.Nodes.Add(new TreeNode(element.FirstNode.ToString().Trim()));

            treeNode.Nodes[k].Tag = newNode.Tag = element.Attributes().ToList();  // add optional properties to node.Tag if exists
            newlyCreatedTreeNode = newNode;
          }
          else
          {
            TreeNode newNode = treeNode.Nodes.Add(element.Name.ToString().Trim());
            newNode.Nodes.Add(new TreeNode(element.Value.ToString().Trim()));

            treeNode.Nodes[k].Tag = newNode.Tag = element.Attributes().ToList();  // add optional properties to node.Tag if exists
            newlyCreatedTreeNode = treeNode.Nodes[k++];
          }

          Xml2TreeNode(element, newlyCreatedTreeNode);
        }
      }
    }

    public static void Xml2TreeNode(XmlNode xNode, TreeNode treeNode)
    {
      if(xNode.HasChildNodes)
      {
        TreeNode newlyCreatedTreeNode = null;
        int k = 0;

        foreach(XmlNode childNode in xNode.ChildNodes)
        {
          if(childNode.NodeType == XmlNodeType.Element)
          {
            if(childNode.SelectNodes("*").Count > 0)
            {
              TreeNode newNode = treeNode.Nodes.Add(XmlConvert.DecodeName(childNode.Name).Trim());

              treeNode.Nodes[k++].Tag = newNode.Tag = childNode.Attributes;  // add optional properties to node.Tag if exists
              newlyCreatedTreeNode = newNode;
            }
            else
            {
              TreeNode newNode = treeNode.Nodes.Add(XmlConvert.DecodeName(childNode.Name).Trim());
              newNode.Nodes.Add(new TreeNode(childNode.InnerText.Trim()));

              treeNode.Nodes[k].Tag = newNode.Tag = childNode.Attributes;  // add optional properties to node.Tag if exists
              newlyCreatedTreeNode = treeNode.Nodes[k++];
            }

            Xml2TreeNode(childNode, newlyCreatedTreeNode);
          }
        }
      }
    }

    public static TreeView DeserializeTreeView(string fileName)
    {
      XmlTextReader xmlTextReader = null;
      TreeView resultTreeView = new TreeView();

      try
      {
        xmlTextReader = new XmlTextReader(fileName);
        xmlTextReader.XmlResolver = null;

        TreeNode currentNode = null;

        while(xmlTextReader.Read())
        {

          if(xmlTextReader.NodeType == XmlNodeType.Element)
          {
            if(xmlTextReader.Name == XmlNodeTag)
            {
              TreeNode treeNode = new TreeNode();

              // read if current node is an empty node <node />
              bool isEmptyElement = xmlTextReader.IsEmptyElement;

              // process node's attributes
              int attributeCount = xmlTextReader.AttributeCount;

              if(attributeCount > 0)
              {
                for(int i = 0; i < attributeCount; i++)
                {
                  xmlTextReader.MoveToAttribute(i);
                  SetAttributeValue(treeNode, xmlTextReader.Name, xmlTextReader.Value);
                }
              }

              if(currentNode != null)
              {
                currentNode.Nodes.Add(treeNode);
              }
              else
              {
                resultTreeView.Nodes.Add(treeNode);
              }
              if(!isEmptyElement)
              {
                currentNode = treeNode;
              }
            }
          }

          else if(xmlTextReader.NodeType == XmlNodeType.EndElement)
          {
            // Close current node
            if(xmlTextReader.Name == XmlNodeTag)
            {
              currentNode = currentNode.Parent;
            }

          }
          else if(xmlTextReader.NodeType == XmlNodeType.XmlDeclaration)
          {
            // Process xml   declaration
          }
          else if(xmlTextReader.NodeType == XmlNodeType.None)
          {
            return resultTreeView;
          }
          else if(xmlTextReader.NodeType == XmlNodeType.Text)
          {
            currentNode.Nodes.Add(xmlTextReader.Value);
          }
        }

        xmlTextReader.Close();
        return resultTreeView;
      }
      catch(Exception ex)
      {
        InfoBox.Display(ex.ToString());
        return resultTreeView;
      }
    }

    private static void SetAttributeValue(TreeNode node, string propertyName, string value)
    {
      if(propertyName == "text")
      {
        node.Text = value;
      }
    }

    /// <summary>
    /// Serialize TreeView object to XML-file
    /// </summary>
    /// <param name="treeView">TreeView object to serialize</param>
    /// <param name="fileName">Filename</param>
    public static void SerializeTreeView(TreeView treeView, string fileName)
    {
      XmlTextWriter textWriter = new XmlTextWriter(fileName, Encoding.UTF8);

      // writing the xml declaration tag
      textWriter.WriteStartDocument();

      // writing the main tag that encloses all node tags
      textWriter.WriteStartElement("TreeView");

      // save the nodes, recursive method
      SaveNodes(treeView.Nodes, textWriter);

      textWriter.WriteEndElement();

      textWriter.Close();
    }

    private static void SaveNodes(TreeNodeCollection nodesCollection, XmlTextWriter textWriter)
    {
      for(int i = 0; i < nodesCollection.Count; i++)
      {
        TreeNode treeNode = nodesCollection[i];
        textWriter.WriteStartElement(XmlNodeTag);

        textWriter.WriteAttributeString("text", treeNode.Text);

        if(treeNode.Nodes.Count > 0)
        {
          SaveNodes(treeNode.Nodes, textWriter);
        }

        textWriter.WriteEndElement();
      }
    }
    #endregion
  }

}
