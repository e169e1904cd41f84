using System.Collections.Generic;
using System.Linq;
using CalvaTia.Common.Models;
using CalvaTia.Common.Nodes;
using CalvaTia.Proofing.Nodes;
using MelmeTor.Application.Localization;
using MelmeTor.Model;
using MelmeTor.Serialization.Xml;

namespace CalvaTia.Proofing.Rules
{
    /// <summary>
    /// Checks the numbering of the footnotes: the extractors of PreProcessor deliver footnote runs
    /// (their data is a Footnote), and every error finder looks at the marks in the slide text
    /// and the footnote texts in the footer.
    /// </summary>
    public partial class RuleFootnotes
    {
        public RuleFootnotes(Container container)
            : base(container)
        {
        }

        [SerializeElement(IsMandatory = true)]
        public object[] PreProcessor { get; set; }

        /// <summary>
        /// The finders run in this order; each reports its own findings.
        /// </summary>
        public IEnumerable<FootnoteErrorFinder> ErrorFinders
        {
            get
            {
                yield return new IndexSkippedError { Rule = this };
                yield return new StartIndexNot1Error { Rule = this };
            }
        }

        static bool IsFootnoteMark(TextRun textRun)
        {
            var footnote = textRun.Data as Footnote;
            return footnote != null && !footnote.IsFooter;
        }

        static bool IsFootnoteText(TextRun textRun)
        {
            var footnote = textRun.Data as Footnote;
            return footnote != null && footnote.IsFooter;
        }

        public abstract class FootnoteErrorFinder
        {
            public RuleFootnotes Rule { get; set; }

            public abstract IEnumerable<WarningNode> CreateWarnings(TextRun[] footnote_marks, TextRun[] footnote_texts);

            /// <summary>
            /// A warning on the runs of one footnote index, which can be hidden.
            /// </summary>
            protected WarningNode CreateWarning(IEnumerable<TextRun> runs, LocalizedText message)
            {
                var warning = new WarningNode(Rule, message, runs.ToTextRunNodes(Rule.Container));
                warning.AddCommand(warning.CreateHideCommand());
                return warning;
            }

            /// <summary>
            /// True when index follows current with a gap: 1 then 3, or a then c. Indexes that are
            /// neither both numbers nor both single letters are never a gap.
            /// </summary>
            protected static bool IsIndexSkipped(string index, string current)
            {
                int a, b;
                if (int.TryParse(current, out a) && int.TryParse(index, out b))
                    return b - a > 1;
                if (current.Length == 1 && index.Length == 1 && char.IsLetter(current[0]) && char.IsLetter(index[0]))
                    return index[0] - current[0] > 1;
                return false;
            }

            /// <summary>
            /// The index a numbering of the kind of start begins with: "1" for numbers, "a" or "A"
            /// for letters; any other index is its own start.
            /// </summary>
            protected static string GetStartString(string start)
            {
                int number;
                if (int.TryParse(start, out number))
                    return "1";
                if (start.Length == 1 && char.IsLetter(start[0]))
                    return char.IsUpper(start[0]) ? "A" : "a";
                return start;
            }
        }
    }
}
