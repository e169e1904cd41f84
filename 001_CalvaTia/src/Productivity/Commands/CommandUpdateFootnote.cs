using System.Linq;
using CalvaTia.PptApi.Extensions;
using CalvaTia.Productivity.Models;
using MelmeTor;
using MelmeTor.Model;
using MelmeTor.Model.Commands;

namespace CalvaTia.Productivity.Commands
{
    /// <summary>
    /// Numbers the footnotes of the selected slide anew, in the order of their marks in the text,
    /// and rewrites the footnote placeholder to match.
    /// </summary>
    public class CommandUpdateFootnote : CommandCustomBase
    {
        public CommandUpdateFootnote(Container container) : base(container, new IconId(@"productivity.command.CommandUpdateFootnote"))
        {
            FootnoteFormatter = new FootnoteFormatter();
            Container.ResolveDependencies(this);
        }

        [Inject]
        public PptApi.PptApi PptApi { get; set; }

        public FootnoteFormatter FootnoteFormatter { get; set; }

        /// <summary>
        /// A slide without a footnote placeholder has nothing to update.
        /// </summary>
        protected override bool ExecutePrecondition(object value)
        {
            var slide = PptApi.SelectedSlide(false);
            return Utils.IsNotNull(slide) && Utils.IsNotNull(slide.Placeholder(CommandAddFootnote.PLACEHOLDER_NAME_FOOTNOTE));
        }

        protected override void ExecuteCore(object value)
        {
            var slide = PptApi.SelectedSlide(true);
            var placeholder = slide.Placeholder(CommandAddFootnote.PLACEHOLDER_NAME_FOOTNOTE);
            PptApi.StartUndo(Title.ToString());
            var footnotes = FootnoteFormatter.Sync(slide, placeholder.TextFrame2.TextRange.Text).ToList();
            footnotes.Sort();
            FootnoteFormatter.FixNumbers(footnotes);
            FootnoteFormatter.SetFootnoteText(footnotes, placeholder);
        }
    }
}
