/*
 * Exercises the add-in's shape attributes, text parsers and selection tracking against a live
 * PowerPoint slide, checking each result against what the host reports. The constructor builds one
 * blank slide and opens an undo transaction in the container before any test body runs. Box and
 * Text add host shapes to that slide. Wrap turns them into the add-in's IShape wrappers with
 * chosen features, and Numbers parses a wrapped shape into number runs. xUnit builds a new
 * instance for each fact, so every test gets its own Application, Container and slide.
 */
using System;
using System.Linq;
using CalvaTia.Common.Attributes;
using CalvaTia.Common.Attributes.Shape;
using CalvaTia.Common.Attributes.TextRun;
using CalvaTia.Common.Interfaces;
using CalvaTia.Common.Models;
using CalvaTia.Common.Models.Charts;
using CalvaTia.Common.Nodes;
using CalvaTia.Common.Processors;
using CalvaTia.Common.Undo;
using CalvaTia.PptApi.Commands;
using MelmeTor.Application.Localization;
using MelmeTor.Model;
using MelmeTor.Model.Commands;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;
using Xunit;
using PptApiComponent = CalvaTia.PptApi.PptApi;
using Shape = Microsoft.Office.Interop.PowerPoint.Shape;
using TextRun = CalvaTia.Common.Models.TextRun;
using XlAxisType = Microsoft.Office.Interop.PowerPoint.XlAxisType;

namespace Tests.CalvaTia
{
    public class CommonTests
    {
        /// <summary>
        /// A command whose action does nothing; it only gives SelectedShapesCondition a command to
        /// guard in the selection test.
        /// </summary>
        class CommandNoop : CommandCallback
        {
            public CommandNoop(Container container) : base(container, () => { }, new LocalizedText("CommandNoop")) { }
        }

        readonly Application app = new Application();
        readonly Container container = new Container();
        /// <summary>
        /// The blank slide that every helper adds its shapes to.
        /// </summary>
        readonly Slide slide;

        public CommonTests()
        {
            slide = app.Presentations.Add().Slides.Add(1, PpSlideLayout.ppLayoutBlank);
            // As in a window's context: text edits record their run updates in the open transaction.
            var undo = container.Factory.Create<UndoHistory>(container);
            // The history is added to the components first and then opened; the transaction stays
            // open for the rest of the test.
            container.Components.AddNode(undo);
            undo.StartTransaction();
        }

        /// <summary>The host's shapes as the add-in wraps them.</summary>
        IShape[] Wrap(ShapeFeatures features, params Shape[] shapes)
        {
            var converter = container.Factory.Create<ShapeConverter>(container);
            // The features decide what a wrapper exposes: wrapped with Layout only, the font-size
            // test's text box has no ShapeFontSize.
            converter.ShapeFeatures = features;
            return shapes.Select(converter.ToIShape).ToArray();
        }

        /// <summary>
        /// A rectangle at top 50, height 40, with only its left edge and width varying, so
        /// x-positions are the only difference between boxes.
        /// </summary>
        Shape Box(float left, float width = 80)
        {
            return slide.Shapes.AddShape(MsoAutoShapeType.msoShapeRectangle, left, 50, width, 40);
        }

        Shape Text(string text, MsoLanguageID language = MsoLanguageID.msoLanguageIDEnglishUS)
        {
            Shape shape = slide.Shapes.AddTextbox(MsoTextOrientation.msoTextOrientationHorizontal, 10, 10, 400, 40);
            shape.TextFrame.TextRange.Text = text;
            // The language is set through TextFrame2 because the number parser reads separators
            // from the run's language.
            shape.TextFrame2.TextRange.LanguageID = language;
            return shape;
        }

