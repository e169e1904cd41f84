/*
 * Root node of the style list, whose HasNodes flag follows Children through CollectionChanged. It
 * holds the single-selection controller that StylesDocument watches to apply a style. The
 * controller is set to force notifications, and its value is cleared by
 * StylesDocument.RemoveSelection.
 */
using System;
using System.Linq;
using System.Collections.Specialized;
//
using MelmeTor.Model;

namespace CalvaTia.StylePainter.Models
{
    //
    // Type<StylesTreeNode>                                                                           
    //    
    public class StylesTreeNode : TreeNode, IDocument
    {
        public StylesTreeNode(Container container) : base(container)
        {            
            // Every add, remove or clear of children recomputes HasNodes.
            this.Children.CollectionChanged += new NotifyCollectionChangedEventHandler(OnChildrenChanged);
            this.Selection = new TreeNodeSingleSelectionController<TreeNode>(container, this);
            this.Selection.ForceNotifyOnValueChanged = true;
            this.HasNodes = new DocObj<bool>(container);
        }
                
        public void OnChildrenChanged(Object sender, NotifyCollectionChangedEventArgs e)
        {
            UpdateHasStyles();
        }

        public void UpdateHasStyles()
        {
            // True when at least one child exists; after ClearNode it becomes false.
            this.HasNodes.Value = this.Children.Any();
        }

        public TreeNodeSingleSelectionController<TreeNode> Selection
        {
            get; set;
        }
        public DocObj<bool> HasNodes
        {
            get; set;
        }
    }
}
