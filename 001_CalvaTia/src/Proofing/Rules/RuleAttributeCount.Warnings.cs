/*
 * Produces count warnings. The parent's scalar array is split into process groups, and each group
 * whose attribute grouping yields more groups than Threshold produces one warning. That warning
 * lists the attribute keys and carries a hide command.
 */
using System.Collections.Generic;
using System.Linq;
using CalvaTia.Common.Interfaces;
using CalvaTia.PptApi.Extensions;
using CalvaTia.Proofing.Nodes;
using CalvaTia.Proofing.Rules.Groupers;
using MelmeTor.Extensions;
using MelmeTor.Model;

namespace CalvaTia.Proofing.Rules
{
    /// <inheritdoc />
    /// <summary>
    /// Validates attribute and count of attribute.
    /// </summary>
    public partial class RuleAttributeCount : RuleProcessor
    {
        IEnumerable<TreeNode> GenerateChildren(TreeNode parent)
        {
            PreProcessor.Grouper();

            foreach (var enumerableGroup in PreProcessor.ExtractProcessGroup(parent.ToScalarArray()))
            foreach (var node in GenerateWarnings(enumerableGroup, enumerableGroup.Key))
            {
                yield return node;
            }
        }

        IEnumerable<TreeNode> GenerateWarnings(IEnumerable<object> shapes, GrouperContext context)
        {
            var groups = GroupByAttribute(shapes);

            // With Threshold 2, three attribute groups yield a warning and two do not.
            if (groups.Count() > Threshold)
            {
                var keys = groups.Select(g => g.Key);
                // The same keys feed both the message text and the details.
                var warning = new WarningNode(this, FormatWarning(keys)) { Details = WarningDetails(keys) };
                warning.AddCommand(warning.CreateHideCommand());

                yield return warning;
            }
        }
    }
}
