using System.Collections.Generic;
using System.Linq;
using CalvaTia.Common.Interfaces;
using CalvaTia.Common.Models;
using MelmeTor.Model;

namespace CalvaTia.Common.Nodes
{
    public static class TreeNodeShapeExtensions
    {
        /// <summary>
        /// The shapes below the node, grouped by the slide they are on, in slide order.
        /// </summary>
        public static IEnumerable<IGrouping<SlideIndex, IShape>> GroupShapes(this TreeNode node)
        {
            return node.CollectShapes().GroupBy(shape => shape.SlideNumber).OrderBy(group => group.Key.Index).ToArray();
        }
    }
}
