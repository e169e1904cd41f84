using System;
using System.Collections.Generic;
using System.Linq;
using MelmeTor.Extensions;
using MelmeTor.Model;
using MelmeTor.Serialization.Xml;

namespace CalvaTia.Proofing.Rules.Groupers
{
    /// <summary>
    /// One pass of a rule that counts the variants of a value: its pre-processors (an extractor,
    /// item processors and an IGrouper, as a rule's PreProcessor holds them) cut the node's items
    /// into groups, and each group is checked on its own.
    /// </summary>
    public class Grouper
    {
        [SerializeElement(IsMandatory = true)]
        public object[] PreProcessor { get; set; }

        /// <summary>
        /// Splits each group's items into variants with variantGrouper; a group whose items show
        /// more than one variant is handed, as the variants' keys and the group's context, to
        /// nodeCreator, and the nodes it makes are returned group after group. A group with one
        /// value or none is consistent and makes no node.
        /// </summary>
        public IEnumerable<TreeNode> Process(TreeNode node,
            Func<IEnumerable<object>, IEnumerable<IGrouping<object, object>>> variantGrouper,
            Func<IEnumerable<object>, GrouperContext, IEnumerable<TreeNode>> nodeCreator)
        {
            foreach (var group in PreProcessor.ExtractProcessGroup(node.ToScalarArray()))
            {
                var variants = variantGrouper(group).Select(variant => variant.Key).ToArray();
                if (variants.Length > 1)
                {
                    foreach (var created in nodeCreator(variants, group.Key))
                    {
                        yield return created;
                    }
                }
            }
        }
    }
}
