/*
 * Checks the Proofing component of a started add-in. CheckFontSizes adds a slide to the fixture's
 * presentation, makes the window's ProofingDocument, runs a check by ticking its worker by hand,
 * and returns the single FontSize warning. The tests read that warning's groups, regroup the
 * output tree, run the warning's fix, and round-trip the loaded rule set through XML. The
 * AddinStart fixture is shared by all tests of the class, so slides added by one test stay for the
 * next.
 */
using System;
using System.Linq;
using CalvaTia.Common.Nodes;
using CalvaTia.Proofing.Models;
using CalvaTia.Proofing.Nodes;
using CalvaTia.Proofing.Rules;
using CalvaTia.Proofing.Warnings;
using MelmeTor.Model;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;
using Xunit;
using Shape = Microsoft.Office.Interop.PowerPoint.Shape;

namespace Tests.CalvaTia
{
    /// <summary>
    /// The Proofing component as the add-in's start creates it, with the built-in rule set it loads, checking a slide
    /// of the stand-in host in the pane's document that the component makes for the window.
    /// </summary>
    public class ProofingCheckTests : IClassFixture<AddinStart>
    {
        readonly AddinStart start;
        readonly global::CalvaTia.Proofing.Proofing proofing;

        public ProofingCheckTests(AddinStart start)
        {
            this.start = start;
            proofing = start.Addin.Container.ComponentByType<global::CalvaTia.Proofing.Proofing>();
        }

        /// <summary>A new slide with three text boxes at 14, 32 and 14 pt, checked through the document's worker.</summary>
        WarningNode CheckFontSizes(out ProofingDocument doc, out Shape[] boxes)
        {
            // Appended after the existing slides, because the presentation is shared across tests.
            Slide slide = start.Presentation.Slides.Add(start.Presentation.Slides.Count + 1, PpSlideLayout.ppLayoutBlank);
            // Boxes stacked 60 points apart at tops 40, 100 and 160; the middle one, at 32 pt, is
            // the outlier.
            boxes = new[] { 14f, 32f, 14f }.Select((size, i) =>
            {
                Shape box = slide.Shapes.AddTextbox(MsoTextOrientation.msoTextOrientationHorizontal, 40, 40 + 60 * i, 300, 40);
                box.TextFrame.TextRange.Text = "Some text";
                box.TextFrame.TextRange.Font.Size = size;
                return box;
            }).ToArray();
            var wc = start.Addin.Container.ComponentByType<global::CalvaTia.WindowManagement.WindowManagement>().WindowContextByPresentation(start.Presentation);
            // Single: the component makes exactly one document for this window context.
            doc = (ProofingDocument)proofing.CreateDocumentComponent(wc).Single();
            doc.Init();
            // Either Finished or Aborted sets done and ends the loop below.
            bool done = false;
            doc.Core.Worker.Finished += (s, e) => done = true;
            doc.Core.Worker.Aborted += (s, e) => done = true;
            doc.Check(null);
            // The worker advances only on these calls, so the loop keeps ticking until one of the
            // two events has fired.
            while (!done)
                doc.Core.Worker.OnTimerTick(null, EventArgs.Empty);   // as the worker's timer would
            // Only the FontSize warning is taken from the root output, and there must be exactly
            // one.
            return Assert.Single(doc.RootOutput.ChildrenNodes.OfType<WarningNode>(), w => w.CheckProcessor.Config.WarningCode == "FontSize");
        }

        [Fact]
        public void TheBuiltInRuleSetLoadsAndACheckWarnsOfTheOddFontSize()
        {
            Assert.Contains("FontSize", proofing.RuleSet.WarningCodes);
            ProofingDocument doc;
            Shape[] boxes;
            WarningNode warning = CheckFontSizes(out doc, out boxes);
            // Both sizes appear as group values, so the warning offers each one as a choice.
            Assert.Contains(32f, warning.Children.OfType<GroupNode>().Select(g => g.Value));
            Assert.Contains(14f, warning.Children.OfType<GroupNode>().Select(g => g.Value));
        }

        [Fact]
        public void ARuleSetSavedAndLoadedAgainKeepsItsRules()
        {
            var loaded = new RuleSet(start.Addin.Container);
            // The rule set is serialized to XML and read into a new RuleSet in the same container.
            loaded.Load(proofing.RuleSet.ToXmlSerialize());

            Assert.NotEmpty(loaded.WarningCodes);
            Assert.Equal(proofing.RuleSet.WarningCodes, loaded.WarningCodes);
            // The levels are compared in tree order, so the rules must come back in the same
            // order.
            Assert.Equal(proofing.RuleSet.AllNodes().OfType<RuleProcessor>().Select(r => r.Config.Level.Value),
                         loaded.AllNodes().OfType<RuleProcessor>().Select(r => r.Config.Level.Value));
        }

        [Fact]
        public void GroupingByCategoryRegroupsTheTree()
        {
            ProofingDocument doc;
            Shape[] boxes;
            WarningNode warning = CheckFontSizes(out doc, out boxes);
            // Found while the tree is grouped by slide.
            TreeNode bySlide = warning.ParentOfType<GroupingNodeSlide>();

            // Setting the grouping regroups the tree at once, giving the same warning node a
            // category grouping parent.
            doc.RootOutput.GroupingType.Value = GroupingType.Category;
            TreeNode byCategory = warning.ParentOfType<GroupingNodeCategory>();
            doc.RootOutput.GroupingType.Value = GroupingType.Slide;   // the choice is a preference: leave it as it was

            Assert.NotNull(bySlide);
            Assert.NotNull(byCategory);
            // Checked after switching back to slide grouping: the category parent is gone.
            Assert.Null(warning.ParentOfType<GroupingNodeCategory>());
        }

        [Fact]
        public void TheWarningsOwnFixMakesTheSizesAgree()
        {
            ProofingDocument doc;
            Shape[] boxes;
            WarningNode warning = CheckFontSizes(out doc, out boxes);

            // Checking the warning's wrapper command runs its fix.
            warning.Commands.OfType<CommandWarningWrapper>().Single().IsChecked = true;

            // A single distinct size is left among the three boxes.
            Assert.Single(boxes.Select(b => b.TextFrame.TextRange.Font.Size).Distinct());
        }
    }
}
