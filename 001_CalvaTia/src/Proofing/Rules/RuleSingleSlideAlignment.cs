/*
 * Runs the base processor's checks separately on each group of shapes that the configured
 * pre-processors extract from the node. Before grouping, it writes a tolerance range chosen by
 * Sensitivity into every screen-float range comparer found in the grouping nodes, so the
 * similarity tests run by the base processing use that range. Sensitivity also caps the warnings
 * per group, and a group that goes over the cap contributes none.
 */
using System.Collections.Generic;
using System.Linq;
using CalvaTia.Common.Attributes.Base;
using CalvaTia.Common.Attributes.EqualityComparer;
using CalvaTia.Common.Interfaces;
using CalvaTia.Common.Nodes;
using CalvaTia.Proofing.Rules.Groupers;
using MelmeTor.Extensions;
using MelmeTor.Math;
using MelmeTor.Model;
using MelmeTor.Serialization.Xml;

namespace CalvaTia.Proofing.Rules
{
    public class RuleSingleSlideAlignment : Processor
    {
        public RuleSingleSlideAlignment(Container container)
            : base(container)
        {
        }

        [SerializeElement(IsMandatory = true)]
        public object[] PreProcessor { get; set; }

        protected override IEnumerable<TreeNode> ProcessCore(TreeNode node)
        {
            // The range is computed once and shared by all the comparers below.
            var range = Range(Sensitivity);

            // This changes the comparer objects themselves, so it must happen before any group is
            // processed.
            foreach (var comparer in FindEqualityComparerScreenFloatRanges())
            {
                comparer.Range = range;
            }

            var resultWarnings = new List<TreeNode>();
            // Each extracted group is wrapped as its own shape-group node, so the base checks only
            // compare shapes within one group.
            foreach (var shapesByGrouper in PreProcessor.ExtractProcessGroup(node.ToScalarArray()))
            {
                var warnings = base.ProcessCore(new ShapeGroupNode(Container, shapesByGrouper.Cast<IShape>()));
                // Example: at sensitivity 0 the cap is 3, so a group yielding 4 warnings loses all
                // four, not just the extra one.
                if (warnings.Count() > MaxWarnings(Sensitivity))
                {
                    warnings = Enumerable.Empty<TreeNode>();
                }

                resultWarnings.AddRange(warnings);
            }

            return resultWarnings;
        }

        /// <summary>
        /// Read from configuration, and 0 when the setting is absent.
        /// </summary>
        public int Sensitivity => Config.GetChildIntValue(nameof(Sensitivity), 0);

        /// <summary>
        /// Maps 0 to the comparer's default range, 1 to 0.2–5 and any other value, negatives
        /// included, to the wider 0.2–10.
        /// </summary>
        public Range<float> Range(int sensitivity)
        {
            switch (sensitivity)
            {
                case 0:
                    return EqualityComparerScreenFloatRange.DEFAULT;
                case 1:
                    return MelmeTor.Math.Range<float>.CreateStartEnd(0.2f, 5.0f);
                default:
                    return MelmeTor.Math.Range<float>.CreateStartEnd(0.2f, 10.0f);
            }
        }

        /// <summary>
        /// Values other than 0 and 1, negatives included, return int.MaxValue, which means no group
        /// is ever dropped.
        /// </summary>
        public int MaxWarnings(int sensitivity)
        {
            switch (sensitivity)
            {
                case 0:
                    return 3;
                case 1:
                    return 5;
                default:
                    return int.MaxValue;
            }
        }

        /// <summary>
        /// Walks every node and keeps only grouping attributes that are screen-float attributes
        /// whose similarity comparer is a range comparer. Other comparer types are left untouched.
        /// </summary>
        public IEnumerable<EqualityComparerScreenFloatRange> FindEqualityComparerScreenFloatRanges()
        {
            return AllNodes().OfType<Grouping>()
                             .SelectMany(g => g.GroupBy)
                             .Select(g => g.Attribute)
                             .OfType<BaseAttributeShapeScreenFloat>()
                             .Select(a => a.ValueEqualityComparerSimilar)
                             .OfType<EqualityComparerScreenFloatRange>();
        }
    }
}