        [Fact]
        public void LeftEdgesAreComparedAtScreenPrecisionAndGrouped()
        {
            Shape turned = Box(140f);                                       // 80 x 40 turned a quarter: its box is 40 x 80
            turned.Rotation = 90;
            // Index 0 is at 100, 1 at 100.004, 2 at 101.5 and 3 is the turned box. The turned
            // box's centre is 140 + 80/2 = 180 and its turned width is 40, so its visual left is
            // 180 - 20 = 160.
            IShape[] shapes = Wrap(ShapeFeatures.All, Box(100f), Box(100.004f), Box(101.5f), turned);
            var x = new ShapeX(container);

            Assert.False(new ShapeLeft(container).Has(shapes[3]));         // ShapeLeft leaves turned shapes out
            Assert.Equal(160f, x.Get(shapes[3]));                           // ShapeX reads the turned box
            Assert.True(new Equal(x).Equals(shapes[0], shapes[1]));         // equal when rounded to 2 decimals
            Assert.False(new Equal(x).Equals(shapes[0], shapes[2]));
            Assert.True(new Similar(x).Equals(shapes[0], shapes[2]));       // 1.5 apart: near but not equal
            Assert.False(new Similar(x).Equals(shapes[0], shapes[1]));      // equal values are not "similar"
            Assert.False(new Similar(x).Equals(shapes[0], shapes[3]));      // 60 apart: unrelated

            // 100 and 100.004 round to the same 2-decimal value and form one group; 101.5 and 160
            // stand alone, giving counts of 2, 1 and 1 in order of first appearance.
            Assert.Equal(new[] { 2, 1, 1 }, shapes.GroupBy(x.Get, x.ValueEqualityComparerEquals).Select(g => g.Count()));
            // The grouping sorts its values largest first.
            Assert.Equal(new object[] { 160f, 101.5f, 100.004f, 100f }, x.ValueGrouping.Sort(shapes.Select(x.Get)));
        }

        [Fact]
        public void ShapeLeftSetMovesTheLeftEdgeAndKeepsTheRightEdge()
        {
            Shape box = Box(100f, 80f);
            IShape shape = Wrap(ShapeFeatures.All, box)[0];
            var left = new ShapeLeft(container);

            // Left 100 and width 80 put the right edge at 180; moving the left edge to 130 leaves
            // a width of 180 - 130 = 50.
            left.Set(shape, 130f);
            Assert.Equal(new[] { 130f, 50f }, new[] { box.Left, box.Width });
            Assert.Equal(130f, left.Get(shape));
            left.Set(shape, 300f);                                          // past the right edge: width stops at 0
            Assert.Equal(new[] { 300f, 0f }, new[] { box.Left, box.Width });
        }

        [Fact]
        public void ShapeFontSizeNeedsTheFullTextAndSetsEveryRun()
        {
            // "\r" is the host's paragraph break, so the text has two paragraphs whose sizes can
            // differ.
            Shape box = Text("Title\rbody text");
            box.TextFrame.TextRange.Paragraphs(2).Font.Size = 12;
            box.TextFrame.TextRange.Paragraphs(1).Font.Size = 24;
            var size = new ShapeFontSize(container);

            Assert.False(size.Has(Wrap(ShapeFeatures.Layout, box)[0]));
            IShape shape = Wrap(ShapeFeatures.All, box)[0];
            Assert.True(size.Has(shape));
            // With runs of 24 and 12, Get reports 24.
            Assert.Equal(24f, size.Get(shape));
            size.Set(shape, 18f);
            Assert.Equal(new[] { 18f, 18f }, new[] { box.TextFrame.TextRange.Paragraphs(1).Font.Size, box.TextFrame.TextRange.Paragraphs(2).Font.Size });
        }

        TextRun[] Numbers(Shape shape)
        {
            return ParserNumberFormat.Instance.ParseShape(Wrap(ShapeFeatures.All, shape)[0]).Cast<TextRun>().ToArray();
        }

