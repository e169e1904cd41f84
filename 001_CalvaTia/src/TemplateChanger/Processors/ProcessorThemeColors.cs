/*
 * Remaps colors on shapes before a transformation in two steps. ProcessBeforeCore looks up the
 * palette for the first shape's design in its presentation, then, for the non-chart shapes, their
 * child shapes and their text runs, applies each attribute whose target type fits and which is
 * present. MapColor first snaps the color to the best-fitting scheme or shaded color of that
 * palette, then, if a mapping is configured for the attribute's type, swaps the theme index by its
 * From/To entries while keeping ARGB, brightness and tint.
 */
using System.Collections.Generic;
using System.Linq;
using CalvaTia.Common.Interfaces;
using CalvaTia.Common.Models;
using CalvaTia.Proofing.Rules.Extractors;
using static CalvaTia.Proofing.Rules.Generic.BestFitChooser;
using MelmeTor;
using MelmeTor.Patterns;
using MelmeTor.Model;
using MelmeTor.Serialization.Xml;

namespace CalvaTia.TemplateChanger.Processors
{
    public partial class ProcessorThemeColors : ProcessorBase
    {
        private IAttribute[] attributes;
        private IEnumerable<ThemeColorsAttributeMapping> mappings;

        public ProcessorThemeColors(Container container)
            : base(container)
        {
        }

        public ProcessorThemeColors(Container container, IAttribute[] attributes,
            IEnumerable<ThemeColorsAttributeMapping> mappings)
            : base(container)
        {
            this.Attributes = attributes;
            this.Mappings = mappings;
        }

        [SerializeElement]
        public IAttribute[] Attributes
        {
            get { return attributes; }
            set { attributes = value; }
        }

        [SerializeElement]
        public IEnumerable<ThemeColorsAttributeMapping> Mappings
        {
            get { return mappings; }
            set { mappings = value; }
        }

        public override void ProcessBeforeCore(IEnumerable<IShape> shapes)
        {
            // With no shapes there is no first shape to locate the palette, so the method returns
            // early.
            if (shapes.Any() == false)
            {
                return;
            }

            var shape = shapes.First();
            // The palette comes from the first shape only, so every shape passed in is mapped
            // against that one design's palette.
            var palette = (shape as TreeNode).ParentOfType<IPresentation>().ColorPalettes[shape.DesignName];

            foreach (var underlyingObject in shapes.Where(a => a.ShapeType != Microsoft.Office.Core.MsoShapeType.msoChart)
                .AppendChildShapes()
                .AppendTextRuns())
            {
                foreach (var attribute in Attributes)
                {
                    // TargetType is checked first because the enumeration mixes shapes and text
                    // runs, and an attribute applies only to objects of its own target type.
                    if (attribute.TargetType.IsAssignableFrom(underlyingObject.GetType()) && attribute.Has(underlyingObject))
                    {
                        var value = (Color)attribute.Get(underlyingObject);
                        var result = MapColor(attribute, palette, value);

                        attribute.Set(underlyingObject, result);
                    }
                }
            }
        }

        public Color MapColor(IAttribute attr, ColorPalette palette, Color value)
        {
            var result = value;
            result = MapNonThemeColorToThemeColor(palette, result);
            result = MapThemeColorToDifferentThemeColor(attr, result);
            return result;
        }

        public Color MapNonThemeColorToThemeColor(ColorPalette palette, Color value)
        {
            // The chooser picks, among the palette's scheme and shaded colors, the one it rates as
            // the best fit for the value, so the result is always a palette color.
            return (Color)Singleton<BestFitChooserIComparable>.Instance.Choose(value, palette.SchemeColors.Concat(palette.ShadedColors));
        }

        public Color MapThemeColorToDifferentThemeColor(IAttribute attribute, Color value)
        {
            // Only the first mapping whose AttributeType accepts this attribute's type is used;
            // its ThemeColorsMapping children form the From/To table.
            var mapping = Mappings.Where(a => a.AttributeType.IsAssignableFrom(attribute.GetType())).Select(a => a.ChildrenOfType<ThemeColorsMapping>()).FirstOrDefault();
            var result = value as ThemeColor;

            if (mapping.IsNotNull())
            {
                // The first entry whose From equals the color's IndexARGB wins; with no matching
                // entry the color is returned unchanged.
                var mapping2 = mapping.FirstOrDefault(a => a.From == result.IndexARGB);

                if (mapping2.IsNotNull())
                {
                    // A new ThemeColor is built that keeps ARGB, Brightness and TintAndShade and
                    // takes only the index from mapping2.To.
                    result = new ThemeColor(result.ARGB, mapping2.To, result.Brightness, result.TintAndShade);
                }
            }

            return result;
        }

        public override IEnumerable<TreeNode> CreateSettings()
        {
            foreach (var node in base.CreateSettings())
            {
                yield return node;
            }
        }
    }
}
