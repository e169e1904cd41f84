using System.Collections.Generic;
using System.Linq;
using MelmeTor.Model;
using CalvaTia;
using CalvaTia.Common.Models;
using CalvaTia.Common.Interfaces;
using MelmeTor.Application.Localization;
using MelmeTor.IO;
using CalvaTia.Proofing.Nodes;
using CalvaTia.Proofing.Rules.Groupers;
using MelmeTor.Extensions;

namespace CalvaTia.Proofing.Rules
{
    public partial class RuleFootnotes : RuleProcessor
    {
        /// <summary>
        /// Each group's text runs are split into footnote marks and footnote texts, then every
        /// error finder is run on that pair in order.
        /// </summary>
        protected override IEnumerable<TreeNode> ExtractAndProcess(IEnumerable<TreeNode> selection)
        {
            foreach (var item_group in PreProcessor.ExtractAndProcess(selection.ToScalarArray()))
            {
                var footnote_marks = item_group.Cast<TextRun>().Where(IsFootnoteMark).ToArray();
                var footnote_texts = item_group.Cast<TextRun>().Where(IsFootnoteText).ToArray();

                foreach (var error_finder in ErrorFinders)
                {
                    foreach (var node in error_finder.CreateWarnings(footnote_marks, footnote_texts))
                    {
                        yield return node;
                    }
                }
            }
        }

        public partial class IndexSkippedError : FootnoteErrorFinder
        {
            public override IEnumerable<WarningNode> CreateWarnings(TextRun[] footnote_marks, TextRun[] footnote_texts)
            {
                // Marks and texts are pooled and grouped by text, so a mark and its footnote text
                // with the same index count as one index.
                var valid_marks = footnote_marks.Concat(footnote_texts).GroupBy(t => t.Text);
                if (!valid_marks.Any())
                {
                    yield break;
                }

                // Indexes are ordered as strings, so "10" sorts before "2"; IsIndexSkipped
                // compares neighbours in that order.
                var footnote_indexes = valid_marks.Select(t => t.Key).OrderBy(t => t).ToArray();
                var current = footnote_indexes.First();

                foreach (var footnote_index in footnote_indexes.Skip(1))
                {
                    if (IsIndexSkipped(footnote_index, current))
                    {
                        // The warning is attached to the first run whose text equals the index
                        // that follows the gap.
                        yield return CreateWarning(valid_marks.First(t => t.Any(e => e.Text == footnote_index)), new LocalizedText("PresentationProof_Footnote_UnevenIndex"));
                    }
                    // The previous index always moves forward, so each gap is reported once rather
                    // than compared against the first index.
                    current = footnote_index;
                }
            }
        }

        public partial class StartIndexNot1Error : FootnoteErrorFinder
        {
            public override IEnumerable<WarningNode> CreateWarnings(TextRun[] footnote_marks, TextRun[] footnote_texts)
            {
                // Empty or null texts are dropped here, so they cannot become the minimum start
                // index.
                var valid_marks = footnote_marks.Concat(footnote_texts).Where(t => !string.IsNullOrEmpty(t.Text)).GroupBy(t => t.Text);
                if (!valid_marks.Any())
                {
                    yield break;
                }
                // Min on strings is ordinal-by-culture string ordering, not numeric; the smallest
                // string counts as the start.
                var start = valid_marks.Min(t => t.Key);
                var should_be = GetStartString(start);
                // No warning when the start already equals what GetStartString expects for it.
                if (start == should_be)
                {
                    yield break;
                }
                yield return CreateWarning(valid_marks.First(t => t.Any(e => e.Text == start)), new LocalizedTextFormatted("PresentationProof_Footnote_FirstIsNot1", new object[] { should_be }));
            }
        }

    }

}
