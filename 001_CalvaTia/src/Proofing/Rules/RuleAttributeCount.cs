/*
 * Finds attribute variants among the nodes handed to it and reports them as style warnings. Each
 * configured grouper receives a function that groups variants by attribute value and a function
 * that builds a warning from those variants. Grouping keeps only variants that carry the
 * attribute, groups them by value, and orders the groups by the sorting key, highest first. The
 * warning title holds the attribute name, the variant count and the threshold, and the details
 * list the variants in sorted order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CalvaTia.Common.Interfaces;
using CalvaTia.Common.Models;
using CalvaTia.Proofing.NodeTypes;
using CalvaTia.Proofing.Rules.Groupers;
using CalvaTia.Proofing.Rules.SortingKeys;
using CalvaTia.Proofing.Warnings;
using MelmeTor;
using MelmeTor.Application.Localization;
using MelmeTor.Extensions;
using MelmeTor.Model;
using MelmeTor.Serialization.Xml;

namespace CalvaTia.Proofing.Rules
{
    public partial class RuleAttributeCount : RuleProcessor
    {
        /// <summary>
        /// Holds the groupers that ProcessCore runs, in order.
        /// </summary>
        private object[] preProcessorValue;
        private IAttribute textRunAttributeValue;
        private ISortingKey sortingKeyValue;
        private int variantCountThresholdValue;

        public RuleAttributeCount(Container container) : base(container)
        {
            Config.WarningCategory = WarningCategory.Style;
        }

        public RuleAttributeCount(Container container, IAttribute textRunAttribute, int variantCountThreshold) : base(container)
        {
            Config.WarningCategory = WarningCategory.Style;
            Attribute = textRunAttribute;
            Threshold = variantCountThreshold;
        }

        [SerializeElement(IsMandatory = true)]
        public object[] PreProcessor
        {
            get { return preProcessorValue; }
            set { preProcessorValue = value; }
        }

        [SerializeAttribute]
        public IAttribute Attribute
        {
            get { return textRunAttributeValue; }
            set { textRunAttributeValue = value; }
        }

        [SerializeAttribute]
        public ISortingKey SortingKey
        {
            get { return sortingKeyValue; }
            set { sortingKeyValue = value; }
        }

        [SerializeAttribute]
        public int Threshold
        {
            get { return variantCountThresholdValue; }
            set { variantCountThresholdValue = value; }
        }

        protected override IEnumerable<TreeNode> ProcessCore(TreeNode node)
        {
            // Both delegates point to this instance's methods, so each grouper works with the
            // current Attribute, SortingKey and Threshold.
            Func<IEnumerable<object>, GrouperContext, IEnumerable<TreeNode>> groupedNodeDataCreator =
                CreateTreeNodesWithGroupedVariants;
            Func<IEnumerable<object>, IEnumerable<IGrouping<object, object>>> variantGrouper = GroupVariants;
            // Each element is cast to Grouper, so any element of another type throws
            // InvalidCastException.
            foreach (Grouper grouper in PreProcessor)
            {
                // Warnings are yielded lazily, grouper by grouper, as the caller enumerates.
                foreach (var warning in grouper.Process(node, variantGrouper, groupedNodeDataCreator))
                {
                    yield return warning;
                }
            }
        }

        /// <summary>
        /// Yields one warning for the whole variant set, and the context is not used.
        /// </summary>
        private IEnumerable<TreeNode> CreateTreeNodesWithGroupedVariants(IEnumerable<object> variants, GrouperContext context)
        {
            yield return new AttributeCount<RuleAttributeCount>(Container, Attribute)
                                     {
                                         Title = WarningTitle(variants),
                                         Details = WarningDetails(variants)
                                     };
        }

        private IEnumerable<IGrouping<object, object>> GroupVariants(IEnumerable<object> variants)
        {
            // Equal values go into one group under the attribute's comparer, so variants with
            // equal values count as a single group.
            return variants.Where(variant => Attribute.Has(variant))
                           .GroupBy(variant => Attribute.Get(variant), Attribute.ValueEqualityComparerEquals)
                           .OrderByDescending(group => SortingKey.Key(group));
        }

        private LocalizedText WarningTitle(IEnumerable<object> variants)
        {
            return Texts.Message<RuleAttributeCount>(Attribute.Name, variants.Count(), Threshold);
        }

        public LocalizedText WarningDetails(IEnumerable<object> variants)
        {
            // The variants are sorted by their default ordering and joined with new lines, and
            // Threshold + 1 is passed to Join as well.
            return Texts.Details<RuleAttributeCount>(
                variants.OrderBy(obj => obj).Join(resources.Strings.NewLine, Threshold + 1));
        }
    }
}
