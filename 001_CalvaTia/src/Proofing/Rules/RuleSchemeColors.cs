/*
 * Checks shape fill, shape outline and text-run font colors against a custom color palette and
 * raises one warning for each attribute and distinct off-palette color. ProcessCore runs the
 * pre-processor pipeline, which extracts shapes and groups them by color palette, and skips
 * standard schemes. ConvertResult collects the offending element and attribute pairs as Items, and
 * ConvertNode turns each group into a WarningNode with fix and hide commands. Each Item carries a
 * mutable TargetColor: the picker or custom builders set it through ChangeSchemeColor, and the
 * task from CreateTask writes it back later.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MelmeTor.Model;
using System.Windows.Forms.Integration;
using MelmeTor;
using MelmeTor.Extensions;
using MelmeTor.Patterns;
using MelmeTor.Application.Localization;
using CalvaTia.Common.Interfaces;
using CalvaTia.Common.Nodes;
using CalvaTia.Proofing.Nodes;
using CalvaTia.Proofing.Rules.Generic;
using CalvaTia.Common.Models;
using CalvaTia.Properties;
using CalvaTia.Common.Runtime;

namespace CalvaTia.Proofing.Rules
{
    public class RuleSchemeColors : RuleProcessor
    {
        #region Properties

        /// <summary>
        /// When left null, ConvertResult falls back to DefaultAttributes.
        /// </summary>
        [MelmeTor.Serialization.Xml.SerializeElement]
        public IEnumerable<IAttribute> Attributes { set; get; }

        /// <summary>
        /// The order matters: the extractor runs first, then the grouper. ProcessCore casts every
        /// group key to GrouperByColorPalette.Context, so without that grouper the context is null
        /// and reading its Value throws.
        /// </summary>
        [MelmeTor.Serialization.Xml.SerializeElement(
            IsMandatory = true
        )]
        public object[] PreProcessor { set; get; }

        /// <summary>
        /// If any entry is a FixCommandBuilderColorBase, all entries replace the default
        /// color-picker fix.
        /// </summary>
        [MelmeTor.Serialization.Xml.SerializeElement]
        public IEnumerable<ICommandBuilder> CustomFixCommandBuilders { set; get; }

        public IEnumerable<IAttribute> DefaultAttributes { set; get; }
        /// <summary>
        /// Expands the shapes into their text runs so that font color is checked too.
        /// </summary>
        public IParser TextRunParser { set; get; }

        #endregion

        #region Constructors

        public RuleSchemeColors(Container container)
            : base(container)
        {
            PreProcessor = new object[]
            {
                new Extractors.ExtractorPresentationShapesAndPlaceholdersRecursive(),
                new Groupers.GrouperByColorPalette(),
            };
            TextRunParser = new Common.Processors.ParserTextRuns();
            DefaultAttributes = new IAttribute[]
            {
                new Common.Attributes.Shape.ShapeFillColor(container),
                new Common.Attributes.Shape.ShapeOutlineColor(container),
                new Common.Attributes.TextRun.TextRunFontColor(container),
            };
        }

        #endregion

        #region Methods

        protected override IEnumerable<TreeNode> ProcessCore(TreeNode node)
        {
            var result = new List<TreeNode>();

            // Each group is the set of shapes that share one palette, keyed by its palette
            // context.
            foreach (var group in PreProcessor.ExtractProcessGroup(node.ToScalarArray()))
            {
                var context = group.Key as Groupers.GrouperByColorPalette.Context;
                var palette = context.Value;

                // Standard color schemes never produce warnings.
                if (!palette.IsStandardColorScheme)
                {
                    // Only colors the picker offers count as on-palette, and they also serve as
                    // the fix targets.
                    var allowedColors = palette.AllColors().Where(a => a.IsAllowedInColorPicker);
                    var items = ConvertResult(group.Cast<IShape>(), palette, allowedColors);
                    // Items are grouped by attribute, then by current color under the color
                    // comparer. For example, three shapes filled with the same off-palette color
                    // give one fill warning holding three nodes, while that same color used as a
                    // font color gives a separate warning.
                    result.AddRange(items.GroupBy(a => a.Attribute).SelectMany(a => a.GroupBy(a2 => a2.Attribute.Get(a2.ActualItem), Singleton<Common.Attributes.EqualityComparer.EqualityComparerColor>.Instance)).Select(a =>
                        ConvertNode(a.Key as Common.Models.Color, a, context, allowedColors)
                    ));
                }
            }

            return result;
        }

        private IEnumerable<Item> ConvertResult(IEnumerable<IShape> seq, Common.Models.ColorPalette colorPalette, IEnumerable<Common.Models.Color> targetPalette)
        {
            // The array holds the shapes followed by their text runs, so the parser runs only once
            // per group.
            var elements = seq.Concat(TextRunParser.Process(seq)).ToArray();
            // For each attribute, an Item is made for every element that carries the attribute and
            // whose value matches no allowed color.
            return (Attributes ?? DefaultAttributes).SelectMany(a =>
                elements.Where(a2 => CheckFunc(a2, a)).
                    Where(a2 => !CheckFunc(a2, a, targetPalette)).Select(a2 => new Item()
                {
                    ActualItem = a2,
                    Attribute = a,
                    ColorPalette = colorPalette
                })
            );
        }

        /// <summary>
        /// Requires a matching target type and a present value. Shapes flagged by the generation
        /// check are excluded for fill color only.
        /// </summary>
        private static bool CheckFunc(object item, IAttribute attribute)
        {
            var isShape = item is IShape && (item as IShape).IsThinkCellGenerated();
            return attribute.TargetType.IsAssignableFrom(item.GetType())
                && attribute.Has(item)
                && !(isShape && attribute is Common.Attributes.Shape.ShapeFillColor);
        }

        /// <summary>
        /// True when the element's value equals any palette color under the attribute's own
        /// comparer. An empty palette gives false, so every element is reported.
        /// </summary>
        private static bool CheckFunc(object item, IAttribute attribute, IEnumerable<Common.Models.Color> targetPalette)
        {
            return targetPalette.Any(a => attribute.ValueEqualityComparerEquals.Equals(a, attribute.Get(item)));
        }

        private TreeNode ConvertNode(Common.Models.Color color, IEnumerable<Item> seq,
                                     Groupers.GrouperByColorPalette.Context baseCp, IEnumerable<Common.Models.Color> targetPalette)
        {
            // A non-empty configured warning text overrides the default message for this rule.
            var message = LocalizedText.IsNullOrEmpty(Config.WarningText) ? Common.Models.Texts.Message<RuleSchemeColors>() : Config.WarningText;
            var result = new WarningNode(this, message, seq.Select(a => a.ToNode(Container)));
            result.Details = color;
            // This is evaluated each time validity is queried, so AttributeMap reads the current
            // serialization setting on every check.
            result.IsValidFunc = () =>
            {
                return ChangeValidator(result, baseCp, color, seq.Select(a => AttributeMap(a)).ToArray());
            };

            var commands = new List<CommandTaskBase>();

            if (CustomFixCommandBuilders.IsNotNull() && CustomFixCommandBuilders.OfType<FixCommandBuilderColorBase>().Any())
            {
                // A builder may hand back either a Color or a ColorPair. For a pair, its
                // Foreground is used as the target.
                var customBuilders = CustomFixCommandBuilders.Select(a => a.Command(new FixCommandBuilderBase.Context(Container, result, value => { ChangeSchemeColor(seq, value as Common.Models.Color ?? (value as ColorPair).Foreground); return CreateTask(seq); }))).OfType<CommandTaskBase>();
                commands.AddRange(customBuilders);
            }
            else
            {
                // The best-fit allowed color is preselected on every item, so running the fix
                // without touching the picker applies it.
                var currentColorPick = Singleton<Rules.Generic.BestFitChooser>.Instance.GetValue(color, targetPalette) as Common.Models.Color;
                ChangeSchemeColor(seq, currentColorPick);
                commands.Add(result.CreateFixCommandColorPicker(() => CreateTask(seq), Common.Nodes.CommandCaptions.Fix(), baseCp.Value, currentColorPick,
                                                                newColor => ChangeSchemeColor(seq, newColor)) as CommandTaskBase);
            }

            // The fix commands are wrapped together, and the hide command is added after them.
            result.AddCommand(result.CreateCommandsWrapper(commands));
            result.AddCommand(result.CreateHideCommand());

            return result;
        }

        /// <summary>
        /// This only records the choice. Nothing changes in the document until the task from
        /// CreateTask runs.
        /// </summary>
        private void ChangeSchemeColor(IEnumerable<Item> seq, Common.Models.Color color)
        {
            foreach (var item in seq)
            {
                item.TargetColor = color;
            }
        }

        private ITask CreateTask(IEnumerable<Item> seq)
        {
            var actions = new TaskActions(Container);

            foreach (var item in seq)
            {
                // The closure reads item.TargetColor when it runs, not when it is built, so later
                // picker changes still apply.
                actions.Add(() =>
                {
                    item.Attribute.Set(item.ActualItem, item.TargetColor);
                });
            }

            return actions;
        }

        /// <summary>
        /// Returns true while any element of the warning's shapes, filtered to the same palette,
        /// still shows the warned color under one of the attributes, meaning the warning still
        /// holds.
        /// </summary>
        private bool ChangeValidator(WarningNode node, Groupers.GrouperByColorPalette.Context baseCp, Common.Models.Color color, IAttribute[] attributes)
        {
            var shapes = node.CollectShapes();
            var filtered = PreProcessor.ExtractProcessFilter(shapes, baseCp);
            var elements = filtered.Concat(TextRunParser.Process(filtered)).ToArray();
            return attributes.Any(a => a != null && elements.Any(a2 => CheckFunc(a2, a) && a.ValueEqualityComparerEquals.Equals(color, a.Get(a2))));
        }

        private bool SerializationModeSet()
        {
            return Config.GetChildBoolValue(Resources.serializationModeGuid, true);
        }

        /// <summary>
        /// Returns null when the serialization mode setting is on (its default), leaving null
        /// entries that ChangeValidator skips.
        /// </summary>
        private IAttribute AttributeMap(Item item)
        {
            if (!SerializationModeSet())
            {
                return item.Attribute;
            }

            return null;
        }

        #endregion

        #region Classes

        /// <summary>
        /// Pairs one checked element with the attribute that failed and the color chosen to replace
        /// it.
        /// </summary>
        public class Item
        {
            #region Properties

            public object ActualItem { set; get; }
            public IAttribute Attribute { set; get; }
            public Common.Models.Color TargetColor { set; get; }
            public Common.Models.ColorPalette ColorPalette { set; get; }

            #endregion

            #region Methods

            /// <summary>
            /// Anything that is not an IShape is treated as a text run. The `as` cast yields null
            /// for any other type.
            /// </summary>
            public TreeNode ToNode(Container container)
            {
                if (!(ActualItem is IShape))
                {
                    return new TextRunNode(container, ActualItem as Common.Models.TextRun);
                }

                return new ShapeNode(container, ActualItem as IShape);
            }

            #endregion
        }

        #endregion
    }
}
