/*
 * Builds a navigation tree that mirrors the builder's current selection. The constructor
 * subscribes to the root's Selection, and each property change on it discards the existing
 * children and rebuilds one group per level of the selected path.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows.Controls;
using MelmeTor.Model;
using MelmeTor.Model.Commands;
using MelmeTor;
using Container = MelmeTor.Model.Container;

namespace CalvaTia.Builder.Models
{
    public class BuilderNavigationRoot : TreeNode
    {
        private BuilderNodeRoot _builderRoot;


        public BuilderNavigationRoot(Container container, BuilderNodeRoot root)
            : base(container)
        {
            BuilderRoot = root;
            // The subscription is tied to the root passed here; assigning BuilderRoot afterwards
            // does not subscribe to the new root's Selection.
            BuilderRoot.Selection.PropertyChanged += new PropertyChangedEventHandler(SelectedNode_PropertyChanged);
        }


        public void SelectedNode_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            ClearNode();
            // Walks from the root down to the selected node (ThisAndAncestors reversed), keeping
            // only levels that have builder children. For example, the path Root > A > C, where C
            // has none, yields groups for Root and A only.
            foreach (TreeNode treeNode in BuilderRoot.Selection.Value.ThisAndAncestors().Reverse().ToArray().Where(node => node.ChildrenOfType<BuilderNodeBase>().Any()))
            {
                this.AddNode(new BuilderNavigationNodes(this.Container, treeNode.ChildrenOfType<BuilderNodeBase>().Select(a => new BuilderNavigationNode(this.Container, a))));
            }
        }
        public BuilderNodeRoot BuilderRoot
        {
            get { return _builderRoot; }
            set { _builderRoot = value; }
        }
    }
}
