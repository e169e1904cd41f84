/*
 * Root of the library tree. It has no path of its own, orders its TreeLibrary children with the
 * nested comparer, and tracks the selected node from tree messages in a DocObj. Exit is forwarded
 * to every TreeLibrary found among its children.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MelmeTor.Model;
using MelmeTor.Patterns;
using MelmeTor.Extensions;
using MelmeTor.Application.Localization;

namespace CalvaTia.Library.Models
{
    public class TreeRoot:TreeNodeBase, IDocument
    {

        public class TreeLibraryComparer:Singleton<TreeLibraryComparer>,IComparer<TreeNode>
        {
            /// <summary>
            /// The exact runtime types of the two library names decide the branch. Localized names
            /// come before unlocalized ones, and two unlocalized names compare with their own
            /// CompareTo. Two localized names compare by their position in LibraryPaths.PATHS, so
            /// indices 0 and 2 give -1. Any other pair of types, including subclasses, throws
            /// NotSupportedException.
            /// </summary>
            public int Compare(TreeNode x, TreeNode y)
            {
                int ret = 0;
                var xName = (x as TreeLibrary).LibraryPath.Name;
                var yName = (y as TreeLibrary).LibraryPath.Name;
                //lokalisierte Elemente vorn
                if (xName.GetType() == typeof(LocalizedText) && yName.GetType()== typeof(UnlocalizedText))
                {
                    ret = -1;
                }
                else if (xName.GetType() == typeof(UnlocalizedText) && yName.GetType() == typeof(LocalizedText))
                {
                    ret = 1;
                }
                else if (xName.GetType() == typeof(UnlocalizedText) && yName.GetType() == typeof(UnlocalizedText))
                {
                    ret = xName.CompareTo(yName);
                }
                else if (xName.GetType() == typeof(LocalizedText) && yName.GetType() == typeof(LocalizedText))
                {
                    var xRank = LibraryPaths.PATHS.IndexOf(xName);
                    var yRank = LibraryPaths.PATHS.IndexOf(yName);
                    return xRank.CompareTo(yRank);
                }
                else throw new NotSupportedException();
                return ret;
            }
        }

        private DocObj<TreeNodeBase> _selectedNode;

        /// <summary>
        /// The null path leaves Name null. The comparer set by the base constructor is replaced
        /// here.
        /// </summary>
        public TreeRoot(Container container) : base(container, null)
        {
            SelectedNode = new DocObj<TreeNodeBase>(container);
			SortingComparer = Singleton<TreeLibraryComparer>.Instance;
        }


        
        public void Exit()
        {
            foreach (var lLibrary in AllChildren().OfType<TreeLibrary>())
            {
                lLibrary.Exit();
            }
        }

        /// <summary>
        /// The base handling runs first. The selection follows the sender of a selected message. A
        /// removal clears it only when the removed nodes include the current selection.
        /// </summary>
        public override void OnMessage(TreeNodeMessage message)
        {
            base.OnMessage(message);
            if (message is TreeNodeSelectedMessage)
            {
                SelectedNode.Value = (message as TreeNodeSelectedMessage).Sender as TreeNodeBase;
            }
            else if (message is TreeNodeRemovedMessage && (message as TreeNodeRemovedMessage).AllNodes.Any(a=>SelectedNode.Value == a))
            {
                SelectedNode.Value = null;
            }
        }

        public DocObj<TreeNodeBase> SelectedNode
        {
            get
            {
                return _selectedNode;
            }

            set
            {
                _selectedNode = value;
            }
        }
    }
}
