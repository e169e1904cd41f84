/*
 * Emits at most one warning per pre-processor group. Each group's items become nodes, and a
 * warning covering all of them is created only when their count reaches MinimumCountThreshold.
 * Smaller groups produce nothing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MelmeTor.Model;
using CalvaTia;
using CalvaTia.Common.Models;
using CalvaTia.Common.Interfaces;
using MelmeTor.Application.Localization;
using CalvaTia.Proofing.Nodes;
using CalvaTia.Proofing.Rules.Groupers;
using MelmeTor.Extensions;

namespace CalvaTia.Proofing.Rules
{
    public partial class RuleAttributeHistogram : RuleProcessor
    {
        protected override IEnumerable<TreeNode> ExtractAndProcess(IEnumerable<TreeNode> selection)
        {
            var item_groups = PreProcessor.ExtractProcessGroup(selection.ToScalarArray());

            foreach (var item_group in item_groups)
            {
                
                    foreach (var node in ProcessItems(item_group))
                    {
                        yield return node;
                    }
            }
        }

        IEnumerable<TreeNode> ProcessItems(IGrouping<GrouperContext, object> item_group)
        {
            // Materialised so the count check and CreateWarning use the same nodes without
            // enumerating CreateGroupNodes twice.
            var nodes = CreateGroupNodes(item_group).ToArray();
            // For example, with a threshold of 3, a group yielding 2 nodes is skipped and one
            // yielding 3 gives a single warning.
            if (nodes.Count() >= MinimumCountThreshold)
            {
                yield return CreateWarning(nodes);
            }
        }
    }

}