        [Fact]
        public void NumbersAreReadWithTheSeparatorsOfTheRunsLanguage()
        {
            // A comma counts as a thousands separator only before a group of exactly three digits.
            // So "1,23" splits into 1 and 23, "12,3456" into 12 and 3456, and the sign stays with
            // -7.
            Assert.Equal(new[] { "12,345.60", "-7", "1", "23", "12", "3456" },
                         Numbers(Text("Sum 12,345.60 or -7; 1,23 and 12,3456")).Select(r => r.Text));
            Assert.Equal(new[] { "12.345,6" }, Numbers(Text("Summe 12.345,6", MsoLanguageID.msoLanguageIDGerman)).Select(r => r.Text));

            var separator = new TextRunThousandSeparator(container);
            TextRun[] runs = Numbers(Text("12,000 or 12000 in 2024 and 999"));
            // Has holds for 12,000 and 12000 but not for 2024 or 999; Get then tells Comma from
            // None.
            Assert.Equal(new[] { true, true, false, false }, runs.Select(separator.Has));
            Assert.Equal(new object[] { ThousandSeparator.Comma, ThousandSeparator.None }, runs.Take(2).Select(separator.Get));
            Assert.Equal(ThousandSeparator.Period, separator.Get(Numbers(Text("12.000", MsoLanguageID.msoLanguageIDGerman))[0]));
        }

        [Fact]
        public void DecimalPlacesAreRewrittenRoundedInTheShapeText()
        {
            Shape box = Text("Up 1,234.5 and 12.25 from 7");
            var places = new TextRunDecimalPlaces(container);
            TextRun[] runs = Numbers(box);

            Assert.Equal(new[] { true, true, false }, runs.Select(places.Has));   // a whole number has no decimal places
            Assert.Equal(new object[] { 1, 2 }, runs.Take(2).Select(places.Get));
            // The later run is rewritten first, so the change in text length cannot shift where
            // the earlier run begins. 12.25 rounded to one place gives 12.3, and 1,234.5 padded to
            // two places gives 1,234.50.
            places.Set(runs[1], 1);
            places.Set(runs[0], 2);
            Assert.Equal("Up 1,234.50 and 12.3 from 7", box.TextFrame.TextRange.Text);
        }

        [Fact]
        public void HyphenatedWordsAreCollectedThenFoundInEveryForm()
        {
            IShape[] shapes = Wrap(ShapeFeatures.All, Text("A well-known fact\rlong-term plans"),
                                   Text("Well-Known, well known and wellknown; state-of-the-art 3-4 http://x.org/well-known"));
            var words = (string[][])ParserHyphenation.CreateHyphenatedWords(shapes);
            // Distinct ignoring case, more parts first; none without a letter, none that starts a line.
            Assert.Equal(new[] { "state-of-the-art", "well-known" }, words.Select(w => string.Join("-", w)));

            // Process looks up the collected words through the document: the shapes are added as
            // its nodes and the word list is stored under the parser's type.
            var document = new PresentationWrapper(container);
            foreach (IShape shape in shapes) document.AddNode((TreeNode)shape);
            document.ConsumerContexts[typeof(ParserHyphenation)] = words;
            TextRun[] found = ParserHyphenation.Instance.Process(shapes[1]).Cast<TextRun>().ToArray();
            Assert.Equal(new[] { "Well-Known", "well known", "wellknown", "state-of-the-art" }, found.Select(r => r.Text));   // not inside the address

            var hyphenation = new TextRunHyphenation(container);
            // Well-Known, well known and wellknown are similar forms of one word and group
            // together; state-of-the-art stands alone.
            Assert.Equal(new[] { 3, 1 }, found.GroupBy(hyphenation.Get, hyphenation.ValueEqualityComparerSimilar).Select(g => g.Count()));
        }

