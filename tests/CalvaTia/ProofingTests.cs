/*
 * Exercises proofing rules, style and format painting and template processors directly, on a
 * PowerPoint Application object and a container built by hand rather than a running add-in. xUnit
 * makes a new instance for each test, so each one gets its own container, its own presentation and
 * a blank first slide. Helpers make text boxes of a given font size, wrap them as IShape, and hang
 * a rule under a RuleSet next to a Proofing component, where a rule reads its config. Run drives
 * an ITask on the calling thread: Prepare, then each slice in index order.
 */
using System.Collections.Generic;
using System.Linq;
using CalvaTia.Common.Attributes.Shape;
using CalvaTia.Common.ClientServer;
using CalvaTia.Common.Interfaces;
using CalvaTia.Common.Models;
using CalvaTia.FormatPainter.Models;
using CalvaTia.Proofing.Rules;
using CalvaTia.Proofing.Rules.Generic;
using CalvaTia.Proofing.Rules.Groupers;
using CalvaTia.StylePainter.Application;
using CalvaTia.StylePainter.Creation;
using CalvaTia.StylePainter.Models;
using CalvaTia.TemplateChanger.Processors;
using MelmeTor.Application.Preferences;
using MelmeTor.Model;
using MelmeTor.Serialization.Xml;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;
using Xunit;
using GroupNode = CalvaTia.Common.Nodes.GroupNode;
using PointF = MelmeTor.Math.PointF;
using Shape = Microsoft.Office.Interop.PowerPoint.Shape;
using WarningNode = CalvaTia.Proofing.Nodes.WarningNode;

namespace Tests.CalvaTia
{
    public class ProofingTests
    {
        readonly Application app = new Application();
        readonly Container container = new Container();
        readonly Presentation pres;
        readonly Slide slide;

        public ProofingTests()
        {
            // Preferences are held in memory, so settings written by a test never leave the
            // instance.
            container.Components.AddNode(new AppPreferences(container, new PreferencesMemory()));
            container.Components.AddNode(container.Factory.Create<global::CalvaTia.PptApi.PptApi>(container, app));
            ClassLoader.Instance.Init(typeof(StylePainterTag).Assembly);
            ClassLoader.Instance.Init(typeof(TreeNode).Assembly);
            pres = app.Presentations.Add();
            // A blank layout has no placeholders, so the slide's Shapes holds only the boxes a
            // test adds, which the Cast<Shape>() checks count on.
            slide = pres.Slides.Add(1, PpSlideLayout.ppLayoutBlank);
        }

        /// <summary>
        /// Every box sits at the same spot with the text "text"; only the font size of the whole
        /// range differs.
        /// </summary>
        Shape Box(float fontSize)
        {
            Shape box = slide.Shapes.AddTextbox(MsoTextOrientation.msoTextOrientationHorizontal, 10, 10, 100, 40);
            box.TextFrame.TextRange.Text = "text";
            box.TextFrame.TextRange.Font.Size = fontSize;
            return box;
        }

        IShape Wrap(Shape shape, ParentType parentType = ParentType.Slide, bool isReadOnly = false)
        {
            // The null argument is passed as it stands; the parent type and the read-only flag are
            // what the rule tests vary.
            return new ShapeWrapper(container, shape, slide, null, pres, parentType, isReadOnly);
        }

        /// <summary>
        /// A rule as a rule set holds it: under a set with its own config, in a container with the
        /// Proofing component (whose members the rule set reads).
        /// </summary>
        RuleAttributeGroupShapes FontSizeRule()
        {
            return InASet(new RuleAttributeGroupShapes(container, new ShapeFontSize(container)));
        }

        T InASet<T>(T rule) where T : RuleProcessor
        {
            // Each call adds another Proofing component to the container and builds its members
            // before the set is made.
            var proofing = container.Factory.Create<global::CalvaTia.Proofing.Proofing>(container);
            container.Components.AddNode(proofing);
            proofing.CreateMembers();
            // The set is not kept in a variable; the rule is reached afterwards through
            // rule.Parent, as the switch test does with its cast to RuleSet.
            new RuleSet(container, new Processor[] { rule }) { Config = new ProcessorConfig(container) };
            return rule;
        }

        static void Run(ITask task)
        {
            // A fresh object goes to Prepare, then Index runs from 0 to Count - 1 with one
            // ProcessSlice per step.
            task.Prepare(new object());
            for (task.Index = 0; task.Index < task.Count; task.Index++)
                task.ProcessSlice();
        }

