using System.Collections.Generic;
using System.Linq;
using CalvaTia.Common.Interfaces;
using CalvaTia.Common.Models;
using CalvaTia.Proofing.Rules;
using MelmeTor.Model;
using MelmeTor.Model.Commands;
using Container = MelmeTor.Model.Container;

namespace CalvaTia.Common.Nodes
{
    public partial class GroupNode
    {
        /// <summary>
        /// The group of one item of a rule that reads one attribute: it holds the item's node, its
        /// value is what the rule's attribute reads from the item, shown as the attribute shows
        /// values, and the command offers other values.
        /// </summary>
        public GroupNode(Container container, RuleProcessor rule, object item, CommandBase command)
            : this(container, ItemNodes(container, item), rule.RuleAttribute().Get(item), rule.RuleAttribute().ValueToVisualConverter.Convert(rule.RuleAttribute().Get(item)))
        {
            AddCommand(command);
        }

        static IEnumerable<TreeNode> ItemNodes(Container container, object item)
        {
            if (item is IShape)
                return new[] { (IShape)item }.ToShapeNodes(container).ToArray();
            if (item is TextRun)
                return new[] { (TextRun)item }.ToTextRunNodes(container).ToArray();
            return Enumerable.Empty<TreeNode>();
        }
    }
}