        [Fact]
        public void ValueAxisLabelsRunUpToTheMaximumInFractionalSteps()
        {
            var axis = (Axis)slide.Shapes.AddChart2(-1, XlChartType.xlColumnClustered, 10, 10, 300, 200).Chart.Axes(XlAxisType.xlValue, XlAxisGroup.xlPrimary);
            axis.MinimumScale = 0;
            axis.MaximumScale = 0.3;
            // Adding 0.1 three times in double arithmetic gives 0.30000000000000004, just above
            // the maximum, yet the count below still expects a label at 0.3.
            axis.MajorUnit = 0.1;

            var labels = new ChartAxisWrapper(container, axis, XlAxisType.xlValue, 1, null).TextFrame.Text;
            Assert.Equal(4, labels.Split('\u2502').Length);                 // 0, 0.1, 0.2 and 0.3
        }

        [Fact]
        public void ResettingABulletAtALowerLevelRemovesItAndKeepsTheLevel()
        {
            Shape box = Text("Intro\rPoint");
            box.TextFrame.TextRange.Paragraphs(2).ParagraphFormat.Bullet.Type = MsoBulletType.msoBulletUnnumbered;
            // The second paragraph gets a bullet at indent level 2, so resetting the bullet is
            // checked below the first level.
            box.TextFrame.TextRange.Paragraphs(2).IndentLevel = 2;
            IShape shape = Wrap(ShapeFeatures.All, box)[0];

            shape.TextFrame.ResetBullet(shape.TextFrame.Paragraphs.Last().Range);
            Assert.Equal(MsoBulletType.msoBulletNone, box.TextFrame.TextRange.Paragraphs(2).ParagraphFormat.Bullet.Type);
            Assert.Equal(2, box.TextFrame.TextRange.Paragraphs(2).IndentLevel);
        }

        [Fact]
        public void SpacesAfterAColonAreFoundAndSetToOne()
        {
            Shape box = Text("Note:  a:b, c: d and e:");
            IShape shape = Wrap(ShapeFeatures.All, box)[0];
            TextRun[] runs = ParserPunctuationWhitespace.Instance.Process(shape).Cast<TextRun>().ToArray();
            var spaces = new TextRunPunctuationWhitespace(container);

            // "a:b" has no space and "e:" ends the text, so neither is found; the first match
            // keeps both of its spaces.
            Assert.Equal(new[] { ":  ", ": " }, runs.Select(r => r.Text));
            Assert.Equal(new object[] { 2, 1 }, runs.Select(spaces.Get));
            spaces.Set(runs[0], 1);
            Assert.Equal("Note: a:b, c: d and e:", box.TextFrame.TextRange.Text);
        }

        [Fact]
        public void PptApiTracksTheSelectionAndEnablesCommandsByCount()
        {
            Shape a = Box(10), b = Box(120), c = Box(240);
            var pptApi = container.Factory.Create<PptApiComponent>(container, app);
            container.Components.AddNode(pptApi);
            // Init comes after the component is registered; the selection events are counted only
            // from the subscription below.
            pptApi.Init();
            var condition = new SelectedShapesCondition(container, new CommandNoop(container), 2);
            int changes = 0;
            EventHandler counted = (sender, e) => changes++;
            pptApi.SelectedShapesChange += counted;

            a.Select();
            // Passing msoFalse adds b to the selection instead of replacing it, so two changes are
            // raised and two shapes are selected.
            b.Select(MsoTriState.msoFalse);
            Assert.Equal(new[] { a.Id, b.Id }, pptApi.SelectedShapesCache.SelectedShapesIds);
            Assert.True(condition.CanExecute());
            Assert.Equal(2, changes);
            pptApi.NotifyApplicationWindowSelectionChange();               // the same shapes: no change
            Assert.Equal(2, changes);

            // The group is made of b and c, so its first item is b.
            Shape group = slide.Shapes.Range(new[] { b.Name, c.Name }).Group();
            group.GroupItems[1].Select();                                   // a shape inside a group stands for itself
            Assert.Equal(new[] { group.GroupItems[1].Id }, pptApi.SelectedShapes().Select(s => s.Id));
            // One shape is selected now, below the two the condition asks for.
            Assert.False(condition.CanExecute());
            Assert.Equal(3, changes);
        }