        [Fact]
        public void FontSizeRuleWarnsOfTheOutlierAndItsFixMakesTheSizesAgree()
        {
            var rule = FontSizeRule();
            var slideNode = new TreeNode(container);
            // Two boxes at 18 pt and one at 24 pt: a majority and a single outlier.
            foreach (var size in new[] { 18f, 18f, 24f })
                slideNode.AddNode((TreeNode)Wrap(Box(size)));

            var warning = Assert.Single(rule.Process(slideNode).OfType<WarningNode>());
            var groups = warning.Children.OfType<GroupNode>().ToArray();
            // One group per size: the 24 pt outlier first and the 18 pt majority last.
            Assert.Equal(new object[] { 24f, 18f }, groups.Select(g => g.Value));
            Assert.All(groups, g => Assert.Single(g.Commands));  // "take this" on each group

            // Choosing the last group makes 18 pt the target, so only the 24 pt box changes.
            Run(rule.CreateFixTask(warning, groups.Last(), rule.Resolver));

            Assert.Equal(new[] { 18f, 18f, 18f }, slide.Shapes.Cast<Shape>().Select(s => s.TextFrame.TextRange.Font.Size));
            // After the fix, neither the direct check nor a fresh Process of all three shapes
            // reports anything.
            Assert.Equal(CheckResult.Valid, rule.IsValid(slide.Shapes.Cast<Shape>().Select(s => Wrap(s))));
            Assert.Empty(rule.Process(new TreeNode(container, slide.Shapes.Cast<Shape>().Select(s => (TreeNode)Wrap(s)))));
        }

        [Fact]
        public void FontSizeRuleMeasuresAgainstTheLayoutAndLeavesReadOnlyShapesOut()
        {
            // Not placed in a set: IsValid works on a bare list of shapes.
            var rule = new RuleAttributeGroupShapes(container, new ShapeFontSize(container));
            // The layout shape at 20 pt is the size the slide shapes are measured against.
            IShape layout = Wrap(Box(20), ParentType.Layout);

            Assert.Equal(CheckResult.Valid, rule.IsValid(new[] { layout, Wrap(Box(20)), Wrap(Box(20)) }));
            Assert.Equal(CheckResult.Invalid, rule.IsValid(new[] { layout, Wrap(Box(20)), Wrap(Box(24)) }));
            // A single editable shape off the layout has no impact; a read-only one is left out.
            Assert.Equal(CheckResult.InvalidButNoImpact, rule.IsValid(new[] { layout, Wrap(Box(24)) }));
            // Without a layout, the read-only 24 pt box is dropped and the two 18 pt boxes agree.
            Assert.Equal(CheckResult.Valid, rule.IsValid(new[] { Wrap(Box(18)), Wrap(Box(18)), Wrap(Box(24), isReadOnly: true) }));
        }

        [Fact]
        public void SwitchesWithRunOnceOffApplyTheirValueOnAttachAndRestoreItOnDetach()
        {
            var rule = FontSizeRule();
            // Start values that the two resources override on attach and must bring back on
            // detach.
            rule.Config.WarningCode = "FontSize";
            rule.Config.SuppressesOtherWarningCodes = "A";
            var set = (RuleSet)rule.Parent;
            // Sets the config member named by Path to "B", typed as String, for rules whose
            // warning code is "FontSize"; RunOnce false keeps it tied to the set's attachment.
            set.Resources["set"] = new CheckPropertySet(container) { RunOnce = false, WarningCode = "FontSize", Path = "Config.SuppressesOtherWarningCodes", Type = "String", Value = "B" };
            set.Resources["off"] = new ConfigOnOffSwitch { RunOnce = false, WarningCode = "FontSize", IsEnabled = false };
            var root = new RuleSetRoot(container);

            // Attaching the set under a RuleSetRoot applies both resources; removing it below
            // restores "A" and turns the rule back on.
            root.AddNode(set);
            Assert.Equal("B", rule.Config.SuppressesOtherWarningCodes);
            Assert.False(rule.Config.IsEnabled.Value);
            root.Children.Remove(set);
            Assert.Equal("A", rule.Config.SuppressesOtherWarningCodes);
            Assert.True(rule.Config.IsEnabled.Value);
        }

        [Fact]
        public void WorkspaceWarningHoldsUntilItsFixMovesTheShapeInside()
        {
            var deck = new PresentationWrapper(container) { SlideSize = new PointF(720, 540) };
            var rule = InASet(new RuleWorkspace(container));
            deck.AddNode(rule.Parent);
            Shape box = Box(18);
            // Left 680 plus the width of 100 puts the right edge at 780, past the deck's 720-point
            // width.
            box.Left = 680;
            IShape shape = Wrap(box);

            var warning = (WarningNode)Assert.Single(rule.Process(new global::CalvaTia.Common.Nodes.ShapeNode(container, shape)));
            // IsValid true means the warning still stands; after the fix it reports false.
            Assert.True(warning.IsValid());
            // CreateFix returns an action, which is run at once.
            new RuleWorkspace.ResolverMove(rule).CreateFix(shape, deck.SlideSize)();
            Assert.False(warning.IsValid());
        }

