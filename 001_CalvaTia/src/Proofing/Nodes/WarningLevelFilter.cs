using System.Collections.Generic;
using MelmeTor.Extensions;
using MelmeTor.Model;
using MelmeTor.Patterns.Filtering;

namespace CalvaTia.Proofing.Nodes
{
    /// <summary>
    /// Implementation of <see cref="ISequenceFilter{T}"/> that applies <see cref="WarningLevels"/> filter to a list of <see cref="WarningNodeBase"/>
    /// </summary>
    public partial class WarningLevelFilter : ModelBase, ISequenceFilter<TreeNode>
    {
        IEnumerable<TreeNode> FilterLazy(IEnumerable<TreeNode> nodes)
        {
            foreach (var node in nodes)
            {
                // Nodes that are not WarningNode, such as group headers, always pass; only
                // warnings are tested against the level filter, and the original order is kept.
                if (!(node is WarningNode) || IsMatching(node as WarningNode))
                {
                    yield return node;
                }
            }
        }
    }
}
