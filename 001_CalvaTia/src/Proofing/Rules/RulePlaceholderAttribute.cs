/*
 * Checks that slide shapes filling the same layout placeholder agree with that placeholder on one
 * shape attribute, and reports a warning for each set that does not. ProcessCore collects the
 * presentation's placeholder shapes, buckets them by design, custom layout, placeholder type and
 * position, and runs IsValid on each bucket together with its layout placeholder. For each failing
 * bucket, BuildGroups and CreateGroupNode split the shapes by attribute value into group nodes,
 * and WarningMessage words the warning.
 */
using Microsoft.Office.Interop.PowerPoint;
using System.Collections.Generic;
using System.Linq;
using CalvaTia.Common.Attributes.Shape;
using CalvaTia.Common.Converters;
using CalvaTia.Common.Interfaces;
using CalvaTia.Common.Models;
using CalvaTia.Common.Nodes;
using CalvaTia.Proofing.Nodes;
using CalvaTia.Proofing.Rules.Extractors;
using MelmeTor;
using MelmeTor.Application.Localization;
using MelmeTor.Extensions;
using MelmeTor.Math;
using MelmeTor.Model;
using MelmeTor.Patterns;

namespace CalvaTia.Proofing.Rules
{
    public class RulePlaceholderAttribute : RuleAttributeGroupShapes
    {
        private static readonly IAttribute placeholderTypeAttribute = new ShapePlaceholderType(null);

        public RulePlaceholderAttribute( Container container ) : base(container)
        {
        }

        public RulePlaceholderAttribute( Container container, IAttribute attr ) : base(container, attr)
        {
        }

        public RulePlaceholderAttribute( Container container, IAttribute attr, IExtractor extractor, IResolver resolver ) : base(container, attr, extractor, resolver)
        {
        }

        protected override IEnumerable<TreeNode> ProcessCore( TreeNode node )
        {
            List<TreeNode> ret = new List<TreeNode>();

            // Only shapes with a placeholder and the checked attribute reach the extractor. Each
            // sequence it yields is handled on its own, so buckets never span two sequences.
            foreach ( IEnumerable<object> shapes in Singleton<Extractors.ExtractorPresentationShapes>.Instance.Extract((node as IPresentation).SlideShapes.Where(HasPlaceholderAttribute)) )
            {
                // The placeholder and attribute checks are repeated after the pre-processor.
                // Shapes share a bucket only when design name, custom layout name, placeholder
                // type and placeholder position all match.
                var buckets = this.PreProcessor.Process(shapes).Cast<IShape>().Where(a => a.Placeholder != null).Where(HasAttribute).GroupBy(a => new
                                                                                                     {
                                                                                                         DesignName = a.DesignName,
                                                                                                         CustomLayoutName = a.CustomLayoutName,
                                                                                                         PlaceholderType = a.PlaceholderType,
                                                                                                         PlaceholderPosition = a.Placeholder.Position
                                                                                                     }).ToArray();

                foreach ( var bucket in buckets )
                {
                    // Shapes in one bucket share design, layout, type and position, so the first
                    // shape's placeholder serves as the layout placeholder for the whole bucket.
                    IShape placeholder = bucket.First().Placeholder;

                    CheckResult result = IsValid(bucket.Append(placeholder));

                    if ( result != CheckResult.Valid )
                    {
                        // Values are compared with the attribute's own equality comparer, and the
                        // rarest values come first. For example, values A, A, B give the groups B
                        // (1) and A (2).
                        var x = bucket.GroupBy(GetAttributeValue, Attribute.ValueEqualityComparerEquals).OrderBy(a => a.Count()).ToArray();
                        var groups = BuildGroups(x, placeholder).ToArray();
                        ReformatGroups(groups);
                        WarningNode w = CreateWarning(groups, result);

                        ret.Add(w);
                    }
                }
            }

            return ret;
        }

        /// <summary>
        /// When the placeholder has the attribute, each group is marked valid only if its value
        /// equals the layout value. Invalid groups sort first, and a default node holding the
        /// placeholder is added last. With layout value A, the example gives B, then A, then the
        /// default. Without the attribute, groups are sorted by child count.
        /// </summary>
        public IEnumerable<ShapeGroupNode> BuildGroups( IGrouping<object, IShape>[] buckets, IShape placeholder )
        {
            IEnumerable<ShapeGroupNode> ret = null;
            var count = buckets.Count();
            if ( Attribute.Has(placeholder) )
            {
                var layoutValue = Attribute.Get(placeholder);
                ret = buckets.Select(a => CreateGroupNode(a, count, layoutValue)).OrderBy(a => a.IsValid).Append(CreateDefaultGroupNode(placeholder, layoutValue)).ToArray();
            }
            else
            {
                ret = buckets.Select(a => CreateGroupNode(a, count, null)).OrderBy(a => a.Children.Count).ToArray();
            }
            return ret;
        }

        private ShapeGroupNode CreateGroupNode( IGrouping<object, IShape> bucket, int bucketCount, object layoutValue )
        {
            Container container = Container;
            var shapes = bucket.ToShapeNodes(Container);
            ConverterShapeNode converter = Singleton<ConverterShapeNode>.Instance;
            // The group converter is used when this bucket has more than one shape or there is
            // more than one bucket. Otherwise a single shape gets a fixed static text label.
            ShapeGroupNode ret = new ShapeGroupNode(container, shapes, converter, bucket.Count() > 1 || bucketCount > 1 ? (IConverter<TreeNode, LocalizedText>)Singleton<ConverterGroupNode>.Instance : new ConverterTreeNodeStaticText("есть"), bucket.Key, Attribute.ValueToVisualConverter.Convert(bucket.Key));
            // IsValid is left at its default when no layout value is given.
            if ( layoutValue.IsNotNull() ) { ret.IsValid = Attribute.ValueEqualityComparerEquals.Equals(bucket.Key, layoutValue); }
            return ret;
        }

        private ShapeGroupNode CreateDefaultGroupNode( IShape placeholder, object layoutValue )
        {
            // Always valid, since it holds the layout's own value.
            return new ShapeGroupNode(Container, new ShapeNode(Container, placeholder), Attribute.NodeDescriptionConverter, new ConverterTreeNodeStaticText("по умолчанию"), layoutValue, Attribute.ValueToVisualConverter.Convert(layoutValue)) {IsValid = true};
        }

        protected override LocalizedText WarningMessage( WarningNode warning )
        {
            // The message names the placeholder type of the warning's first shape and the
            // attribute's name.
            IShape shape = warning.FirstShape();
            return Texts.Message<RulePlaceholderAttribute>(placeholderTypeAttribute.ValueToVisualConverter.Convert(placeholderTypeAttribute.Get(shape)), Attribute.Name);
        }

        public override string ToString()
        {
            return "Объекты должны быть из одного макета по свойству: " + Attribute.Name;
        }

        private bool HasPlaceholderAttribute( IShape a )
        {
            return a.Placeholder.IsNotNull() && Attribute.Has(a);
        }

        private bool HasAttribute( IShape a )
        {
            return Attribute.Has(a);
        }

        private object GetAttributeValue( IShape a )
        {
            return Attribute.Get(a);
        }
    }
}
