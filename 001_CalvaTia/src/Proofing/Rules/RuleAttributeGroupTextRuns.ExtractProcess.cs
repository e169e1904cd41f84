/*
 * Yields one processed node for each pre-processor group of the selection that passes
 * IsValidProcessGroup. When GroupByValues is set, the surviving groups are regrouped by their
 * values before being turned into nodes. Each resulting group is then processed together with its
 * grouping context.
 */
using System.Collections.Generic;
using System.Linq;
using O = Microsoft.Office.Interop;
using MelmeTor.Model;
using MelmeTor.CtrlLib.Extensions;
using MelmeTor.Extensions;
using CalvaTia;
using CalvaTia.Common.Models;
using CalvaTia.Common.Interfaces;
using MelmeTor.Application.Localization;
using CalvaTia.Proofing.Collectors;
using MelmeTor.IO;
using CalvaTia.Proofing.Nodes;
using CalvaTia.Proofing.Rules.Groupers;
using CalvaTia.Proofing.Sources;
using MelmeTor.IO.Files;

namespace CalvaTia.Proofing.Rules
{
    public partial class RuleAttributeGroupTextRuns : RuleAttributeGroup
    {
        protected override IEnumerable<TreeNode> ExtractAndProcess(IEnumerable<TreeNode> selection)
        {
            // Valid groups are collected into a list so GroupByValues can regroup them all at
            // once; as an iterator, none of this runs until the caller enumerates.
            var item_groups = new List<IGrouping<GrouperContext, object>>();

            foreach (var item_group in PreProcessor.ExtractProcessGroup(selection.ToScalarArray()).Where(IsValidProcessGroup))
            {
                item_groups.Add(item_group);
            }

            if (GroupByValues)
            {
                item_groups = GroupItemsByValues(item_groups).ToList();
            }

            foreach (var item_group in item_groups)
            {
                var node_group = GroupItems(item_group);

                // Exactly one node is yielded per group, so the output count equals the number of
                // groups after filtering and any regrouping.
                yield return ProcessGroup(node_group, item_group.Key);
            }
        }
    }
}
