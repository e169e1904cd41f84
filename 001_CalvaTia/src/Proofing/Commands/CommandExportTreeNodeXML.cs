/*
 * Writes the subtree of the first selected node under the root given at construction to a
 * user-chosen XML file. Each node becomes a nested "node" element whose "label" attribute is the
 * node's ToString.
 */
using System.IO;
using System.Linq;
using System.Xml.Linq;
using MelmeTor;
using MelmeTor.Extensions;
using MelmeTor.Model;
using MelmeTor.Model.Commands;
using MelmeTor.UI;
using MelmeTor.UI.ViewManager;

namespace CalvaTia.Proofing.Commands {

  /// <summary>
  /// Command to export a tree node structure as xml
  /// </summary>
  public class CommandExportTreeNodeXML : CommandCustomBase {
    private const string tagName = "node";
    private const string labelName = "label";

    private TreeNode _root = null;

    /// <summary>
    /// The container dependency
    /// </summary>
    public CommandExportTreeNodeXML(Container container, TreeNode root)
      : base(container) {
      _root = root;
    }

    protected override void ExecuteCore(object parameter) {
      // This takes the first descendant whose IsSelected is true, or null when none is selected.
      TreeNode node = Root.AllChildren().FirstOrDefault(c => c.IsSelected.Value);
      if (node.IsNotNull()) {
        FileDialogChooser chooser = new FileDialogChooser();
        string filename = chooser.ChooseWriteXML();
        if (!string.IsNullOrEmpty(filename)) {
          // SaveOptions.None writes indented XML, and WriteAllText replaces any existing file
          // content.
          File.WriteAllText(filename, BuildXMLFileFromNodeStructure(node).ToString(SaveOptions.None));
        }
      } else {
        // This message box is reached only when no node is selected.
        Container.ComponentByType<ViewRegistry>().Show(new MessageBoxModel(Container, GetType().Name, "selected too many items"), WindowShowMode.ShowDialog);
      }
    }

    /// <summary>
    /// Depth-first recursion: children keep their order, and the nesting depth of the XML matches
    /// the tree depth.
    /// </summary>
    private XElement BuildXMLFileFromNodeStructure(TreeNode node) {
      XElement treenode = new XElement(tagName);
      treenode.AddAttribute(labelName, node.ToString());
      foreach (TreeNode itemNode in node.Children) {
        treenode.Add(BuildXMLFileFromNodeStructure(itemNode));
      }
      return treenode;
    }

    /// <summary>
    /// The root node which should be treated in the conversion
    /// </summary>
    private TreeNode Root {
      get {
        return _root;
      }
    }

  }
}