        [Fact]
        public void SlideNumberWarningHoldsUntilTheSlideShowsItsNumber()
        {
            var deck = new PresentationWrapper(container);
            IShape shape = Wrap(Box(18));
            deck.AddNode((TreeNode)shape);
            // The last argument true means the slide is expected to show its number.
            var warning = InASet(new RuleSlideNumberMissing(container)).CreateWarning(shape, deck, true);

            Assert.True(warning.IsValid());
            slide.HeadersFooters.SlideNumber.Visible = MsoTriState.msoTrue;
            // Making the number visible adds a slide-number shape as the slide's last shape;
            // wrapping it into the deck clears the warning.
            deck.AddNode((TreeNode)Wrap(slide.Shapes.Cast<Shape>().Last()));
            Assert.False(warning.IsValid());

            // Where no number is expected, the fix takes the slide's number off.
            var undo = container.Factory.Create<global::CalvaTia.Common.Undo.UndoHistory>(container);
            container.Components.AddNode(undo);
            // The fix is run with an UndoHistory component present and a transaction already open.
            undo.StartTransaction();
            var unexpected = InASet(new RuleSlideNumberMissing(container)).CreateWarning(shape, deck, false);
            Assert.True(unexpected.IsValid());
            // Checking the warning's only command wrapper runs its fix.
            unexpected.Commands.OfType<global::CalvaTia.Proofing.Nodes.CommandWarningWrapper>().Single().IsChecked = true;
            Assert.Equal(MsoTriState.msoFalse, slide.HeadersFooters.SlideNumber.Visible);
            Assert.False(unexpected.IsValid());
        }

        [Fact]
        public void ColorPaletteFilterLeavesOutThePlaceholdersAsItsGroupingDoes()
        {
            Slide titled = pres.Slides.Add(2, PpSlideLayout.ppLayoutTitleOnly);
            // The palette is keyed by the design name of the title slide; the placeholder,
            // Shapes[1], and the added text box are the two candidates.
            var deck = new PresentationWrapper(container) { ColorPalettes = new Dictionary<string, ColorPalette> { { titled.Design.Name, new ColorPalette(null, null, null, true, true) } } };
            var title = new ShapeWrapper(container, titled.Shapes[1], titled, null, pres, ParentType.Slide, false);
            var box = new ShapeWrapper(container, titled.Shapes.AddTextbox(MsoTextOrientation.msoTextOrientationHorizontal, 10, 100, 100, 40), titled, null, pres, ParentType.Slide, false);
            deck.AddNodeRange(new TreeNode[] { title, box });
            object[] items = { title, box };
            var grouper = new GrouperByColorPalette();

            // Client.Serve makes the deck the one the grouper reads; finally sets it back to null
            // so no other test sees it.
            Client.Serve(deck);
            try
            {
                // Filtering with the key of the single group keeps only the text box, leaving the
                // title placeholder out.
                Assert.Equal(new object[] { box }, grouper.Filter(items, Assert.Single(grouper.Group(items)).Key));
            }
            finally
            {
                Client.Serve(null);
            }
        }

        [Fact]
        public void TextRuleFlagsAMissingSpaceAfterAPeriodAndFixesASpaceBeforeAQuestionMark()
        {
            // The index is the 0-based position of the period: "Ende.Danach"[4] and "Ende ."[5].
            Assert.Equal(CheckResult.Invalid, new RuleText.MissingSpaceAfterPeriodParser().IsError(null, "Ende.Danach", 4));
            Assert.Equal(CheckResult.Invalid, new RuleText.SpaceBeforePeriodParser().IsError(null, "Ende .", 5));
            Assert.Equal(CheckResult.Valid, new RuleText.SpaceAndPeriodFlippedParser().IsError(null, "Ende .", 5));

            var undo = container.Factory.Create<global::CalvaTia.Common.Undo.UndoHistory>(container);  // as in a window's context
            container.Components.AddNode(undo);
            undo.StartTransaction();
            Shape box = Box(18);
            box.TextFrame.TextRange.Text = "Was ? Nichts";
            var parser = new RuleText.SpaceBeforeQuestionMarkParser();
            // "Was ? Nichts"[4] is the question mark, with a space before it.
            Assert.Equal(CheckResult.Invalid, parser.IsError(null, "Was ? Nichts", 4));
            // The error is built on the wrapped box's text frame at the same index; Fix removes
            // the space.
            new RuleText.SpaceBeforeQuestionMarkError(parser, Wrap(box).TextFrame, 4, CheckResult.Invalid).Fix();
            Assert.Equal("Was? Nichts", box.TextFrame.TextRange.Text);
        }

