/*
 * Makes a TreeView serializable through ISerializable by storing each top-level node under its
 * index as the key. The serialization constructor adds back every stored entry that is a TreeNode,
 * in enumeration order. Serialize and Deserialize wrap a given IFormatter; Deserialize replaces
 * this view's nodes with clones from a newly built view.
 */
using System;
using System.IO;
using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace QuaneLio
{
    [Serializable()]
    public class RoTreeView : System.Windows.Forms.TreeView, ISerializable
    {
	    public RoTreeView()
		    : base()
	    {

	    }

	    public RoTreeView(SerializationInfo info, StreamingContext context)
		    : this()
	    {
		    SerializationInfoEnumerator enumerator = info.GetEnumerator();

		    while (enumerator.MoveNext())
		    {
			    // Entries that are not TreeNodes become null here and are skipped.
			    System.Windows.Forms.TreeNode node = info.GetValue(enumerator.Name, enumerator.ObjectType) as System.Windows.Forms.TreeNode;

			    if (node != null)
			    {
				    this.Nodes.Add(node);
			    }
		    }
	    }

	    public void GetObjectData(SerializationInfo info, StreamingContext context)
	    {
		    foreach (System.Windows.Forms.TreeNode node in this.Nodes)
		    {
			    // Only top-level nodes are added directly; child nodes travel inside them.
			    info.AddValue(node.Index.ToString(), node);
		    }
	    }

	    public void Serialize(Stream stream, IFormatter formatter)
	    {
		    formatter.Serialize(stream, this);
	    }

	    public void Deserialize(Stream stream, IFormatter formatter)
	    {
		    this.Nodes.Clear();

		    RoTreeView treeView = formatter.Deserialize(stream) as RoTreeView;

		    if (treeView != null)
		    {
			    foreach (System.Windows.Forms.TreeNode node in treeView.Nodes)
			    {
				    // Cloned because a TreeNode already in the temporary view cannot be added to
				    // another tree.
				    this.Nodes.Add(node.Clone() as System.Windows.Forms.TreeNode);
			    }
		    }
	    }
    }
}
