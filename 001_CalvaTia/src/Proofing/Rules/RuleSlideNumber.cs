/*
 * Flags slide-number placeholders whose text does not match the number of the slide they sit on.
 * Processing runs the presentation's slide shapes through the shared presentation-shapes extractor
 * and keeps writable text frames of slide-number placeholder type. It then compares the number
 * parsed from their text with the slide index. Each mismatch becomes a content warning with a fix
 * command that reinserts the slide number and a hide command, and it stays valid while the text
 * still differs from the index.
 */
using Microsoft.Office.Interop.PowerPoint;
using System.Collections.Generic;
using System.Linq;
using CalvaTia.Common.Interfaces;
using CalvaTia.Common.Models;
using CalvaTia.Common.Nodes;
using CalvaTia.Proofing.Nodes;
using CalvaTia.Proofing.Rules.Extractors;
using CalvaTia.Proofing.Warnings;
using MelmeTor.Extensions;
using MelmeTor.Model;
using MelmeTor.Model.Commands;
using MelmeTor.Patterns;

namespace CalvaTia.Proofing.Rules
{
    public class RuleSlideNumber : RuleProcessor
    {
        public RuleSlideNumber(Container container)
            : base(container)
        {
            // Every warning from this rule is filed under the content category.
            Config.WarningCategory = WarningCategory.Content;

            Extractor = Singleton<ExtractorPresentationShapes>.Instance;
        }

        private IExtractor Extractor { get; set; }

        protected override IEnumerable<TreeNode> ProcessCore(TreeNode node)
        {
            var result = new List<TreeNode>();
            // The node must be an IPresentation, otherwise presentation is null and reading
            // SlideShapes throws.
            var presentation = node as IPresentation;
            foreach (var extractedShapes in Extractor.Extract(presentation.SlideShapes))
            {
                foreach (var wrongShape in extractedShapes.Cast<IShape>().Where(shape =>
                             shape.HasTextFrame && !shape.TextFrame.IsReadOnly &&
                             shape.PlaceholderType == PpPlaceholderType.ppPlaceholderSlideNumber &&
                             ParseNumber(shape.TextFrame.Text) != shape.SlideNumber.Index))
                {
                    result.Add(CreateWarning(wrongShape));
                }
            }
            return result;
        }

        public WarningNode CreateWarning(IShape wrongShape)
        {
            var shape = new ShapeNode(Container, wrongShape);
            var warning = new WarningNode(this, Texts.Message<RuleSlideNumber>(), new TreeNode[] { shape });
            // The details carry both the current text and the slide index it should show.
            warning.Details = Texts.Details<RuleSlideNumber>(wrongShape.TextFrame.Text, wrongShape.SlideNumber.Index);
            CommandBase fixCommand = warning.CreateFixCommand(() => FixSlideNumber(wrongShape), CommandCaptions.Fix());
            warning.AddCommand(warning.CreateCommandsWrapper(fixCommand));
            warning.AddCommand(warning.CreateHideCommand());
            // The validity check converts the whole text with a -1 fallback rather than using
            // ParseNumber's word-by-word search. Text with several words can therefore be judged
            // differently here than during detection.
            warning.IsValidFunc = () => !IsCorrectSlideNumber(wrongShape);
            return warning;
        }

        private bool IsCorrectSlideNumber(IShape shape)
        {
            return shape.TextFrame.Text.ConvertTo(-1) == shape.SlideNumber.Index;
        }

        private void FixSlideNumber(IShape shape)
        {
            shape.InsertSlideNumber();
        }

        /// <summary>
        /// The result starts at -1 and is never reassigned, so for text containing a space the loop
        /// returns the first word whose conversion is not -1. If no word qualifies, or the text has
        /// no space, the whole text is converted instead, with -1 as the fallback. Example: "Page
        /// 7" returns 7 once "Page" converts to -1.
        /// </summary>
        public static int ParseNumber(string text)
        {
            var result = -1;
            if (!string.IsNullOrEmpty(text) && text.Contains(' '))
            {
                foreach (var word in text.SplitBySpace())
                {
                    var temp = word.ConvertTo(-1);
                    if (temp != result) return temp;
                }
            }
            return text.ConvertTo(-1);
        }
    }
}