        [Fact]
        public void SelectedShapesAreReadOnlyFromTheSlidePaneOfASlideOrMasterView()
        {
            Shape box = Box(10);
            // No Init here: SelectedShapes reads the host window directly.
            var pptApi = container.Factory.Create<PptApiComponent>(container, app);
            container.Components.AddNode(pptApi);
            var inSlideView = new IsInSlideViewCondition(container);
            box.Select();
            Assert.True(inSlideView.CanExecute());
            Assert.Single(pptApi.SelectedShapes());

            app.ActiveWindow.Panes[1].Activate();                           // the thumbnails keep the host's selection
            Assert.Equal(PpSelectionType.ppSelectionShapes, app.ActiveWindow.Selection.Type);
            Assert.Empty(pptApi.SelectedShapes());

            app.ActiveWindow.ViewType = PpViewType.ppViewSlideMaster;
            // The oval goes on the slide's custom layout, which can be selected only in master
            // view.
            Shape onLayout = slide.CustomLayout.Shapes.AddShape(MsoAutoShapeType.msoShapeOval, 0, 0, 20, 20);
            onLayout.Select();
            Assert.False(inSlideView.CanExecute());
            // Outside the slide view the condition fails, yet the layout's selected shape is still
            // reported.
            Assert.Equal(new[] { onLayout.Id }, pptApi.SelectedShapes().Select(s => s.Id));
        }

        [Fact]
        public void AHiddenOutlineStaysHiddenAndADepthIsWrittenWithoutAContourColour()
        {
            Shape box = Box(10);
            new OfficeShapeWrapper(container, box, ParentType.Slide, null, null, null).OutlineStyle.Value =
                new OutlineStyle(new Color(0xFF000000), 2f, MsoLineDashStyle.msoLineSolid, null, false, 0f);
            Assert.Equal(MsoTriState.msoFalse, box.Line.Visible);

            // The contour colour is left null while a depth is set; the depth is still written to
            // the host.
            var threeD = new ThreeD(box.ThreeD) { Visible = true, Depth = 36f, ContourColor = null };
            threeD.Apply(box.ThreeD);
            Assert.Equal(36f, box.ThreeD.Depth);
        }

        [Fact]
        public void AGroupMatchesOnlyThroughItsChildrenAndIsReadOnceItsUnreadTaskGoes()
        {
            // A group holding only an empty group has no leaf children, so it matches no node.
            Assert.False(new GroupingNode(container, new GroupingNode(container)).IsMatching(new TreeNode(container)));

            var read = new TaskNode(container);
            read.ReadState.Value = ReadState.Read;
            var unread = new TaskNode(container);
            var group = new GroupingNode(container, read, unread);
            // The group is Unread while any child is unread; removing that child leaves only Read
            // ones.
            Assert.Equal(ReadState.Unread, group.ReadState.Value);
            group.RemoveNode(unread);
            Assert.Equal(ReadState.Read, group.ReadState.Value);
        }

        [Fact]
        public void ATextRunGroupMarksEachOfItsRunsOnTheirSlide()
        {
            TextRun[] runs = Numbers(Text("Sum 12 and 34"));
            var group = new TextRunGroupNode(container);
            group.AddNodeRange(runs.Select(r => new TextRunNode(container, r)));
            // The text holds two numbers, so the group yields one indicator for each run, while a
            // node for the whole shape yields a single one.
            Assert.Equal(2, group.CreateIndicatorsForSlide(runs[0].TextFrame.Shape.SlideNumber).Count());
            Assert.Single(new global::CalvaTia.Common.Nodes.ShapeNode(container, runs[0].TextFrame.Shape).CreateIndicatorsForSlide(runs[0].TextFrame.Shape.SlideNumber));
        }
    }
}
