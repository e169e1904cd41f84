using System.Collections.Generic;
using System.Linq;
using CalvaTia.Proofing.Nodes;
using MelmeTor.Model;

namespace CalvaTia.Proofing.Runtime
{
    /// <summary>
    /// Compares the warnings of the last check with those of the new one.
    /// </summary>
    public static class WarningMatcher
    {
        public class Result
        {
            public IEnumerable<TreeNode> ToRemove { get; set; }

            public IEnumerable<TreeNode> ToAdd { get; set; }

            /// <summary>
            /// The path (root first) to the node to select instead of a selected warning that goes;
            /// null when the selection can stay.
            /// </summary>
            public IEnumerable<TreeNode> SelectionPath { get; set; }
        }

        /// <summary>
        /// An old warning that matches a new one stays with its place and selection, and the new
        /// one is dropped; old warnings without a match go, new ones without a match come.
        /// </summary>
        public static Result Match(IEnumerable<WarningNode> oldWarnings, IEnumerable<WarningNode> newWarnings)
        {
            var olds = oldWarnings.ToArray();
            var news = newWarnings.ToArray();
            var kept = olds.Where(o => news.Any(n => o.IsMatching(n))).ToArray();
            var toRemove = olds.Except(kept).ToArray();
            var toAdd = news.Where(n => !olds.Any(o => o.IsMatching(n))).ToArray();

            IEnumerable<TreeNode> selectionPath = null;
            var keptWithPlace = kept.FirstOrDefault(k => k.Parent != null);
            if (toRemove.Any(r => r.IsSelected.Value) && keptWithPlace != null)
            {
                selectionPath = keptWithPlace.DirectPreviousParents().Reverse().ToArray();
            }

            return new Result { ToRemove = toRemove, ToAdd = toAdd, SelectionPath = selectionPath };
        }
    }

    /// <summary>
    /// Selection in the warnings tree.
    /// </summary>
    public static class DocumentViewModel
    {
        /// <summary>
        /// Expands every node of the path (root first) and selects its last node.
        /// </summary>
        public static void SelectTreeNode(params TreeNode[] path)
        {
            if (path == null || path.Length == 0)
                return;
            foreach (var node in path.Take(path.Length - 1))
                node.IsExpanded.Value = true;
            path.Last().IsSelected.Value = true;
        }
    }
}
