/*
 * Handles slide-number placeholders that are missing where expected or present where not.
 * ProcessCore locates the presentation and slide above the node and derives a slide index from the
 * slide count and the first placeholder's number. It then resizes that slide's slide-number
 * placeholders to a fixed box and yields no warnings. CreateWarning chooses its text and fix from
 * a flag. Its validity check re-extracts every slide-number placeholder and compares presence
 * against that flag. A nested indicator factory highlights the layout's matching placeholder area,
 * or the whole slide.
 */
namespace CalvaTia.Proofing.Rules
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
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

    public partial class RuleSlideNumberMissing : RuleProcessor
    {
        /// <summary>
        /// The shared extractor is held in the object-array form that ExtractAndProcess is called
        /// on.
        /// </summary>
        private static readonly object[] SHAPES_SLIDE_NUMBER_EXTRACTOR = { Singleton<ExtractorPresentationShapes>.Instance };

        public RuleSlideNumberMissing(Container container)
            : base(container)
        {
        }

        protected override IEnumerable<TreeNode> ProcessCore(TreeNode node)
        {
            // Both lookups walk up from the node, so it must sit below a presentation and a slide.
            var presentation = node.ParentOfType<IPresentation>();
            var slideIndex = node.ParentOfType<ISlide>().SlideIndex;


            // Example: on slide 5, with the first placeholder numbered 2 and 10 slides, the
            // difference is 3 and the index looked up is 13.
            var sizeOfOriginSlideNumber = GetFirstPlaceholder(presentation).SlideNumber.Index;

            var previousSlideIndex = presentation.SlidesCount;
            var slideDifference = slideIndex - sizeOfOriginSlideNumber;
            var originalSlideIndex = previousSlideIndex + slideDifference;

            var slide = presentation.GetSlideByIndex(originalSlideIndex);
            
            var placeholders = slide.FindShapesByPlaceholderType(Microsoft.Office.Interop.PowerPoint.PpPlaceholderType.ppPlaceholderSlideNumber);

                // Each slide-number placeholder gets a 100 by 100 box at 100, 100.
                foreach (var placeholder in placeholders)
                {
                    placeholder.Left = 100;
                    placeholder.Width = 100;
                    placeholder.Top = 100;
                    placeholder.Height = 100;
                }

            // Because of yield break the method is an iterator, so nothing above runs until a
            // caller enumerates the empty result.
            yield break;
        }

        public WarningNode CreateWarning(IShape shape, IPresentation presentation, bool areSlideNumbersExpected)
        {
            // When numbers are expected the missing-number text is used, otherwise the text of the
            // shape-ending rule.
            var description = areSlideNumbersExpected ? Texts.Message<RuleSlideNumberMissing>() : Texts.Message<RuleSlideShapesEndingMissing>();
            var warning = new WarningNode(this, description, new TreeNode[] { new ShapeNode(Container, shape) });
            warning.AddCommand(warning.CreateCommandsWrapper(
                  warning.CreateFixCommand(() =>
                  {
                      // A missing number is inserted; an unexpected one is taken off its slide.
                      if (areSlideNumbersExpected) shape.InsertSlideNumber();
                      else ((PresentationWrapper)presentation).InsertOrRemoveSlideNumberPlaceholder(shape, false);
                  }, CommandCaptions.Fix())
              ));
            warning.AddCommand(warning.CreateHideCommand());
            // Validity is re-evaluated against the presentation's current placeholders each time
            // it is asked.
            warning.IsValidFunc = () => IsMissing(shape, presentation, areSlideNumbersExpected);
            warning.IndicatorFactory = new IndicatorFactorySlideNumberPlaceholder();
            return warning;
        }

        private bool IsMissing(IShape shapeOnSlide, IPresentation presentation, bool areSlideNumbersExpected)
        {
            // Every call re-extracts all slide-number placeholders of the presentation.
            return IsMissing(shapeOnSlide, GetPresentationSlideNumbers(presentation), areSlideNumbersExpected);
        }

        /// <summary>
        /// Example: numbers expected and no placeholder on the shape's slide gives isPresent false,
        /// so the warning stays valid.
        /// </summary>
        private bool IsMissing(IShape shapeOnSlide, IEnumerable<IShape> slideNumberPlaceholders, bool areSlideNumbersExpected)
        {
            var isPresent = Utils.IsNotNull(IsSlideNumberOnSlide(slideNumberPlaceholders, shapeOnSlide.SlideNumber.Index));
            // The warning holds while presence differs from the flag passed in, so one method
            // serves both directions.
            return isPresent != areSlideNumbersExpected;
        }

        private static IEnumerable<IShape> GetPresentationSlideNumbers(IPresentation presentation)
        {
            // Only the first extraction result is used, and of it only the slide-number placeholders.
            return SHAPES_SLIDE_NUMBER_EXTRACTOR.ExtractAndProcess(presentation.ToScalarArray()).First().Cast<IShape>()
                .Where(shape => shape.PlaceholderType == Microsoft.Office.Interop.PowerPoint.PpPlaceholderType.ppPlaceholderSlideNumber);
        }

        /// <summary>
        /// Yields one item per distinct slide number. Because the numbers come from the
        /// placeholders themselves, HasPlaceholder is always true and Shape is the first
        /// placeholder on that slide. Example: placeholders on slides 2, 2 and 5 give two items.
        /// </summary>
        private static IEnumerable<SlideItem> GetSlideItems(IEnumerable<IShape> slideNumberPlaceholders)
        {
            return slideNumberPlaceholders.Select(shape => shape.SlideNumber.Index)
                                          .Distinct()
                                          .Select(slideNumber =>
                                          {
                                              var shape = IsSlideNumberOnSlide(slideNumberPlaceholders, slideNumber);
                                              return new SlideItem(slideNumber, Utils.IsNotNull(shape), shape);
                                          });
        }

        /// <summary>
        /// Returns the first placeholder on the given slide, or null when there is none.
        /// </summary>
        private static IShape IsSlideNumberOnSlide(IEnumerable<IShape> slideNumberPlaceholders, int slideNumber)
        {
            return slideNumberPlaceholders.FirstOrDefault(shape => shape.SlideNumber.Index == slideNumber);
        }

        public class IndicatorFactorySlideNumberPlaceholder : Singleton<IndicatorFactorySlideNumberPlaceholder>, IIndicatorFactory
        {
            /// <summary>
            /// The first shape of interest must be a tree node under a presentation, otherwise an
            /// InvalidOperationException is thrown. The area is the rotated rectangle of the first
            /// layout shape with the same placeholder type, or the full slide from the origin.
            /// </summary>
            public IEnumerable<ScreenIndicator> Create(OutputNode node)
            {
                var shape = node.ShapesOfInterest().First();
                var shapeNode = shape as TreeNode;
                ThrowUtils.ThrowIfNull<InvalidOperationException>(shapeNode, "Sentence node {0} = null");
                var presentation = shapeNode.ParentOfType<IPresentation>();
                ThrowUtils.ThrowIfNull<InvalidOperationException>(presentation, "Missing precessing {0}");
                var earlierworkingPlaceholderShape = presentation.LayoutShapes.FirstOrDefault(pl => pl.PlaceholderType == shape.PlaceholderType);
                var workingArea = Utils.IsNotNull(earlierworkingPlaceholderShape) ? earlierworkingPlaceholderShape.RectWithRotation() : new RectF(new PointF(0, 0), presentation.SlideSize);
                var indicatorOfInterest = new ScreenIndicator(workingArea, shape.SlideNumber, true);

                return new[] { indicatorOfInterest };
            }
        }

        /// <summary>
        /// Immutable pairing of a slide number with whether it has a placeholder and which one.
        /// </summary>
        public class SlideItem
        {
            public SlideItem(int slideNumber, bool hasPlaceholder, IShape shape)
            {
                SlideNumber = slideNumber;
                HasPlaceholder = hasPlaceholder;
                Shape = shape;
            }

            public int SlideNumber { get; }
            public bool HasPlaceholder { get; }
            public IShape Shape { get; }
        }

    }
}
