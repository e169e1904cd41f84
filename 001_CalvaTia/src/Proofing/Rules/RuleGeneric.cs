/*
 * Checks each pre-processor group with EnsureItems and groups the results with GroupResults. It
 * then yields one warning for every resulting group, so output follows group order within each
 * selection group.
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
    public partial class RuleGeneric : RuleProcessor, IEquatable<RuleGeneric>
    {
        protected override IEnumerable<TreeNode> ExtractAndProcess(IEnumerable<TreeNode> selection)
        {
            foreach (var item_group in PreProcessor.ExtractProcessGroup(selection.ToScalarArray()))
            {
                var results = EnsureItems(item_group);
                var items = GroupResults(results);

                foreach (var node in CreateWarnings(items))
                {
                    yield return node;
                }
            }
        }

        /// <summary>
        /// Buffers the result groups with ToArray, then hands each group to the single-group
        /// CreateWarnings overload, giving one warning per group.
        /// </summary>
        IEnumerable<WarningNode> CreateWarnings(IEnumerable<IGrouping<object, EnsureResult>> results)
        {
            foreach (var result_group in results.ToArray())
            {
                yield return CreateWarnings(result_group);
            }
        }
    }
}
