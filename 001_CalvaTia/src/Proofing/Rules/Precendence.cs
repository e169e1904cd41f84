/*
 * Runs the child processors in order and strips from each result the shapes an earlier result
 * already reported, so a shape stays only with the first one that found it. Shapes are matched on
 * their underlying Shape through ShapeComparer. Groups left empty are removed, and a result is
 * kept only if it still has two or more groups and is a WarningNode.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CalvaTia.Common.Nodes;
using CalvaTia.Common.Interfaces;
using MelmeTor.Extensions;
using MelmeTor.Model;
using MelmeTor.Patterns;
using MelmeTor.Serialization.Xml;
using CalvaTia.Proofing.Nodes;

namespace CalvaTia.Proofing.Rules
{
    public class Precendence : Processor
    {
        #region Constructors

        public Precendence(Container container, Processor node) : base(container, node) { }
        
        public Precendence(Container container, params Processor[] nodes) : base(container, nodes) { }        
        #endregion

        #region Members

        protected override IEnumerable<TreeNode> ProcessCore(TreeNode node)
        {
            var warnings = new List<TreeNode>();

            // This set is shared across all children and results, so precedence follows the order
            // of Children.
            HashSet<ShapeNode> existentShapeNodes = new HashSet<ShapeNode>(Singleton<ShapeComparer>.Instance);
            foreach (Processor processor in Children.Cast<Processor>())
            {
                foreach (TreeNode processorTreeNode in processor.Process(node))
                {
                    foreach (ShapeGroupNode processorNode in processorTreeNode.Children.Cast<ShapeGroupNode>())
                    {
                        var processorNodes = processorNode.Children.Cast<ShapeNode>();
                        var dupShapeNodes =
                            processorNodes.Intersect(existentShapeNodes, Singleton<ShapeComparer>.Instance).ToArray();

                        processorNode.RemoveNodeRange(dupShapeNodes);
                        // The set ignores shapes it already holds.
                        existentShapeNodes.AddRange(processorNodes.Cast<ShapeNode>());
                    }

                    // Drops groups that deduplication emptied.
                    processorTreeNode.RemoveNodeRange(processorTreeNode.Children.Where(x => !x.Children.Any()).ToArray());

                    // A result reduced to one group is no longer reported.
                    if (processorTreeNode.Children.Count >= 2)
                        warnings.Add(processorTreeNode);
                }
            }
            // OfType discards any kept result that is not a WarningNode.
            return warnings.OfType<WarningNode>();
        }
        #endregion

        #region Nested types

        /// <summary>
        /// Compares ShapeNodes by their Shape, so two separate nodes wrapping the same shape count
        /// as duplicates.
        /// </summary>
        private sealed class ShapeComparer : Singleton<ShapeComparer>, IEqualityComparer<ShapeNode>
        {
            public bool Equals(ShapeNode x, ShapeNode y)
            {
                return x.Shape.Equals(y.Shape);
            }

            public int GetHashCode(ShapeNode obj)
            {
                return obj.Shape.GetHashCode();
            }
        }

        #endregion
    }
}