        [Fact]
        public void StyleOfAStyleShapeIsAppliedToTheSelectedShapes()
        {
            Shape styleShape = Box(28);
            styleShape.TextFrame.TextRange.Font.Name = "Georgia";
            // The tag names the style "Heading" and records only font size, so that is all the
            // style carries to a target.
            new StylePainterTag("Heading", new ShapeFontSize(container)).Save(styleShape);
            Shape target = Box(12);
            target.TextFrame.TextRange.Font.Name = "Arial";

            var converter = container.Factory.Create<ShapeConverter>(container);
            // The target is turned into the form CreateApplyStyle takes; each returned task is
            // applied to the container.
            var tasks = container.Factory.Create<ApplyStyleTaskFactory>(container).CreateApplyStyle(styleShape, new[] { converter.Convert(target) }).ToArray();
            foreach (var task in tasks)
                task.Apply(container);

            Assert.Single(tasks);
            Assert.Equal(28f, target.TextFrame.TextRange.Font.Size);
            Assert.Equal("Arial", target.TextFrame.TextRange.Font.Name);  // not an attribute of the style
            Assert.Equal("Heading", target.LoadStyle().Name);
        }

        /// <summary>
        /// CommandPickFormat and CommandApplyFormat hold a FormatPainterDocument, a WPF view; what they
        /// run is the editor tree's extraction from the picked shape and the applicator.
        /// </summary>
        [Fact]
        public void FormatPickedFromOneShapeIsAppliedToAnother()
        {
            Shape source = Box(30);
            source.Fill.ForeColor.RGB = 0x0000FF;
            source.Rotation = 15;
            Shape target = Box(10);
            var converter = container.Factory.Create<ShapeConverter>(container);

            // ExtractValues reads the value of every attribute from the source; only font size and
            // fill are kept, so rotation stays as it was.
            Dictionary<IAttribute, object> format = container.Factory.Create<NodeRoot>(container).ExtractValues(converter.ToIShape(source));
            var picked = format.Where(a => a.Key is ShapeFontSize || a.Key is ShapeFillStyle).ToDictionary(a => a.Key, a => a.Value);
            container.Factory.Create<FormatApplicator>().Apply(container, picked, converter.ToIShape(target));

            Assert.Equal(30f, target.TextFrame.TextRange.Font.Size);
            Assert.Equal(0x0000FF, target.Fill.ForeColor.RGB);
            Assert.Equal(0f, target.Rotation);  // not picked
        }

        /// <summary>
        /// A processor read from the mapping's XML replaces the one of its kind in the tree, and its
        /// settings decide what a template change cleans up: here an empty placeholder on the new layout.
        /// </summary>
        [Fact]
        public void TemplateProcessorReadFromXmlDecidesWhatAChangeCleansUp()
        {
            var root = new ProcessorNode(container);
            root.AddNode(new ProcessorDeleteEmptyPlaceholders(container));
            // The element from XML replaces the default processor of the same type rather than
            // sitting next to it, as the Single below confirms; it arrives switched off.
            root.AddOrReplaceNodeRange(new TreeNode[] { XmlSerializer.FromXml<ProcessorBase>(container, "<ProcessorDeleteEmptyPlaceholders IsEnabled='False'/>") });
            Slide moved = pres.Slides.Add(2, PpSlideLayout.ppLayoutTitleOnly);
            var title = new ShapeWrapper(container, moved.Shapes[1], moved, null, pres, ParentType.Slide, false);
            // A transformation with nothing before and the new layout's empty title after.
            var change = new[] { new Transformation<IShape>(null, title) };

            root.ProcessAfter(change);
            // Switched off, the processor leaves the empty placeholder in place.
            Assert.Equal(1, moved.Shapes.Count);

            var processor = Assert.Single(root.ChildrenOfType<ProcessorDeleteEmptyPlaceholders>());
            // Switching the same node on makes the next pass delete the placeholder.
            processor.IsEnabled.Value = true;
            root.ProcessAfter(change);
            Assert.Equal(0, moved.Shapes.Count);
        }

        [Fact]
        public void MergingASubtitleIntoTheTitleSizesAndBoldsTheWholeSubtitle()
        {
            Shape title = Box(30);
            new ProcessorSubtitles(container).MergeTitleWithSubtitle(Wrap(title), Wrap(Box(30)));

            Assert.Equal("text\r\rtext", title.TextFrame.TextRange.Text);
            // "text\r\rtext": characters 1–4 are the title, 5–6 the two breaks, and 7–10 the
            // merged subtitle.
            TextRange subtitle = title.TextFrame.TextRange.Characters(7, 4);
            Assert.Equal(18f, subtitle.Font.Size);
            Assert.Equal(MsoTriState.msoTrue, subtitle.Font.Bold);
        }
    }
}
