/*
 * Finds shapes with text whose grouped items disagree on an attribute value and reports each such
 * group as a warning. ProcessCore runs the PreProcessor chain over the node's shapes, splits the
 * result with the PreProcessor's grouper, and keeps only groups whose items carry more than one
 * distinct attribute value. When GroupByValues is set, groups with the same set of distinct values
 * are merged into one. CreateGroupsNode then turns each remaining group into a WarningNode that
 * holds one GroupNode per value.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MelmeTor;
using MelmeTor.Comparer;
using MelmeTor.Extensions;
using MelmeTor.Model;
using MelmeTor.Serialization.Xml;
using CalvaTia.Common.Interfaces;
using CalvaTia.Common.Processors;
using CalvaTia.Proofing.Rules.Extractors;
using CalvaTia.Proofing.Rules.Groupers;
using CalvaTia.Proofing.Rules.SortingKeys;
using CalvaTia.Common.Nodes;
using CalvaTia.Proofing.Nodes;
using CalvaTia.Common.Models;
using CalvaTia.Proofing.Rules.Expressions;
using CalvaTia.Common.Attributes.Shape;
using CalvaTia.Proofing.Rules.GroupFactory;

namespace CalvaTia.Proofing.Rules
{
	public partial class RuleAttributeGroupTextRuns : RuleAttributeGroup
	{
        public RuleAttributeGroupTextRuns(Container container) : base(container)
        {
            // The chain first collects presentation shapes recursively and then filters them by
            // comparing ShapeHasText against true.
            PreProcessor = new object[] { new ExtractorPresentationShapesRecursive(), new Filter(new ValueEquals(container, new ShapeHasText(container), true)) };
        }

		[SerializeAttribute(IsMandatory = true)]
		public ISortingKey SortingKey { get; set; }

		[SerializeAttribute]
		public bool GroupByValues { get; set; }

		[SerializeAttribute]
		public bool NoTextMeansNoVisualImpact { get; set; }

		protected override IEnumerable<TreeNode> ProcessCore(TreeNode node)
        {
            // A group counts only if its items split into at least two value groups. For example,
            // runs sized 12 and 14 give two value groups and are kept, while runs all sized 12
            // give one and are dropped.
            bool ItemsNotEmpty(IGrouping<GrouperContext, object> it) => GroupItems(it).Count() > 1;

            var grouper = PreProcessor.Grouper();
            var items = PreProcessor.ExtractProcessFilter(node.CollectShapes(), null);
            // ToArray fixes the filtered groups once, so later enumeration of the groups does not
            // rerun the grouper.
            IEnumerable<IGrouping<GrouperContext, object>> groups = grouper.Process(items).Where(ItemsNotEmpty).ToArray();
            if (GroupByValues)
            {
                groups = MergeGroupsByValues(groups);
            }

            foreach (var group in groups)
            {
                yield return CreateGroupsNode(GroupItems(group), group.Key);
            }
        }

        private IEnumerable<IGrouping<GrouperContext, object>> MergeGroupsByValues(IEnumerable<IGrouping<GrouperContext, object>> items)
        {
            var equalSets = new SetEqualityComparer<object>(Attribute.ValueEqualityComparerEquals);
            // SetEqualityComparer compares the value keys as sets, so a group with values {12, 14}
            // matches one with {14, 12}.
            var groupsByValues = items.GroupBy(g => GroupItems(g).Select(it => it.Key), equalSets).ToArray();
            var grouper = PreProcessor.Grouper();
            // Each merged group joins the contexts of its source groups through grouper.Merge and
            // concatenates all their items.
            return groupsByValues.Select(g => new Grouping<GrouperContext, object>(grouper.Merge(g.Select(it => it.Key)), g.SelectMany(it => it))).ToArray();
        }

        public IEnumerable<IGrouping<object, object>> GroupItems(IEnumerable<object> items)
        {
            bool NonDefaultValues(object it) => Attribute.Has(it);
            object Key(object it) => Attribute.Get(it);
            object ValueKey(IGrouping<object, object> it) => SortingKey.Key(it);

            // Items for which Attribute.Has is false are skipped. The value groups are sorted
            // ascending by SortingKey.
            return items.Where(NonDefaultValues).GroupBy(Key, Attribute.ValueEqualityComparerEquals).OrderBy(ValueKey);
        }

        public IEnumerable<GroupNode> ToNodes(IEnumerable<IGrouping<object, object>> items)
        {
            GroupNode GroupNodeConvert(IGrouping<object, object> it) => GroupFactory.GroupNodeFactory.CreateGroupNode(Container, it.Key, it, Attribute);

            return items.Select(GroupNodeConvert).Cast<GroupNode>();
        }

        private TreeNode CreateGroupsNode(IEnumerable<IGrouping<object, object>> items, GrouperContext context)
		{
            bool IsWarningValid(WarningNode node, GrouperContext grouperContext)
			{
                var candidateShapes = PreProcessor.ExtractProcessFilter(node.CollectShapes(), grouperContext);
				// Re-extracts the warning's current shapes with the group's context, and stays
				// valid only while they still show more than one distinct value.
				return GroupItems(candidateShapes).ToArray().Count() > 1;
			}
            bool NoText(TextRun run) => string.IsNullOrEmpty(run.Text) || run.Text.IsWhitespace();

			var nodes = ToNodes(items).ToArray();
            ReformatGroups(nodes);

			var warning = new WarningNode(Container, this);
            warning.AddNodeRange(nodes);
            // Message and details are set after AddNodeRange, because both are built from the
            // warning's child nodes.
            warning.Message = WarningMessage(warning);
            warning.Details = WarningDetails(warning);
            // When NoTextMeansNoVisualImpact is set and every text run is null, empty or
            // whitespace, the base level passed to WarningLevel drops from Warning to Info.
            warning.WarningLevel = WarningLevel(warning, NoTextMeansNoVisualImpact && warning.CollectTextRuns().All(NoText) ? CheckResult.Info : CheckResult.Warning);
			warning.IsValidFunc = () => IsWarningValid(warning, context);

            AddGroupsCommands(warning, nodes);
			AddWarningCommands(warning, nodes);

			return warning;
		}
	}
}
